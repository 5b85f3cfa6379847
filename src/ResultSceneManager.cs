using UnityEngine;

// Handles result scenes and GPGS achievements code, score reporting
public class ResultSceneManager : MonoBehaviour {
	public mainGameManager _mainGameManager;
	public SuaresGameManager _suaresGameManager;
	public MainMenuManager _mainMenuManager;
	public UnityEngine.GameObject _googlePlayLoginScene;
	private bool _popupState = false;

	void Update() {
#if UNITY_ANDROID
		// Case for if the result scene is exited using the back button on a Android device
		if( Application.platform == RuntimePlatform.Android ) {
			if( Input.GetKeyDown( KeyCode.Escape )) {
				// Only when the ad state allows it and no popup is open
				if( GlobalData.Instance._admobState && !_popupState ) {
					GlobalData.Instance._soundController.SoundOneShot("Sound/menu_2", 1f );
					// Suares leaves the scene
					_suaresGameManager.thisSceneDestroy();
					// The start menu scene launches
					_mainMenuManager.menuSceneActive(true);
					// The result scene is hidden
					gameObject.SetActive(false);
				}
			}
		}
#endif
	}

	// This function launches the result scene
	public void ResultSceneActive() {
		_popupState = false;
		// Deactivate the admob state variable
		GlobalData.Instance._admobState = false;
		GlobalData.Instance.resultCount += 1;
		// Save data
		GlobalData.Instance._dataManger.saveData();

		gameObject.SetActive(true);
		// Google play achievements and score register
		// Only activate when the player is signed in
		if( GlobalData.Instance.googlePlayLoginState == 1) {
			GooglePlayAchievements();
		}
		// Score label
		_labelScore.text = "" + (int)GlobalData.Instance._dataManger.getFloatData("_gameScore");
		// Full banner is launched per every third iteration
		if( (GlobalData.Instance.resultCount % 3) == 0) {
			_mainGameManager._fullBannerView();
		}
		// Activate the admob state variable
		GlobalData.Instance._admobState = true;

		GlobalData.Instance._soundController.SoundOneShot("Sound/over_2", 1f );
	}

	public UILabel _labelScore;
	// Function called from the google play sign in screen
	// This function is called when the player refuses to login to Google Play

	public void GoogleLogInCancle() {
		_popupState = false;
		_googlePlayLoginScene.gameObject.SetActive(false);
	}

	// Google Play achievements(including scores registration)

