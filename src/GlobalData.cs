using UnityEngine;

// Singleton holding the state shared by every scene
public class GlobalData {

	private static GlobalData _instance;

	public static GlobalData Instance {
		get {
			if( _instance == null) {
				_instance = new GlobalData();
			}
			return _instance;
		}
	}

	public SoundManager _soundController;
	public DataManager _dataManger;

	// 1 when signed in to Google Play
	public int googlePlayLoginState;
	// Which scene opened the Google Play sign in screen: 0 the main menu, 1 the result scene
	public int loginScene;
	// False while the result scene is showing an ad
	public bool _admobState;
	public int resultCount;

	// Options, both on by default
	public int gameOptionSound = 1;
	public int gameOptionVibrator = 1;

	public void DataManagerInit() {
		_dataManger = new DataManager();
	}
}
