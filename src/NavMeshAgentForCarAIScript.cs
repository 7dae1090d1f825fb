/*
 * Steers a car's NavMeshAgent around the shared waypoint loop. OnTriggerEnter advances
 * TargetWaypointIndex when the car touches a waypoint and records when a new one is crossed.
 * FixedUpdate aims the agent at that waypoint, offset along its forward vector by -3, 0 or 3
 * units, and the offset changes every few seconds. If no new waypoint is crossed within
 * CarAITroubleTimeLimit seconds, FixedUpdate teleports the car ahead and flags CarAIScript as in
 * trouble; nothing runs while the starting lights are on.
 */
using UnityEngine;
using System;

[System.Serializable]
public class NavMeshAgentForCarAIScript : MonoBehaviour 
{
	public UnityEngine.NavMeshAgent NavMesh;
	public int TargetWaypointIndex;
	
	public float PreviousWaypointCrossedTimestamp;
	
	/// <summary>
	/// Holds the offsets -3, 0 and 3; the switching in FixedUpdate compares against these exact
	/// entries.
	/// </summary>
	int[] ArrayOfPoikkeamat;
	
	/*  Random Deviations  */
	
	public int RandomPoikkeama;
	
	public int RandomPoikkeamaHorizontal;
	public int RandomPoikkeamaVertical;
	
	public int DefaultPoikkeamaHorizontal;
	public int DefaultPoikkeamaVertical;
	
	public int RandomPoikkeamanVaihtovali;
	
	float PreviousTimestamp;
	
	public CarAIScript CarAIScript;
	public LapTimeManagerScript LapTimeManager;
	
	public int WaypointCrossedIndexPrevious;
	
	public int CarAITroubleTimeLimit;
	
	public virtual void Start()
	{
		// These values are used to fix AI to straight from finish line
		
		ArrayOfPoikkeamat = new int[3];
		ArrayOfPoikkeamat[0] = -3;
		ArrayOfPoikkeamat[1] = 0;
		ArrayOfPoikkeamat[2] = 3;
		
		// The grid slot picks the starting offset: slots 0 and 2 get +3 and slots 1 and 3 get -3,
		// while the vertical default is 0 for slots 0 and 1 and +3 for slots 2 and 3; any other
		// slot keeps 0.
		if(CarAIScript.PositionForCarAIInGrid == 0)
		{
			DefaultPoikkeamaHorizontal = ArrayOfPoikkeamat[2];
			RandomPoikkeamaHorizontal = DefaultPoikkeamaHorizontal;
		
			DefaultPoikkeamaVertical = ArrayOfPoikkeamat[1];
		}
		
		else if(CarAIScript.PositionForCarAIInGrid == 1)
		{
			DefaultPoikkeamaHorizontal = ArrayOfPoikkeamat[0];
			RandomPoikkeamaHorizontal = DefaultPoikkeamaHorizontal;
		
			DefaultPoikkeamaVertical = ArrayOfPoikkeamat[1];
		}
		
		else if(CarAIScript.PositionForCarAIInGrid == 2)
		{
			DefaultPoikkeamaHorizontal = ArrayOfPoikkeamat[2];
			RandomPoikkeamaHorizontal = DefaultPoikkeamaHorizontal;
		
			DefaultPoikkeamaVertical = ArrayOfPoikkeamat[2];
		}
		
		else if(CarAIScript.PositionForCarAIInGrid == 3)
		{
			DefaultPoikkeamaHorizontal = ArrayOfPoikkeamat[0];
			RandomPoikkeamaHorizontal = DefaultPoikkeamaHorizontal;
		
			DefaultPoikkeamaVertical = ArrayOfPoikkeamat[2];
		}
		
		// The float range is truncated to whole seconds, so the offset changes every 7 to 9
		// seconds, or 10 only on an exact 10.0 draw.
		RandomPoikkeamanVaihtovali = (int)UnityEngine.Random.Range(7.0f, 10.0f);
		TargetWaypointIndex = 0;
		
		CarAITroubleTimeLimit = 5;
		
		// Starting the crossing clock at the lights duration makes the first trouble check count
		// from that many seconds after level load, not from zero.
		PreviousWaypointCrossedTimestamp = LapTimeManager.StartingLightsAreOnDuration;
		
		// -1 matches no waypoint, so the first waypoint touched always counts as new.
		WaypointCrossedIndexPrevious = -1;
	}
	
