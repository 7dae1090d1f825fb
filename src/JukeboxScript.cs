using UnityEngine;
using System;
using System.Collections;

[System.Serializable]
public class JukeboxScript : MonoBehaviour 
{
	/*  The one menu music object, kept across scenes  */
	[NonSerialized]
	public static JukeboxScript instance;
	
	public AudioSource AudioSourceMenuBackgroundMusic;
	
	public float MaxBackgroundMusicVolume;
	
	public virtual void Awake()
	{
		if(instance != null && instance != this)
		{
			Destroy(gameObject);
			return;
		}
		
		instance = this;
		DontDestroyOnLoad(gameObject);
	}
	
	public virtual void Play()
	{
		if(!AudioSourceMenuBackgroundMusic.isPlaying)
			AudioSourceMenuBackgroundMusic.Play();
	}
	
	public virtual void Pause()
	{
		AudioSourceMenuBackgroundMusic.Pause();
	}
	
	/*  Raises the volume a step each frame, reaching the maximum in a second  */
	public virtual IEnumerator FadeMenuBackgroundMusicIn()
	{
		while(AudioSourceMenuBackgroundMusic.volume < MaxBackgroundMusicVolume)
		{
			AudioSourceMenuBackgroundMusic.volume = Mathf.Min(AudioSourceMenuBackgroundMusic.volume + MaxBackgroundMusicVolume * Time.deltaTime, MaxBackgroundMusicVolume);
			
			yield return null;
		}
	}
}
