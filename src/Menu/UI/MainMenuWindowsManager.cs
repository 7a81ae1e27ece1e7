using UnityEngine;

namespace Menu.UI
{
    /// <summary>
    /// Shows and hides the scene's windows by their object names.
    /// </summary>
    public class MainMenuWindowsManager : MonoBehaviour
    {
        public static MainMenuWindowsManager Instance { get; private set; }

        [SerializeField] private GameObject[] _windows;

        private void Awake()
        {
            Instance = this;
        }

        /// <summary>
        /// Shows the named window; hideOthers hides every other window (false leaves them as they are).
        /// </summary>
        public void OnlyOpenWindow(string windowName, bool hideOthers)
        {
            foreach (var window in _windows)
            {
                if (window.name == windowName)
                {
                    window.SetActive(true);
                }
                else if (hideOthers)
                {
                    window.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Back to the main view: opens no window, so with hideOthers every window is hidden.
        /// </summary>
        public void GoMain(bool hideOthers)
        {
            OnlyOpenWindow(null, hideOthers);
        }
    }
}
