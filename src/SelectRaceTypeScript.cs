/*
 * Draws the race-type menu with Single Race, Career, Options and Back buttons, each of which loads
 * its scene by name. Single Race and Career first record the choice under the RaceType PlayerPrefs
 * key and raise the loading box; Options and Back only switch scenes. Awake makes sure the menu
 * music is playing and fading toward its maximum volume whenever the MusicOn preference is not 0.
 */
using UnityEngine;

[System.Serializable]
public class SelectRaceTypeScript : MonoBehaviour {
	private float sw; // Screen width  
	private float sh; // Screen height
	
    public Texture TextureBackgroundImage;
	public Texture TextureCarImage;
	public Texture TextureGameNameImage;
	
	
	
	public GUIStyle StyleButtonSingleRace;
    public GUIStyle StyleButtonCareer;
    public GUIStyle StyleButtonOptions;
    public GUIStyle StyleButtonBack;
	
	// Click sound play
    public AudioSource ClickSoundAudioSource; // Click SFX
	
	// loading
    private bool LoadingScreenOn = false;
    public Texture TextureLoadingScreen;


	void OnGUI(){  
		sw = Screen.width;  // Screen Width
		sh = Screen.height;  // Screen height

		GUI.DrawTexture(new Rect(0 , 0, 
									sw, sh
								), TextureBackgroundImage
						);

		GUI.DrawTexture(new Rect(sw * 0.12f , sh * 0, 
									sw * 0.45f, sh * 0.45f
								), TextureGameNameImage
						);
			
		GUI.DrawTexture(new Rect(sw * 0.08f , sh * 0.19f, 
									sw * 0.45f, sh * 0.7f
								), TextureCarImage
						);
		
		
		// All buttons share one size and stack in a column at 0.6 of the screen width, each placed
		// 0.14 of the height below the previous one.
		float MenuButtonWidthMultipier = 0.25f;
		float MenuButtonHeightMultipier = 0.16f;		
		
		// BUTON - SINGLE RACE
		if (GUI.Button(new Rect(sw * 0.6f , sh * 0.2f,
									 sw*MenuButtonWidthMultipier, sh*MenuButtonHeightMultipier
								 ), string.Empty, StyleButtonSingleRace
						)
			){
			if (PlayerPrefs.GetInt("SFX", 1) != 0 &&  !ClickSoundAudioSource.isPlaying) ClickSoundAudioSource.Play();
			
			// The choice is saved under RaceType before the scene changes, so it outlasts this
			// scene.
			PlayerPrefs.SetString("RaceType", "SingleRace"); // REMEMBER RACE TYPE
			
			LoadingScreenOn = true;
			
			Application.LoadLevel("SingleRace");
		}
        


		// BUTTON - CAREER
		if (GUI.Button(new Rect(sw * 0.6f , sh * 0.34f,
									 sw*MenuButtonWidthMultipier, sh*MenuButtonHeightMultipier
								 ), string.Empty, StyleButtonCareer
						)
			){
			if (PlayerPrefs.GetInt("SFX", 1) != 0 &&  !ClickSoundAudioSource.isPlaying) ClickSoundAudioSource.Play();
			
			PlayerPrefs.SetString("RaceType", "Career"); // REMEMBER RACE TYPE
			
			
			LoadingScreenOn = true;
			
			Application.LoadLevel("Career");
		}
		
		
		
		
		// BUTON - OPTIONS
		if (GUI.Button(new Rect(sw * 0.6f,
							 sh * 0.48f,
							 sw*MenuButtonWidthMultipier, 
							 sh*MenuButtonHeightMultipier
							 ), string.Empty,
							 StyleButtonOptions
						)
			){
			if (PlayerPrefs.GetInt("SFX", 1) != 0 &&  !ClickSoundAudioSource.isPlaying) ClickSoundAudioSource.Play();
		
			Application.LoadLevel("Options");
		}

		
		
		// BUTTON - BACK
		if (GUI.Button(new Rect(sw * 0.6f , sh * 0.62f,
									 sw*MenuButtonWidthMultipier, sh*MenuButtonHeightMultipier
								 ), string.Empty, StyleButtonBack
						)
			){
			if (PlayerPrefs.GetInt("SFX", 1) != 0 &&  !ClickSoundAudioSource.isPlaying) ClickSoundAudioSource.Play();
			
			Application.LoadLevel("Main");
		}		
		

        // Draw loading screen
        if (LoadingScreenOn){
            // Negative depth puts the loading box above other GUI layers; it is centred using the
            // texture's own pixel size.
            GUI.depth = -10;
            GUI.Box(new Rect((Screen.width - TextureLoadingScreen.width) / 2,
                        (Screen.height - TextureLoadingScreen.height) / 2, 
                          TextureLoadingScreen.width, TextureLoadingScreen.height), TextureLoadingScreen);
        }

        // Reset once no load is in progress.
        if (!Application.isLoadingLevel)   LoadingScreenOn = false;
     

    }
	
	
	
	void Awake () {
		
		if (PlayerPrefs.GetInt("MusicOn", 1) != 0){
			if (JukeboxScript.instance != null){
				// Continue background music in Main menu if it was not fully faded in
				if (JukeboxScript.instance.AudioSourceMenuBackgroundMusic.isPlaying == true){
					// Music already playing below MaxBackgroundMusicVolume continues its fade on
					// this component.
					if (JukeboxScript.instance.AudioSourceMenuBackgroundMusic.volume < JukeboxScript.instance.MaxBackgroundMusicVolume){
						StartCoroutine(JukeboxScript.instance.FadeMenuBackgroundMusicIn());
					}
				}
				
				
				// Music that is not playing starts at volume 0 and then fades in, so it never
				// begins at full loudness.
				if (JukeboxScript.instance.AudioSourceMenuBackgroundMusic.isPlaying == false){
					JukeboxScript.instance.Play();
					JukeboxScript.instance.AudioSourceMenuBackgroundMusic.volume = 0;
					StartCoroutine(JukeboxScript.instance.FadeMenuBackgroundMusicIn());
				}
				
			}
		}
	}
}
