using System;
using UnityEngine;

/// <summary>
/// A seat of a Sittable; fillerObj is the object sitting in it, null while free.
/// </summary>
public class Socket : MonoBehaviour
{
    [NonSerialized] public GameObject fillerObj;
}
