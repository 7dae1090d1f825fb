/*
 * Drives the menu scenes through Game, which runs host commands, clicks buttons by their style
 * name and returns what each step printed, then checks the printed ad, link and scene calls, the
 * drawn GUI items, the jukebox and PlayerPrefs. Most tests build a new Game, which clears
 * MainScript.InterstitialRequested. Game.TimeZone changes the process environment, and Game does
 * not restore it, so a zone stays set for later tests. Clicks that leave a scene are followed by a
 * fresh load or a new Game before the next button is tried.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class MenuTests
{
	[Fact]
	public void MainMenuOpensWithAdsAndMusicAndItsButtonsWork()
	{
		Game game = new Game();
		string opened = game.Run("load Main", "frames 1");
		Assert.Contains("admob createBanner SMART_BANNER BottomCenter", opened);
		Assert.Contains("admob requestInterstital " + MainScript.IdInterstitial, opened);
		Assert.True(JukeboxScript.instance.AudioSourceMenuBackgroundMusic.isPlaying);
		// A second load of Main in the same Game must not request another interstitial, because
		// only a new Game clears the flag.
		Assert.DoesNotContain("requestInterstital", game.Run("load Main", "frames 1"));

		Assert.Contains("open " + MainScript.RateAddress, game.Click("StyleButtonRate"));
		Assert.Equal(1, PlayerPrefs.GetInt("RateButtonIsPressed"));
		game.Click("StyleButtonCredits");
		Assert.True(game.Drawn("SkinCreditsWindow.window"));
		game.Click("SkinCreditsWindow.button");
		game.Run("frames 1");
		Assert.False(game.Drawn("SkinCreditsWindow.window"));
		Assert.Contains("quit", game.Click("StyleButtonQuit"));
		Assert.True(Engine.HasQuit);
		// A new Game is built to press Play, because this run has already quit.
		Assert.Contains("scene SelectLevel", new Game("load Main", "frames 1").Click("StyleButtonPlay"));
	}

	[Theory]
	[InlineData("Europe/Paris", true)]
	[InlineData("Etc/UTC", true)]
	[InlineData("America/New_York", false)]
	public void CookieBarShowsForEuropeanTimeZonesAndWhenTheCheckFails(string zone, bool shown)
	{
		// The zone must be set before the Game is built, since the cookie bar is checked on the
		// first frame of Main.
		Game.TimeZone(zone);
		Assert.Equal(shown, new Game("load Main", "frames 1").Drawn("SkinCookieWindow.window"));
	}

	[Fact]
	public void CookieBarOkSavesConsentAndDetailsOpensThePrivacyPage()
	{
		Game.TimeZone("Europe/Paris");
		Game game = new Game("load Main", "frames 1");
		// Details only prints the privacy link and leaves the bar open; OK then hides it and saves
		// consent, so a later load of Main does not show it again.
		Assert.Contains("privacy", game.Click("SkinCookieWindowDetailsButton.button"));
		game.Click("SkinCookieWindowOkButton.button");
		game.Run("frames 1");
		Assert.False(game.Drawn("SkinCookieWindow.window"));
		Assert.Equal(1, PlayerPrefs.GetInt("CookiesAccepted"));
		game.Run("load Main", "frames 1");
		Assert.False(game.Drawn("SkinCookieWindow.window"));
	}

	[Theory]
	[InlineData("Main")]
	[InlineData("PreSelectLevel")]
	public void CrossPromotionShowsTheNextAdEveryFourSecondsJigglesAndOpensTheShownOne(string scene)
	{
		Game game = new Game("load " + scene, "frames 1");
		dynamic screen = GameObject.Find(scene).GetComponent(typeof(MonoBehaviour));
		int first = screen.MyAdIndex;
		// There are three ads, and 200 frames make one change. With first = 2, the index goes 0,
		// 1, 2.
		for (int change = 1; change <= 3; change++)
		{
			game.Run("frames 200");
			Assert.Equal((first + change) % 3, (int)screen.MyAdIndex);
		}
		HashSet<float> angles = new HashSet<float>();
		// Over 60 frames the shown ad image must be drawn upright and tilted 1.7 each way, and at
		// no other angle.
		for (int frame = 0; frame < 60; frame++)
		{
			game.Run("frames 1");
			angles.Add(Engine.Gui.Find(item => item.Name == "ListOfMyAdImages[" + screen.MyAdIndex + "]").Angle);
		}
		Assert.Equal(new HashSet<float> { 0, 1.7f, -1.7f }, angles);
		// StyleButtonEmpty opens the address at the index being shown, not a fixed one.
		Assert.Contains("open " + screen.ListOfMyGameAddresses[screen.MyAdIndex], game.Click("StyleButtonEmpty"));
	}

	[Fact]
	public void PreSelectMenuLoadsItsScreensAndResumesTheMusic()
	{
		Game game = new Game("load Main", "frames 1");
		AudioSource music = JukeboxScript.instance.AudioSourceMenuBackgroundMusic;
		// The music is paused before the load, so the check shows that PreSelectLevel itself
		// restarts it. After 60 frames its volume is 0.5.
		JukeboxScript.instance.Pause();
		game.Run("load PreSelectLevel", "frames 1");
		Assert.True(music.isPlaying);
		game.Run("frames 60");
		Assert.Equal(0.5f, music.volume);
		Assert.Contains("scene SelectLevel", game.Click("StyleButtonLevels"));
		game.Run("load PreSelectLevel", "frames 1");
		Assert.Contains("scene Options", game.Click("StyleButtonOptions"));
		game.Run("load PreSelectLevel", "frames 1");
		Assert.Contains("scene Main", game.Click("StyleButtonBack"));
	}

	[Theory]
	[InlineData("StyleButtonSingleRace", "SingleRace", "SingleRace")]
	[InlineData("StyleButtonCareer", "Career", "Career")]
	[InlineData("StyleButtonOptions", "Options", "")]
	[InlineData("StyleButtonBack", "Main", "")]
	public void RaceTypeMenuSavesTheTypeAndLoadsItsScreen(string button, string scene, string raceType)
	{
		Game game = new Game("load SelectRaceType", "frames 1");
		Assert.Contains("scene " + scene, game.Click(button));
		Assert.Equal(raceType, PlayerPrefs.GetString("RaceType"));
	}

	[Fact]
	public void OptionsSaveEachToggleAndShowItAgainWhenReopened()
	{
		Game game = new Game("load Main", "load Options", "frames 1");
		OptionsScript options = Game.Get<OptionsScript>("Options");
		// A first visit shows music on and wheel steering on.
		Assert.Equal("TextureOnImage", options.StyleButtonMusic.normal.background.name);
		Assert.Equal("TextureWheelOn", options.StyleButtonWheel.normal.background.name);
		// Turning music off plays the click sound, because sound is still on, and stops the menu
		// music. Sound and tilt then save 0 for all three prefs.
		game.Click("StyleButtonMusic");
		Assert.True(options.ClickSoundAudioSource.isPlaying);
		Assert.False(JukeboxScript.instance.AudioSourceMenuBackgroundMusic.isPlaying);
		game.Click("StyleButtonSound");
		game.Click("StyleButtonTilt");
		Assert.Equal((0, 0, 0), (PlayerPrefs.GetInt("MusicOn"), PlayerPrefs.GetInt("SFX"), PlayerPrefs.GetInt("Steering")));

		game.Run("load Options", "frames 1");
		options = Game.Get<OptionsScript>("Options");
		Assert.Equal("TextureOffImage", options.StyleButtonMusic.normal.background.name);
		Assert.Equal("TextureOffImage", options.StyleButtonSound.normal.background.name);
		Assert.Equal("TextureTiltOn", options.StyleButtonTilt.normal.background.name);
		Assert.Equal("TextureWheelOff", options.StyleButtonWheel.normal.background.name);
		// Sound is off now, so the music click is silent and the music restarts. Sound is turned
		// back on before the wheel click, so that click is heard again.
		game.Click("StyleButtonMusic");
		Assert.False(options.ClickSoundAudioSource.isPlaying);
		Assert.True(JukeboxScript.instance.AudioSourceMenuBackgroundMusic.isPlaying);
		game.Click("StyleButtonSound");
		game.Click("StyleButtonWheel");
		Assert.True(options.ClickSoundAudioSource.isPlaying);
		Assert.Equal((1, 1, 1), (PlayerPrefs.GetInt("MusicOn"), PlayerPrefs.GetInt("SFX"), PlayerPrefs.GetInt("Steering")));
		Assert.Contains("scene PreSelectLevel", game.Click("StyleButtonBack"));
	}

	[Fact]
	public void LevelSelectShowsFifteenLevelsWithTheirStarsAndTheBanner()
	{
		// Only level 2 has saved stars, so level 3 must show the zero-star texture.
		Game game = new Game("pref NumberOfStarsAtLevel2 3");
		Assert.Contains("admob hideBanner False", game.Run("load SelectLevel", "frames 1"));
		Assert.Equal(15, Host.Buttons.FindAll(button => button.Name == "MenuButtonLevelStyle").Count);
		// Stars relies on each level's star texture being drawn right after that level's image.
		string Stars(int level) => Engine.Gui[Engine.Gui.FindIndex(item => item.Name == "ListOfLevelImages[" + level + "]") + 1].Name;
		Assert.Equal(("ListOfRatingStarsTextures[3]", "ListOfRatingStarsTextures[0]"), (Stars(2), Stars(3)));
		Assert.Contains("scene Main", game.Click("MenuButtonBackStyle"));
	}

	[Theory]
	[InlineData(-1, 0, 1)]
	[InlineData(3, 4, 5)]
	public void LevelSelectOpensLevelsUpToTheOneAfterTheHighestPassed(int highestPassed, int open, int locked)
	{
		// nth counts MenuButtonLevelStyle buttons in drawing order, so it equals the level number.
		// With -1, level 0 opens and 1 is locked. With 3, level 4 opens and 5 is locked.
		Game game = new Game("pref HighestLevelPassed " + highestPassed, "load SelectLevel", "frames 1");
		Assert.DoesNotContain("scene", game.Click("MenuButtonLevelStyle", locked));
		Assert.Contains("scene " + open, game.Click("MenuButtonLevelStyle", open));
		Assert.Equal(open, PlayerPrefs.GetInt("ChosenTrack"));
	}

	[Fact]
	public void RatePopUpShowsOnEverySixthVisitUntilRated()
	{
		Game game = new Game();
		List<int> shown = new List<int>();
		// Over 18 visits the pop-up appears on visits 6, 12 and 18 only.
		for (int visit = 1; visit <= 18; visit++)
		{
			game.Run("load SelectLevel", "frames 1");
			if (game.Drawn("SkinRateWindow.window"))
				shown.Add(visit);
		}
		Assert.Equal(new[] { 6, 12, 18 }, shown);
		game.Click("StyleButtonNotNowInPopUpMenu");
		game.Run("frames 1");
		Assert.False(game.Drawn("SkinRateWindow.window"));

		// Setting the counter to 5 makes the next visit the sixth, so the pop-up is there to be
		// rated.
		game.Run("pref RateMenuShownCounter 5", "load SelectLevel", "frames 1");
		Assert.Contains("open " + MainScript.RateAddress, game.Click("StyleButtonRateInPopUpMenu"));
		Assert.Equal(1, PlayerPrefs.GetInt("RateButtonIsPressed"));
		// After rating, six more visits show no pop-up, and the counter stays at the 6 it reached
		// on the rated visit.
		for (int visit = 0; visit < 6; visit++)
		{
			game.Run("load SelectLevel", "frames 1");
			Assert.False(game.Drawn("SkinRateWindow.window"));
		}
		Assert.Equal(6, PlayerPrefs.GetInt("RateMenuShownCounter"));
	}

	[Fact]
	public void CareerSelectWrapsAndStartsOnlyOpenLevels()
	{
		// Two left clicks from index 1 go 1, 0, 7, so the list wraps over eight levels.
		Game game = new Game("pref CareerLevelIndex 1", "load Main", "load Career", "frames 1");
		SelectCareerLevelScript career = Game.Get<SelectCareerLevelScript>("Career");
		Assert.Equal(1, career.ChosenCareerLevelIndex);
		game.Click("StyleButtonLeftArrow");
		game.Click("StyleButtonLeftArrow");
		Assert.Equal(7, career.ChosenCareerLevelIndex);
		game.Run("frames 1");
		Assert.True(game.Drawn("ListOfLockTextures[1]"));
		// Play on the locked level 7 loads nothing and shows info texture 1.
		Assert.DoesNotContain("scene", game.Click("StyleButtonPlay"));
		Assert.Equal(1, career.InfoTextureIndex);
		// Two right clicks wrap back through 7, 0, 1.
		game.Click("StyleButtonRightArrow");
		game.Click("StyleButtonRightArrow");
		Assert.Equal(1, career.ChosenCareerLevelIndex);
		game.Run("frames 1");
		Assert.True(game.Drawn("ListOfLockTextures[0]"));

		Assert.Contains("scene 1", game.Click("StyleButtonPlay"));
		// Starting level 1 saves it as both the career index and the track, with Normal mode and
		// goal position 3.
		Assert.Equal((1, 1, RaceModeType.Normal, 3), (PlayerPrefs.GetInt("ChosenCareerLevelIndex"), PlayerPrefs.GetInt("ChosenTrack"), PlayerPrefs.GetInt("RaceMode"), PlayerPrefs.GetInt("CareerGoalPosition")));
		Assert.False(JukeboxScript.instance.AudioSourceMenuBackgroundMusic.isPlaying);
		Assert.Contains("scene Career", new Game("load Career", "frames 1").Click("StyleButtonBack"));
	}
}
