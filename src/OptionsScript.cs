/*
 * Draws the options menu with immediate-mode GUI each frame and keeps three settings in
 * PlayerPrefs: music ("MusicOn"), sound effects ("SFX") and steering mode ("Steering"). Awake
 * reads the stored values and sets each button style's normal background to the matching on or off
 * texture. When a button is clicked, OnGUI reads that background back as the current state, flips
 * it and writes the new value. So the button textures are the only in-memory copy of each setting,
 * and the toggles depend on Awake having set them. The music toggle also pauses or plays the
 * shared JukeboxScript instance when one exists.
 */
using UnityEngine;

[System.Serializable]
public class OptionsScript : MonoBehaviour 
{
	private float sw;
	private float sh;
	
	public Texture TextureBackgroundImage;
	
	public Texture TextureOptionsImage;
	
	public Texture TextureOnImage;
	public Texture TextureOffImage;
	
	public Texture TextureMusic;
	public Texture TextureSound;
	public Texture TextureSteering;
	
	public Texture TextureTiltOn;
	public Texture TextureTiltOff;
	public Texture TextureWheelOn;
	public Texture TextureWheelOff;
	
	public GUIStyle StyleButtonBack;
	public GUIStyle StyleButtonMusic;
	public GUIStyle StyleButtonSound;
	public GUIStyle StyleButtonSteering;
	public GUIStyle StyleButtonTilt;
	public GUIStyle StyleButtonWheel;
	
	public AudioSource ClickSoundAudioSource;
	
