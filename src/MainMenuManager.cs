/*
 * Runs the main menu. It loops three "bless" objects through a chain of timed coroutines, accepts
 * button and back-key input only while _touchState is true, and treats the Android back key as a
 * two-press exit behind a toast. On entry it either shows the Google Play login scene or signs in
 * directly. After a successful sign-in, LoginCheck updates a stored daily attendance streak and
 * reports the matching achievement. Coroutines are started and stopped by string name, so each
 * name must match its method name exactly.
 */
using UnityEngine;
using System.Collections;
using GooglePlayGames;

public class MainMenuManager : MonoBehaviour {

	public mainGameManager _mainGameManager;
	public SuaresGameManager _suaresGameManager;

	public GameObject _exitToast;
	public GameObject _bless0;
	public GameObject _bless1;
	public GameObject _bless2;
	public GameObject _suaresGameScene;

	public GameObject _googlePlayLoginScene;

	/// <summary>
	/// While true, the exit toast is showing and the next back press quits the app.
	/// </summary>
	private bool _exitPopupState;
	/// <summary>
	/// False while the login scene is up, which blocks the back key and the menu buttons that check
	/// it.
	/// </summary>
	private bool _touchState;

	private void Start () {

		_bless0.gameObject.SetActive (true);
		_bless1.gameObject.SetActive (false);
		_bless2.gameObject.SetActive (false);
		// Starts the bless loop; the first frame change comes after 0.5 seconds.
		StartCoroutine ("BlessZero", 0.5f);
	}

	private void Update () {
	
		if (Application.platform == RuntimePlatform.Android) {
			if (Input.GetKeyDown (KeyCode.Escape) && _touchState) {
				if(!_exitPopupState) {
					_exitPopupState = true;
					_exitToast.gameObject.SetActive(true);
					// sleep clears the toast and this flag after 2 seconds, so a second press must
					// come within that window to quit.
					StartCoroutine ("sleep", 2.0f);
				}
				else if (_exitPopupState) {
					// The banner is hidden before quitting.
					_mainGameManager._bannerHide();	
					Application.Quit();
				}
			} 
		}
	}

	/// <summary>
	/// Called from the sign-in callback. It re-enables input, hides the login scene, and runs the
	/// attendance check 0.1 seconds later.
	/// </summary>
	public void GooglePlayLogInComplete() {
		_touchState = true;
		_googlePlayLoginScene.gameObject.SetActive (false);
		StartCoroutine ("LoginCheck", 0.1f);
	}

	public void touchStateChange() {
		_touchState = true;
	}

	public void exitPopupStateChange(bool _state) {
		_exitPopupState = _state;
	}

	/// <summary>
	/// With _bgm true, this only restarts the title music. With false, a stored "_googlePlayLog" of
	/// 0 shows the login scene and blocks input. Otherwise it activates Play Games and signs in
	/// asynchronously; the callback records googlePlayLoginState as 1 or 0. Input is enabled before
	/// the sign-in finishes.
	/// </summary>
	public void menuSceneActive(bool _bgm) {
		gameObject.SetActive (true);
		if(_bgm){
			GlobalData.Instance._soundController.SoundBGM ("Sound/Title_2", true);
		} else {
			if(GlobalData.Instance._dataManger.getIntData("_googlePlayLog") == 0) {
				GlobalData.Instance.loginScene = 0;
				_touchState = false;
				_googlePlayLoginScene.gameObject.SetActive(true);
			} else {
				_touchState = true;
				PlayGamesPlatform.DebugLogEnabled = true;
				PlayGamesPlatform.Activate();
				Social.localUser.Authenticate((bool success) => {
					if (success == true) {
						GlobalData.Instance.googlePlayLoginState = 1;
						GooglePlayLogInComplete();
					} else {
						GlobalData.Instance.googlePlayLoginState = 0;
					}
				});
			}
		}
		// Resets the bless objects to _bless0 and starts the loop again from BlessZero.
		Start ();
	}

	private void Button_GameStart() {
		if (_touchState != true) {
			return;
		}

		// Stops whichever stage of the bless chain is pending before the menu is hidden.
		StopCoroutine ("BlessZero");
		StopCoroutine ("BlessOne");
		StopCoroutine ("BlessTwo");
		GlobalData.Instance._soundController.SoundStop ();
		_suaresGameScene.gameObject.SetActive (true);
		_suaresGameManager.GameInit ();
		this.gameObject.SetActive (false);
	}

