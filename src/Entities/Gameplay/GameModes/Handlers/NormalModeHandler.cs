/*
 * Runs normal play mode by loading the player scene and then bringing up the IGameController
 * service. A normal start loads that scene in Single mode, replacing what is loaded, while an
 * override start loads it additively on top. Both then wait for the controller's Prepare before
 * calling StartController. Exiting despawns the items through ItemManager.
 */
using System.Collections;
using Entities.ItemSystem;
using Fragment.Core;
using Fragment.Core.GameModes;
using Fragment.Core.SceneLoader;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Entities.Gameplay.GameModes.Handlers
{
    [System.Serializable]
    public class NormalModeHandler : AGameModeHandler
    {
        [SerializeField] private int _NormalModePlayerSceneIndex;
        
        public override IEnumerator StartGameMode()
        {
            var sceneLoader = Kernel.Service<SceneLoader>();

            yield return sceneLoader.LoadScene(_NormalModePlayerSceneIndex, LoadSceneMode.Single);
            yield return InitializeGameController();
        }

        public override IEnumerator StartGameModeAsOverride()
        {
            var sceneLoader = Kernel.Service<SceneLoader>();
            yield return sceneLoader.LoadScene(_NormalModePlayerSceneIndex, LoadSceneMode.Additive);
            yield return InitializeGameController();
        }

        public override IEnumerator ExitGameMode()
        {
            Kernel.Service<ItemManager>().DespawnAllItems();
            yield break;
        }

        private IEnumerator InitializeGameController()
        {
            var gameController = Kernel.Service<IGameController>();
            
            // Without a registered controller, the mode keeps its loaded scene but starts no
            // round.
            if (gameController == null)
            {
                Debug.LogError("NormalModeHandler expects IGameController to be present");
                yield break;
            }

            yield return gameController.Prepare();
            gameController.StartController();
        }
    }
}
