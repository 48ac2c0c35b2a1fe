using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class GameTests {
	static MenuUserInterface OpenMenu (int levels, int music) {
		PlayerPrefs.SetInt ("levels", levels);
		PlayerPrefs.SetInt ("music", music);
		Host.Load ("Menu");
		return Host.menu;
	}

	static void Shows (GameObject shown, GameObject hidden) => Assert.True (shown.activeSelf && !hidden.activeSelf);

	static void Music (MenuUserInterface menu, bool on) => Assert.True (menu.MusicOn.activeSelf == on && menu.MusicOff.activeSelf != on && AudioListener.pause != on);

	static string Run (params string[] commands) {
		var output = new StringWriter ();
		Console.SetOut (output);
		foreach (var command in commands) Host.Do (command);
		return output.ToString ();
	}

	[Fact]
	public void MenuOpensWithSavedProgressAndMusic () {
		(MenuUserInterface.Level, MenuUserInterface.CarSelected, Time.timeScale) = (7, 4, 0);
		var menu = OpenMenu (2, 1);
		Assert.Equal (Enumerable.Range (0, 15).Select (i => i <= 2), menu.LevelsToiteract.Select (b => b.interactable));
		Assert.Equal ((1, 1, 1f), (MenuUserInterface.Level, MenuUserInterface.CarSelected, Time.timeScale));
		Music (menu, false);
		menu = OpenMenu (2, 0);
		Music (menu, true);
	}

	[Fact]
	public void MenuOpensAfterTheLastLevel () {
		var menu = OpenMenu (15, 1);
		Assert.True (menu.LevelsToiteract.All (b => b.interactable));
		Music (menu, false);
	}

	[Fact]
	public void ButtonsAndBackKeyStepThroughThePanels () {
		var menu = OpenMenu (0, 0);
		Assert.Contains ("banner hidden", Run ("click play"));
		Assert.True (menu.ShowRoom.activeSelf && !menu.mainMenu.enabled && !menu.ShowroomPanel.activeSelf);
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
		Run ("click prev");
		Assert.Equal (6, MenuUserInterface.CarSelected);
		Shows (menu.Lock, menu.Play);
		Assert.Equal ("Complete Level 15", menu.LevelNeededTounlock.text);
		Run ("click next");
		Assert.Equal (1, MenuUserInterface.CarSelected);
		Run ("click next", "click next", "wait 2");
		Assert.Equal (3, MenuUserInterface.CarSelected);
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
		Assert.Contains ("OpenURL https://play.google.com/store/apps/developer?id=Sample+Studio", Run ("click more"));
		Assert.Contains ("OpenURL https://play.google.com/store/apps/details?id=com.example.parking.game", Run ("click rate"));
	}

	[Fact]
	public void LevelSelectLoadsGamePlay () {
		var menu = OpenMenu (0, 0);
		var output = Run ("level 4");
		Assert.True (MenuUserInterface.Level == 4 && menu.Loading.activeSelf && Host.car != null);
		Assert.Contains ("banner hidden", output);
		Assert.Contains ("interstitial shown", output);
	}
}