	bool LoadingScreenOn;
	public Texture TextureLoadingScreen;
	
	
	public virtual void OnGUI () 
	{
		// Sizes are read every frame, so every rectangle below is a fraction of the current
		// screen; for example, on a 1280 px wide screen the title's 0.36f width gives 460.8 px.
		sw = Screen.width;
		sh = Screen.height;
		
		GUI.DrawTexture(new Rect(0, 0, sw, sh), TextureBackgroundImage);
		
		GUI.DrawTexture(new Rect(sw * 0.325f, sh * 0, sw * 0.36f, sh * 0.17f), TextureOptionsImage);
		
		float startingXPos = 0.23f;
		float itemWidth = 0.2f;
		float itemHeight = 0.1f;
		GUI.DrawTexture(new Rect(sw * startingXPos, sh * 0.22f, sw * itemWidth, sh * itemHeight), TextureMusic);
		GUI.DrawTexture(new Rect(sw * startingXPos, sh * 0.35f, sw * itemWidth, sh * itemHeight), TextureSound);
		GUI.DrawTexture(new Rect(sw * startingXPos, sh * 0.48f, sw * itemWidth, sh * itemHeight), TextureSteering);
		
		
		if (GUI.Button(new Rect(sw * (startingXPos + 0.19f), sh * 0.2f, sw * 0.07f, sh * 0.14f), string.Empty, StyleButtonMusic))
		{
			// The click plays only while "SFX" is non-zero (default 1, on), and it is not
			// restarted if already playing, so fast repeated clicks don't cut it off.
			if(PlayerPrefs.GetInt("SFX",1) != 0)
				if (!ClickSoundAudioSource.isPlaying)
					ClickSoundAudioSource.Play();
			// If the background matches neither texture, the click only plays the sound and
			// changes nothing.
			if(StyleButtonMusic.normal.background == TextureOnImage)
			{
				StyleButtonMusic.normal.background = TextureOffImage as Texture2D;
				PlayerPrefs.SetInt("MusicOn", 0);
				if(JukeboxScript.instance != null)
					JukeboxScript.instance.Pause();
			}
			else if(StyleButtonMusic.normal.background == TextureOffImage)
			{
				StyleButtonMusic.normal.background = TextureOnImage as Texture2D;
				PlayerPrefs.SetInt("MusicOn", 1);
				if(JukeboxScript.instance != null)
					JukeboxScript.instance.Play();
			}
		}
		
		if (GUI.Button(new Rect(sw * (startingXPos + 0.19f), sh * 0.33f, sw * 0.07f, sh * 0.14f), string.Empty, StyleButtonSound))
		{
			if(PlayerPrefs.GetInt("SFX",1) != 0)
				if (!ClickSoundAudioSource.isPlaying)
				ClickSoundAudioSource.Play();
			if(StyleButtonSound.normal.background == TextureOnImage)
			{
				StyleButtonSound.normal.background = TextureOffImage as Texture2D;
				// Turning sound off here also silences the click of later buttons, since each one
				// reads "SFX" just before playing.
				PlayerPrefs.SetInt("SFX", 0);
			}
			else if(StyleButtonSound.normal.background == TextureOffImage)
			{
				StyleButtonSound.normal.background = TextureOnImage as Texture2D;
				PlayerPrefs.SetInt("SFX", 1);
			}
			
		}
		
		float buttonItemWidth = 0.17f;
		float buttonItemHeight = 0.14f;
		
		if (GUI.Button(new Rect(sw * (startingXPos + 0.17f), sh * 0.46f, sw * buttonItemWidth, sh * buttonItemHeight), string.Empty, StyleButtonTilt))
		{
			if(PlayerPrefs.GetInt("SFX",1) != 0)
				if (!ClickSoundAudioSource.isPlaying)
					ClickSoundAudioSource.Play();
			// Tilt and wheel act as a radio pair: a click on the mode already selected does
			// nothing, and selecting one sets the other's texture to off.
			if(StyleButtonTilt.normal.background == TextureTiltOff)
			{
				StyleButtonTilt.normal.background = TextureTiltOn as Texture2D;
				StyleButtonWheel.normal.background = TextureWheelOff as Texture2D;
				PlayerPrefs.SetInt("Steering", SteeringModeType.Tilt);
				
			}
			
		}
		
		if (GUI.Button(new Rect(sw * (startingXPos + 0.17f + 0.15f), sh * 0.46f, sw * buttonItemWidth, sh * buttonItemHeight), string.Empty, StyleButtonWheel))
		{
			if(PlayerPrefs.GetInt("SFX",1) != 0)
				if (!ClickSoundAudioSource.isPlaying)
					ClickSoundAudioSource.Play();
			if(StyleButtonWheel.normal.background == TextureWheelOff)
			{
				StyleButtonWheel.normal.background = TextureWheelOn as Texture2D;
				StyleButtonTilt.normal.background = TextureTiltOff as Texture2D;
				PlayerPrefs.SetInt("Steering", SteeringModeType.Wheel);
			}
			
		}
		
		
		if (GUI.Button(new Rect(sw * 0.6f, sh * 0.62f, sw * 0.15f, sh * 0.13f), string.Empty, StyleButtonBack))
		{
			if(PlayerPrefs.GetInt("SFX",1) != 0)
				if (!ClickSoundAudioSource.isPlaying)
					ClickSoundAudioSource.Play();
			// No saving is needed before leaving, because each toggle wrote PlayerPrefs at click
			// time.
			Application.LoadLevel("PreSelectLevel");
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
		// Nothing is started here when the music is stopped; this only restores the volume of
		// music that is already playing.
		if (PlayerPrefs.GetInt("MusicOn",1) != 0)
		{
			if(JukeboxScript.instance != null)
			{
				if(JukeboxScript.instance.AudioSourceMenuBackgroundMusic.isPlaying == true)
				{
					
					float MaxBackGroundMusicVolume = JukeboxScript.instance.MaxBackgroundMusicVolume;
					if (JukeboxScript.instance.AudioSourceMenuBackgroundMusic.volume < MaxBackGroundMusicVolume)
					{
						StartCoroutine(JukeboxScript.instance.FadeMenuBackgroundMusicIn());
					}
				}
			}
		}
		
		if(PlayerPrefs.GetInt("MusicOn",1) != 0)
		{
			StyleButtonMusic.normal.background = TextureOnImage as Texture2D;
		}
		else if(PlayerPrefs.GetInt("MusicOn",1) == 0)
		{
			StyleButtonMusic.normal.background = TextureOffImage as Texture2D;
		}
		
		if(PlayerPrefs.GetInt("SFX",1) != 0)
		{
			StyleButtonSound.normal.background = TextureOnImage as Texture2D;
		}
		else
		{
			StyleButtonSound.normal.background = TextureOffImage as Texture2D;
		}
		
		// Steering defaults to Wheel when unset; a stored value that is neither Tilt nor Wheel
		// leaves both styles as they were.
		if(PlayerPrefs.GetInt("Steering", SteeringModeType.Wheel) == SteeringModeType.Tilt)
		{
			StyleButtonTilt.normal.background = TextureTiltOn as Texture2D;
			StyleButtonWheel.normal.background = TextureWheelOff as Texture2D;
		}
		else if(PlayerPrefs.GetInt("Steering", SteeringModeType.Wheel) == SteeringModeType.Wheel)
		{
			StyleButtonTilt.normal.background = TextureTiltOff as Texture2D;
			StyleButtonWheel.normal.background = TextureWheelOn as Texture2D;
		}
		
		
		
	}
}
