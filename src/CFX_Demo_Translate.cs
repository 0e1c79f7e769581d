/*
 * Gives the object a random local rotation at Start and then moves it along its local axis at a
 * fixed speed.
 */
using UnityEngine;

public class CFX_Demo_Translate : MonoBehaviour
{
	public float speed = 30f;
	public Vector3 rotation = Vector3.forward;
	public Vector3 axis = Vector3.forward;
	public bool gravity = false;
	
	private Vector3 _dir;
	
	void Start()
	{
		_dir = new Vector3(Random.Range(0f, 360f), Random.Range(0f, 360f), Random.Range(0f, 360f));
		// rotation acts as a per-axis mask: with the default forward vector, only the z angle is
		// random and x and y become 0.
		_dir.Scale(rotation);
		transform.localEulerAngles = _dir;
	}
	
	void Update()
	{
		transform.Translate(axis*speed*Time.deltaTime, Space.Self);
	}
}
