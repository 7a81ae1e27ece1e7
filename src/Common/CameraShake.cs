using General;
using UnityEngine;

namespace Common
{
    /// <summary>
    /// Sits on the camera; shakes it for a given time when camera shake is on in the settings, then
    /// puts it back where it was.
    /// </summary>
    public class CameraShake : MonoBehaviour
    {
        public static CameraShake Instance { get; private set; }

        [SerializeField] private float _shakeAmount = 0.1f;

        private Vector3 _originalPosition;
        private float _shakeDuration;

        private void Awake()
        {
            Instance = this;
            _originalPosition = transform.localPosition;
        }

        public void SetShakeDuration(float duration)
        {
            if (PlayerInfo.Instance.CameraShake)
            {
                _shakeDuration = duration;
            }
        }

        private void Update()
        {
            if (_shakeDuration <= 0f)
            {
                return;
            }

            _shakeDuration -= Time.deltaTime;
            transform.localPosition = _shakeDuration > 0f
                ? _originalPosition + (Vector3) Random.insideUnitCircle * _shakeAmount
                : _originalPosition;
        }
    }
}