	private void Button_WorldRankingView() {
		// The click sound plays before the input check, so blocked presses still make a sound.
		GlobalData.Instance._soundController.SoundOneShot ("Sound/menu_2", 1);
		if (_touchState != true) {
			return;
		}
		if (GlobalData.Instance.googlePlayLoginState == 1) {
			((PlayGamesPlatform)Social.Active).ShowLeaderboardUI("LEADERBOARD_ID");
		} else {
			// When not signed in, this cancels any pending exit toast and shows the login scene
			// instead of the leaderboard.
			_exitPopupState = false;
			_exitToast.gameObject.SetActive(false);
			StopCoroutine("sleep");
			GlobalData.Instance.loginScene = 0;
			_touchState = false;
			_googlePlayLoginScene.gameObject.SetActive(true);
		}
	}

	private void Button_GooglePlayLogOut() {
		GlobalData.Instance._soundController.SoundOneShot ("Sound/menu_2", 1);
		if (_touchState != true) {
			return;
		}
		if (GlobalData.Instance.googlePlayLoginState == 1) {
			// When not signed in, the else branch takes the same login fallback as
			// Button_WorldRankingView.
			Social.ShowAchievementsUI();
		} else {
			_exitPopupState = false;
			_exitToast.gameObject.SetActive(false);
			StopCoroutine("sleep");
			GlobalData.Instance.loginScene = 0;
			_touchState = false;
			_googlePlayLoginScene.gameObject.SetActive(true);
		}
	}

	public void Button_MoreGame(){
		GlobalData.Instance._soundController.SoundOneShot ("Sound/menu_2", 1);
		// Opens a store search by publisher through a market URI.
		Application.OpenURL("market://search?q=pub:Sample Publisher");
	}
	
	/// <summary>
	/// The click sound at the start confirms the first back press. After the delay, the toast hides
	/// and the exit window closes.
	/// </summary>
	IEnumerator sleep(float time) {
		GlobalData.Instance._soundController.SoundOneShot ("Sound/menu_2", 1);
		yield return new WaitForSeconds(time);
		_exitPopupState = false;
		_exitToast.gameObject.SetActive(false);
		StopCoroutine("sleep");
	}

	/// <summary>
	/// Loop stages: BlessZero shows _bless1, BlessOne shows _bless2, BlessTwo hides all three, and
	/// BlessInit waits 7 seconds before showing _bless0. One pass from BlessInit takes 0.05 + 0.05
	/// + 0.05 + 7 = 7.15 seconds.
	/// </summary>
	IEnumerator BlessZero(float time)
	{
		yield return new WaitForSeconds(time);
		StopCoroutine("BlessZero");
		
		_bless0.gameObject.SetActive (false);
		_bless1.gameObject.SetActive (true);
		_bless2.gameObject.SetActive (false);
		StartCoroutine ("BlessOne", 0.05f);
	}

	IEnumerator BlessOne(float time)
	{
		yield return new WaitForSeconds(time);
		StopCoroutine("BlessOne");
		
		_bless0.gameObject.SetActive (false);
		_bless1.gameObject.SetActive (false);
		_bless2.gameObject.SetActive (true);	
		StartCoroutine ("BlessTwo", 0.05f);
	}

	IEnumerator BlessTwo(float time)
	{
		yield return new WaitForSeconds(time);
		StopCoroutine("BlessTwo");
		
		_bless0.gameObject.SetActive (false);
		_bless1.gameObject.SetActive (false);
		_bless2.gameObject.SetActive (false);	
		StartCoroutine ("BlessInit", 7.0f);
	}

	IEnumerator BlessInit(float time)
	{
		yield return new WaitForSeconds(time);
		StopCoroutine("BlessInit");
		
		_bless0.gameObject.SetActive (true);
		_bless1.gameObject.SetActive (false);
		_bless2.gameObject.SetActive (false);
		StartCoroutine ("BlessZero", 0.05f);
	}

