// The host's part, which Unity's scene, animations and touch input do on a phone: it builds the
// scene's objects and wires their public fields as the scene would, plays the logo's and the
// title's animations, then reads typed commands and prints what the screen shows after each.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

// An animation that ends by sending its animation event to its object, played each time the object
// is shown.
public class AnimationPlayer : MonoBehaviour {
	/// <summary>
	/// Seconds from being shown to the event; at the 1/30 s frame this is about 60 frames.
	/// </summary>
	public float length = 2f;
	public string animationEvent;
	/// <summary>
	/// Counts up from 0 while playing and is set to -1 once the event is sent, so the event fires
	/// once per showing; OnEnable restarts it each time the object is shown again.
	/// </summary>
	float _time;

	void OnEnable() {
		_time = 0;
	}

	void Update() {
		if (_time < 0) {
			return;
		}
		_time += Time.deltaTime;
		if (_time >= length) {
			_time = -1;
			// SendMessage reaches every behaviour on this object, so any behaviour beside this one
			// with a method of that name receives the event.
			gameObject.SendMessage(animationEvent);
		}
	}
}

/// <summary>
/// One run's wired objects: Run feeds it one command and Shown returns the screen; game is kept
/// because hold and release go only to it.
/// </summary>
public class Scene {
	public GameObject game;

	public Scene() {
		// Reset comes first so objects of an earlier Scene, the cached prefs, the social platform,
		// the quit flag and a pending key are all dropped before building.
		Engine.Reset();
		new GameObject("SoundManager").AddComponent<SoundManager>();
		GameObject main = new GameObject("main");
		mainGameManager mainGame = main.AddComponent<mainGameManager>();
		mainGame._bannerObject = main.AddComponent<AdmobController>();

		// Until Engine.Load at the end, showing objects or adding components wakes nothing, so
		// every field below is set before any Awake or OnEnable can read it.
		GameObject logo = Node("logo", null, true);
		GameObject title = Node("title", null, false);
		GameObject menu = Node("menu", null, false);
		game = Node("game", null, false);
		GameObject result = Node("result", null, false);
		GameObject popup = Node("googlePlayLogin", null, false);

		LogoSceneManager logoManager = logo.AddComponent<LogoSceneManager>();
		logo.AddComponent<AnimationPlayer>().animationEvent = "animationStop";
		TitleSceneManager titleManager = title.AddComponent<TitleSceneManager>();
		title.AddComponent<AnimationPlayer>().animationEvent = "titleAnimationStop";
		MainMenuManager menuManager = menu.AddComponent<MainMenuManager>();
		SuaresGameManager gameManager = game.AddComponent<SuaresGameManager>();
		SuaresJudgementManager judgementManager = game.AddComponent<SuaresJudgementManager>();
		ResultSceneManager resultManager = result.AddComponent<ResultSceneManager>();

		logoManager._titleMenuManager = titleManager;
		titleManager._mainGameManager = mainGame;
		titleManager._mainMenuManager = menuManager;

		menuManager._mainGameManager = mainGame;
		menuManager._suaresGameManager = gameManager;
		menuManager._bless0 = Node("bless0", menu, true);
		menuManager._bless1 = Node("bless1", menu, false);
		menuManager._bless2 = Node("bless2", menu, false);
		menuManager._exitToast = Node("exitToast", menu, false);
		menuManager._suaresGameScene = game;
		menuManager._googlePlayLoginScene = popup;

		judgementManager._suaresManager = gameManager;
		judgementManager._moveStep_0 = Node("referee0", game, true);
		judgementManager._moveStep_1 = Node("referee1", game, false);
		judgementManager._moveStep_2 = Node("referee2", game, false);
		judgementManager._moveStep_3 = Node("referee3", game, false);
		judgementManager._shadowPosition = Node("shadow", game, true).transform;
		gameManager._judgementManager = judgementManager;
		gameManager._camearShakeManager = game.AddComponent<CameraShakeManager>();
		gameManager._resultScene = resultManager;
		gameManager._attackReadyObject = Node("ready", game, false);
		gameManager._attackObject = Node("bite", game, false);
		gameManager._basicObject = Node("basic", game, true);
		gameManager._enemyObject = Node("enemy", game, true);
		gameManager._particlePannel = Node("particlePanel", game, true);
		// A prefab is an asset, not a shown object of the scene.
		gameManager._particlePrefab = Node("particle", Node("assets", null, false), true);
		gameManager._labelScore = Node("score", game, true).AddComponent<UILabel>();
		gameManager._timeGage = Node("gauge", game, true).AddComponent<UISprite>();

		resultManager._mainGameManager = mainGame;
		mainGame._bannerObject._resultScene = resultManager;
		resultManager._suaresGameManager = gameManager;
		resultManager._mainMenuManager = menuManager;
		resultManager._googlePlayLoginScene = popup;
		resultManager._labelScore = Node("resultScore", result, true).AddComponent<UILabel>();

		GooglePlayLoginManager popupManager = popup.AddComponent<GooglePlayLoginManager>();
		popupManager._mainMenuManager = menuManager;
		popupManager._resultSceneManager = resultManager;

		// Only now do the shown objects wake, in creation order, with Awake and OnEnable on their
		// behaviours.
		Engine.Load();
	}

