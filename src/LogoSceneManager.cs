/*
 * After a 0.2-second delay started by animationStop, switches to the title scene and deactivates
 * this logo object.
 */
using UnityEngine;
using System.Collections;

public class LogoSceneManager : MonoBehaviour {

	public TitleSceneManager _titleMenuManager;

	private void animationStop() {
		StartCoroutine ("sleep", 0.2f);
	}

	IEnumerator sleep(float time)
	{
		yield return new WaitForSeconds(time);
		StopCoroutine("sleep");
		
		_titleMenuManager.titleSceneActive ();
		gameObject.SetActive (false);
	}
}
