/*
 * Turns a scene name into a build index through Scenes and passes it to SceneChanger.
 */
using UnityEngine;
using UnityEngine.UI;

public class TeleportArea : MonoBehaviour
{
    public void TeleportToScene(string sceneName)
    {
        var index = Scenes.GetSceneIndex(sceneName);
        SceneChanger.Instance.ChangeScene(index);
    }
}
