/*
 * Shows the career level picker: an info panel, level picture and lock marker for the chosen
 * career level, arrows that step through the levels with wraparound, and Back and Play buttons.
 * Awake reads the highest unlocked career level from PlayerPrefs and saves the last level index.
 * Each frame, OnGUI compares ChosenCareerLevelIndex against CareerLevelIndex to pick the lock
 * texture and to decide whether Play may start a race. Play stores the chosen level's track, race
 * mode and goal in PlayerPrefs before loading the track scene. A loading box covers the screen
 * from a scene-changing click until Unity no longer reports a level load.
 */
using UnityEngine;
using System.Collections.Generic; // For List<T>

[System.Serializable]
public class SelectCareerLevelScript : MonoBehaviour {
	
	
	
	/// <summary>
	/// Refreshed at the start of every OnGUI, since every rectangle below is a fraction of the
	/// current screen size.
	/// </summary>
	private float sw; // Screen width  
	private float sh; // Screen height
	

	public GUITexture GUITextureBackgroundImage;
	
	public Texture TextureHeaderSelectCareerLevelImage;
	
	public GUIStyle StyleButtonLeftArrow;
    public GUIStyle StyleButtonRightArrow;
    public GUIStyle StyleButtonSelectCareerLevel;
    public GUIStyle StyleButtonBack;
    public GUIStyle StyleButtonPlay;
	
	// Click sound play
    public AudioSource ClickSoundAudioSource; // Click SFX
	
	// loading
    private bool LoadingScreenOn = false;
    public Texture TextureLoadingScreen;
	
	
	
	
	
	public string RaceMode;
	public int RaceModeInt = 0;
	
	public int[] ArrayOfInfoAboutLevelLocked;
	
	
	public List<Texture2D> ListOfLockTextures = new List<Texture2D>();
	/// <summary>
	/// Its Count defines how many career levels exist: the arrow methods wrap at Count - 1, and
	/// Awake saves that value as CareerLevelIndexMax.
	/// </summary>
	public List<Texture2D> ListOfCareerLevelInfoTextures = new List<Texture2D>();

    /// <summary>
    /// Indexed by ChosenCareerLevelIndex just like the info textures, so it needs at least as many
    /// entries.
    /// </summary>
    public List<Texture2D> ListOfLevelImageTextures = new List<Texture2D>();
    /// <summary>
    /// Entry 0 is the normal info strip; OnGUI switches to entry 1 when Play is pressed on a locked
    /// level, and back to 0 on any arrow click.
    /// </summary>
    public List<Texture2D> ListOfInfoTextures = new List<Texture2D>();


	
	
	
	public int InfoTextureIndex = 0;
	
	/// <summary>
	/// Highest unlocked career level, loaded in Awake; every index at or below it may be played.
	/// </summary>
	public int CareerLevelIndex = 0;
	/// <summary>
	/// Level currently displayed; it starts at CareerLevelIndex and is changed only by the two
	/// arrow methods.
	/// </summary>
	public int ChosenCareerLevelIndex = 0;
	
	
	public int CareerLevelIndexMax;


