using System;
using Menu.UI;
using UnityEngine;
using UnityEngine.UI;
using General;
using PluginWrappers.Localization.Controller;


namespace Game.UI
{
public class EndGameWindow : MonoBehaviour {

    [SerializeField]
    private Text _captionText;
    [SerializeField]
    private Text _messageText;
    [SerializeField]
    private Text _rewardText;
    [SerializeField]
    private Button _completeButton;
	[SerializeField]
	private Button _doubleButton;

    public void ShowFailStageWindow(int reward, Action onAction)
    {
        // The same "CompleteWindow" is used for both failure and completion; only texts and
        // buttons differ.
        MainMenuWindowsManager.Instance.OnlyOpenWindow("CompleteWindow", true);

		_captionText.text = I2TranslateController.Instance.Get("STAGE_FAILED");
        _messageText.text = PlayerInfo.Instance.CredisDoubler ? I2TranslateController.Instance.Get("YOUR_DOUBLE_REWARD") : I2TranslateController.Instance.Get("YOUR_REWARD");
        _rewardText.text = reward.ToString();

		// A failed stage never offers the double reward.
		_doubleButton.gameObject.SetActive(false);

		// Listeners are added on every call and never removed, so showing the window twice makes
		// one click run the callback twice.
		_completeButton.onClick.AddListener(() =>
		{
			onAction?.Invoke();
		});
    }

	public void ShowCompleteStageWindow(int reward, bool showDouble, Action<bool> onAction)
	{
		MainMenuWindowsManager.Instance.OnlyOpenWindow("CompleteWindow", true);

		_captionText.text = I2TranslateController.Instance.Get("STAGE_COMPLETED");
	    _messageText.text = showDouble ? I2TranslateController.Instance.Get("DOUBLE_REWARD_REQUEST") : PlayerInfo.Instance.CredisDoubler ? I2TranslateController.Instance.Get("YOUR_DOUBLE_REWARD") : I2TranslateController.Instance.Get("YOUR_REWARD");
		_rewardText.text = reward.ToString();

		// When the double offer is hidden, its listener is still attached but cannot be clicked.
		_doubleButton.gameObject.SetActive(showDouble);
		_doubleButton.onClick.AddListener(() =>
		{
			onAction(true);
		});

		_completeButton.onClick.AddListener(()=>
		{
			onAction(false);
		});
	}


}
}