	public virtual void FixedUpdate()
	{	
		if(LapTimeManager.StartingLightsAreOn)
			return;
		
		if(!LapTimeManager.StartingLightsAreOn)
		if(Time.timeSinceLevelLoad - PreviousWaypointCrossedTimestamp > CarAITroubleTimeLimit)
		{
			int newChassiPosition;
			int newDestinationPoint;
			
			newChassiPosition = 0;
			newDestinationPoint = 0;
			
			// The car is placed on the waypoint after the next one and aimed at the one after
			// that, wrapping: with 10 waypoints, next 8 gives 9 and 0, next 9 gives 0 and 1, and
			// next 3 gives 4 and 5.
			if(CarAIScript.NextWaypointIndex == WaypointsScript.ListOfWaypoints.Count - 2)
			{
				newChassiPosition = WaypointsScript.ListOfWaypoints.Count - 1;
				newDestinationPoint = 0;
			}
			
			else if(CarAIScript.NextWaypointIndex == WaypointsScript.ListOfWaypoints.Count - 1)
			{
				newChassiPosition = 0;
				newDestinationPoint = 1;
			}
			
			else
			{
				newChassiPosition = CarAIScript.NextWaypointIndex + 1;
				newDestinationPoint = CarAIScript.NextWaypointIndex + 2;
			}
			
			NavMesh.transform.position = WaypointsScript.ListOfWaypoints[newChassiPosition].position;
			
			NavMesh.destination = WaypointsScript.ListOfWaypoints[newDestinationPoint].position + (WaypointsScript.ListOfWaypoints[newDestinationPoint].forward * RandomPoikkeamaHorizontal);
			
			CarAIScript.CarAIIsInTrouble = true;
			// Resetting the clock allows at most one teleport per CarAITroubleTimeLimit seconds
			// while the car stays stuck.
			PreviousWaypointCrossedTimestamp = Time.timeSinceLevelLoad;
			
			return;
		}
		
		if(Time.timeSinceLevelLoad - PreviousTimestamp > RandomPoikkeamanVaihtovali)
		{
			// A side offset always returns to 0 first; from 0, a random pick among all three can
			// keep 0.
			if(RandomPoikkeamaHorizontal == ArrayOfPoikkeamat[0])
			{
				RandomPoikkeamaHorizontal = ArrayOfPoikkeamat[1];
			}
			
			else if(RandomPoikkeamaHorizontal == ArrayOfPoikkeamat[1])
			{
				RandomPoikkeamaHorizontal = ArrayOfPoikkeamat[UnityEngine.Random.Range(0, ArrayOfPoikkeamat.Length)];
			}
			
			else if(RandomPoikkeamaHorizontal == ArrayOfPoikkeamat[2])
			{
				RandomPoikkeamaHorizontal = ArrayOfPoikkeamat[1];
			}
			
			NavMesh.destination = WaypointsScript.ListOfWaypoints[TargetWaypointIndex].position + (WaypointsScript.ListOfWaypoints[TargetWaypointIndex].forward * RandomPoikkeamaHorizontal);
			
			PreviousTimestamp = Time.timeSinceLevelLoad;
		}
		
		else
		{
			NavMesh.destination = WaypointsScript.ListOfWaypoints[TargetWaypointIndex].position + (WaypointsScript.ListOfWaypoints[TargetWaypointIndex].forward * RandomPoikkeamaHorizontal);
		}
	}
	
	public virtual void OnTriggerEnter(Collider other)
	{
		Transform newGoal = other.gameObject.transform;
		// IndexOf returns -1 for colliders that are not waypoints, and those are ignored.
		int newGoalIndex = WaypointsScript.ListOfWaypoints.IndexOf(newGoal);
		
		if(newGoalIndex != -1)
		{
			// The target becomes the waypoint after the one touched, wrapping to 0 past the last.
			TargetWaypointIndex = newGoalIndex + 1;
				
			if(TargetWaypointIndex == WaypointsScript.ListOfWaypoints.Count)
				TargetWaypointIndex = 0;
			
			// Touching the same waypoint again, or crossing one while the lights are on, does not
			// reset the trouble clock.
			if(WaypointCrossedIndexPrevious != newGoalIndex && !LapTimeManager.StartingLightsAreOn)
				PreviousWaypointCrossedTimestamp = Time.timeSinceLevelLoad;
			
			WaypointCrossedIndexPrevious = newGoalIndex;
		}
	}
}
