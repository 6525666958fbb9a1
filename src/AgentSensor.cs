/*
 * Every fifth frame, checks the space inside each BoxCollider on this object and sets the
 * inherited SensorValue to true while any collider tagged "Player" overlaps one of them.
 */
using UnityEngine;

using System.Collections;
using System.Linq;
using System;

public class AgentSensor : Sensor
{
	private BoxCollider[] colliders;

	private void Start()
	{
		colliders = GetComponents<BoxCollider>();

		StartCoroutine(LazyUpdaterCR());
	}

	private IEnumerator LazyUpdaterCR()
	{
		while (true)
        {
			LazyUpdate();
			for (int i = 0; i < 5; i++)
            {
				yield return null;
            }
		}
	}

	private void LazyUpdate()
	{
		int count = 0;

		for (int i = 0; i < colliders.Length; i++)
		{
			// OverlapBox takes half extents, so a box of size (2, 3, 2) is tested with (1, 1.5,
			// 1).
			var hits = Physics.OverlapBox(
				transform.TransformPoint(colliders[i].center),
				colliders[i].size / 2,
				transform.rotation);
			
			count += hits.Where(coll => coll.CompareTag("Player")).Count();
		}

		bool newStat = (count != 0);
		// Only a change is written, because each write to SensorValue sends OnSensor to this
		// object's components.
		if (newStat != SensorValue)
		{
			SensorValue = newStat;
		}
	}
}
