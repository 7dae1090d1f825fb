/*
 * Checks whether a collider entering this trigger carries the Player tag.
 */
using UnityEngine;

[System.Serializable]
public class LineIntermediate1Script : MonoBehaviour 
{
	public virtual void OnTriggerEnter(Collider other) 
	{
		if(other.tag == "Player")
		{
		}
	}
}
