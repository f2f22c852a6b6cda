/*
 * Before the first scene loads, this creates one Kernel from the "Kernel" prefab in Resources and
 * keeps it across scene loads. It does nothing if an instance already exists, and logs an error if
 * the prefab is missing.
 */
using UnityEngine;

namespace Fragment.Core
{
    public static class Bootstrap
    {
        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
        private static void Boot()
        {
            if (Kernel.HasInstance)
            {
                return;
            }

            Kernel kernelPrefab = Resources.Load<Kernel>("Kernel");
            if (kernelPrefab == null)
            {
                Debug.LogError("Kernel prefab not found in Resources folder.");
                return;
            }
        
            Kernel kernelInstance = Object.Instantiate(kernelPrefab);
            // Instantiate adds "(Clone)" to the object's name, so the prefab's name is copied
            // back.
            kernelInstance.name = kernelPrefab.name;

            Object.DontDestroyOnLoad(kernelInstance);
        }
    }
}
