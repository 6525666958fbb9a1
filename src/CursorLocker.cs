/*
 * Keeps third-person control in step with the UI panels. The overlay stays hidden until the player
 * is initialized, is hidden in cinematic camera mode and is shown again in other modes. Each frame
 * it checks whether any listed panel is active, lets Escape close every active panel except the
 * pause menu, and fires the TPS-control event when the open state changes.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class CursorLocker : MonoBehaviour
{
    [SerializeField] private GameObject[] checkPanels;
    [SerializeField] private GameObject[] checkPanelsLocal;

    private bool tpsControl = true;
    private string PAUSE_MENU_NAME = "Canvas - Pause Menu";

    private GameObject[] joinedArrays;
    private bool isPlayerInit;

    private CanvasGroup canvasGroup;

    private void Awake()
    {
        canvasGroup = GetComponent<CanvasGroup>();
        canvasGroup.alpha = 0;

        // The TPS-control event can also come from elsewhere, so the local flag follows it and
        // Update only fires on a real mismatch.
        GameEvents.onSetTPSControl += (stat) => { tpsControl = stat; };

        GameEvents.onCameraMode += ((mode) =>
        {
            if (mode == CameraMode.Cinematic)
            {
                canvasGroup.alpha = 0;
            }
            else
            {
                if (canvasGroup.alpha == 0)
                {
                    canvasGroup.alpha = 1;
                }

            }
        });

        GameEvents.onPlayerInitialized += (player) =>
        {
            canvasGroup.alpha = 1;
            isPlayerInit = true;
        };

        // The two inspector arrays are joined once here, so later changes to them are not seen.
        joinedArrays = JoinArrays(checkPanels, checkPanelsLocal).ToArray();
    }

    public void PanelOpen(PanelTypes panelType)
    {
    }


    private void Update()
    {
        if (!isPlayerInit)
            return;

        bool opened = false;

        for (int i = 0; i < joinedArrays.Length; i++)
        {
            opened = opened || joinedArrays[i].activeSelf;
        }

        // The open state was read before this step, so a panel closed by Escape still counts as
        // open until the next frame.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            for (int i = 0; i < joinedArrays.Length; i++)
            {
                if (joinedArrays[i].activeSelf && joinedArrays[i].name != PAUSE_MENU_NAME)
                {
                    joinedArrays[i].SetActive(false);
                }
            }
        }

        // With a panel open and tpsControl true, the values match, so control turns off and false
        // is fired. On the next frame, opened true and tpsControl false no longer match, so
        // nothing fires.
        if (opened == tpsControl)
        {
            tpsControl = !opened;
            GameEvents.Fire_onSetTPSControl(tpsControl);
        }
    }

    /// <summary>
    /// Lazily yields all of array1 and then all of array2.
    /// </summary>
    public static IEnumerable<T> JoinArrays<T>(T[] array1, T[] array2)
    {
        foreach (var element in array1)
        {
            yield return element;
        }
        foreach (var element in array2)
        {
            yield return element;
        }
    }

}
