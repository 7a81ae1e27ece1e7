/*
 * Mirrors PlayerInfo's sound, music, camera shake and critical-display settings into toggles and
 * writes each change back, playing a click through AudioManager when one exists. Two language
 * buttons switch the localization language, and each button is disabled while its language is
 * current.
 */
using UnityEngine;
using UnityEngine.UI;
using General;
using General.AudioManager;
using PluginWrappers.Localization.Controller;


namespace General.Settings
{
    public class SettingsWindow : MonoBehaviour
    {
        [SerializeField]
        private AudioClip _clickSound;
        [SerializeField]
        private Toggle _soundsToggle;
        [SerializeField]
        private Toggle _musicToggle;
        [SerializeField]
        private Toggle _cameraShakeToggle;
        [SerializeField]
        private Toggle _displayCritToogle;

        [SerializeField]
        private Button _russianLanguageButton;
        [SerializeField]
        private Button _englishLanguageButton;


        private void Awake()
        {
            // isOn is set before any listener is attached, so loading the stored values does not
            // trigger the handlers below.
            _soundsToggle.isOn = PlayerInfo.Instance.Sounds;
            _musicToggle.isOn = PlayerInfo.Instance.Music;
            _cameraShakeToggle.isOn = PlayerInfo.Instance.CameraShake;
            _displayCritToogle.isOn = PlayerInfo.Instance.DisplayCritical;

            _soundsToggle.onValueChanged.AddListener((bool value) =>
            {
                // The flag is stored before the click is played, so turning sounds off silences
                // this click and turning them on plays it.
                PlayerInfo.Instance.Sounds = value;

                // The null check lets the window work in a scene that has no AudioManager.
                if (AudioManager.AudioManager.Instance != null)
                    AudioManager.AudioManager.Instance.PlaySound(_clickSound, 1f);
            });

            _musicToggle.onValueChanged.AddListener((bool value) =>
            {
                PlayerInfo.Instance.Music = value;

                if (AudioManager.AudioManager.Instance != null)
                {
                    // Starts or stops the music source immediately, alongside the stored setting.
                    AudioManager.AudioManager.Instance.SetMusicState(value);
                    AudioManager.AudioManager.Instance.PlaySound(_clickSound, 1f);
                }
            });

            _cameraShakeToggle.onValueChanged.AddListener((bool value) =>
            {
                PlayerInfo.Instance.CameraShake = value;

                if (AudioManager.AudioManager.Instance != null)
                    AudioManager.AudioManager.Instance.PlaySound(_clickSound, 1f);
            });

            _displayCritToogle.onValueChanged.AddListener((bool value) =>
            {
                PlayerInfo.Instance.DisplayCritical = value;

                if (AudioManager.AudioManager.Instance != null)
                    AudioManager.AudioManager.Instance.PlaySound(_clickSound, 1f);
            });


            _russianLanguageButton.onClick.AddListener(()=>
            {
                I2TranslateController.Instance.SetLanguage(SystemLanguage.Russian);

				UpdateLanguageButtons();
			});

			_englishLanguageButton.onClick.AddListener(()=>
			{
                I2TranslateController.Instance.SetLanguage(SystemLanguage.English);

				UpdateLanguageButtons();
			});

		}

		/// <summary>
		/// Refreshed once on open, so the button for the current language starts disabled.
		/// </summary>
		private void Start()
		{
			UpdateLanguageButtons();
		}

		private void UpdateLanguageButtons()
		{
            // With Russian current, the Russian button is disabled and the English button enabled;
            // any other language leaves both buttons enabled.
            _russianLanguageButton.interactable = !(I2TranslateController.Instance.CurrentLanguage == SystemLanguage.Russian);
			_englishLanguageButton.interactable = !(I2TranslateController.Instance.CurrentLanguage == SystemLanguage.English);
		}
    }
}
