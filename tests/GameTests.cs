using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class GameTests {
	/// <summary>
	/// Prefs are set before loading so the menu's first frame reads them.
	/// </summary>
	static MenuUserInterface OpenMenu (int levels, int music) {
		PlayerPrefs.SetInt ("levels", levels);
		PlayerPrefs.SetInt ("music", music);
		Host.Load ("Menu");
		return Host.menu;
	}

	static void Shows (GameObject shown, GameObject hidden) => Assert.True (shown.activeSelf && !hidden.activeSelf);

	/// <summary>
	/// On means MusicOn shown, MusicOff hidden and audio not paused; as the tests use it, a music
	/// pref of 1 opens the menu muted.
	/// </summary>
	static void Music (MenuUserInterface menu, bool on) => Assert.True (menu.MusicOn.activeSelf == on && menu.MusicOff.activeSelf != on && AudioListener.pause != on);

	static StringWriter log;

	/// <summary>
	/// The state report Do returns is dropped; only printed output comes back.
	/// </summary>
	static string Run (params string[] commands) {
		Console.SetOut (log = new StringWriter ());
		foreach (var command in commands) Host.Do (command);
		return log.ToString ();
	}

	[Fact]
	public void MenuOpensWithSavedProgressAndMusic () {
		(MenuUserInterface.Level, MenuUserInterface.CarSelected, Time.timeScale) = (7, 4, 0);
		var menu = OpenMenu (2, 1);
		// With progress 2, buttons 0 to 2 unlock: three of fifteen.
		Assert.Equal (Enumerable.Range (0, 15).Select (i => i <= 2), menu.LevelsToiteract.Select (b => b.interactable));
		Assert.Equal ((1, 1, 1f), (MenuUserInterface.Level, MenuUserInterface.CarSelected, Time.timeScale));
		Music (menu, false);
		Music (OpenMenu (2, 0), true);
		menu = OpenMenu (15, 1);
		Assert.True (menu.LevelsToiteract.All (b => b.interactable));
		Music (menu, false);
	}

	[Fact]
	public void ButtonsAndBackKeyStepThroughThePanels () {
		var menu = OpenMenu (0, 0);
		Assert.Contains ("banner hidden", Run ("click play"));
		Assert.True (menu.ShowRoom.activeSelf && !menu.mainMenu.enabled && !menu.ShowroomPanel.activeSelf);
		// The showroom panel only appears after time has passed.
		Run ("wait 1");
		Shows (menu.ShowroomPanel, menu.MenuPanel);
		Run ("click levels");
		Assert.True (menu.LevelsPanel.activeSelf && !menu.ShowRoom.activeSelf && !menu.MenuPanel.activeSelf);
		Run ("key Escape");
		Shows (menu.ShowRoom, menu.LevelsPanel);
		Assert.Contains ("banner shown", Run ("click back"));
		Assert.True (menu.MenuPanel.activeSelf && !menu.ShowRoom.activeSelf && menu.mainMenu.enabled);
		Run ("key Escape");
		Shows (menu.ExitPanel, menu.MenuPanel);
		Run ("key Escape");
		Shows (menu.MenuPanel, menu.ExitPanel);
		foreach (var button in new[] { "no", "cross" }) {
			Run ("click exit");
			Shows (menu.ExitPanel, menu.MenuPanel);
			Assert.Contains ("banner hidden", Run ("click " + button));
			Shows (menu.MenuPanel, menu.ExitPanel);
		}
		bool quit = false;
		Application.quitting += () => quit = true;
		Run ("click yes");
		Assert.True (quit);
	}

	[Fact]
	public void ShowroomCyclesCarsAndLocksThemByProgress () {
		var menu = OpenMenu (6, 0);
		// From car 1, prev wraps to car 6, which progress 6 leaves locked behind level 15.
		Run ("click prev");
		Assert.Equal (6, MenuUserInterface.CarSelected);
		Shows (menu.Lock, menu.Play);
		Assert.Equal ("Complete Level 15", menu.LevelNeededTounlock.text);
		Run ("click next");
		Assert.Equal (1, MenuUserInterface.CarSelected);
		// Two more steps reach car 3, and two seconds let the camera settle at its x of 10 * 3 =
		// 30.
		Run ("click next", "click next", "wait 2");
		Shows (menu.Play, menu.Lock);
		Assert.Equal (30, menu.cam.transform.position.x, 0);
		Assert.Equal (menu.car3.transform.rotation.y, menu.cam.transform.rotation.y, 1);
	}

	[Fact]
	public void MusicButtonTogglesAndSaves () {
		var menu = OpenMenu (0, 0);
		Run ("click music");
		Music (menu, false);
		Assert.Equal (1, PlayerPrefs.GetInt ("music"));
		Run ("click music");
		Music (menu, true);
		Assert.Equal (0, PlayerPrefs.GetInt ("music"));
	}

	[Fact]
	public void StoreLinksOpenTheStore () {
		OpenMenu (0, 0);
		Assert.Contains ("store/apps/developer?id=Sample+Studio", Run ("click more"));
		Assert.Contains ("store/apps/details?id=com.example.parking.game", Run ("click rate"));
	}

	[Fact]
	public void LevelSelectLoadsGamePlay () {
		var menu = OpenMenu (0, 0);
		var output = Run ("level 4");
		Assert.True (MenuUserInterface.Level == 4 && menu.Loading.activeSelf && Host.car != null);
		Assert.Contains ("banner hidden", output);
		Assert.Contains ("interstitial shown", output);
	}

	static GameDesign Design () => Host.car.GetComponent<Obstacles> ().Scripts.GetComponent<GameDesign> ();

	[Fact]
	public void FinishCompletesTheLevelOnce () {
		OpenMenu (5, 0);
		// Finishing twice and crashing afterwards must still print "Complete" and must not fail
		// the level.
		Assert.Contains ("Complete", Run ("level 3", "finish", "finish", "crash"));
		Assert.False (Design ().GameCompletePanel.activeSelf);
		var ads = Run ("wait 1");
		Assert.Contains ("banner shown", ads);
		// Splitting gives two parts only when the phrase appears exactly once, so the second
		// finish shows no second ad.
		Assert.Equal (2, ads.Split ("Heyzap ad shown").Length);
		Shows (Design ().GameCompletePanel, Design ().HUD);
		Assert.True (Host.car.GetComponent<RCCCarControllerV2> ().stopped);
		// Saved progress stays at 5, since level 3 is below it.
		Assert.Equal (5, PlayerPrefs.GetInt ("levels"));
		Assert.Throws<MissingComponentException> (() => Host.obstacle.GetComponent<Rigidbody> ());
	}

	[Fact]
	public void CompletedLevelCarriesToTheMenu () {
		OpenMenu (0, 0);
		Run ("level 3", "finish", "wait 1", "load Menu", "click next");
		// Finishing level 3 from progress 0 unlocks buttons 0 to 3, four in all, so the menu sees
		// the saved progress.
		Assert.Equal (4, Host.menu.LevelsToiteract.Count (b => b.interactable));
		Shows (Host.menu.Play, Host.menu.Lock);
	}

	[Fact]
	public void CrashFailsTheLevelAndFlashesTheObstacle () {
		OpenMenu (0, 0);
		Run ("level 2", "crash");
		var obstacle = Host.obstacle;
		var renderer = obstacle.GetComponent<Renderer> ();
		// The crash gives the obstacle a body of mass 10 and stops its animation.
		Assert.Equal (10, obstacle.GetComponent<Rigidbody> ().mass);
		Assert.False (obstacle.GetComponent<Animator> ().enabled);
		// The material flashes: "Warning" at a quarter second, back to "Cone" at half a second,
		// and a second crash does not change that pattern.
		Run ("wait 0.25");
		Assert.Equal ("Warning", renderer.material.name);
		Run ("crash", "wait 0.25");
		Assert.Equal ("Cone", renderer.material.name);
		// Once the level has failed, reaching the finish must not complete it.
		var output = Run ("wait 0.5", "finish", "wait 1");
		Assert.Contains ("Heyzap ad shown", output);
		Assert.DoesNotContain ("Complete", output);
		Shows (Design ().GameFailPanel, Design ().HUD);
	}

	[Fact]
	public void CrashRulesForOtherObjectsAndLayers () {
		OpenMenu (0, 0);
		Run ("level 1");
		// A collision with an object not tagged obstacle leaves the game running.
		Host.car.SendMessage ("OnCollisionEnter", new Collision { gameObject = Host.finish });
		Assert.False (Obstacles.isgameOver);
		var barrel = new GameObject ("Barrel") { tag = "obstacle" };
		barrel.AddComponent<Renderer> ();
		// With layer 0 and a barrel that has no Animator, the crash still ends the game without an
		// exception and adds no body.
		Host.car.layer = 0;
		Host.car.SendMessage ("OnCollisionEnter", new Collision { gameObject = barrel });
		Assert.True (Obstacles.isgameOver);
		Assert.DoesNotContain ("Exception", log.ToString ());
		Assert.Throws<MissingComponentException> (() => barrel.GetComponent<Rigidbody> ());
	}

	[Fact]
	public void TouchesPanTurnAndZoomTheMapCamera () {
		OpenMenu (0, 0);
		// The fingers' spacing grows from 200 to 400 px while their midpoint moves from x 400 to
		// 430; the test expects the size to drop from 10 to 5 and x to reach -0.625.
		Run ("level 1", "touch 300 240 500 240", "touch 230 240 630 240");
		var (map, camera) = (Host.mapCamera.transform, Host.mapCamera.GetComponent<Camera> ());
		Assert.Equal (5, camera.orthographicSize, 3);
		Assert.Equal (-0.625, map.position.x, 3);
		// A vertical pair 200 px apart, a lift, a one-finger drag from x 100 to 70, and a lift
		// must bring the size back to 10 and leave the camera at (0, -1.25, 0).
		Run ("touch 400 140 400 340", "touch", "touch 100 100", "touch 70 100", "touch");
		Assert.Equal (10, camera.orthographicSize, 3);
		Assert.Equal ("(0.00, -1.25, 0.00)", map.position.ToString ());
	}

	[Fact]
	public void BackKeyShowsTheLoadedAdThenQuits () {
		OpenMenu (0, 0);
		bool quit = false;
		Application.quitting += () => quit = true;
		Assert.Contains ("ad loaded", Run ("level 1"));
		// The first back press shows the loaded ad instead of quitting, and only the second quits.
		Assert.Contains ("ad shown", Run ("key Escape"));
		Assert.False (quit);
		Run ("key Escape");
		Assert.True (quit);
	}
}
