/*
 * Moves doors between their closed pose and the pose of a marker transform when the sensor
 * reports. Each report kills the running tween and tweens one shared 0–1 value from wherever it is
 * toward 1 (open) or 0 (closed), then lerps every door to that point. Door colliders are off while
 * a tween runs.
 */
using DG.Tweening;
using System;
using UnityEngine;

public class AutomaticDoor : MonoBehaviour
{
	[SerializeField] private DoorTransformData[] doorDatas;
	
	private const float DOOR_DURATION = 0.6f;

	private float doorStat = 0;
	private Tween mTween;

	public void OnSensor(bool stat)
    {
		if (mTween != null)
		{
			// A killed tween skips its OnComplete, so the colliders stay off until the newest
			// tween finishes.
			mTween.Kill();
		}

		SetDoorColliders(false);
		// Duration is fixed, so reversing from 0.5 back to 0 still takes 0.6 s.
		mTween = DOTween.To(()=> doorStat, (x)=> SetDoorStat(x), stat ? 1 : 0, DOOR_DURATION)
			.OnComplete(()=> SetDoorColliders(true));
	}

	private void SetDoorStat(float stat)
	{
		doorStat = stat;
		foreach(var dd in doorDatas)
		{
			dd.door.SetPosRot(dd.GetLerpedPosRot(doorStat));
		}
	}

	private void SetDoorColliders(bool stat)
    {
		foreach(var dd in doorDatas)
		{
			var collider = dd.door.GetComponent<Collider>();
			if (collider != null)
			{
				collider.enabled = stat;
			}
		}
    }

	[System.Serializable]
	private class DoorTransformData
    {
		public Transform door;
		[SerializeField] private Transform doorOpenTransform;

		private PosRot _openData;
		private PosRot _closeData;

		public PosRot openData
        {
			get 
			{ 
				if (_openData == null||_openData.position == Vector3.zero)
                {
					_openData = new PosRot(doorOpenTransform);
				}
				return _openData;
			}
		}

		public PosRot closeData
        {
			get
			{
				if (_closeData == null || _closeData.position == Vector3.zero)
				{
					// The closed pose is taken from the door the first time it is read, and the
					// first lerp reads it before any door moves.
					_closeData = new PosRot(door);
				}
				return _closeData;
			}
		}

		public PosRot GetLerpedPosRot(float l)
        {
			return PosRot.Lerp(closeData, openData, l);
        }
	}
}
