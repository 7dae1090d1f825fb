/*
 * Checks whether a collider entering this trigger carries the Player tag.
 */
using UnityEngine;

[System.Serializable]
public class LineIntermediate2Script : MonoBehaviour 
{
	public virtual void OnTriggerEnter(Collider other) 
	{
		if(other.tag == "Player")
		{
		}
	}
}
