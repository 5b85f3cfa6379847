/*
 * Runs one round of the game: while _touchState is set, the attacker loops between a ready pose
 * and an attack pose, and each attack adds a growing combo bonus to the score. Meanwhile a
 * referee, driven by SuaresJudgementManager, walks in at random. GameInit resets all state and
 * starts the referee timer. Update ends the round if the attacker is still attacking once the
 * referee reaches state 4 or more, or if the idle timer reaches 5 seconds. The score is kept in
 * the shared data manager under "_gameScore", and the coroutines start and stop each other by
 * name.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SuaresGameManager : MonoBehaviour {

	public SuaresJudgementManager _judgementManager;
	public CameraShakeManager _camearShakeManager;
	public ResultSceneManager _resultScene;

	public GameObject _attackReadyObject;
	public GameObject _attackObject;
	public GameObject _basicObject;
	public GameObject _enemyObject;

	public GameObject _particlePannel;
	public GameObject _particlePrefab;
	public GameObject _particleScene;
	
	GameObject _particleObject;
	
	public UISprite _timeGage;
	public UILabel _labelScore;

	bool _touchState;
	public bool _gameOver;
	
	/// <summary>
	/// Threshold for the referee roll in randomJudgement. It grows by 5 on each miss, drops to 0 on
	/// a hit, and is set to a random 0–79 by the referee when it returns to rest.
	/// </summary>
	int _randomJudgement;
	int _judgementRoll;
	
	//스코어
	float _score;
	//시간
	float _gameTime;
	//컴보카운트
	int _comboCount;
	//게이지 초기값
	float _gageValue = 1.0f;

	// Use this for initialization
	void Start () {
		this.gameObject.SetActive(true);
		GameInit();
	}

	// Update is called once per frame
	void Update () {
		//수아레스가 공격을 하고 있는데 감독이 들어오면 게임종료
		if((_touchState && _judgementManager.getJudgementState() >= 4 && !_gameOver) || ( _gameTime>=5 && !_gameOver)){
			// Setting _gameOver first makes sure the whistle and the result scene are triggered
			// only once, not again on later frames.
			_gameOver = true;
			GlobalData.Instance._soundController.SoundStop();
			GlobalData.Instance._soundController.SoundOneShot("Sound/whistle02",1.2f);
			_resultScene.ResultSceneActive();
		}

		//리절트 씬으로 넘어가면 리턴
		if(_gameOver)
			return;

		//시간에 맞춰 스코어 증가
		GlobalData.Instance._dataManger.setData("_gameScore",GlobalData.Instance._dataManger.getFloatData("_gameScore")+Time.deltaTime);

		// Attacking drains the timer and not attacking fills it, so the round ends after a net 5
		// seconds without attacking. The clamp below keeps the timer in the range 0..5.
		if(_touchState){
			_gameTime-= Time.deltaTime;
		}else{
			_gameTime += Time.deltaTime;
		}

		if(_gameTime >= 5)
			_gameTime = 5;
		else if(_gameTime <= 0)
			_gameTime = 0;

		_labelScore.text = string.Format("{0:0}",GlobalData.Instance._dataManger.getFloatData("_gameScore"));
		// The gauge shows the time left: a _gameTime of 2 gives (5-2)/5 = 0.6.
		_timeGage.fillAmount = (5-_gameTime)/5;
	}

	public void GameInit(){
		Utils.RandomInit();
		_touchState = false;
		_gameOver = false;
		_randomJudgement = 10;

		//게이지 초기화
		this._gageValue = 1.0f;

		//스코어 초기화
		GlobalData.Instance._dataManger.setData("_gameScore",0f);
		//타임 초기화
		_gameTime = 0;

		// 컴보 초기화
		_comboCount = 0;
		
		//기본
		_basicObject.gameObject.SetActive(true);
		//기본적인 적
		_enemyObject.gameObject.SetActive(true);
		//공격시 적
		_attackObject.gameObject.SetActive(false);
		//공격 준비시
		_attackReadyObject.gameObject.SetActive(false);
		
		//감독 초기화
		_judgementManager.judgementActive();
		
		// Starts the referee roll, which reschedules itself after a random 0.2–1 s delay each
		// time.
		StartCoroutine("randomJudgement", Utils.getRandomFloat(0.2f,1f));
		
		GlobalData.Instance._soundController.SoundBGM("Sound/bgm",true);
		
		// The play-time counter runs only while the Google Play login state is 1.
		if(GlobalData.Instance.googlePlayLoginState == 1)
			StartCoroutine("PlayTimeCheck",1f);
	}
	
	public void thisSceneDestroy(){
		this.gameObject.SetActive(false);
	}
	
	public void setRandomJudgement(int _value){
		_randomJudgement = _value;
	}

	//본격적인 수아레스의 행동
	void _suaresAttack_Start(){
		//게임이 오버되면 리턴
		if(_gameOver)
			return;
		_touchState = true;
		_basicObject.gameObject.SetActive(false);
		//기본적인 적
		_enemyObject.gameObject.SetActive(false);
		//공격 준비시
		_attackReadyObject.gameObject.SetActive(true);
		
		if(_touchState)
			StartCoroutine("attackReady", 0.1f);
	}
	
	void _suaresAttack_Stop(){
		//게임이 오버되면 리턴
		if(_gameOver)
			return;
		_comboCount = 0;
		// Cancels the pending ready step. A running attackIng is left alone, but it re-checks
		// _touchState after its wait, so it does not restart the loop.
		StopCoroutine("attackReady");

		_touchState = false;
		_basicObject.gameObject.SetActive(true);
		//기본적인 적
		_enemyObject.gameObject.SetActive(true);
		//공격시 적
		_attackObject.gameObject.SetActive(false);
		//공격 준비시
		_attackReadyObject.gameObject.SetActive(false);
		
	}
	
	IEnumerator attackReady(float time) {
		GlobalData.Instance._soundController.SoundOneShot("Sound/bite",1f);
		yield return new WaitForSeconds(time);
		StopCoroutine("attackReady");
		
		// Checked again after the wait, because the touch may have been released or the round may
		// have ended in the meantime.
		if(_touchState && !_gameOver){
			_attackReadyObject.gameObject.SetActive(false);
			_attackObject.gameObject.SetActive(true);
			
			_camearShakeManager.cameraShakeActive(_attackObject.gameObject);
			
			// Each attack spawns a new particle object under the panel at local position
			// (0,-280,0).
			_particleObject = PrefabCreate(_particleObject, _particlePrefab, _particlePannel, new Vector3(0,-280,0));
			StartCoroutine("attackIng", 0.5f);
		}
	}
	
	IEnumerator attackIng(float time) {
		GlobalData.Instance._soundController.SoundOneShot("Sound/scream_24",1f);
		
		// The bonus grows with each attack in an unbroken chain: the first attack adds 1, the
		// second 2, the third 3, so three attacks give 6. _suaresAttack_Stop resets the chain.
		++_comboCount;
		GlobalData.Instance._dataManger.setData("_gameScore",GlobalData.Instance._dataManger.getFloatData("_gameScore")+_comboCount);
		
		yield return new WaitForSeconds(time);
		StopCoroutine("attackIng");
		if(_touchState && !_gameOver){
			_attackReadyObject.gameObject.SetActive(true);
			_attackObject.gameObject.SetActive(false);
			// One cycle takes about 0.1 s in the ready pose plus 0.5 s in the attack pose.
			StartCoroutine("attackReady", 0.1f);
		}
	}
	
	IEnumerator randomJudgement(float time) {
		yield return new WaitForSeconds(time);
		StopCoroutine("randomJudgement");
		
		if(!_gameOver){
			// Rolls only while the referee is at rest in state 0. Integer Random.Range excludes
			// its max, so the roll is 0..159. Starting at 10, a roll of 50 misses and raises the
			// threshold to 15; a later roll of 12 hits, resets it to 0 and starts the referee
			// walk.
			if(_judgementManager.getJudgementState()==0){
				_judgementRoll = Utils.getRandomInt(0,160);
				
				if(_randomJudgement>=_judgementRoll){
					_randomJudgement = 0;
					_judgementManager.judgementMove();
				}else{
					_randomJudgement += 5;
				}
			}
			// Keeps rescheduling itself until the round is over.
			StartCoroutine("randomJudgement", Utils.getRandomFloat(0.2f,1f));
		}
	}
	
	/// <summary>
	/// Adds 1 to "_gamePlayCTime" each second and reschedules itself without checking _gameOver.
	/// </summary>
	IEnumerator PlayTimeCheck(float time){
		yield return new WaitForSeconds(time);
		StopCoroutine("PlayTimeCheck");
		GlobalData.Instance._dataManger.setData("_gamePlayCTime",GlobalData.Instance._dataManger.getFloatData("_gamePlayCTime")+1);
		StartCoroutine("PlayTimeCheck",1f);
	}
	
	/// <summary>
	/// Ignores the incoming _gObject value and returns a fresh instance. The instance is parented
	/// to _parent, takes the parent's local scale, and is placed at _position in the parent's
	/// space.
	/// </summary>
	GameObject PrefabCreate(GameObject _gObject, GameObject _prefab, GameObject _parent, Vector3 _position){
		
		_gObject = (GameObject)Instantiate(_prefab);
		_gObject.transform.parent = _parent.transform;
		_gObject.transform.localScale = _parent.transform.localScale;
		_gObject.transform.localPosition = _position;

		return _gObject;
	}

}
