/*
 * Makes a mesh glow in a new random colour every 0.4 to 1.2 seconds, using its own material
 * instance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StateLight : MonoBehaviour
{
    [SerializeField]
    private MeshRenderer meshRenderer;

    Material material;
    private void Awake()
    {
        material = meshRenderer.material;
    }

    IEnumerator Start()
    {
        while(true)
        {
            // Doubling each channel gives emission from 0 to 2, e.g. 0.6 becomes 1.2.
            material.SetColor("_EmissionColor", GetRandomColor() * 2);
            yield return new WaitForSeconds(Random.Range(.4f, 1.2f));
        }
    }

    Color GetRandomColor()
    {
        return new Color(Random.value, Random.value, Random.value);
    }
}
