/*
 * Serves as the registered IGameController for normal play. Prepare loads the gameplay world scene
 * additively through SceneLoader, and StartController resets the round; NormalModeHandler calls
 * StartController only after Prepare finishes.
 */
using System.Collections;
using Entities.Gameplay.Rounds;
using Fragment.Core;
using Fragment.Core.GameModes;
using Fragment.Core.SceneLoader;
using Fragment.Core.Services;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Entities.Gameplay.GameModes.Controllers
{
    public class NormalModeGameController : AService<IGameController>, IGameController
    {        
        [SerializeField] private RoundManager _RoundManager;
        [SerializeField] private int _GameplayWorldSceneIndex;
        
        public void StartController()
        {
            _RoundManager.ResetRound();
        }

        public IEnumerator Prepare()
        {
            var sceneLoader = Kernel.Service<SceneLoader>();
            
            yield return sceneLoader.LoadScene(_GameplayWorldSceneIndex, LoadSceneMode.Additive, true);
        }
    }
}
