/*
 * Shows or hides the loading screen by turning one serialized container object on or off.
 */
using UnityEngine;

namespace Entities.LoadingScreen
{
    public class LoadingScreenController : MonoBehaviour
    {
        [SerializeField] private GameObject _LoadingScreenContainer;

        public void SetVisible(bool loadingStatus)
        {
            _LoadingScreenContainer.SetActive(loadingStatus);
        }
    }
}
