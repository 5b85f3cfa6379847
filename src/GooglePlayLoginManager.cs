using UnityEngine;
using GooglePlayGames;

// The Google Play sign in screen, opened by the main menu (loginScene 0) or the result scene (loginScene 1)
public class GooglePlayLoginManager : MonoBehaviour {

	public MainMenuManager _mainMenuManager;
	public ResultSceneManager _resultSceneManager;

	// Button: sign in
	void Button_GooglePlayLogIn() {
		PlayGamesPlatform.DebugLogEnabled = true;
		PlayGamesPlatform.Activate();
		Social.localUser.Authenticate((bool success) => {
			if (success == true) {
				GlobalData.Instance.googlePlayLoginState = 1;
				// Remembered, so the next launch signs in by itself
				GlobalData.Instance._dataManger.setData("_googlePlayLog", 1);
				GlobalData.Instance._dataManger.saveData();
				if (GlobalData.Instance.loginScene == 0) {
					_mainMenuManager.GooglePlayLogInComplete();
				} else {
					_resultSceneManager.GooglePlayAchievements();
				}
			} else {
				GlobalData.Instance.googlePlayLoginState = 0;
			}
		});
	}

	// Button: cancel
	void Button_GooglePlayCancel() {
		if (GlobalData.Instance.loginScene == 0) {
			_mainMenuManager.touchStateChange();
			gameObject.SetActive(false);
		} else {
			_resultSceneManager.GoogleLogInCancle();
		}
	}
}
