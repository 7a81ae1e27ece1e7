/*
 * Runs the in-game pause menus. Opening the leave or settings window sets GameMode to Pause and
 * shows only that window, and closing either one returns to the Game state and the main view.
 * Escape opens the leave window, but only while the state is Game. Pausing and resuming are paired
 * through the shared GameMode.Instance.GameState.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Menu.UI;
using Game.Components;
using Game.Ship.Player;


namespace Game.UI
{
public class GameMenuManager : GameMonoBehavior 
{
	[SerializeField]
	private Button _openLeaveWindowButton;
	[SerializeField]
	private Button _closeLeaveWindowButton;

	[SerializeField]
	private Button _openSettingsButton;
	[SerializeField]
	private Button _closeSettingsButton;


	private void Start()
	{
        _openLeaveWindowButton.onClick.AddListener(() =>
		{
			GameMode.Instance.GameState = GameState.Pause;

			MainMenuWindowsManager.Instance.OnlyOpenWindow("ExitWindow", true);
        });

		_openSettingsButton.onClick.AddListener(() =>
		{
			GameMode.Instance.GameState = GameState.Pause;

			MainMenuWindowsManager.Instance.OnlyOpenWindow("Settings", true);
		});

        _closeLeaveWindowButton.onClick.AddListener(GoMain);
		_closeSettingsButton.onClick.AddListener(GoMain);
	}

	/// <summary>
	/// Shared close handler for both windows; it restores the Game state before returning to the
	/// main view, so the game resumes together with the view.
	/// </summary>
	private void GoMain()
	{
		GameMode.Instance.GameState = GameState.Game;

		MainMenuWindowsManager.Instance.GoMain(true);
	}

    public override void CustomUpdate()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {

            // This check keeps Escape from reopening the window while the game is already paused
            // or after the stage has ended.
            if (GameMode.Instance.GameState == GameState.Game)
            {
                GameMode.Instance.GameState = GameState.Pause;

                MainMenuWindowsManager.Instance.OnlyOpenWindow("ExitWindow", true);
            }
        }
    }
}
}
