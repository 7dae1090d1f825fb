/*
 * Runs the main menu. Each OnGUI pass lays out the background, title, car art and four image
 * buttons as fractions of the screen size. It then overlays the credits window, the loading
 * texture, the consent strip and a wobbling cross-promotion ad, each when its own flag is set.
 * Awake runs first: it uses showCookieDialog to decide whether the consent strip is needed, sets
 * up ads and starts the menu music. The cookie window's buttons only raise flags, which OnGUI acts
 * on and clears. Two coroutines, guarded by their Called flags, cycle the promoted ad every few
 * seconds and rock its image; they share MyAdIndex and RotationAngle with OnGUI.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class MainScript : MonoBehaviour 
{
	/*  PopUp window and title fontsize at 800px width  */
	[NonSerialized]
	public static float FontSizeBasePopUpWindow_MoldPapa = 50 * 0.4f;
	
	/*  Links to rate, banner and interstitial settings, and background music setting  */
	[NonSerialized]
	public static string RateAddress = "market://details?id=com.telnevo.offroadtruckchallenge";
	
	[NonSerialized]
	public static bool AskToRate = true;
	
	[NonSerialized]
	public static int RatePoppingFrequency = 6; // How often Rate window is displayed
	
	[NonSerialized]
	public static string IdBanner = "ca-app-pub-0000000000000000/0000000000"; // Own Google AdMob Unit Id
	
	[NonSerialized]
	public static string IdInterstitial = "ca-app-pub-0000000000000000/0000000001"; // Own Google AdMob Unit Id
	
	[NonSerialized]
	public static int InterstitialPoppingFrequency = 1; // How often Interstitial is shown at the end of race
	
	/// <summary>
	/// Checked in Awake together with the MusicOn preference; when false the menu never starts the
	/// jukebox.
	/// </summary>
	[NonSerialized]
	public static bool UseMenuBackgroundMusic = true;
	
	/*  Main Menu GUI elements  */
	
	public Texture TextureBackgroundImage;
	public Texture TextureCarImage;
	public Texture TextureGameNameImage;
	public Texture TextureLoadingScreen;
	
	public GUIStyle StyleButtonPlay;
	public GUIStyle StyleButtonRate;
	public GUIStyle StyleButtonCredits;
	public GUIStyle StyleButtonQuit;
	
	public AudioSource ClickSoundAudioSource;
	
	/// <summary>
	/// True while the credits window should be drawn; the Credits button sets it and the window's
	/// own close button clears it.
	/// </summary>
	bool CreditsButtonIsPressed;
	/// <summary>
	/// Rebuilt on every OnGUI pass and read by DrawCreditsWindow to size its padding, label and
	/// button.
	/// </summary>
	Rect CreditsWindowRect;
	public GUISkin SkinCreditsWindow;

	/*  Reference for Menu music  */
	
	public JukeboxScript Jukebox;
	
	/// <summary>
	/// Set in Awake when showCookieDialog returns true; the OK button clears it, while the Details
	/// button leaves it set.
	/// </summary>
	public bool drawCookieWindow;
	
	/*  Others  */
	
	bool IsPressedOnce;
	
	/// <summary>
	/// While set, OnGUI draws the loading texture over the menu.
	/// </summary>
	bool TextureLoadingScreenOn;
	
	/// <summary>
	/// Screen size is cached at the start of each OnGUI pass, and every menu rect is a fraction of
	/// these values.
	/// </summary>
	private float sw;
	private float sh;
	
	public virtual void OnGUI()
	{
		sw = Screen.width;
		sh = Screen.height;
		
		GUI.DrawTexture(new Rect(0, 0, sw, sh), TextureBackgroundImage);
		GUI.DrawTexture(new Rect(sw * 0.22f, sh * 0.03f, sw * 0.45f, sh * 0.4f), TextureGameNameImage);
		GUI.DrawTexture(new Rect(sw * 0.14f, sh * 0.24f, sw * 0.425f, sh * 0.7f), TextureCarImage);
		
		// Shared size and left edge of the four stacked buttons, as fractions of the screen: at
		// 800x480 the Play button is the rect 460, 120, 120, 62.4, and each following button sits
		// 12% of the height (57.6 px) lower.
		float width = 0.15f;
		float height = 0.13f;
		float x = 0.575f;
		
		if(GUI.Button(new Rect(sw * x, sh * 0.25f, sw * width, sh * height), string.Empty, StyleButtonPlay))
		{
			// The click sound plays only when the SFX preference is nonzero (default 1) and is not
			// restarted while already playing; every button repeats this check.
			if(PlayerPrefs.GetInt("SFX", 1) != 0)
			{
				if(!ClickSoundAudioSource.isPlaying)
					ClickSoundAudioSource.Play();
			}
			
			// Raised before the scene load so the loading texture is drawn further down; it is
			// cleared on any pass where Application.isLoadingLevel is false.
			TextureLoadingScreenOn = true;
			
			Application.LoadLevel("SelectLevel");	
		}
		
		if(GUI.Button(new Rect(sw * x, sh * 0.37f, sw * width, sh * height), string.Empty, StyleButtonRate))
		{
			if(PlayerPrefs.GetInt("SFX", 1) != 0)
			{
				if(!ClickSoundAudioSource.isPlaying)
					ClickSoundAudioSource.Play();
			}
			
			// Stored in PlayerPrefs, so the press is remembered across launches.
			PlayerPrefs.SetInt("RateButtonIsPressed", 1);
			
			Application.OpenURL(RateAddress);		
		}
		
		if(GUI.Button(new Rect(sw * x, sh * 0.49f, sw * width, sh * height), string.Empty, StyleButtonCredits))
		{
			if(PlayerPrefs.GetInt("SFX", 1) != 0)
			{
				if(!ClickSoundAudioSource.isPlaying)
					ClickSoundAudioSource.Play();
			}
			
			CreditsButtonIsPressed = true;
		}
		
		if(GUI.Button(new Rect(sw * x, sh * 0.61f, sw * width, sh * height), string.Empty, StyleButtonQuit))
		{
			if(PlayerPrefs.GetInt("SFX", 1) != 0)
			{
				if(!ClickSoundAudioSource.isPlaying)
					ClickSoundAudioSource.Play();
			}
			
			Application.Quit();	
		}
		
		/*  Show and hide Credits window  */
		
		if(CreditsButtonIsPressed)
		{
			// Recomputed every pass, so whatever rect GUI.Window returns is replaced next time; at
			// 800x480 the window is 232, 96, 320, 278.4.
			CreditsWindowRect = new Rect((sw / 2) - sw * 0.21f, (sh / 2) - sh * 0.3f, sw * 0.4f, sh * 0.58f);
		
			// Window ids have to differ between windows, so credits uses 0 and the cookie strip
			// uses 1.
			CreditsWindowRect = GUI.Window(0, CreditsWindowRect, id => DrawCreditsWindow(), string.Empty, SkinCreditsWindow.window);
		}
		

	if(TextureLoadingScreenOn)
	{
		// A negative depth puts this overlay in front of GUI from scripts with a higher depth.
		GUI.depth = -10;
		
		// Centres the texture at its own pixel size, using integer division for the offsets: on a
		// 1280x720 screen a 512x256 texture lands at 384, 232.
		GUI.Box(new Rect((Screen.width - TextureLoadingScreen.width) / 2, (Screen.height - TextureLoadingScreen.height) / 2, TextureLoadingScreen.width, TextureLoadingScreen.height), TextureLoadingScreen);
	}

	if(!Application.isLoadingLevel)
		TextureLoadingScreenOn = false;

if(drawCookieWindow == true)
{
	// The strip spans the full width and the top 5% of the height, which is 24 px on a 480 px tall
	// screen.
	CookieWindowRect = new Rect(0, 0, sw, sh * 0.05f);
		
	CookieWindowRect = GUI.Window(1, CookieWindowRect, id => DrawCookieWindow(), string.Empty, SkinCookieWindow.window);
}

// Accepting hides the strip and stores CookiesAccepted, which makes showCookieDialog return false
// on later launches; the flag is cleared so each press acts once.
if(CookieOkButtonIsPressed)
{
	drawCookieWindow = false;
	
	PlayerPrefs.SetInt("CookiesAccepted", 1);
	
	CookieOkButtonIsPressed = false;
}

// Details opens the policy page but keeps the strip on screen.
if(CookieDetailsButtonIsPressed)
{
	drawCookieWindow = true;
	
	Application.OpenURL("http://www.google.com/intl/en/policies/privacy/partners/");
	
	CookieDetailsButtonIsPressed = false;
}

		/*  Cross promotion  */
	
		if(ShowMyAd)
		{
			// x is reused here as a pixel value rather than a fraction: the ad sits at 75% of the
			// width and 25% of the height, with its header drawn just above it.
			x = sw * 0.75f;
			float y = sh * 0.25f;
			float width2 = sw * 0.12f;
			float height2 = sh * 0.21f;
			
			GUI.DrawTexture(new Rect(x - sw * 0.02f, y - sh * 0.13f, sw * 0.16f, sh * 0.14f), TextureAdHeaderImage);
			
			// The Called flags keep one running instance of each coroutine; when one finishes and
			// clears its flag, the next pass starts it again, so both loop for as long as the menu
			// is drawn.
			if(!CalledGetMyAdIndex)
				StartCoroutine(GetMyAdIndex());
			
			// The button is drawn before the rotation below, so its click area stays unrotated and
			// only the image wobbles; MyAdIndex ranges over ListOfMyAdImages, so the address list
			// needs at least as many entries.
			if(GUI.Button(new Rect(x, y, width2, height2), string.Empty, StyleButtonEmpty))
				Application.OpenURL(ListOfMyGameAddresses[MyAdIndex]);

			// Floating ad
			
			Vector2 pivotPoint = new Vector2(x + (sw * 0.12f) / 2, y + (sh * 0.21f) / 2);

			if(!CalledJiggleMyAd)
				StartCoroutine(JiggleMyAd());

			// Rotates the GUI matrix around the ad's centre by RotationAngle, which affects only
			// GUI drawn after this call.
			GUIUtility.RotateAroundPivot(RotationAngle, pivotPoint);
			
			GUI.DrawTexture(new Rect(x, y, width2, height2), ListOfMyAdImages[MyAdIndex], ScaleMode.ScaleToFit);	
		}
	}
	
	/*  Cross promotion  */
	
	public Texture TextureAdHeaderImage;
	
	/// <summary>
	/// Must hold at least one image while the ad is shown, since OnGUI indexes it with MyAdIndex on
	/// every pass.
	/// </summary>
	public List<Texture> ListOfMyAdImages = new List<Texture>();
	
	/// <summary>
	/// Filled in Awake; entry i is the link opened for image i.
	/// </summary>
	public List<string> ListOfMyGameAddresses = new List<string>();
	
	public GUIStyle StyleButtonEmpty;

	public bool CalledJiggleMyAd;
	private float RotationAngle;
	
	public bool CalledGetMyAdIndex;
	public bool CalledGetMyAdIndexFirstTime;
	public int MyAdIndex;
	/// <summary>
	/// Seconds between ad changes; GetMyAdIndex keeps its flag set for this long before OnGUI can
	/// restart it.
	/// </summary>
	public int myAdChangingFrequency = 4;
	
	private bool ShowMyAd = true;

	/// <summary>
	/// The first run picks a random index from 0 to Count-1, and later runs step forward by one and
	/// wrap, so with three images index 2 becomes 0; because the flag is held through the wait, the
	/// index changes at most once per myAdChangingFrequency seconds.
	/// </summary>
	public virtual IEnumerator GetMyAdIndex()
	{
		CalledGetMyAdIndex = true;
		
		if(!CalledGetMyAdIndexFirstTime)
		{
			CalledGetMyAdIndexFirstTime = true;
			MyAdIndex = UnityEngine.Random.Range(0, ListOfMyAdImages.Count);	
		}
		else
		{
			MyAdIndex++;
			
			if(MyAdIndex > ListOfMyAdImages.Count -1)
				MyAdIndex = 0;
		}
		
		yield return new WaitForSeconds(myAdChangingFrequency);
		
		CalledGetMyAdIndex = false;
	}

	/// <summary>
	/// Holds the ad level for 0.625 s, then flips between +1.7 and -1.7 degrees every 0.125 s and
	/// ends at +1.7. That tilt stays until OnGUI restarts the coroutine, whose first step sets 0
	/// again, so one cycle takes about 1.125 s.
	/// </summary>
	public virtual IEnumerator JiggleMyAd()
	{
		float rotationValue = 1.7f;
		
		float yieldTime = 0.125f;
		
		CalledJiggleMyAd = true;
		
		RotationAngle = 0;
		yield return new WaitForSeconds(yieldTime * 5);
		
		RotationAngle = rotationValue;
		yield return new WaitForSeconds(yieldTime);
		
		RotationAngle = -rotationValue;
		yield return new WaitForSeconds(yieldTime);
		
		RotationAngle = rotationValue;
		yield return new WaitForSeconds(yieldTime);
		
		RotationAngle = -rotationValue;
		yield return new WaitForSeconds(yieldTime);
		
		RotationAngle = rotationValue;	
		
		CalledJiggleMyAd = false;
	}
	
	/*****************
	   POP UP WINDOWS
	******************/
	
	#region PopUPWindows
	/*	CREDITS WINDOW		*/
	
	public virtual void DrawCreditsWindow()
	{	
		// Font size is scaled against an 800 px wide reference: the base of 20 gives 20 at 800 px
		// and 40 at 1600 px.
		float currentWidthOfScreen = 800;
		float pixelRatio = (float)Screen.width / currentWidthOfScreen;
		
		// These writes change the label style of the assigned skin on every draw, so anything else
		// using SkinCreditsWindow sees the same alignment, padding and size.
		SkinCreditsWindow.label.alignment = TextAnchor.UpperCenter;
		SkinCreditsWindow.label.padding.top = (int)(CreditsWindowRect.width * 0.03f);
		SkinCreditsWindow.label.padding.left = (int)(CreditsWindowRect.width * 0.1f);
		SkinCreditsWindow.label.padding.right = (int)(CreditsWindowRect.width * 0.12f);
		
		SkinCreditsWindow.label.fontSize = (int)(FontSizeBasePopUpWindow_MoldPapa * pixelRatio);
		
		string creditText = "Programming and design:\n" +
							"Telnevo\n\n" +
							"Music:\n" +
							"Harbor Tunes";
		
		GUI.Label(new Rect(0, CreditsWindowRect.height * 0.08f, CreditsWindowRect.width, CreditsWindowRect.height), creditText, SkinCreditsWindow.label);
		
		// Coordinates are relative to the window: the close button starts at 37.5% of its width
		// and 70% of its height.
		if(GUI.Button(new Rect((CreditsWindowRect.width * 0.5f) - (CreditsWindowRect.width * 0.25f / 2), CreditsWindowRect.height * 0.7f, CreditsWindowRect.width * 0.23f, CreditsWindowRect.height * 0.25f), string.Empty, SkinCreditsWindow.button))
		{
			if(PlayerPrefs.GetInt("SFX", 1) != 0)
			{
				if(!ClickSoundAudioSource.isPlaying)
					ClickSoundAudioSource.Play();
			}
			
			// With the flag cleared, OnGUI no longer calls GUI.Window for the credits window.
			CreditsButtonIsPressed = false;		
		}
	}

	public GUISkin SkinCookieWindow;
	public GUISkin SkinCookieWindowDetailsButton;
	public GUISkin SkinCookieWindowOkButton;
	
	Rect CookieWindowRect;
	
	bool CookieOkButtonIsPressed;
	bool CookieDetailsButtonIsPressed;
	
	public virtual void DrawCookieWindow()
	{
		float currentWidthOfScreen = 800;
		float pixelRatio = (float)Screen.width / currentWidthOfScreen;
		
		SkinCookieWindow.label.alignment = TextAnchor.MiddleLeft;
		SkinCookieWindow.label.padding.top = (int)(CookieWindowRect.width * 0.0f);
		SkinCookieWindow.label.padding.left = (int)(CookieWindowRect.width * 0.01f);
		// The right padding keeps the text clear of the two buttons that fill the last 17% of the
		// strip.
		SkinCookieWindow.label.padding.right = (int)(CookieWindowRect.width * 0.25f);
		
		// The font is 18 at an 800 px screen width and scales in proportion to the width.
		SkinCookieWindow.label.fontSize = (int)(20 * pixelRatio * 0.9f);
		
		string cookieText = "This app use device identifiers to personalise content and ads.";
		
		GUI.Label(new Rect(0, 0, CookieWindowRect.width, CookieWindowRect.height), cookieText, SkinCookieWindow.label);
		
		// OK covers 91.5 to 99.5% of the width and Details 83 to 91%, each the full strip height;
		// both only set flags for OnGUI.
		if(GUI.Button(new Rect((CookieWindowRect.width * 0.915f), CookieWindowRect.height * 0.0f, CookieWindowRect.width * 0.08f, CookieWindowRect.height * 1f), string.Empty, SkinCookieWindowOkButton.button))
			CookieOkButtonIsPressed = true;
			
		if(GUI.Button(new Rect((CookieWindowRect.width * 0.83f), CookieWindowRect.height * 0.0f, CookieWindowRect.width * 0.08f, CookieWindowRect.height * 1f), string.Empty, SkinCookieWindowDetailsButton.button))
			CookieDetailsButtonIsPressed = true;
	}

	/// <summary>
	/// Returns false once CookiesAccepted is stored. Otherwise it returns true when the SIM or
	/// network country is in the list, when the lower-cased time zone ID contains euro, or when a
	/// guarded lookup threw or the zone ID was shorter than 10 characters.
	/// </summary>
	public virtual bool showCookieDialog() 
	{
		bool checkLocale = PlayerPrefs.GetInt("CookiesAccepted", 0) == 0;
		
		if(checkLocale == false)
			return false;
		
		// Upper-case two-letter country codes, matched exactly against the device values.
		List<string> supportedCountries = new List<string>();
		supportedCountries.Add("AT");
		supportedCountries.Add("BE");
		supportedCountries.Add("BG");
		supportedCountries.Add("HR");
		supportedCountries.Add("CY");
		supportedCountries.Add("CZ");
		supportedCountries.Add("DK");
		supportedCountries.Add("EE");
		supportedCountries.Add("FI");
		supportedCountries.Add("FR"); 
		supportedCountries.Add("GF"); 
		supportedCountries.Add("PF");
		supportedCountries.Add("TF");
		supportedCountries.Add("DE"); 
		supportedCountries.Add("GR");
		supportedCountries.Add("HU");
		supportedCountries.Add("IE");
		supportedCountries.Add("IT");
		supportedCountries.Add("LV");
		supportedCountries.Add("LT");
		supportedCountries.Add("LU");
		supportedCountries.Add("MT");
		supportedCountries.Add("NL");
		supportedCountries.Add("PL");
		supportedCountries.Add("PT");
		supportedCountries.Add("RO");
		supportedCountries.Add("SK");
		supportedCountries.Add("SI");
		supportedCountries.Add("ES");
		supportedCountries.Add("SE");
		supportedCountries.Add("ES");
		supportedCountries.Add("GB");
		
		bool serviceErrorHappened = false;
		
		// The telephony service is fetched from the current Unity activity through the Java
		// bridge.
		AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject context  = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
		AndroidJavaClass contextClass = new AndroidJavaClass("android.content.Context");
		
		string serviceString = contextClass.GetStatic<string>("TELEPHONY_SERVICE");
		AndroidJavaObject systemService = context.Call<AndroidJavaObject>("getSystemService", serviceString);
		try
		{
			string simCountryIso = systemService.Call<string>("getSimCountryIso");
			// Only a two-letter code is compared, upper-cased first to match the list; a null code
			// or one of any other length falls through to the network check.
			if (simCountryIso != null && simCountryIso.Length == 2)
			{
				simCountryIso = simCountryIso.ToUpper();
				for (int i =0;i<supportedCountries.Count;i++) 
				{
					if (supportedCountries[i].Equals(simCountryIso))
						return true;
				}
			}
		}
		catch (Exception)
		{
			serviceErrorHappened = true;
		}
		
		try
		{
			int phoneType = systemService.Call<int>("getPhoneType");
			int cdmaCode = systemService.GetStatic<int>("PHONE_TYPE_CDMA");
			// The network country is consulted only when the phone type differs from CDMA.
			if (phoneType != cdmaCode)
			{
				string networkCountryIso = systemService.Call<string>("getNetworkCountryIso");
				if (networkCountryIso != null && networkCountryIso.Length == 2)
				{
					networkCountryIso = networkCountryIso.ToUpper();
					for (int i =0;i<supportedCountries.Count;i++) 
					{
						if (supportedCountries[i].Equals(networkCountryIso) == true)
							return true;
					}
				}
			}	
		}
		catch (Exception)
		{
			serviceErrorHappened = true;
		}
		
		/* Approach to time zone check */
			
		AndroidJavaClass timeZoneClass = new AndroidJavaClass("java.util.TimeZone");
		AndroidJavaObject defaultTimeZone = timeZoneClass.CallStatic<AndroidJavaObject>("getDefault");
		string timeZoneId = defaultTimeZone.Call<string>("getID");
		// Lower-cased so the substring checks ignore case; an ID under 10 characters is treated as
		// unusable and counts as an error rather than a no.
		timeZoneId = timeZoneId.ToLower();
		
		try
		{
			if (timeZoneId.Length < 10)
			{
				serviceErrorHappened = true;
			}
			else if (timeZoneId.Contains("euro"))
			{
				return true;
			}
		}
		catch (Exception)
		{
			serviceErrorHappened = true;
		}
		
		try
		{
			if (timeZoneId.Length < 10)
			{
				serviceErrorHappened = true;	
			}
			else if (timeZoneId.Contains("europe"))
			{
				return true;
			}
		}
		catch (Exception)
		{
			serviceErrorHappened = true;
		}
		
		 
		// Any failed check leans towards showing the strip.
		if (serviceErrorHappened)
		{
			return true;
		}
		
		return false;
	}
	#endregion

	[NonSerialized]
	public static bool BannerInitAndCreated;
	
	[NonSerialized]
	public static bool InterstitialRequested;
	
	[NonSerialized]
	public static int InterstitialCounter = 0;
	
	[NonSerialized]
	public static bool InterstitialShownAfterPlayIsPressed;
	
	[NonSerialized]
	public static bool ShowInterstitialAfterPlayIsPressed;
	
	public virtual void Awake()
	{
		// Showing and closing cookie agreement dialog for country/countries which has law requirements to it
		
		if(showCookieDialog() == true) 
		{
			drawCookieWindow = true;
		}
		
		// AdMob banner on androids
		AdMobAndroid.createBanner(IdBanner, AdMobAndroidAd.SMART_BANNER, AdMobAdPlacement.BottomCenter);
		AdMobAndroid.hideBanner(false);
		
		// Request Interstitial to memory when this scene is loaded
		if(!InterstitialRequested) 
		{
			InterstitialRequested = true;
			
			AdMobAndroid.requestInterstital(IdInterstitial);
		}
		
		// Three fixed links, taken in order to match the ad images.
		ListOfMyGameAddresses.Add("market://details?id=com.telnevo.motorcyclechallenge");
		ListOfMyGameAddresses.Add("market://details?id=com.telnevo.busparkingchallenge");
		ListOfMyGameAddresses.Add("market://details?id=com.telnevo.racingrc");
		
		// Check menu music on/off and play it if on. Music instantly fades back on because its already on.
		
		if(UseMenuBackgroundMusic && PlayerPrefs.GetInt("MusicOn", 1) != 0 && JukeboxScript.instance != null)
		{
			JukeboxScript.instance.Play();
			
			if(JukeboxScript.instance.AudioSourceMenuBackgroundMusic.isPlaying == true)
			{
				float currentMusicVolume = JukeboxScript.instance.AudioSourceMenuBackgroundMusic.volume;
				float onTargetVolume = JukeboxScript.instance.MaxBackgroundMusicVolume;
				
				if(currentMusicVolume < onTargetVolume)
					StartCoroutine(JukeboxScript.instance.FadeMenuBackgroundMusicIn());
			}
		}
	}
}