	/// <summary>
	/// The shown flag is set before parenting; before Load neither step wakes anything.
	/// </summary>
	static GameObject Node(string name, GameObject parent, bool shown) {
		GameObject go = new GameObject(name);
		go.SetActive(shown);
		if (parent != null) {
			go.transform.parent = parent.transform;
		}
		return go;
	}

	public void Run(string line) {
		string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		// An empty or blank line falls to the default case and prints the help.
		switch (words.Length == 0 ? "" : words[0]) {
			case "wait":
				float seconds = float.Parse(words[1], CultureInfo.InvariantCulture);
				// Runs round(seconds / frame time) frames: wait 1.4 gives 42 frames, wait 0 gives
				// none; the loop stops early once the game has quit.
				for (int i = 0; i < Math.Round(seconds / Time.deltaTime) && !Application.hasQuit; i++) {
					Engine.Frame();
				}
				return;
			case "tap":
				// Later-made roots are tried first, so the sign-in popup, made last, wins over the
				// menu or result screen under it; only the first behaviour on each root is
				// searched, so on main only mainGameManager's methods count and on game only
				// SuaresGameManager's.
				GameObject screen = Engine.Roots.Reverse().FirstOrDefault(go => go.activeSelf && go.GetComponent<MonoBehaviour>() != null
					&& go.GetComponent<MonoBehaviour>().GetType().GetMethod(words[1], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) != null);
				if (screen == null) {
					Console.WriteLine("no shown button has the handler " + words[1]);
					return;
				}
				screen.SendMessage(words[1]);
				break;
			case "hold":
			case "release":
				if (!game.activeSelf) {
					Console.WriteLine("the game screen is not shown");
					return;
				}
				// Sent to the game object, so each of its behaviours that has the handler gets it.
				game.SendMessage(words[0] == "hold" ? "_suaresAttack_Start" : "_suaresAttack_Stop");
				break;
			case "back":
				// The key lasts only for the one frame run below, since Engine.Frame clears it at
				// its end.
				Input.key = KeyCode.Escape;
				break;
			default:
				Console.WriteLine("commands: wait SECONDS, tap HANDLER, hold, release, back");
				return;
		}
		// A tap, hold, release or back is followed by one frame so the screen printed next
		// reflects it; wait and the help return before this.
		Engine.Frame();
	}

	// Each shown object by name, the text of each shown label and the fill of each shown sprite.
	public string Shown() {
		// The engine clock in seconds, 1/30 s per frame since the last reset.
		return "[" + Time.time.ToString("0.00", CultureInfo.InvariantCulture) + " s] "
			+ string.Join(" | ", Engine.Roots.Where(go => go.activeSelf).Select(Describe));
	}

	static string Describe(GameObject go) {
		string text = go.name;
		UILabel label = go.GetComponent<UILabel>();
		if (label != null) {
			text += " \"" + label.text + "\"";
		}
		UISprite sprite = go.GetComponent<UISprite>();
		if (sprite != null) {
			text += " " + sprite.fillAmount.ToString("0.00", CultureInfo.InvariantCulture);
		}
		// Shown children with the same description are merged in first-seen order, so three
		// identical particle clones print as particle(Clone) x3.
		var children = go.transform.Cast<Transform>().Select(t => t.gameObject).Where(c => c.activeSelf).GroupBy(Describe).ToList();
		if (children.Count > 0) {
			text += " [" + string.Join(" ", children.Select(g => g.Count() == 1 ? g.Key : g.Key + " x" + g.Count())) + "]";
		}
		return text;
	}
}

public static class Program {
	public static void Main() {
		Scene scene = new Scene();
		Console.WriteLine(scene.Shown());
		string line;
		// Input ends at end of file or once the game calls Application.Quit.
		while (!Application.hasQuit && (line = Console.ReadLine()) != null) {
			Console.WriteLine("> " + line);
			scene.Run(line);
			Console.WriteLine(scene.Shown());
		}
	}
}
