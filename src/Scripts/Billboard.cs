/*
 * After all updates each frame, this turns the container to face the main camera, or to face away
 * when flipped. The camera is looked up once in Awake.
 */
using UnityEngine;

namespace Scripts
{
    public class Billboard : MonoBehaviour
    {
        [SerializeField] private Transform _Container;
        [SerializeField] private bool      _Flip;
        
        private Camera _camera;

        private void Awake()
        {
            _camera = Camera.main;
        }

        private void LateUpdate()
        {
            // The negated camera forward points back toward the camera's plane, so the container's
            // front faces the viewer.
            Vector3 direction = _Flip ? _camera.transform.forward : -_camera.transform.forward;
            
            _Container.forward = direction;
        }
    }
}
