/*
 * Each test drives the game only through Scene.Run commands and judges it by what was printed and
 * by the screen line Shown returns, sometimes also reading saved data or private fields by
 * reflection. The constructor resets the engine, starts with no playerprefs.txt and captures
 * Console output; Dispose restores the console and the starting folder. Launch stands for a
 * restart: it clears the GlobalData singleton and builds a new Scene in the same folder, so only
 * what was saved to the file survives. Tests run one at a time because the engine, Console and
 * current folder are process-wide.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Plays the game through the scene as example/ wires it, each test in a new folder of its own.
public class GameTests : IDisposable {
	/// <summary>
	/// Kept so Dispose can put the real console and starting folder back.
	/// </summary>
	readonly TextWriter console = Console.Out;
	readonly string home = Directory.GetCurrentDirectory();
	readonly StringWriter output = new StringWriter();
	Scene scene;

	public GameTests() {
		// Reset drops the cached prefs, so the next read loads playerprefs.txt from the folder set
		// below, not from memory.
		Engine.Reset();
		Directory.SetCurrentDirectory(Directory.CreateTempSubdirectory().FullName);
		Console.SetOut(output);
	}

	public void Dispose() {
		Console.SetOut(console);
		Directory.SetCurrentDirectory(home);
	}

	// A new start of the program in the same folder.
	string Launch(string wait = "wait 5") {
		// Clearing the private singleton makes options, sign-in state and the DataManager start
		// anew, as in a new process; Scene's constructor resets the engine.
		typeof(GlobalData).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		scene = new Scene();
		return Play(wait);
	}

	// What the typed commands printed, then the screen.
	string Play(params string[] commands) {
		// Only this call's output is returned, with the screen line appended to it without being
		// printed.
		output.GetStringBuilder().Clear();
		foreach (string command in commands) {
			scene.Run(command);
		}
		return output + scene.Shown();
	}

	static int Count(string text, string line) {
		// Counts non-overlapping occurrences of the literal text.
		return Regex.Matches(text, Regex.Escape(line)).Count;
	}

	SuaresGameManager Round { get { return scene.game.GetComponent<SuaresGameManager>(); } }
	DataManager Data { get { return GlobalData.Instance._dataManger; } }

	string SignIn() {
		Launch();
		// The stub platform signs in at once with success; the wait runs 6 more frames after the
		// tap's own.
		return Play("tap Button_GooglePlayLogIn", "wait 0.2");
	}

	// A round whose referee never turns.
	void CalmRound() {
		Play("tap Button_GameStart", "wait 0.1");
		Round.setRandomJudgement(-100000);
	}

	[Fact]
	public void BootShowsLogoTitleThenMenuWaitingForSignIn() {
		// wait 0 runs no frame, so only the loaded state shows: the logo.
		Assert.EndsWith("main | logo", Launch("wait 0"));
		string title = Play("wait 4");
		Assert.Contains("music: Title_2", title);
		Assert.Contains("banner: shown", title);
		Assert.EndsWith("main | title", title);
		Assert.EndsWith("main | menu [bless0] | googlePlayLogin", Play("wait 1"));
		// The popup has neither handler, so these taps reach the menu, which must ignore them
		// while the popup is up.
		Assert.EndsWith("main | menu [bless0] | googlePlayLogin", Play("tap Button_GameStart", "tap Button_WorldRankingView"));
	}

	[Fact]
	public void SignInFromMenuUnlocksItAndIsRememberedAtTheNextStart() {
		string menu = SignIn();
		Assert.Contains("achievement reported: ACHIEVEMENT_ID_ATTENDANCE_1", menu);
		Assert.DoesNotContain("googlePlayLogin", menu);
		Assert.Contains("| game [", Play("tap Button_GameStart"));
		// The flag is stored through Master, so its plain key and value must not appear in the
		// file.
		Assert.DoesNotContain("_googlePlayLog\t1", File.ReadAllText("playerprefs.txt"));

		string again = Launch();
		// The saved flag makes the next start sign in without showing the popup.
		Assert.Contains("Google Play: signed in", again);
		Assert.EndsWith("| menu [bless0]", again);
	}

	[Fact]
	public void CancelFromMenuUnlocksItWithoutSigningIn() {
		Launch();
		Assert.EndsWith("| menu [bless0]", Play("tap Button_GooglePlayCancel"));
		Assert.Equal(0, GlobalData.Instance.googlePlayLoginState);
		// Logging out, and asking for the ranking while signed out, both bring the popup back.
		Assert.EndsWith("| googlePlayLogin", Play("tap Button_GooglePlayLogOut"));
		Play("tap Button_GooglePlayCancel");
		Assert.EndsWith("| googlePlayLogin", Play("tap Button_WorldRankingView"));
		Play("tap Button_GooglePlayCancel");
		Assert.Contains("| game [", Play("tap Button_GameStart"));
	}

	[Fact]
	public void IdleRoundScoresWithTimeAndEndsWhenTheGaugeRunsOut() {
		Launch();
		Play("tap Button_GooglePlayCancel", "tap Button_GameStart", "wait 0.1");
		// Checked 64 frames after the tap: one for the tap itself, 3 for wait 0.1 and 60 for wait
		// 2.
		Assert.Contains("score \"2\" gauge 0.57", Play("wait 2"));
		string end = Play("wait 3");
		Assert.Contains("sound: whistle02", end);
		Assert.Matches("gauge 0.00.*result \\[resultScore \"[45]\"\\]", end);
		// Ending the round clears the play-time value; the relaunch below checks the score was
		// written to the file.
		Assert.Equal(0, Data.getFloatData("_gamePlayCTime"));

		float score = Data.getFloatData("_gameScore");
		Launch();
		Assert.Equal(score, Data.getFloatData("_gameScore"));
	}

	[Fact]
	public void HoldingBitesForComboPointsAndReleasingResetsTheCombo() {
		Launch();
		Play("tap Button_GooglePlayCancel", "wait 1");
		CalmRound();
		Play("wait 1");
		// Score and clock are taken together so the elapsed seconds can be subtracted, leaving
		// only bite points.
		float score = Data.getFloatData("_gameScore"), time = Time.time;
		string bites = Play("hold", "wait 1.4");
		Assert.Equal(3, Count(bites, "sound: scream_24"));
		Assert.Contains("particle(Clone) x3", bites);
		Assert.Contains("gauge 1.00", bites);
		// Precision 2 means two decimal places: three bites over 1.4 s (42 frames) give 6 points
		// beyond the elapsed seconds.
		Assert.Equal(6f, Data.getFloatData("_gameScore") - score - (Time.time - time), 2);

		score = Data.getFloatData("_gameScore");
		time = Time.time;
		Play("release", "hold", "wait 0.2");
		// After release and a new hold the combo restarts, so one bite in 0.2 s adds only 1.
		Assert.Equal(1f, Data.getFloatData("_gameScore") - score - (Time.time - time), 2);
	}

	[Fact]
	public void RefereeWatchingWhileABiteIsHeldEndsTheRound() {
		Launch();
		Play("tap Button_GooglePlayCancel", "tap Button_GameStart");
		// 120 s is 3600 frames, ample time for the referee to turn while the bite is held.
		string end = Play("hold", "wait 120");
		Assert.Contains("sound: whistle02", end);
		Assert.Contains("| result [", end);
		Assert.Equal(4, scene.game.GetComponent<SuaresJudgementManager>().getJudgementState());
	}

	[Fact]
	public void ShakePutsTheBiteBackWhereItWas() {
		Launch();
		Play("tap Button_GooglePlayCancel");
		CalmRound();
		Round._attackObject.transform.localPosition = new Vector3(3, 4, 0);
		// Called directly rather than through a bite; 0.1 s is 3 frames into the 0.2 s shake, and
		// 0.2 s more passes its end, when the saved position is put back.
		scene.game.GetComponent<CameraShakeManager>().cameraShakeActive(Round._attackObject);
		Play("wait 0.1");
		Assert.NotEqual(new Vector3(3, 4, 0), Round._attackObject.transform.localPosition);
		Play("wait 0.2");
		Assert.Equal(new Vector3(3, 4, 0), Round._attackObject.transform.localPosition);
	}

	[Fact]
	public void ResultScreenWhenSignedInReportsAndShowsAdsEveryThirdRound() {
		SignIn();
		string first = Play("tap Button_GameStart", "wait 5.1");
		Assert.Contains("achievement reported: ACHIEVEMENT_ID_PLAY_1", first);
		int score = (int)Data.getFloatData("_gameScore");
		Assert.Contains("score reported: " + score + " to LEADERBOARD_ID", first);
		Assert.Contains("ACHIEVEMENT_ID_PLAY_1", Play("tap Button_GooglePlay"));
		Assert.Contains("leaderboard LEADERBOARD_ID: " + score, Play("tap Button_Menu"));

		// Rounds two and three: no interstitial on the second, one on the third.
		Assert.DoesNotContain("interstitial", Play("tap Button_Again", "wait 5.1"));
		string third = Play("tap Button_Again", "wait 5.1");
		Assert.Contains("interstitial: shown\ninterstitial: closed", third);
		Assert.Contains("ACHIEVEMENT_ID_TIME_10", third);
		string fifth = Play("tap Button_Again", "wait 5.1", "tap Button_Again", "wait 5.1");
		Assert.Contains("ACHIEVEMENT_ID_PLAY_5", fifth);
		Assert.Contains("ACHIEVEMENT_ID_SWAMP", fifth);

		string menu = Play("back");
		Assert.Contains("music: Title_2", menu);
		Assert.EndsWith("main | menu [bless0]", menu);
		// The stub platform kept all five reported scores for this board.
		Assert.Matches("leaderboard LEADERBOARD_ID: \\d+, \\d+, \\d+, \\d+, \\d+", Play("tap Button_WorldRankingView"));
	}

	[Fact]
	public void SignInPopupFromResultScreenCancelsOrSignsIn() {
		Launch();
		Play("tap Button_GooglePlayCancel", "tap Button_GameStart", "wait 5.1");
		// Signed out, both result buttons open the popup instead; cancelling returns to the result
		// screen with the same score.
		Assert.EndsWith("| googlePlayLogin", Play("tap Button_Menu"));
		Assert.EndsWith("| googlePlayLogin", Play("tap Button_Again"));
		Assert.EndsWith("| result [resultScore \"" + (int)Data.getFloatData("_gameScore") + "\"]", Play("tap Button_GooglePlayCancel"));
		Play("tap Button_GooglePlay");
		// Signing in from the result scene reports the round's achievements and saves the flag.
		string signedIn = Play("tap Button_GooglePlayLogIn");
		Assert.Contains("achievement reported: ACHIEVEMENT_ID_PLAY_1", signedIn);
		Assert.DoesNotContain("googlePlayLogin", signedIn);
		Assert.Equal(1, Data.getIntData("_googlePlayLog"));
	}

	[Fact]
	public void RealTimeAchievementsAreReportedOnceWhenSignedIn() {
		Launch();
		Play("tap Button_GooglePlayCancel");
		// Signed out, no real-time achievement is reported even after 12 s.
		Assert.DoesNotContain("achievement", Play("wait 12"));

		SignIn();
		Assert.Equal(1, Count(Play("wait 1"), "ACHIEVEMENT_ID_REALTIME_5"));
		// Reported once and kept as the saved flag, which stops a second report.
		Assert.Equal(1, Data._real_5);
		string later = Play("wait 5");
		Assert.DoesNotContain("ACHIEVEMENT_ID_REALTIME_5", later);
		Assert.Equal(1, Count(later, "ACHIEVEMENT_ID_REALTIME_10"));
	}

	[Fact]
	public void AttendanceStreakGrowsOnTheNextDayAndHoldsOnTheSameDay() {
		Master.PrefsWrapper prefs = new Master().playerPrefs;
		DateTime yesterday = DateTime.Now.AddDays(-1);
		prefs.SetInt("_googlePlayLog", 1);
		prefs.SetInt("_attendance", 1);
		prefs.SetInt("_nowDay", yesterday.Day);
		prefs.SetInt("_nowMonth", yesterday.Month);
		// Save is needed: Launch's engine reset drops the cached prefs, so the new DataManager
		// reads only what is in the file.
		prefs.Save();
		// Yesterday's date with a streak of 1 grows it to 2 on this start.
		Assert.Contains("achievement reported: ACHIEVEMENT_ID_ATTENDANCE_2", Launch());
		Assert.Equal(2, Data.getIntData("_attendance"));

		Play("tap Button_GameStart", "wait 5.1");
		Launch();
		// A second start on the same day keeps 2.
		Assert.Equal(2, Data.getIntData("_attendance"));

		// The day before's number (the 1st on a 1st), but a month back: the streak starts over
		prefs.SetInt("_nowDay", Math.Max(DateTime.Now.Day - 1, 1));
		prefs.SetInt("_nowMonth", DateTime.Now.AddMonths(-1).Month);
		prefs.Save();
		Launch();
		Assert.Equal(1, Data.getIntData("_attendance"));
	}

	[Fact]
	public void MenuOpensMoreGamesAndQuitsOnASecondBackPress() {
		Launch();
		Play("tap Button_GooglePlayCancel");
		Assert.Contains("URL opened: market://search?q=pub:Sample Publisher", Play("tap Button_MoreGame"));
		Assert.EndsWith("| menu [bless0 exitToast]", Play("back"));
		// The toast hides once its time runs out; 2.1 s is 63 frames.
		Assert.DoesNotContain("exitToast", Play("wait 2.1"));
		Play("back");
		// The first back shows the toast again and the second, while it is shown, hides the banner
		// and quits.
		string quit = Play("back");
		Assert.Contains("banner: hidden\nquit", quit);
		Assert.True(Application.hasQuit);
	}

	[Fact]
	public void SoundPoolTakesTenSourcesInTurnAndOptionsSilenceIt() {
		Launch("wait 0");
		SoundManager sound = GlobalData.Instance._soundController;
		for (int i = 0; i < 10; i++) {
			sound.SoundOneShot("Sound/bite", 1f);
		}
		// The eleventh sound wraps to the first source: ten bites fill sources 0 to 9, so
		// whistle02 replaces source 0 and source 1 still holds bite.
		sound.SoundOneShot("Sound/whistle02", 1.2f);
		AudioSource[] pool = (AudioSource[])typeof(SoundManager).GetField("_effSound", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(sound);
		Assert.Equal("whistle02", pool[0].clip.name);
		Assert.Equal("bite", pool[1].clip.name);
		sound.VibratorPlay();
		Assert.Contains("vibration", output.ToString());

		GlobalData.Instance.gameOptionSound = 0;
		GlobalData.Instance.gameOptionVibrator = 0;
		output.GetStringBuilder().Clear();
		sound.SoundOneShot("Sound/bite", 1f);
		sound.SoundBGM("Sound/bgm", true);
		sound.VibratorPlay();
		// With both options off, nothing is printed for effects, music or vibration.
		Assert.Equal("", output.ToString());
	}

	[Fact]
	public void UtilsRandomRangesAndArrayInit() {
		for (int i = 0; i < 200; i++) {
			// The int range leaves its maximum out; the float range may reach its maximum.
			Assert.InRange(Utils.getRandomInt(0, 3), 0, 2);
			Assert.InRange(Utils.getRandomFloat(0.2f, 1f), 0.2f, 1f);
		}
		int[] row = new int[3];
		Utils.array_Init(row, 7);
		Assert.Equal(new[] { 7, 7, 7 }, row);
		long[,] grid = new long[2, 3];
		// array_Init fills one- and two-dimensional arrays alike.
		Utils.array_Init(grid, 5L);
		Assert.All(grid.Cast<long>(), v => Assert.Equal(5L, v));
	}
}
