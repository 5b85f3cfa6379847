/*
 * Shows the title screen with its music and banner ad. titleAnimationStop waits 0.5 s through
 * sleep, then opens the main menu and hides the title.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TitleSceneManager : MonoBehaviour {

	public mainGameManager _mainGameManager;
	public MainMenuManager _mainMenuManager;
	
	
	void titleAnimationStop(){
		StartCoroutine("sleep", 0.5f);
	}
	
	public void titleSceneActive(){
	
		this.gameObject.SetActive(true);
		GlobalData.Instance._soundController.SoundBGM("Sound/Title_2",true);
		_mainGameManager._bannerView(true);
	}


	IEnumerator sleep(float time) {
		yield return new WaitForSeconds(time);
		_mainMenuManager.menuSceneActive(false);
		this.gameObject.SetActive(false);
	}
}
