/*
 * Draws the menu between the title and level selection: buttons that load the SelectLevel, Options
 * and Main scenes, a loading image, and a tilting promotional tile. Two coroutines drive the tile
 * from OnGUI: GetMyAdIndex picks which image is shown and JiggleMyAd sets its angle. Each
 * coroutine sets its Called flag on entry and clears it at the end, and OnGUI starts a new run
 * whenever the flag is clear, so each loops with at most one run active. Awake fills the list of
 * link targets, may show an interstitial once, and starts or restores the menu music.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class PreSelectLevelScript : MonoBehaviour 
{
	private float sw;
	private float sh;
	
	public Texture TextureBackgroundImage;

	public Texture TextureCarImage;
	
	public Texture TextureGameNameImage;
	
	
	public GUIStyle StyleButtonLevels;
	
	public GUIStyle StyleButtonOptions;
	public GUIStyle StyleButtonBack;


	public AudioSource ClickSoundAudioSource;
	
	bool LoadingScreenOn;
	public Texture TextureLoadingScreen;
	
	bool ShowMyAd = true;
	public GUIStyle StyleButtonEmpty;
	
	public Texture TextureAdHeaderImage;	
	
	public bool CalledJiggleMyAd;
	float RotationAngle;
	public List<Texture> ListOfMyAdImages = new List<Texture>();
	public List<string> ListOfMyGameAddresses = new List<string>();
	public bool CalledGetMyAdIndex;
	public bool CalledGetMyAdIndexFirstTime;
	public int MyAdIndex;
	public int myAdChangingFrequency = 4;
	
	public virtual void OnGUI () 
	{
		sw = Screen.width;
		sh = Screen.height;
		
		
		GUI.DrawTexture(new Rect(0, 0, sw, sh), TextureBackgroundImage);
		
		GUI.DrawTexture(new Rect(sw * 0.22f, sh * 0.03f, sw * 0.45f, sh * 0.4f), TextureGameNameImage);
		
		GUI.DrawTexture(new Rect(sw * 0.13f, sh * 0.24f, sw * 0.425f, sh * 0.7f), TextureCarImage);

		float buttonItemWidth = 0.15f;
		float buttonItemHeight = 0.13f;
		float buttonItemXPosition = 0.555f;
		
		if (GUI.Button(new Rect(sw * buttonItemXPosition, sh * 0.31f, sw * buttonItemWidth, sh * buttonItemHeight), string.Empty, StyleButtonLevels))
		{
			if(PlayerPrefs.GetInt("SFX",1) != 0)
				if (!ClickSoundAudioSource.isPlaying)
					ClickSoundAudioSource.Play();
			// LoadingScreenOn makes the block below draw the loading image on top (GUI.depth -10)
			// until a frame finds no level loading.
			LoadingScreenOn = true;
			Application.LoadLevel("SelectLevel");
		}
		
		if (GUI.Button(new Rect(sw * buttonItemXPosition, sh * 0.43f, sw * buttonItemWidth, sh * buttonItemHeight), string.Empty, StyleButtonOptions))
		{
			if(PlayerPrefs.GetInt("SFX",1) != 0)
				if (!ClickSoundAudioSource.isPlaying)
					ClickSoundAudioSource.Play();
			Application.LoadLevel("Options");
		}
		
		if (GUI.Button(new Rect(sw * buttonItemXPosition, sh * 0.55f, sw * buttonItemWidth, sh * buttonItemHeight), string.Empty, StyleButtonBack))
		{
			if(PlayerPrefs.GetInt("SFX",1) != 0)
				if (!ClickSoundAudioSource.isPlaying)
					ClickSoundAudioSource.Play();
			Application.LoadLevel("Main");
		}
		
		
		
		if(LoadingScreenOn)
		{
			GUI.depth = -10;
			// The image is centred at its own pixel size rather than scaled; for example, a 400 px
			// wide texture on a 1280 px screen starts at x 440.
			GUI.Box(new Rect((Screen.width-TextureLoadingScreen.width)/2,(Screen.height-TextureLoadingScreen.height)/2,TextureLoadingScreen.width,TextureLoadingScreen.height),TextureLoadingScreen);
			
		}
		if(!Application.isLoadingLevel)
		{
			LoadingScreenOn = false;
		}
		
		
		
		
		// Draw my Ad
		if(ShowMyAd)
		{
			float MyAdXPosition = sw * 0.75f;
			float MyAdYPosition = sh * 0.25f;
			
			float MyAdWidth = sw * 0.12f;
			float MyAdHeight = sh * 0.21f;
			
			// The header sits 0.02 of the screen width left of the tile and 0.13 of the height
			// above it.
			GUI.DrawTexture(new Rect(MyAdXPosition - (sw * 0.02f), MyAdYPosition - (sh * 0.13f), sw * 0.16f, sh * 0.14f), TextureAdHeaderImage);
			
			
			if(!CalledGetMyAdIndex)
				StartCoroutine(GetMyAdIndex());
			
			
			// The clickable area is drawn before RotateAroundPivot, so it stays unrotated while
			// the image tilts. It opens the ListOfMyGameAddresses entry at the same MyAdIndex as
			// the shown image.
			if (GUI.Button(new Rect(MyAdXPosition, MyAdYPosition, MyAdWidth, MyAdHeight), string.Empty, StyleButtonEmpty))
			Application.OpenURL(ListOfMyGameAddresses[MyAdIndex]);
			
			
			
			// The pivot is the tile's centre: its position plus half of its width and height.
			Vector2 pivotPoint = new Vector2(MyAdXPosition + sw * 0.12f/2, MyAdYPosition + sh * 0.21f/2);
			
			if(!CalledJiggleMyAd)
				StartCoroutine(JiggleMyAd());
			
			// The rotation changes GUI.matrix for everything drawn after it in this OnGUI call,
			// which here is only the tile image.
			GUIUtility.RotateAroundPivot(RotationAngle, pivotPoint);
			
			GUI.DrawTexture(new Rect(MyAdXPosition, MyAdYPosition, MyAdWidth, MyAdHeight), ListOfMyAdImages[MyAdIndex], ScaleMode.ScaleToFit, true, 0);
			
		}
		
		
		
		
	}
	
	public virtual IEnumerator GetMyAdIndex ()
	{
		
		CalledGetMyAdIndex = true;
		if(!CalledGetMyAdIndexFirstTime)
		{
			CalledGetMyAdIndexFirstTime = true;
			// Random.Range with int arguments excludes its maximum, so the first index lies in 0
			// to Count-1.
			MyAdIndex = Random.Range(0, ListOfMyAdImages.Count); 
		}
		else
		{
			// Later calls step to the next image and wrap around: with 3 images, index 2 becomes
			// 3, which exceeds 2, so it returns to 0.
			MyAdIndex ++;
			if(MyAdIndex > ListOfMyAdImages.Count-1)
			
				MyAdIndex = 0;
		}
		
		// The Called flag stays set during this wait, so OnGUI starts no other run; the image
		// changes every myAdChangingFrequency seconds (default 4).
		yield return new WaitForSeconds(myAdChangingFrequency);
		
		CalledGetMyAdIndex = false;
		
	}
	
	public virtual IEnumerator JiggleMyAd()
	{
		float RotationValue = 1.7f;
		float YieldTime = 0.125f;
		CalledJiggleMyAd = true;
		RotationAngle = 0;
		
		// One cycle holds still for 0.625 s, then swings between +1.7 and -1.7 degrees four times
		// at 0.125 s each, 1.125 s in all; the next run resets the angle to 0.
		yield return new WaitForSeconds(YieldTime * 5);
		
		RotationAngle = RotationValue;
		yield return new WaitForSeconds(YieldTime);
		
		RotationAngle = -RotationValue;
		yield return new WaitForSeconds(YieldTime);
		
		RotationAngle = RotationValue;
		yield return new WaitForSeconds(YieldTime);
		
		RotationAngle = -RotationValue;
		yield return new WaitForSeconds(YieldTime);
		
		RotationAngle = RotationValue;
		
		CalledJiggleMyAd = false;
	}
	
	public virtual void Awake () 
	{
		if(MainScript.ShowInterstitialAfterPlayIsPressed)
		{
			if(MainScript.InterstitialShownAfterPlayIsPressed == false)
			{
				// The shown flag is set before the readiness check, so if no interstitial is ready
				// now, none is tried again while the flag stays set.
				MainScript.InterstitialShownAfterPlayIsPressed = true;
				if(AdMobAndroid.isInterstitalReady())
				{
					AdMobAndroid.displayInterstital();
				}
			}
		}
		
		ListOfMyGameAddresses.Add("market://details?id=com.telnevo.motorcyclechallenge");
		ListOfMyGameAddresses.Add("market://details?id=com.telnevo.rallycross");
		ListOfMyGameAddresses.Add("market://details?id=com.telnevo.racingrc");
		
		
		if (PlayerPrefs.GetInt("MusicOn",1) != 0)
		{
			if(JukeboxScript.instance!= null)
			{
				
				if(JukeboxScript.instance.AudioSourceMenuBackgroundMusic.isPlaying == true)
				{
					
					float MaxBackGroundMusicVolume = JukeboxScript.instance.MaxBackgroundMusicVolume;
					if (JukeboxScript.instance.AudioSourceMenuBackgroundMusic.volume < MaxBackGroundMusicVolume)
					{
						StartCoroutine(JukeboxScript.instance.FadeMenuBackgroundMusicIn());
					}
				}
				
				// When the menu music is stopped, it is started at volume 0 and faded in, rather
				// than starting at full volume.
				if(!JukeboxScript.instance.AudioSourceMenuBackgroundMusic.isPlaying)
				{
					JukeboxScript.instance.Play();
					
					JukeboxScript.instance.AudioSourceMenuBackgroundMusic.volume = 0;
					StartCoroutine(JukeboxScript.instance.FadeMenuBackgroundMusicIn());
				}
				
			}
			
		}
		
	}
}
