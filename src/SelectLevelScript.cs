/*
 * Draws the level-select screen: a grid of level thumbnails with star ratings, a Back button, and
 * an occasional rate-the-game pop-up. Awake fixes the grid at 4 by 4 with 15 levels and counts the
 * slides needed. It also loads each level's star count from PlayerPrefs, increments the
 * rate-prompt counter and resumes the menu music. OnGUI then maps each grid cell to a level index,
 * lets only levels up to one past HighestLevelPassed be opened, and loads the chosen level's scene
 * by its number. The pop-up is drawn through GUI.Window, which calls DrawRateWindow to draw its
 * contents.
 */
using UnityEngine;
using System.Collections.Generic; // For List<T>

[System.Serializable]
public class SelectLevelScript : MonoBehaviour {
	private float sw; // Screen width  
	private float sh; // Screen height
	
    public Texture TextureBackgroundImage;
    public Texture TextureSelectLevelImage;
	

    public GUIStyle MenuButtonLevelStyle;
    public GUIStyle MenuButtonBackStyle;

	/// <summary>
	/// Grid size, set in Awake; one slide holds Rows * Cols thumbnails.
	/// </summary>
	private int Rows;
	private int Cols;
	
	private int HowManyLevelImagesInOneSlide;
	
	private int HowManySlides;
	/// <summary>
	/// Zero-based slide whose levels are drawn; it shifts every grid index by one full slide per
	/// step.
	/// </summary>
	private int SlideNumberShown;
	
	private int AmountOfLevels;
	
	// Click sound play
    public AudioSource ClickSoundAudioSource; // Click SFX
	
	// loading
    private bool LoadingScreenOn = false;
    public Texture TextureLoadingScreen;
	
	
	
	public List<Texture> ListOfLevelImages = new List<Texture>();
	
	public List<Texture> ListOfRatingStarsTextures = new List<Texture>();
	public int NumberOfStars = 0; // default 0 stars
	/// <summary>
	/// Star count per level, filled in Awake in level order. Each value indexes
	/// ListOfRatingStarsTextures, so that list needs an entry for every star count that can be
	/// saved.
	/// </summary>
	public List<int> ListOfNumberOfRatingStarsForLevel = new List<int>();
	
	
	
		
	// RATING VARIABLES
	// variable that allows to show Rate pop up
	public bool RateNotNowButtonIsPressed = false;
	
	///RATE INSIDE AN APP SETTINGS
	public Rect RateWindowRect;
	
	public GUISkin SkinRateWindow;
		
	public GUIStyle StyleButtonRateInPopUpMenu;
	public GUIStyle StyleButtonNotNowInPopUpMenu;
	
	public Texture TextureBackgroundBoard;


