using UnityEngine;
using System;
using System.Collections.Generic;

[System.Serializable]
public class WaypointsScript : MonoBehaviour 
{
	/*  The track's waypoints in driving order: the children of this object  */
	[NonSerialized]
	public static List<Transform> ListOfWaypoints;
	
	public virtual void Awake()
	{
		ListOfWaypoints = new List<Transform>();
		
		foreach(Transform waypoint in transform)
			ListOfWaypoints.Add(waypoint);
	}
}
