/*
 * Needs a collider. Every set of SensorValue stores the value and sends OnSensor with it to the
 * components on this object, even when the value is unchanged.
 */
using UnityEngine;

[RequireComponent(typeof(Collider))]
public class Sensor : MonoBehaviour
{

	private bool _SensorValue;
	public bool SensorValue
    {
        get
        {
			return _SensorValue;
		}
        set
        {
			_SensorValue = value;
			SendMessage("OnSensor", value);
        }
    }

    private void Awake()
    {

    }

}
