/*
 * Orbits the camera around rotationCenter about the world up axis, at speed degrees per second.
 */
using UnityEngine;

public class CFX_Demo_RotateCamera : MonoBehaviour
{
	/// <summary>
	/// Static, so toggling it pauses or resumes every instance at once.
	/// </summary>
	public static bool rotating = true;
	public float speed = 30f;
	public Transform rotationCenter;

	void Update()
	{
		if (rotating)
		{
			transform.RotateAround(rotationCenter.position, Vector3.up, speed*Time.deltaTime);
		}
	}
}
