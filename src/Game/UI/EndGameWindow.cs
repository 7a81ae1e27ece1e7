/*
 * Fills and shows the shared "CompleteWindow" for a failed or completed stage, with a localized
 * caption and message and the reward amount, and wires its buttons to the caller's callback. Each
 * Show call removes the listener it added the time before, so showing the window again does not
 * stack old callbacks. The fail variant hides the double button, while the complete variant shows
 * it only on request and reports which button was pressed.
 */
using System;
using Menu.UI;
using UnityEngine;
using UnityEngine.Events;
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

	// The listeners added at the last showing, removed at the next so that one click runs only
	// the newest callback; other listeners on the buttons, such as their click sound, stay.
	private UnityAction _completeListener = () => { };
	private UnityAction _doubleListener = () => { };

    public void ShowFailStageWindow(int reward, Action onAction)
    {
        MainMenuWindowsManager.Instance.OnlyOpenWindow("CompleteWindow", true);

		_captionText.text = I2TranslateController.Instance.Get("STAGE_FAILED");
        // The message says whether the reward is doubled, based on PlayerInfo's CredisDoubler
        // flag.
        _messageText.text = PlayerInfo.Instance.CredisDoubler ? I2TranslateController.Instance.Get("YOUR_DOUBLE_REWARD") : I2TranslateController.Instance.Get("YOUR_REWARD");
        _rewardText.text = reward.ToString();

		// A failed stage never offers doubling, and hiding the button here also undoes a
		// showDouble of true from an earlier completed-stage showing.
		_doubleButton.gameObject.SetActive(false);

		_completeButton.onClick.RemoveListener(_completeListener);
		_completeListener = () =>
		{
			// The null-conditional makes the click do nothing when no callback was passed.
			onAction?.Invoke();
		};
		_completeButton.onClick.AddListener(_completeListener);
    }

	public void ShowCompleteStageWindow(int reward, bool showDouble, Action<bool> onAction)
	{
		MainMenuWindowsManager.Instance.OnlyOpenWindow("CompleteWindow", true);

		_captionText.text = I2TranslateController.Instance.Get("STAGE_COMPLETED");
	    // Precedence runs from a pending double offer, to an owned doubler, to the plain reward
	    // text; for example, showDouble false with CredisDoubler true shows YOUR_DOUBLE_REWARD.
	    _messageText.text = showDouble ? I2TranslateController.Instance.Get("DOUBLE_REWARD_REQUEST") : PlayerInfo.Instance.CredisDoubler ? I2TranslateController.Instance.Get("YOUR_DOUBLE_REWARD") : I2TranslateController.Instance.Get("YOUR_REWARD");
		_rewardText.text = reward.ToString();

		_doubleButton.gameObject.SetActive(showDouble);
		_doubleButton.onClick.RemoveListener(_doubleListener);
		_doubleListener = () =>
		{
			// true tells the caller the player chose the double-reward button; onAction is called
			// without a null check, so it must be non-null here.
			onAction(true);
		};
		_doubleButton.onClick.AddListener(_doubleListener);

		_completeButton.onClick.RemoveListener(_completeListener);
		_completeListener = ()=>
		{
			// false tells the caller the player accepted the reward without doubling.
			onAction(false);
		};
		_completeButton.onClick.AddListener(_completeListener);
	}


}
}
