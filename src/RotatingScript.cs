/*
 * Spins the object about its own up axis at 60 degrees per second, independent of frame rate.
 */
using UnityEngine;

[System.Serializable]
public class RotatingScript : MonoBehaviour 
{

	public virtual void Update () 
	{
		
		transform.Rotate(Vector3.up * -60 * Time.deltaTime);
		
	}
}
