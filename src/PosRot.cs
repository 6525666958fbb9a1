/*
 * Holds a world position and rotation as one serializable value, read from and written back to a
 * Transform by the extension methods, and blends two such values with Lerp.
 */
using System;
using UnityEngine;

/// <summary>
/// A world position and rotation, taken from a Transform.
/// </summary>
[Serializable]
public class PosRot
{
    public Vector3 position;
    public Quaternion rotation;

    public Vector3 eulerAngles => rotation.eulerAngles;

    public PosRot(Vector3 position, Quaternion rotation)
    {
        this.position = position;
        this.rotation = rotation;
    }

    public PosRot(Transform t) : this(t.position, t.rotation)
    {
    }

    public static PosRot Lerp(PosRot a, PosRot b, float t)
    {
        // Both Lerp calls clamp t to 0..1, so t = 1.5 gives b.
        return new PosRot(Vector3.Lerp(a.position, b.position, t), Quaternion.Lerp(a.rotation, b.rotation, t));
    }
}

public static class PosRotExtensions
{
    public static PosRot GetPosRot(this Transform t)
    {
        return new PosRot(t);
    }

    public static void SetPosRot(this Transform t, PosRot posRot)
    {
        t.position = posRot.position;
        t.rotation = posRot.rotation;
    }
}
