using UnityEngine;

namespace Fragment.Core.Services
{
    /// <summary>
    /// Registers itself with the Kernel as T while it exists.
    /// </summary>
    public abstract class AService<T> : MonoBehaviour, IService where T : class, IService
    {
        protected virtual void Awake()
        {
            Kernel.RegisterService<T>(this as T);
        }

        protected virtual void OnDestroy()
        {
            Kernel.UnregisterService<T>(this as T);
        }
    }
}
