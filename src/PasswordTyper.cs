/*
 * Switches a TextMeshPro input field between masked and plain text each time the Button on this
 * GameObject is clicked.
 */
using UnityEngine;
using UnityEngine.UI;

public class PasswordTyper : MonoBehaviour
{
    [SerializeField]
    private TMPro.TMP_InputField _InputField;
    private Button hideShowToggle;
    void Awake()
    {
        hideShowToggle = GetComponent<Button>();
        hideShowToggle.onClick.AddListener(HideOrShowPassword);
    }
    /// <summary>
    /// Starts true, so the first click shows the text.
    /// </summary>
    bool isHide=true;
     void HideOrShowPassword()
     {
               isHide = !isHide;
        _InputField.contentType = isHide ? TMPro.TMP_InputField.ContentType.Password : TMPro.TMP_InputField.ContentType.Standard;
        // Refreshes the displayed label so the new content type shows at once.
        _InputField.ForceLabelUpdate();
     }
}