	void OnGUI(){ // Renders and handles GUI events (Unity method)

		
		sw = Screen.width;
		sh = Screen.height;
		
		
		/**************/
		/* Set proper background image size regardless of device */ 
		Rect inset = GUITextureBackgroundImage.pixelInset;
		// Rect is a struct, so the inset read from pixelInset is a copy and must be assigned back
		// for the new width to take effect; height is then handled the same way.
		inset.width = sw; // x
		GUITextureBackgroundImage.pixelInset = inset;
		inset = GUITextureBackgroundImage.pixelInset;
		inset.height = sh; // y
		GUITextureBackgroundImage.pixelInset = inset;
		/**************/	
		

		
		GUI.DrawTexture(new Rect(sw * 0.325f , sh * 0f,
									sw * 0.36f, sh * 0.17f
								), TextureHeaderSelectCareerLevelImage
						);
		
		
		
		
		// A list index outside the range throws, which is why both arrow methods keep
		// ChosenCareerLevelIndex within 0..Count-1.
		GUI.DrawTexture(new Rect(sw * 0.06f , sh * 0.15f,
									sw * 0.3f, sh * 0.5f
								), ListOfCareerLevelInfoTextures[ChosenCareerLevelIndex]
						);		
		
		


		GUI.DrawTexture(new Rect(sw * 0.39f , sh * 0.6f,
									sw * 0.7f, sh * 0.07f
								), ListOfInfoTextures[InfoTextureIndex]
						);		
		
		
		
		
		
		// Draws image of lock should a player locked chosen level
		if (ChosenCareerLevelIndex <= CareerLevelIndex){
			// Levels at or below CareerLevelIndex get lock texture 0, and levels above it get
			// texture 1.
			GUI.DrawTexture(new Rect(sw * 0.615f , sh * 0.2f,
										sw * 0.05f, sh * 0.085f
									), ListOfLockTextures[0]
							);
		}
		else{
			GUI.DrawTexture(new Rect(sw * 0.615f , sh * 0.2f,
										sw * 0.05f, sh * 0.085f
									), ListOfLockTextures[1]
							);
		}
		
		
		
		
		
		GUI.DrawTexture(new Rect(sw * 0.55f , sh * 0.31f,
									sw * 0.18f, sh * 0.28f
								), ListOfLevelImageTextures[ChosenCareerLevelIndex]
						);				
		
		

		// BACK
		float MenuButtonWidthMultipier = 0.25f;
		float MenuButtonHeightMultipier = 0.16f;
		
		
		float MenuButtonWidthForArrows = 0.14f;
		float MenuButtonHeightForArrows = 0.16f;		
		

		// Back only raises the loading box and returns to the Career scene; no PlayerPrefs are
		// written.
		if (GUI.Button(new Rect(sw * 0.05f , sh * 0.66f,
									 sw * MenuButtonWidthMultipier, sh * MenuButtonHeightMultipier
								 ), string.Empty, StyleButtonBack
						)
			){
            // The click sound plays unless the SFX preference is stored as 0, and it is not
            // restarted while already playing; every button repeats this check.
            if (PlayerPrefs.GetInt("SFX", 1) != 0 &&  !ClickSoundAudioSource.isPlaying) ClickSoundAudioSource.Play();
			LoadingScreenOn = true;
			Application.LoadLevel("Career");
		}


		// ButtonLeftArrow
		if (GUI.Button(new Rect(sw * 0.35f , sh * 0.36f,
									 sw * MenuButtonWidthForArrows, sh * MenuButtonHeightForArrows
								 ), string.Empty, StyleButtonLeftArrow
						)
			){
			if (PlayerPrefs.GetInt("SFX", 1) != 0 &&  !ClickSoundAudioSource.isPlaying) ClickSoundAudioSource.Play();
			// Resetting the info texture clears the locked-level message before moving to another
			// level.
			InfoTextureIndex = 0;
			ShowNextCareerLevelObjectOnTheLeft();
		}
		
		// ButtonRightArrow
		if (GUI.Button(new Rect(sw * 0.8f , sh * 0.36f,
									 sw * MenuButtonWidthForArrows, sh * MenuButtonHeightForArrows
								 ), string.Empty, StyleButtonRightArrow
						)
			){
			if (PlayerPrefs.GetInt("SFX", 1) != 0 &&  !ClickSoundAudioSource.isPlaying) ClickSoundAudioSource.Play();
			InfoTextureIndex = 0;
			ShowNextCareerLevelObjectOnTheRight();
		}		

		
		// BUTTON PLAY
		if (GUI.Button(new Rect(sw * 0.69f , sh * 0.66f,
									 sw * MenuButtonWidthMultipier, sh * MenuButtonHeightMultipier
								 ), string.Empty, StyleButtonPlay
						)
			){
            if (PlayerPrefs.GetInt("SFX", 1) != 0 &&  !ClickSoundAudioSource.isPlaying) ClickSoundAudioSource.Play();
			
			// Only unlocked levels can be played
			if (ChosenCareerLevelIndex <= CareerLevelIndex){
				
				// Menu music is paused before the race scene loads.
				if (JukeboxScript.instance != null) JukeboxScript.instance.Pause();
				
				LoadingScreenOn = true;
				
				// Each career index maps to a fixed track, a race mode, and either CareerGoalTime
				// or CareerGoalPosition; index 3, for example, stores track 1, TimeTrial and a
				// goal time of 85. Indices above 7 store only ChosenCareerLevelIndex, and
				// ChosenTrack keeps its earlier value.
				PlayerPrefs.SetInt("ChosenCareerLevelIndex", ChosenCareerLevelIndex);
				
				if (ChosenCareerLevelIndex == 0){
					PlayerPrefs.SetInt("ChosenTrack", 0);
					
					PlayerPrefs.SetInt("RaceMode", RaceModeType.TimeTrial);
					
					PlayerPrefs.SetFloat("CareerGoalTime", 51f);
				}
				else if (ChosenCareerLevelIndex == 1){
					PlayerPrefs.SetInt("ChosenTrack", 1);
					
					PlayerPrefs.SetInt("RaceMode", RaceModeType.Normal);
					
					PlayerPrefs.SetInt("CareerGoalPosition", 3);
				}
				else if (ChosenCareerLevelIndex == 2){
					PlayerPrefs.SetInt("ChosenTrack", 0);
					
					PlayerPrefs.SetInt("RaceMode", RaceModeType.Normal);
					
					PlayerPrefs.SetInt("CareerGoalPosition", 2);
				}					
				else if (ChosenCareerLevelIndex == 3){
					PlayerPrefs.SetInt("ChosenTrack", 1);
					
					PlayerPrefs.SetInt("RaceMode", RaceModeType.TimeTrial);
					
					PlayerPrefs.SetFloat("CareerGoalTime", 85f);
				}		
				else if (ChosenCareerLevelIndex == 4){
					PlayerPrefs.SetInt("ChosenTrack", 2);
					
					PlayerPrefs.SetInt("RaceMode", RaceModeType.Normal);
					
					PlayerPrefs.SetInt("CareerGoalPosition", 2);
				}			
				else if (ChosenCareerLevelIndex == 5){
					PlayerPrefs.SetInt("ChosenTrack", 2);
					
					PlayerPrefs.SetInt("RaceMode", RaceModeType.TimeTrial);
					
					PlayerPrefs.SetFloat("CareerGoalTime", 81f);
				}							
				
				else if (ChosenCareerLevelIndex == 6){
					PlayerPrefs.SetInt("ChosenTrack", 1);
					
					PlayerPrefs.SetInt("RaceMode", RaceModeType.Elimination);
					
					PlayerPrefs.SetInt("CareerGoalPosition", 1);
				}						
				else if (ChosenCareerLevelIndex == 7){
					PlayerPrefs.SetInt("ChosenTrack", 2);
					
					PlayerPrefs.SetInt("RaceMode", RaceModeType.Normal);
					
					PlayerPrefs.SetInt("CareerGoalPosition", 1);
				}						
				
				// The scene name is the track number as text, so track 2 loads the scene named
				// "2"; the default 0 applies only if ChosenTrack was never stored.
				Application.LoadLevel(PlayerPrefs.GetInt("ChosenTrack", 0).ToString());
			}
			else{
				// A locked level is not loaded; switching to info texture 1 is the only response.
				InfoTextureIndex = 1;
			}
		}
		
		
        // Draw loading screen
        if (LoadingScreenOn){
            // A lower depth draws this GUI above other OnGUI layers. The box is centred using the
            // texture's own pixel size, not scaled to the screen.
            GUI.depth = -10;
            GUI.Box(new Rect((Screen.width - TextureLoadingScreen.width) / 2,
                        (Screen.height - TextureLoadingScreen.height) / 2, 
                          TextureLoadingScreen.width, TextureLoadingScreen.height), TextureLoadingScreen);
        }

        // Clears the flag once no load is in progress.
        if (!Application.isLoadingLevel)   LoadingScreenOn = false;
		
	}	



