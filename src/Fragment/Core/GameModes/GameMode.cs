using UnityEngine;

namespace Fragment.Core.GameModes
{
    [CreateAssetMenu(menuName = "Fragment/Core/GameMode")]
    public class GameMode : ScriptableObject
    {
        /// <summary>
        /// Holds a subclass instance; the engine serializes it by reference ([SerializeReference]).
        /// </summary>
        [SerializeReference] private AGameModeHandler _Handler;

        public AGameModeHandler Handler => _Handler;
    }
}
