/*
 * Hides the escape panel at the end of the first frame and toggles it each time Escape is pressed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EscapePanel : MonoBehaviour
{
    [SerializeField] private GameObject escapePanel;

	private IEnumerator Start()
	{
		yield return new WaitForEndOfFrame();
		escapePanel.SetActive(false);
	}

	private void Update()
    {
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			onEscapeMenuActivate();
		}
	}

	public void onEscapeMenuActivate()
    {
		// Uses activeInHierarchy, so the panel is switched on whenever a parent is inactive.
		escapePanel.SetActive(!escapePanel.activeInHierarchy);
    }
}
