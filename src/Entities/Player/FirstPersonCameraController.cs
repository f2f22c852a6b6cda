/*
 * Turns look input into first-person rotation. Yaw turns the rigidbody, pitch tilts this transform
 * locally, and a recoil offset lifts the pitch and then eases back. Each Update applies the look
 * rotation first and then advances recoil recovery.
 */
using UnityEngine;

namespace Entities.Player
{
    public class FirstPersonCameraController : MonoBehaviour
    {
        public float LookInputSensitivity { get; set; }

        public Vector2 LookInputDirection { get; set; }

        [SerializeField] private Rigidbody _Body;

        [SerializeField] private Vector2 _AngleLimits;

        [SerializeField] private float _MaxRecoilAngle;
        [SerializeField] private float _RecoilRecovery;

        [SerializeField] private float _RecoilSmoothing;
        private float _targetRecoil;
        private float _recoil;
        private float _recoilSmoothVelocity;

        private float _xRot;
        private float _yRot;

        private Transform _t;

        private void Awake()
        {
            _t = transform;
        }

        private void Update()
        {
            ApplyLookRotation();

            RecoverRecoil();
        }

        public void AddRecoil(float amount)
        {
            // However much recoil is added, the target stays between 0 and _MaxRecoilAngle.
            _targetRecoil = Mathf.Clamp(_targetRecoil + amount, 0, _MaxRecoilAngle);
        }

        private void RecoverRecoil()
        {
            // The applied recoil follows the target through SmoothDamp while the target itself
            // falls linearly. For example, a recovery of 5 per second takes a target of 2 down to
            // 0 in 0.4 s.
            _recoil = Mathf.SmoothDamp(_recoil, _targetRecoil, ref _recoilSmoothVelocity, _RecoilSmoothing);

            _targetRecoil = Mathf.Clamp(_targetRecoil - _RecoilRecovery * Time.deltaTime,
                0,
                _MaxRecoilAngle);
        }

        private void ApplyLookRotation()
        {
            float adjustedSensitivity = LookInputSensitivity * Time.deltaTime;

            _xRot += -LookInputDirection.y * adjustedSensitivity;

            _xRot = Mathf.Clamp(_xRot, _AngleLimits.x, _AngleLimits.y);

            // Recoil is subtracted after the clamp. With _xRot at 10 and recoil at 3, the camera
            // pitch is 7, which tilts the view up.
            float adjustedXRot = _xRot - _recoil;

            _yRot += LookInputDirection.x * adjustedSensitivity;

            Vector3 targetRot = new Vector3(0, _yRot, 0);

            _Body.MoveRotation(Quaternion.Euler(targetRot));
            _t.localEulerAngles = new Vector3(adjustedXRot, 0, 0);
        }
    }
}
