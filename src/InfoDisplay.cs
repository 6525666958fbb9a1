/*
 * Shows the nickname, the room name, the session region and the FPS. Each player-connected event
 * restarts one coroutine. The coroutine sets the nickname and room once, then rewrites the region
 * and FPS line every 30 frames. The handler is subscribed while the object is enabled, and
 * disabling it also stops the loop.
 */
using System;
using System.Collections;
using UnityEngine;
using TMPro;
using UnityEngine.Networking;

public class InfoDisplay : MonoBehaviour
{
	[SerializeField] private TextMeshProUGUI txtDisplay;
	[SerializeField] private TextMeshProUGUI txtNickName;
	[SerializeField] private TextMeshProUGUI txtCurrentRoom;

	private const int UPDATE_FRAME_INTERVAL = 30;
	private Coroutine lazyUpdateCoroutine;

	private IEnumerator LazyUpdate()
	{
		txtNickName.text = SaveManager.MyAgentData.name;
		string sceneName = Scenes.GetSceneName(
						(SceneIndex)UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex);
		
		// Every lowercase "i" in the scene name becomes "I".
		txtCurrentRoom.text = sceneName.Replace("i", "I");

		while (true)
		{
			for (int i = 0; i < UPDATE_FRAME_INTERVAL; i++)
			{
				yield return null;
			}

			// FPS is the integer part of 1 / smoothDeltaTime, so a value of 0.0166 shows as 60.
			txtDisplay.text = "SERVER: " + AgentSpawner.Runner.SessionInfo.Region + " \n" +
				string.Format("FPS: {0}", (int)(1f / Time.smoothDeltaTime));
		}
	}

	private void OnEnable()
	{
		GameEvents.onPlayerConnected += OnPlayerConnected;
	}

	/// <summary>
	/// The connected event fires more than once a session, so the earlier loop is stopped first.
	/// </summary>
	private void OnPlayerConnected()
	{
		if (lazyUpdateCoroutine != null)
		{
			StopCoroutine(lazyUpdateCoroutine);
		}
		lazyUpdateCoroutine = StartCoroutine(LazyUpdate());
	}

	private void OnDisable()
    {
		GameEvents.onPlayerConnected -= OnPlayerConnected;
        if (lazyUpdateCoroutine != null)
        { 
			StopCoroutine(lazyUpdateCoroutine); 
		}
    }
}
