/*
 * Shows one agent's name in a list row by writing the given string into its text label.
 */
using System.Security.Cryptography;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class AgentListElementUI : MonoBehaviour
{
    [SerializeField] TextMeshProUGUI nameText;

    public void Init(string name)
    {
        nameText.text = name;
    }
}