    void OnGUI() { // Renders and handles GUI events (Unity method)
        
		sw = Screen.width;  // Screen Width
		sh = Screen.height;  // Screen height
		
		
		GUI.DrawTexture(new Rect(0 , 0, 
									sw, sh
								), TextureBackgroundImage
						);
		
		GUI.DrawTexture(new Rect(sw * 0.325f , sh * 0, 
									sw * 0.36f, sh * 0.17f
								), TextureSelectLevelImage
						);
		
		
		GUI.DrawTexture(new Rect(sw * 0.24f, sh * 0.155f,
									sw * 0.52f, sh * 0.7f
								), TextureBackgroundBoard
						);		
		
		


        int i;
        for(i = 0; i < Rows; ++i){
			
			int j;
			for(j = 0; j < Cols; ++j){
				// Row-major index across slides: on slide 0, row 1 column 2 gives 1*4 + 2 = 6, and
				// slide 1 would add 16.
				int k = i * Cols + j + SlideNumberShown*HowManyLevelImagesInOneSlide;
				
				// Ends the current row once the index passes the last level. With 15 levels, the
				// final cell (row 3, column 3, index 15) is skipped, and any later row would break
				// at its first cell.
				if (k >= AmountOfLevels){
					
					break;
				}
				
				
				float LevelImageWidth = 0.08f;
				float LevelImageHeight = 0.13f;
				
				

				float MarginX = 0.12f;
				float MarginY = 0.16f;
				
				// Starting position of level 0
				float StartingXPosition = 0.28f;
				float StartingYPosition = 0.19f;
				
				
				
				// Rating rect starting position sample
				float RatingStarsForLevelStartingYPosition = StartingYPosition + 0.09f;
				
				
				// final check of highest level passed number
				int HighestLevelPassed = PlayerPrefs.GetInt("HighestLevelPassed", -1);
				
				
				// The thumbnail steps by MarginX per column and MarginY per row from the start
				// position. The same rectangle is reused for the button, so the click area matches
				// the picture. HighestLevelPassed, read just above, is -1 when no level has been
				// passed.
				Rect RectLevelImage = new Rect(sw * StartingXPosition + sw * MarginX * j,
											 sh * StartingYPosition + sh * MarginY * i,
											 sw * LevelImageWidth,
											 sh * LevelImageHeight);
				
				GUI.DrawTexture(RectLevelImage, ListOfLevelImages[k]);
				

				
				
				// The stars sit 0.09 of the screen height below the top of the thumbnail, shifted
				// slightly left and a little wider than the thumbnail.
				Rect RectRatingStarsForLevelImage = new Rect(sw * ( StartingXPosition - 0.005f ) + sw * MarginX * j,
											 sh * RatingStarsForLevelStartingYPosition + sh * MarginY * i,
											 sw * 0.09f,
											 sh * 0.05f);
				
				GUI.DrawTexture(RectRatingStarsForLevelImage, ListOfRatingStarsTextures[ListOfNumberOfRatingStarsForLevel[k]]);
				
				
				
				
				// Draw level button
				if (GUI.Button(RectLevelImage, string.Empty, MenuButtonLevelStyle)){
						
					// With nothing passed, only level 0 opens. Otherwise a level opens if it is at
					// most one past the highest passed level, so HighestLevelPassed 2 allows
					// levels 0 to 3. Clicks on any other level do nothing.
					if (HighestLevelPassed == -1){
						
						if (k == 0){
							PlayerPrefs.SetInt("ChosenTrack", k); // number simulates track number
							

							
							LoadingScreenOn = true;
							

							// "F0" formats the int with no decimals, so level 3 loads the scene
							// named "3".
							Application.LoadLevel(k.ToString("F0"));
						}
					}
					else if (k <= HighestLevelPassed + 1){
						
						PlayerPrefs.SetInt("ChosenTrack", k); // number simulates track number
						
						
						LoadingScreenOn = true;
						
						
						Application.LoadLevel(k.ToString("F0"));
						
					}
					
				}
				
				
					
				
			}
	
		}
		
		float MenuButtonWidthMultipier = 0.16f;
		float MenuButtonHeightMultipier = 0.14f;	
		if (GUI.Button(new Rect(sw * 0.82f , sh * 0.7f,
									 sw*MenuButtonWidthMultipier, sh*MenuButtonHeightMultipier
								 ), string.Empty, MenuButtonBackStyle
						)
			){
			
			// Back returns to the Main scene without a click sound.
			LoadingScreenOn = true;
			
			Application.LoadLevel("Main");
		}
		
		
		
		
		
		
		
		
		
		// DRAW RATING POP UP
		if (MainScript.AskToRate == true){
			// Make sure Rate button was not already pressed - if so, then you will not be prompted to rate the game ever again
			if (RateNotNowButtonIsPressed == false && PlayerPrefs.GetInt("RateButtonIsPressed", 0) == 0){
				

				// Pop up menu should show every nth time
				if (PlayerPrefs.GetInt("RateMenuShownCounter", 0) % MainScript.RatePoppingFrequency == 0){
					
					
					// After very first game start
					if (PlayerPrefs.GetInt("RateMenuShownCounter", 0) != 0){
					
						// The pop-up appears only when MainScript allows it, neither Not Now nor
						// Rate has been pressed, and the counter is a nonzero multiple of
						// MainScript.RatePoppingFrequency; with a frequency of 3, it shows on
						// loads 3, 6, 9 and so on. The rectangle is rebuilt every frame, 0.40 of
						// the screen wide and starting 0.21 of the width left of centre.
						RateWindowRect = new Rect(sw / 2 - sw * 0.21f,
													  sh / 2 - sh * 0.30f,
													  sw * 0.40f,
													  sh * 0.58f);	
						
						// Window id 0; DrawRateWindow draws the contents in coordinates relative
						// to the window.
						RateWindowRect = GUI.Window(0, RateWindowRect, id => DrawRateWindow(), string.Empty, SkinRateWindow.window);
					}
				}
				
			}
		}
		
		
        // Draw loading screen
        if (LoadingScreenOn){
            GUI.depth = -10;
			
            GUI.Box(new Rect((Screen.width - TextureLoadingScreen.width) / 2,
                        	(Screen.height - TextureLoadingScreen.height) / 2, 
                          	TextureLoadingScreen.width, TextureLoadingScreen.height), TextureLoadingScreen);
        }

        if (!Application.isLoadingLevel){
			LoadingScreenOn = false;
		}
     

    }
	
	
	
	
	/// <summary>
	/// Everything is laid out relative to RateWindowRect, so OnGUI must set it before the window
	/// draws.
	/// </summary>
	public void DrawRateWindow(){
		
		// Font size resize ratio
		float ScreenWidth = 800;
		
		// The font is scaled against an 800-pixel-wide reference, so on a 1600-pixel screen the
		// base pop-up size is doubled.
		float ResizeRatio = Screen.width / ScreenWidth;
		
		
		// The padding scales with the window width, so a 400-wide window gets 12 top, 40 left and
		// 48 right.
		SkinRateWindow.label.alignment = TextAnchor.UpperCenter;
		SkinRateWindow.label.padding.top = (int)( RateWindowRect.width  * 0.03f );
		SkinRateWindow.label.padding.left = (int)( RateWindowRect.width * 0.1f );
		SkinRateWindow.label.padding.right = (int)( RateWindowRect.width * 0.12f );
		
		SkinRateWindow.label.fontSize = (int)( MainScript.FontSizeBasePopUpWindow_MoldPapa * ResizeRatio );
		
		
		string BigPromptInfo = "If you like the game, show us some support and rate it!";
		
		GUI.Label(new Rect(
			0,
			RateWindowRect.height * 0.08f, 
			RateWindowRect.width,
			RateWindowRect.height
		), BigPromptInfo, SkinRateWindow.label);
		
		
		
		
		
		
		// The two buttons are each 0.35 of the window wide, placed on either side of the centre
		// line with a 0.02-width gap between them, at 0.65 of the window height.
		float MenuButtonWidthMultipier = 0.35f;
		float MenuButtonHeightMultipier = 0.22f;			
		
		// Rate button
		if (GUI.Button(new Rect(RateWindowRect.width * 0.5f - RateWindowRect.width * MenuButtonWidthMultipier - RateWindowRect.width * 0.01f,
									 RateWindowRect.height * 0.65f, 
									 RateWindowRect.width * MenuButtonWidthMultipier, 
									 RateWindowRect.height * MenuButtonHeightMultipier
								 ), string.Empty, StyleButtonRateInPopUpMenu)
			){
			
			if (PlayerPrefs.GetInt("SFX", 1) != 0 && !ClickSoundAudioSource.isPlaying) ClickSoundAudioSource.Play();
			
			
			// Stored permanently: OnGUI and Awake both check this key, so after this the prompt
			// stops showing and its counter stops growing.
			PlayerPrefs.SetInt("RateButtonIsPressed", 1);
			
			Application.OpenURL(MainScript.RateAddress);
		}
		
		// Not Now button
		if (GUI.Button(new Rect(RateWindowRect.width * 0.5f + RateWindowRect.width * 0.01f,
									 RateWindowRect.height * 0.65f, 
									 RateWindowRect.width * MenuButtonWidthMultipier, 
									 RateWindowRect.height * MenuButtonHeightMultipier
								 ), string.Empty, StyleButtonNotNowInPopUpMenu)
			){
			
			if (PlayerPrefs.GetInt("SFX", 1) != 0 && !ClickSoundAudioSource.isPlaying) ClickSoundAudioSource.Play();
			
			
			// This flag hides the pop-up only until the component is created again on the next
			// scene load.
			RateNotNowButtonIsPressed = true;
		}									
		
	}		
	
	
	
	
	
	
	
	
	void Awake () {
		
		
		
		// Banner
		
		bool showBannerOnTop = true;
		// Passes false, because showBannerOnTop is true.
		AdMobAndroid.hideBanner(showBannerOnTop ? false : true);
		
		
		// Counts scene loads for the rate prompt, but only while the game has not been rated; the
		// first load makes it 1, so the pop-up's nonzero test is met from then on.
		if (PlayerPrefs.GetInt("RateButtonIsPressed", 0) == 0) PlayerPrefs.SetInt("RateMenuShownCounter", PlayerPrefs.GetInt("RateMenuShownCounter", 0) + 1);
		
		// Play background music
		if (MainScript.UseMenuBackgroundMusic == true && PlayerPrefs.GetInt("MusicOn", 1) != 0){
			if (JukeboxScript.instance != null){
				JukeboxScript.instance.Play();

				// Fade background music in
				if (JukeboxScript.instance.AudioSourceMenuBackgroundMusic.isPlaying == true){
					// The fade coroutine starts only while the music is below its maximum volume,
					// and it runs on this component.
					if (JukeboxScript.instance.AudioSourceMenuBackgroundMusic.volume < JukeboxScript.instance.MaxBackgroundMusicVolume){
						
						StartCoroutine(JukeboxScript.instance.FadeMenuBackgroundMusicIn());
					}
				}
				
			}
		}
		


		Rows = 4;
		Cols = 4;
		
		// 16 thumbnails per slide.
		HowManyLevelImagesInOneSlide = Rows * Cols;

		
		
		
		// How many different level images you have for levels
		AmountOfLevels = 15;

		// Ceiling division: 15 levels at 16 per slide leaves a remainder of 15, so one slide is
		// needed; 32 levels would give exactly 2.
		int Modulo = AmountOfLevels % HowManyLevelImagesInOneSlide;
		if (Modulo == 0){
			HowManySlides = AmountOfLevels / HowManyLevelImagesInOneSlide;
		}
		else{
			HowManySlides = AmountOfLevels / HowManyLevelImagesInOneSlide + 1;
		}
		
		
		SlideNumberShown = 0; // Default first slide shown
		
		
		
		
		
		
		// Rating system
			for (int i = 0; i < ListOfLevelImages.Count; i++){
				// Keys are numbered per level, for example NumberOfStarsAtLevel3, with one entry
				// for each level image.
				ListOfNumberOfRatingStarsForLevel.Add(PlayerPrefs.GetInt("NumberOfStarsAtLevel" + i, 0)); // Default 0 stars for each level
			}


		
	}
}
