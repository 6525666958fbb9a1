/*
 * Spawns console lines from the line prefab in response to three game events. An open-info event
 * creates a lasting line that stays until the close-info event. A timed-info event creates a line
 * that closes itself after the given duration.
 */
using UnityEngine;
using System.Collections;

public class ConsolePanel : MonoBehaviour
{
    [SerializeField] private GameObject consoleLinePrefab;

    private ConsoleLine timelessInfo;

    private void Awake()
    {
        GameEvents.onOpenInfo += (textToWrite) =>
        {
            var createdLine = Instantiate(consoleLinePrefab, transform).GetComponent<ConsoleLine>();
            createdLine.Open(textToWrite);

            // Only one lasting line is tracked, so a second one closes the first and logs an
            // error.
            if (timelessInfo != null)
            {
                timelessInfo.Close();
                Debug.LogError("Two timeless info not supported yet!");
            }

            timelessInfo = createdLine;
        };

        GameEvents.onCloseInfo += () =>
        {
            if (timelessInfo != null)
            {
                timelessInfo.Close();
                timelessInfo = null;
            }
        };

        GameEvents.onTimedInfo += (textToWrite, duration) =>
        {
            var createdLine = Instantiate(consoleLinePrefab, transform).GetComponent<ConsoleLine>();
            createdLine.Open(textToWrite);

            // With a duration of 3, the line starts closing after 3 s of scaled time and is gone
            // after its 0.7 s fade.
            StartCoroutine(TimedCloseCR(duration, createdLine));
        };
    }

    private IEnumerator TimedCloseCR(float duration, ConsoleLine line)
    {
        yield return new WaitForSeconds(duration);
        line.Close();
    }
}