	void Awake () {
		sw = Screen.width;  // Screen Width
		sh = Screen.height;  // Screen height
		

		
		/**************/
		/* Set proper background image size regardless of device */ 
		Rect inset = GUITextureBackgroundImage.pixelInset;
		inset.width = sw; // x
		GUITextureBackgroundImage.pixelInset = inset;
		inset = GUITextureBackgroundImage.pixelInset;
		inset.height = sh; // y
		GUITextureBackgroundImage.pixelInset = inset;
		/**************/	
		
		
		CareerLevelIndexMax = ListOfCareerLevelInfoTextures.Count - 1;
		// With eight info textures this is 7, written to PlayerPrefs under CareerLevelIndexMax.
		PlayerPrefs.SetInt("CareerLevelIndexMax", CareerLevelIndexMax);
		
		// The picker opens on the highest unlocked level, or on 0 when nothing is saved.
		CareerLevelIndex = PlayerPrefs.GetInt("CareerLevelIndex", 0);
		ChosenCareerLevelIndex = CareerLevelIndex;
	}
	
	
	
	public void ShowNextCareerLevelObjectOnTheLeft(){
		// Wraps from the first level to the last: with 8 levels, index 0 becomes 7.
		if (ChosenCareerLevelIndex == 0){
			ChosenCareerLevelIndex = ListOfCareerLevelInfoTextures.Count - 1;
		}
		else{
			--ChosenCareerLevelIndex;
		}
	}
	
	
	
	public void ShowNextCareerLevelObjectOnTheRight(){
		// Wraps from the last level back to 0, mirroring the left arrow.
		if (ChosenCareerLevelIndex == ListOfCareerLevelInfoTextures.Count - 1){
			ChosenCareerLevelIndex = 0;
		}
		else{
			++ChosenCareerLevelIndex;
		}
	}
}
