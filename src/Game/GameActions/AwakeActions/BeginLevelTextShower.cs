using System;
using System.Collections;
using General;
using PluginWrappers.Localization.Controller;
using UnityEngine;
using UnityEngine.UI;

namespace Game.GameActions.AwakeActions
{
    /// <summary>
    /// Shows the stage's intro text with the level number, hides it after a while, then calls back.
    /// </summary>
    public class BeginLevelTextShower : MonoBehaviour
    {
        [SerializeField] private Text _text;
        [SerializeField] private float _duration = 2.5f;

        public void Action(Action onComplete)
        {
            StartCoroutine(Show(onComplete));
        }

        private IEnumerator Show(Action onComplete)
        {
            _text.text = string.Format(I2TranslateController.Instance.Get("STAGE_BEGIN"), PlayerInfo.Instance.GameLevel);
            yield return new WaitForSeconds(_duration);

            gameObject.SetActive(false);
            onComplete?.Invoke();
        }
    }
}
