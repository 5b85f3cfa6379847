/*
 * Starts up the app: sets a 480x800 full-screen resolution, gives the scene's SoundManager to the
 * GlobalData singleton, initializes the data manager, and starts a one-second tick that counts
 * total real time and unlocks play-time achievements. It also passes banner and full-screen ad
 * calls on to an AdmobController.
 */
using UnityEngine;
using System.Collections;


public class mainGameManager : MonoBehaviour {

	public AdmobController _bannerObject;
	
	// Use this for initialization
	void Awake () {
		//게임의 스크린 사이즈를 셋팅한다.
		Screen.SetResolution(480,800,true);

		//싱글톤에 SoundObject를 넣어준다.
		GlobalData.Instance._soundController = GameObject.Find("SoundManager").GetComponent<SoundManager>();
		//데이터 매니저 초기화
		GlobalData.Instance.DataManagerInit();
		//실시간 업적 체크 시작
		TimeCheckStart();
	}
	
	public void TimeCheckStart(){
		StartCoroutine("RealTimeCheck",1f);
	}
	
	IEnumerator RealTimeCheck(float time){
		yield return new WaitForSeconds(time);
		GlobalData.Instance._dataManger._realTime ++;
		
		// Checks the thresholds from highest to lowest and reports at most one per tick. At
		// _realTime 61 with _real_60 still 0 it reports 60; otherwise it falls through to the 30
		// check.
		if(GlobalData.Instance._dataManger._realTime > 60 && GlobalData.Instance._dataManger._real_60 == 0){
			googlePlayServiceUpload("ACHIEVEMENT_ID_REALTIME_60",60);
		}else if(GlobalData.Instance._dataManger._realTime > 30 && GlobalData.Instance._dataManger._real_30 == 0){
			googlePlayServiceUpload("ACHIEVEMENT_ID_REALTIME_30",30);
		}else if(GlobalData.Instance._dataManger._realTime > 10 && GlobalData.Instance._dataManger._real_10 == 0){
			googlePlayServiceUpload("ACHIEVEMENT_ID_REALTIME_10",10);
		}else if(GlobalData.Instance._dataManger._realTime > 5 && GlobalData.Instance._dataManger._real_5 == 0){
			googlePlayServiceUpload("ACHIEVEMENT_ID_REALTIME_5",5);
		}

		StartCoroutine("RealTimeCheck",1f);
	}
	
	void googlePlayServiceUpload(string _code, int _index){
		if(GlobalData.Instance.googlePlayLoginState == 1){
			// Reports 100% progress. A flag is set to 1 only on success, so a failed report, or
			// one skipped because the player is not logged in, is tried again on the next tick.
			Social.ReportProgress(_code, 100.0f, success => 
			{
				if(success){
					switch(_index){
						case 5:
							GlobalData.Instance._dataManger.setData("_real_5",1);
							break;
						case 10:
							GlobalData.Instance._dataManger.setData("_real_10",1);
							break;
						case 30:
							GlobalData.Instance._dataManger.setData("_real_30",1);
							break;
						case 60:
							GlobalData.Instance._dataManger.setData("_real_60",1);
							break;
					}
				}
			});
		}
	}
	
	public void _bannerView(bool _align){
		_bannerObject.viewBanner();
	}
	public void _bannerHide(){
		_bannerObject.hideBanner();
	}
	public void _fullBannerView(){
		_bannerObject.InterstitialBannerView();
	}
	
}
