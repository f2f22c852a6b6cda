/*
 * Asset type created from the asset menu whose GetInstance hands the asset itself to the
 * ASingletonScriptableObject base.
 */
using Fragment.Core.Data;
using UnityEngine;

namespace Fragment.Core
{
    [CreateAssetMenu(menuName = "Fragment/Core/GlobalData")]
    public class GlobalData : ASingletonScriptableObject<GlobalData>
    {
#region ASingletonScriptableObject implementation

        protected override GlobalData GetInstance() => this;

#endregion
    }
}
