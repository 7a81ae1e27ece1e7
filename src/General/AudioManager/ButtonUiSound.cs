/*
 * Plays the configured clip at the configured volume through AudioManager.Instance whenever the
 * Button on this GameObject is clicked, with the listener registered once in Awake.
 */
namespace General.AudioManager
{
    using UnityEngine;
    using UnityEngine.UI;

    public class ButtonUiSound : MonoBehaviour
    {
        [SerializeField]
        private AudioClip _soundOnClick;

        private Button _button;

        [SerializeField]
        private float _volume = 1f;

        private void Awake()
        {
            _button = GetComponent<Button>();
            _button.onClick.AddListener(() =>
                {
                    AudioManager.Instance.PlaySound(_soundOnClick, _volume);
                });
        }
    }
}
