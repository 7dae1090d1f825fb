/*
 * Shows the end-of-race results: a star rating, the race time as digit textures and a delivery
 * result, with buttons to rerun the chosen track or go back to level selection. Awake does all the
 * work once. It reads the chosen track from PlayerPrefs and looks up that track's fixed target
 * time. In Normal race mode it then splits the race time from LapTimeManagerScript into digits,
 * grades it against the target and saves progress. OnGUI only draws from those fields each frame,
 * indexing texture lists by the computed numbers, so each list needs an entry for every value
 * Awake can produce.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class ResultsScript : MonoBehaviour 
{
	private float sw;
	private float sh;
	
	public Texture TextureBackgroundImage;
	
	public Texture TextureHeaderResultsImage;
	public GUIStyle StyleButtonBack;
	public GUIStyle StyleButtonAgain;
	
	public AudioSource ClickSoundAudioSource;
	
	bool LoadingScreenOn;
	public Texture TextureLoadingScreen;
	
	public List<Texture2D> ListOfNumberTextures = new List<Texture2D>();
	
	public Texture TextureRating;
	public Texture TextureRaceTime;
	public Texture TextureDeliveryResult;
	public Texture TextureMoneyEarned;
	public Texture TextureMoneyNow;

	
	float RaceTimeFloat;
	
	int Minutes;
	int Seconds;
	int TensOfSeconds;
	int OnesOfSeconds;
	int OneTenthOfSeconds;
	
	float FastestLapTimeFloat;
	
	int Minutes2;
	int Seconds2;
	int TensOfSeconds2;
	int OnesOfSeconds2;
	int OneTenthOfSeconds2;
	
	int MaxMoneyFromRace;
	public int MoneyEarned;
	public int MoneyNow;
	
	public int NumberOfDigitsInMoneyEarned;
	public int[] ArrayOfDigitsInMoneyEarned;
	public int NumberOfDigitsInMoneyNow;
	public int[] ArrayOfDigitsInMoneyNow;
	
	public int RaceMode;
	
	public List<Texture2D> ListOfRankingStarsTextures = new List<Texture2D>();
	public int NumberOfStars;
	
	public float FixedBestTimeForLevel;
	
	public int ChosenTrackNumber;
	
	public List<Texture2D> ListOfDeliveryResultTextures = new List<Texture2D>();
	public int DeliveryResultIndex;
	
	public Texture TextureBackgroundBoard;
	
	public virtual void OnGUI () 
	{
		sw = Screen.width;
		sh = Screen.height;
		
		GUI.DrawTexture(new Rect(0, 0, sw, sh), TextureBackgroundImage);
		
		GUI.DrawTexture(new Rect(sw * 0.325f, sh * 0, sw * 0.36f, sh * 0.17f), TextureHeaderResultsImage);
		
		GUI.DrawTexture(new Rect(sw * 0.24f, sh * 0.155f, sw * 0.52f, sh * 0.7f), TextureBackgroundBoard);
		
		
		
		float LeftPositionXPercentage = 0.27f;
		
		float ItemWidthPercentage = 0.4f;
		
		float ItemHeightPercentage = 0.08f;
		
		float DigitYPosition = sh * 0.3465f;
		
		float DigitWidth = 0.04f;
		float DigitHeight = 0.07f;
		
		float ItemXOffset = 0.55f;
		
		
		
		GUI.DrawTexture(new Rect(sw * LeftPositionXPercentage, sh * 0.26f, sw * ItemWidthPercentage, sh * ItemHeightPercentage), TextureRating);
		
		
		// NumberOfStars picks the texture directly, so ListOfRankingStarsTextures needs entries 0
		// to 3.
		GUI.DrawTexture(new Rect(sw * 0.55f, sh * 0.265f, sw * 0.14f, sh * 0.07f), ListOfRankingStarsTextures[NumberOfStars]);
		
		
		GUI.DrawTexture(new Rect(sw * LeftPositionXPercentage, sh * 0.34f, sw * ItemWidthPercentage, sh * ItemHeightPercentage), TextureRaceTime);
		
		// The time is laid out as M:SS.T in six slots spaced 0.019 of the width apart, with index
		// 10 drawn in both separator slots. Minutes uses a single texture, so it maps straight to
		// a digit image only for 0 to 9.
		GUI.DrawTexture(new Rect(sw * ItemXOffset, DigitYPosition, sw * DigitWidth, sh * DigitHeight), ListOfNumberTextures[Minutes]);
		GUI.DrawTexture(new Rect(sw * (ItemXOffset + 0.019f), DigitYPosition, sw * DigitWidth, sh * DigitHeight), ListOfNumberTextures[10]);
		GUI.DrawTexture(new Rect(sw * (ItemXOffset + 0.038f), DigitYPosition, sw * DigitWidth, sh * DigitHeight), ListOfNumberTextures[TensOfSeconds]);
		GUI.DrawTexture(new Rect(sw * (ItemXOffset + 0.057f), DigitYPosition, sw * DigitWidth, sh * DigitHeight), ListOfNumberTextures[OnesOfSeconds]);
		GUI.DrawTexture(new Rect(sw * (ItemXOffset + 0.076f), DigitYPosition, sw * DigitWidth, sh * DigitHeight), ListOfNumberTextures[10]);
		GUI.DrawTexture(new Rect(sw * (ItemXOffset + 0.095f), DigitYPosition, sw * DigitWidth, sh * DigitHeight), ListOfNumberTextures[OneTenthOfSeconds]);
		
		
		GUI.DrawTexture(new Rect(sw * LeftPositionXPercentage, sh * 0.42f, sw * ItemWidthPercentage, sh * ItemHeightPercentage), TextureDeliveryResult);
		// DeliveryResultIndex is 0 when cargo was dropped and 1 for any other graded finish.
		GUI.DrawTexture(new Rect(sw * 0.546f, sh * 0.42f , sw * 0.40f , sh * 0.08f), ListOfDeliveryResultTextures[DeliveryResultIndex]);
		
		
		float ButtonItemWidth = 0.15f;
		float ButtonItemHeight = 0.13f;
		
		if (GUI.Button(new Rect(sw * 0.3f, sh * 0.66f, sw * ButtonItemWidth, sh * ButtonItemHeight), string.Empty, StyleButtonAgain))
		{
			if(PlayerPrefs.GetInt("SFX",1) != 0)
				if (!ClickSoundAudioSource.isPlaying)
					ClickSoundAudioSource.Play();
			LoadingScreenOn = true;
			// Track scenes are named by their number, so track 3 reloads the scene named "3".
			Application.LoadLevel(ChosenTrackNumber.ToString());
		}
		
		if (GUI.Button(new Rect(sw * 0.555f, sh * 0.66f, sw * ButtonItemWidth, sh * ButtonItemHeight), string.Empty, StyleButtonBack))
		{
			if(PlayerPrefs.GetInt("SFX",1) != 0)
				if (!ClickSoundAudioSource.isPlaying)
					ClickSoundAudioSource.Play();			
			AdMobAndroid.hideBanner(false);
			Application.LoadLevel("SelectLevel");		
		}

		if(LoadingScreenOn)
		{
			GUI.depth = -10;
			GUI.Box(new Rect((Screen.width-TextureLoadingScreen.width)/2,(Screen.height-TextureLoadingScreen.height)/2,TextureLoadingScreen.width,TextureLoadingScreen.height),TextureLoadingScreen);
			
		}
		if(!Application.isLoadingLevel)
		{
			LoadingScreenOn = false;
		}
	}
	
	public virtual void Awake () 
	{
		AdMobAndroid.hideBanner(false);

		// Menu music is touched only when MainScript.UseMenuBackgroundMusic and the MusicOn
		// setting are both on. Play is called first, then a fade-in starts if the volume is below
		// the maximum.
		if (MainScript.UseMenuBackgroundMusic)
		{
			if (PlayerPrefs.GetInt("MusicOn",1) != 0)
			{
				if(JukeboxScript.instance != null)
				{
					
					JukeboxScript.instance.Play();
					
					if(JukeboxScript.instance.AudioSourceMenuBackgroundMusic.isPlaying == true)
					{
						
						float CurrentBackGroundMusicVolume = JukeboxScript.instance.AudioSourceMenuBackgroundMusic.volume;
						float MaxBackGroundMusicVolume = JukeboxScript.instance.MaxBackgroundMusicVolume;
						if (CurrentBackGroundMusicVolume < MaxBackGroundMusicVolume)
						{
							StartCoroutine(JukeboxScript.instance.FadeMenuBackgroundMusicIn());
						}
					}

				}
				
			}
			
		}
		
		// Tracks 0 to 19 each get a target time in seconds; any other number keeps
		// FixedBestTimeForLevel at its prior value.
		ChosenTrackNumber = PlayerPrefs.GetInt("ChosenTrack",0);
		
		if(ChosenTrackNumber == 0)
		{
			
			FixedBestTimeForLevel = 40;
			
		}
		else if(ChosenTrackNumber == 1)
		{
			
			FixedBestTimeForLevel = 37;
			
		}
		else if(ChosenTrackNumber == 2)
		{
			
			FixedBestTimeForLevel = 33;
			
		}
		else if(ChosenTrackNumber == 3)
		{
			
			FixedBestTimeForLevel = 38;
			
		}
		else if(ChosenTrackNumber == 4)
		{
			
			FixedBestTimeForLevel = 28;
			
		}
		
		else if(ChosenTrackNumber == 5)
		{
			
			FixedBestTimeForLevel = 46;
			
		}
		
		else if(ChosenTrackNumber == 6)
		{
			
			FixedBestTimeForLevel = 39;
			
		}
		
		else if(ChosenTrackNumber == 7)
		{
			
			FixedBestTimeForLevel = 25;
			
		}
		
		else if(ChosenTrackNumber == 8)
		{
			
			FixedBestTimeForLevel = 45;
			
		}
		
		else if(ChosenTrackNumber == 9)
			
		{
			
			FixedBestTimeForLevel = 29;
			
		}
		
		else if(ChosenTrackNumber == 10)
		{
			
			FixedBestTimeForLevel = 41;
			
		}
		
		else if(ChosenTrackNumber == 11)
		{
			
			FixedBestTimeForLevel = 33;
			
		}
		
		else if(ChosenTrackNumber == 12)
		{
			
			FixedBestTimeForLevel = 42;
			
		}
		
		
		
		else if(ChosenTrackNumber == 13)
			
		{
			
			FixedBestTimeForLevel = 40;
			
		}
		
		else if(ChosenTrackNumber == 14)
		{
			
			FixedBestTimeForLevel = 32;
			
		}
		
		else if(ChosenTrackNumber == 15)
		{
			
			FixedBestTimeForLevel = 41;
			
		}
		
		else if(ChosenTrackNumber == 16)
		{
			
			FixedBestTimeForLevel = 45;
			
		}
		
		
		
		else if(ChosenTrackNumber == 17)
		{
			
			FixedBestTimeForLevel = 39;
			
		}
		
		else if(ChosenTrackNumber == 18)
		{
			
			FixedBestTimeForLevel = 40;
			
		}
		
		
		
		else if(ChosenTrackNumber == 19)
		{
			
			FixedBestTimeForLevel = 47;
			
		}

		
		// Only Normal mode computes the time digits and the grade; in other modes those fields
		// keep their prior values and nothing is saved.
		RaceMode = PlayerPrefs.GetInt("RaceMode", RaceModeType.Normal);
		
		if(RaceMode == RaceModeType.Normal)
			
		{
			
			MaxMoneyFromRace = 1500;
			
			RaceTimeFloat = LapTimeManagerScript.ResultsRaceTime;
			
			// Worked example for 83.47 s: Minutes is 1 and Seconds is 23, so TensOfSeconds is 2
			// and OnesOfSeconds is 3. The race time times ten is 834.7, cast to 834, whose last
			// digit gives 4 tenths, shown as 1:23.4.
			Minutes = (int) (RaceTimeFloat/60);
			
			Seconds = (int) (RaceTimeFloat % 60);
			
			TensOfSeconds = Seconds/10;
			
			OnesOfSeconds = Seconds%10;
			
			OneTenthOfSeconds = (int) (RaceTimeFloat*10);
			
			OneTenthOfSeconds = OneTenthOfSeconds%10;
			
			
			
			int HighestLevelPassed;
			
			// A dropped cargo scores 0 stars whatever the time and unlocks no level.
			if(LapTimeManagerScript.CargoDropped)
			{
				NumberOfStars = 0;
				DeliveryResultIndex = 0;
			}
			else if(RaceTimeFloat <= FixedBestTimeForLevel)
			{
				// Grading compares against the track's target. For track 4 (28 s): up to 28 s
				// gives 3 stars, up to 35 s (28 × 1.25) gives 2, and slower gives 1.
				NumberOfStars = 3;
				
				DeliveryResultIndex = 1;
				
				// Every finish without dropped cargo raises HighestLevelPassed to this track if it
				// is higher. The default -1 means nothing passed yet, so even track 0 is stored on
				// its first finish.
				HighestLevelPassed = PlayerPrefs.GetInt("HighestLevelPassed",-1);
				if(ChosenTrackNumber > HighestLevelPassed)
				{
					PlayerPrefs.SetInt("HighestLevelPassed",ChosenTrackNumber);
				}
				
			}
			else if(RaceTimeFloat <= (FixedBestTimeForLevel * 1.25f))
			{
				NumberOfStars = 2;
				
				DeliveryResultIndex = 1;
				
				HighestLevelPassed = PlayerPrefs.GetInt("HighestLevelPassed",-1);
				if(ChosenTrackNumber > HighestLevelPassed)
				{
					PlayerPrefs.SetInt("HighestLevelPassed",ChosenTrackNumber);
				}
				
			}
			else if(RaceTimeFloat > (FixedBestTimeForLevel * 1.25f))
			{
				NumberOfStars = 1;
				
				DeliveryResultIndex = 1;
				
				HighestLevelPassed = PlayerPrefs.GetInt("HighestLevelPassed",-1);
				if(ChosenTrackNumber > HighestLevelPassed)
				{
					PlayerPrefs.SetInt("HighestLevelPassed",ChosenTrackNumber);
				}
				
			}
			
			// Stars per track are kept as a best score: the count stored under
			// "NumberOfStarsAtLevel" plus the track number is overwritten only by a higher count,
			// so a 0-star run never lowers it.
			int PresentChosenTrack =  PlayerPrefs.GetInt("ChosenTrack",0);
			
			int PresentStarsEarnedAtTheLevel = PlayerPrefs.GetInt("NumberOfStarsAtLevel"+PresentChosenTrack,0);

			if(NumberOfStars > PresentStarsEarnedAtTheLevel)
			PlayerPrefs.SetInt("NumberOfStarsAtLevel"+PresentChosenTrack, NumberOfStars);

		}
		
		
	}
}
