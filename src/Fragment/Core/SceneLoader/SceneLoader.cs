using System.Collections;
using Entities.LoadingScreen;
using Fragment.Core.Services;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Fragment.Core.SceneLoader
{
    public class SceneLoader : AService<SceneLoader>
    {
        [SerializeField] private LoadingScreenController _LoadingScreen;

        /// <summary>
        /// Shows the loading screen until the scene has loaded; with setActive the loaded scene becomes
        /// the active one.
        /// </summary>
        public IEnumerator LoadScene(int buildIndex, LoadSceneMode mode, bool setActive = false)
        {
            _LoadingScreen.SetVisible(true);

            yield return SceneManager.LoadSceneAsync(buildIndex, mode);

            if (setActive)
            {
                SceneManager.SetActiveScene(SceneManager.GetSceneByBuildIndex(buildIndex));
            }

            _LoadingScreen.SetVisible(false);
        }
    }
}
