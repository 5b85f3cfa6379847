/*
 * Drives the referee as a small state machine. States 0–3 each show one of four pose objects and
 * move a shadow; states 4 and 5 have no pose of their own and keep the last one shown.
 * judgementMove starts a walk made of chained coroutine steps. SuaresGameManager reads
 * getJudgementState to decide when the round ends, and receives a new roll threshold when the
 * referee gets back to 0.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SuaresJudgementManager : MonoBehaviour {

	public SuaresGameManager _suaresManager;
	
	public GameObject _moveStep_0;
	public GameObject _moveStep_1;
	public GameObject _moveStep_2;
	public GameObject _moveStep_3;
	public Transform _shadowPosition;

	int _judgementState;

	bool _stepForward=true;

	/// <summary>
	/// Delay between steps, 0.125 s by default. It becomes 0.1 s before the step into 4, and a
	/// random 1–1.75 s while the referee holds at 4.
	/// </summary>
	float _nextMoveTime = 0.100f*1.250f;

	public void judgementActive () {
		_judgementState = 0;
		judgementImageChange();
		_nextMoveTime = 0.100f*1.250f;
	}

	public int getJudgementState(){
		return _judgementState;
	}

	public void judgementMove(){
		StartCoroutine("judgementStateChange", _nextMoveTime);
	}

	void judgementImageChange(){
		switch(_judgementState){
			case 0:
				_moveStep_0.gameObject.SetActive(true);
				_moveStep_1.gameObject.SetActive(false);
				_moveStep_2.gameObject.SetActive(false);
				_moveStep_3.gameObject.SetActive(false);
				_shadowPosition.localPosition = new Vector2(4,-38);
	
				break;
			case 1:
				_moveStep_0.gameObject.SetActive(false);
				_moveStep_1.gameObject.SetActive(true);
				_moveStep_2.gameObject.SetActive(false);
				_moveStep_3.gameObject.SetActive(false);
				_shadowPosition.localPosition = new Vector2(1,-35);
				//재빨리 몸을 숙였을때
				if(Utils.getRandomInt(0,100)<20){
					if(_stepForward)
						_stepForward=false;
					else
						_stepForward=false;
				}
				break;
			case 2:
				_moveStep_0.gameObject.SetActive(false);
				_moveStep_1.gameObject.SetActive(false);
				_moveStep_2.gameObject.SetActive(true);
				_moveStep_3.gameObject.SetActive(false);
				_shadowPosition.localPosition = new Vector2(-34,-35);
				
				//재빨리 몸을 숙였을때
				if(Utils.getRandomInt(0,100)<30){
					if(_stepForward)
						_stepForward=false;
					else
						_stepForward=false;
				}
				break;
			case 3:
				_moveStep_0.gameObject.SetActive(false);
				_moveStep_1.gameObject.SetActive(false);
				_moveStep_2.gameObject.SetActive(false);
				_moveStep_3.gameObject.SetActive(true);
				_shadowPosition.localPosition = new Vector2(-51,-38);
				break;
		}
		
	}

	/// <summary>
	/// A full walk goes 0→1→2→3 at 0.125 s per step, then 3→4 after 0.1 s, holds at 4 for 1–1.75 s,
	/// steps to 5, is reset to 3, and then goes 2→1→0 at 0.125 s per step.
	/// </summary>
	IEnumerator judgementStateChange(float time) {
		yield return new WaitForSeconds(time);
		StopCoroutine("judgementStateChange");
		
		if(!_suaresManager._gameOver){
			if(_stepForward){
				// Goes forward through the poses to 4 when _stepForward is true, and back toward 0
				// when it is false.
				++_judgementState;
			}else{
				--_judgementState;
			}
			
			judgementImageChange();
	
			//감독의 이미지 위치
			if(_judgementState == 4){
				_nextMoveTime = Utils.getRandomFloat(1.0f, 1.75f);
				StartCoroutine("judgementStateChange",_nextMoveTime );
			}else if(_judgementState == 5 || _judgementState == 0){
				_nextMoveTime = 0.100f*1.250f;
				if(!_stepForward){
					_suaresManager.setRandomJudgement(Utils.getRandomInt(0,80));
					_stepForward = true;
					_moveStep_0.gameObject.SetActive(true);
					_moveStep_1.gameObject.SetActive(false);
					_moveStep_2.gameObject.SetActive(false);
					_moveStep_3.gameObject.SetActive(false);
				}else{
					_stepForward = false;
					_judgementState=3;
					StartCoroutine("judgementStateChange", _nextMoveTime);
				}
			}else{
				//감독이 되돌아 올때
				if(_judgementState==3){
					// This only happens on the forward step 2→3, because the return path sets
					// state 3 directly. It shortens the step into 4.
					_nextMoveTime = 0.1f;
				}
				
				StartCoroutine("judgementStateChange", _nextMoveTime);
			}
		}
	}
	
}