	/// <summary>
	/// Only runs its logic when signed in. A stored "_attendance" of 0 means no streak yet; the
	/// first achievement is reported, and only a successful report stores streak 1 with today's day
	/// and month.
	/// </summary>
	IEnumerator LoginCheck(float time)
	{
		yield return new WaitForSeconds(time);
		StopCoroutine("LoginCheck");

		if (GlobalData.Instance.googlePlayLoginState == 1) {
			if(GlobalData.Instance._dataManger.getIntData("_attendance") == 0) {		
				Social.ReportProgress("ACHIEVEMENT_ID_ATTENDANCE_1", 100.0, (bool success) => {
					if(success == true) {
						GlobalData.Instance._dataManger.setData("_attendance", 1);
						GlobalData.Instance._dataManger.setData ("_nowDay", System.DateTime.Now.Day);
						GlobalData.Instance._dataManger.setData ("_nowMonth", System.DateTime.Now.Month);
					}
				});
			} else {
				// Only the day and month are stored, not the year.
				if(System.DateTime.Now.Day == GlobalData.Instance._dataManger.getIntData("_nowDay") && System.DateTime.Now.Month == GlobalData.Instance._dataManger.getIntData("_nowMonth")) {
					// Signed in again on the same day: the streak stays as it is
				} else if(System.DateTime.Now.Day == GlobalData.Instance._dataManger.getIntData("_nowDay") + 1 && System.DateTime.Now.Month == GlobalData.Instance._dataManger.getIntData("_nowMonth")) {
					// The next day in the same month extends the streak, e.g. stored 14/3 and
					// today 15/3.
					GlobalData.Instance._dataManger.setData("_attendance", GlobalData.Instance._dataManger.getIntData("_attendance") + 1);
					GlobalData.Instance._dataManger.setData ("_nowDay", System.DateTime.Now.Day);
					GlobalData.Instance._dataManger.setData ("_nowMonth", System.DateTime.Now.Month);
				} else if(System.DateTime.Now.Day == 1) {
					// On the 1st of a month, the visit counts as consecutive only if today's month
					// follows the stored one (% 12 + 1 wraps 12 to 1) and the stored day was that
					// month's last day. Example: stored 31/1 and today 1/2 gives 1 % 12 + 1 = 2,
					// and DaysInMonth(year, 1) = 31.
					if(System.DateTime.Now.Month == GlobalData.Instance._dataManger.getIntData("_nowMonth") % 12 + 1 && GlobalData.Instance._dataManger.getIntData("_nowDay") == System.DateTime.DaysInMonth(System.DateTime.Now.Year, GlobalData.Instance._dataManger.getIntData("_nowMonth"))) {
						GlobalData.Instance._dataManger.setData("_attendance", GlobalData.Instance._dataManger.getIntData("_attendance") + 1);
						GlobalData.Instance._dataManger.setData ("_nowDay", System.DateTime.Now.Day);
						GlobalData.Instance._dataManger.setData ("_nowMonth", System.DateTime.Now.Month);
					} else {
						// Any other gap resets the streak to 1, counting from today.
						GlobalData.Instance._dataManger.setData("_attendance", 1);
						GlobalData.Instance._dataManger.setData ("_nowDay", System.DateTime.Now.Day);
						GlobalData.Instance._dataManger.setData ("_nowMonth", System.DateTime.Now.Month);
					}
				} else {
					GlobalData.Instance._dataManger.setData("_attendance", 1);
					GlobalData.Instance._dataManger.setData ("_nowDay", System.DateTime.Now.Day);
					GlobalData.Instance._dataManger.setData ("_nowMonth", System.DateTime.Now.Month);
				}

				// Reports the achievement for streaks 2 through 7; longer streaks report none. A
				// same-day revisit reports the current level again.
				if(GlobalData.Instance._dataManger.getIntData("_attendance") == 2) {
					Social.ReportProgress("ACHIEVEMENT_ID_ATTENDANCE_2", 100.0, (bool success) => {});
				} else if(GlobalData.Instance._dataManger.getIntData("_attendance") == 3) {
					Social.ReportProgress("ACHIEVEMENT_ID_ATTENDANCE_3", 100.0, (bool success) => {});
				} else if(GlobalData.Instance._dataManger.getIntData("_attendance") == 4) {
					Social.ReportProgress("ACHIEVEMENT_ID_ATTENDANCE_4", 100.0, (bool success) => {});
				} else if(GlobalData.Instance._dataManger.getIntData("_attendance") == 5) {
					Social.ReportProgress("ACHIEVEMENT_ID_ATTENDANCE_5", 100.0, (bool success) => {});
				} else if(GlobalData.Instance._dataManger.getIntData("_attendance") == 6) {
					Social.ReportProgress("ACHIEVEMENT_ID_ATTENDANCE_6", 100.0, (bool success) => {});
				} else if(GlobalData.Instance._dataManger.getIntData("_attendance") == 7) {
					Social.ReportProgress("ACHIEVEMENT_ID_ATTENDANCE_7", 100.0, (bool success) => {});
				}
			}
		}
	}
}
