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

	[Fact]
	public void MenuOpensWithSavedProgressAndMusic () {
		(MenuUserInterface.Level, MenuUserInterface.CarSelected, Time.timeScale) = (7, 4, 0);
		var menu = OpenMenu (2, 1);
		Assert.Equal (Enumerable.Range (0, 15).Select (i => i <= 2), menu.LevelsToiteract.Select (b => b.interactable));
		Assert.Equal ((1, 1, 1f), (MenuUserInterface.Level, MenuUserInterface.CarSelected, Time.timeScale));
		Assert.True (menu.MusicOff.activeSelf && !menu.MusicOn.activeSelf && AudioListener.pause);
		menu = OpenMenu (2, 0);
		Assert.True (menu.MusicOn.activeSelf && !menu.MusicOff.activeSelf && !AudioListener.pause);
	}
}
