/*
 * Stops a looping particle effect after effectDuration seconds have passed since it was enabled.
 */
using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
public class CFX_AutoStopLoopedEffect : MonoBehaviour
{
	public float effectDuration = 2.5f;

	private float _endTime;

	void OnEnable()
	{
		// Resets the countdown on each enable, so a reused effect runs its full duration again.
		_endTime = effectDuration;
	}

	void Update()
	{
		if (_endTime > 0f)
		{
			_endTime -= Time.deltaTime;
			// Runs once per enable. After this _endTime is at or below 0, so the outer check skips
			// it. Stop(true) also stops child systems.
			if (_endTime <= 0f)
			{
				GetComponent<ParticleSystem>().Stop(true);
				// Movement from CFX_Demo_Translate is halted along with the particles.
				CFX_Demo_Translate translation = gameObject.GetComponent<CFX_Demo_Translate>();
				if (translation != null)
				{
					translation.enabled = false;
				}
			}
		}
	}
}
