using UnityEngine;
using System;

[System.Serializable]
public class LapTimeManagerScript : MonoBehaviour 
{
	/*  Race state shared with the cars, the touch controls and the results  */
	[NonSerialized]
	public static bool UseStartingLights = true;
	
	[NonSerialized]
	public static bool LoadResultsSceneCalled;
	
	[NonSerialized]
	public static float ResultsRaceTime;
	
	[NonSerialized]
	public static bool CargoDropped;
	
	public bool StartingLightsAreOn;
	
	/*  Seconds since the level loaded when the lights go off  */
	public float StartingLightsAreOnDuration;
	
	public virtual void Awake()
	{
		LoadResultsSceneCalled = false;
		ResultsRaceTime = 0;
		CargoDropped = false;
		
		StartingLightsAreOn = UseStartingLights;
	}
	
	public virtual void Update()
	{
		if(StartingLightsAreOn && Time.timeSinceLevelLoad >= StartingLightsAreOnDuration)
			StartingLightsAreOn = false;
	}
	
	/*  This object is the finish line's trigger  */
	public virtual void OnTriggerEnter(Collider other)
	{
		if(other.tag == "Player" && !StartingLightsAreOn && !LoadResultsSceneCalled)
		{
			ResultsRaceTime = UseStartingLights ? Time.timeSinceLevelLoad - StartingLightsAreOnDuration : Time.timeSinceLevelLoad;
			
			LoadResultsSceneCalled = true;
			
			Application.LoadLevel("Results");
		}
	}
}
