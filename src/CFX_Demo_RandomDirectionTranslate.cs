/*
 * Moves the object each frame in local space along a direction that is chosen at random at Start.
 */
using UnityEngine;

public class CFX_Demo_RandomDirectionTranslate : MonoBehaviour
{
	public float speed = 30f;
	public Vector3 baseDir = Vector3.zero;
	public Vector3 axis = Vector3.forward;
	public bool gravity = false;
	
	private Vector3 _dir = Vector3.zero;
	
	void Start()
	{
		// All three components lie in 0–360, so the normalized direction has no negative parts.
		// Scaling by axis then masks or weights each component, and baseDir is added after that.
		_dir = new Vector3(Random.Range(0f, 360f), Random.Range(0f, 360f), Random.Range(0f, 360f)).normalized;
		_dir.Scale(axis);
		_dir += baseDir;
	}
	
	void Update()
	{
		transform.Translate(_dir*speed*Time.deltaTime);
		if (gravity)
		{
			// Adds Physics.gravity times deltaTime each frame as a further local translation.
			transform.Translate(Physics.gravity*Time.deltaTime);
		}
	}
}
