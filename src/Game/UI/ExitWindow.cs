/*
 * Confirms leaving a stage: the Yes button resets PlayerInfo's GameSoft and EnemyKilled counters
 * and then loads the "Menu" scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using General;

namespace Game.UI
{
public class ExitWindow : MonoBehaviour {

    [SerializeField]
    private Button _yesButton;
    [SerializeField]
    private Button _noButton;


    private void Awake()
    {
        _yesButton.onClick.AddListener(() =>
        {
            // Zeroed before the scene load so the left run's soft currency and kill count are not
            // carried into the menu.
            PlayerInfo.Instance.GameSoft = 0;
            PlayerInfo.Instance.EnemyKilled = 0;

            SceneManager.LoadScene("Menu");
        });
    }

}
}