	public void GooglePlayAchievements() {
		_popupState = false;
		_googlePlayLoginScene.gameObject.SetActive(false);

		// Increase the number of games played when the game reaches this scene
		GlobalData.Instance._dataManger.setData("_gamePlayCount", GlobalData.Instance._dataManger.getIntData("_gamePlayCount") + 1);
		// plays
		int totalplay = GlobalData.Instance._dataManger.getIntData("_gamePlayCount");
		// score
		int tscore = (int)GlobalData.Instance._dataManger.getFloatData("_gameScore");
		// play time
		int ctime = (int)GlobalData.Instance._dataManger.getFloatData("_gamePlayCTime");
		// This data is used for achievement registrations
		// Case when the score is less than 50
		if( GlobalData.Instance._dataManger.getFloatData("_gameScore") < 50) {
			GlobalData.Instance._dataManger.setData("_swampCount", GlobalData.Instance._dataManger.getIntData("_swampCount") + 1);
			GlobalData.Instance._dataManger.setData("_honeyCount", 0);
		}
		// Case when the score is at least 100
		else if( GlobalData.Instance._dataManger.getFloatData("_gameScore") >= 100) {
			GlobalData.Instance._dataManger.setData("_swampCount", 0);
			GlobalData.Instance._dataManger.setData("_honeyCount", GlobalData.Instance._dataManger.getIntData("_honeyCount") + 1);
		}
		else {
			GlobalData.Instance._dataManger.setData("_swampCount", 0);
			GlobalData.Instance._dataManger.setData("_honeyCount", 0);
		}
	
		// Achievements for the number of games played so far
		if( totalplay == 1) {
			// Play the game once
			UnityEngine.Social.ReportProgress("ACHIEVEMENT_ID_PLAY_1", 100.0, (bool success) => {
			});
		}
		if( totalplay == 5) {
			// Play the same game for five times
			UnityEngine.Social.ReportProgress("ACHIEVEMENT_ID_PLAY_5", 100.0, (bool success) => {
			});
		}
		if( totalplay >= 30) {
			// Play thirty times
			UnityEngine.Social.ReportProgress("ACHIEVEMENT_ID_PLAY_30", 100.0, (bool success) => {
			});
		}
		if( totalplay >= 100) {
			// Play one hundred times
			UnityEngine.Social.ReportProgress("ACHIEVEMENT_ID_PLAY_100", 100.0, (bool success) => {
			});
		}
		if( totalplay >= 300) {
			// Play three hundred times
			UnityEngine.Social.ReportProgress("ACHIEVEMENT_ID_PLAY_300", 100.0, (bool success) => {
			});
		}
		if( totalplay >= 500) {
			// Play five hundred times
			UnityEngine.Social.ReportProgress("ACHIEVEMENT_ID_PLAY_500", 100.0, (bool success) => {
			});
		}
	
		// Achievements for cases when the score reaches a certain limit
		if( tscore >= 1000) {
			UnityEngine.Social.ReportProgress("ACHIEVEMENT_ID_SCORE_1000", 100.0, (bool success) => {
			});
		}
		else if( tscore >= 500) {
			UnityEngine.Social.ReportProgress("ACHIEVEMENT_ID_SCORE_500", 100.0, (bool success) => {
			});
		}
		else if( tscore >= 300) {
			UnityEngine.Social.ReportProgress("ACHIEVEMENT_ID_SCORE_300", 100.0, (bool success) => {
			});
		}
		else if( tscore >= 150) {
			UnityEngine.Social.ReportProgress("ACHIEVEMENT_ID_SCORE_150", 100.0, (bool success) => {
			});
		}
		else if( tscore >= 50) {
			UnityEngine.Social.ReportProgress("ACHIEVEMENT_ID_SCORE_50", 100.0, (bool success) => {
			});
		}
		else if( tscore == 5) {
			UnityEngine.Social.ReportProgress("ACHIEVEMENT_ID_SCORE_5", 100.0, (bool success) => {
			});
		}
	
		// Achievements for playtime cases
		if( ctime >= 10) {
			UnityEngine.Social.ReportProgress("ACHIEVEMENT_ID_TIME_10", 100.0, (bool success) => {
			});
		}
		if( ctime >= 30) {
			UnityEngine.Social.ReportProgress("ACHIEVEMENT_ID_TIME_30", 100.0, (bool success) => {
			});
		}
		if( ctime >= 60) {
			UnityEngine.Social.ReportProgress("ACHIEVEMENT_ID_TIME_60", 100.0, (bool success) => {
			});
		}
		if( ctime >= 120) {
			UnityEngine.Social.ReportProgress("ACHIEVEMENT_ID_TIME_120", 100.0, (bool success) => {
			});
		}
		if( ctime >= 300) {
			UnityEngine.Social.ReportProgress("ACHIEVEMENT_ID_TIME_300", 100.0, (bool success) => {
			});
		}
	
		// Case when the score stayed below 50 for five consecutive games
		if( GlobalData.Instance._dataManger.getIntData("_swampCount") == 5) {
			// Achievements unlocked
			UnityEngine.Social.ReportProgress("ACHIEVEMENT_ID_SWAMP", 100.0, (bool success) => {
			});
		}
		// Case when the score is at least 100 for five consecutive games
		else if( GlobalData.Instance._dataManger.getIntData("_honeyCount") == 5) {
				// Achievements unlocked
			UnityEngine.Social.ReportProgress("ACHIEVEMENT_ID_HONEY", 100.0, (bool success) => {
			});
		}
		
		// Score registration; the result is ignored
		UnityEngine.Social.ReportScore((int)GlobalData.Instance._dataManger.getFloatData("_gameScore"), "LEADERBOARD_ID", (bool success) => {
		});
	}

	// Button: again
	void Button_Again() {
		GlobalData.Instance._soundController.SoundOneShot("Sound/menu_2", 1f );
		if( !GlobalData.Instance._admobState || _popupState ) {
			return;
		}
		_suaresGameManager.GameInit();
		gameObject.SetActive(false);
	}

	// Button: menu
	void Button_Menu() {
		GlobalData.Instance._soundController.SoundOneShot("Sound/menu_2", 1f );
		if( !GlobalData.Instance._admobState || _popupState ) {
			return;
		}
		if( GlobalData.Instance.googlePlayLoginState == 1) {
			((GooglePlayGames.PlayGamesPlatform) UnityEngine.Social.Active).ShowLeaderboardUI("LEADERBOARD_ID");
		}
		else {
			_popupState = true;
			GlobalData.Instance.loginScene = 1;
			_googlePlayLoginScene.gameObject.SetActive(true);
		}
	}

	// Button: Google play
	void Button_GooglePlay() {
		GlobalData.Instance._soundController.SoundOneShot("Sound/menu_2", 1f );
		if( !GlobalData.Instance._admobState || _popupState ) {
			return;
		}
		if( GlobalData.Instance.googlePlayLoginState == 1) {
			UnityEngine.Social.ShowAchievementsUI();
		}
		else {
			_popupState = true;
			GlobalData.Instance.loginScene = 1;
			_googlePlayLoginScene.gameObject.SetActive(true);
		}
	}

	// AdMob ad is set back to true when the ad is closed
	public void PopBannerRecived() {
		GlobalData.Instance._admobState = true;
	}
}
