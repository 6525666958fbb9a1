/*
 * Shows the agent's name and turns the panel every frame after movement, so it faces the same way
 * as the main camera.
 */
using TMPro;
using UnityEngine;

public class AgentCanvas : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI nameText;

    private Transform mT;

    private void Awake()
    {
        mT = transform;
    }

    public void Init(AgentData agentData)
    {
        nameText.text = agentData.name;
    }

    private void LateUpdate()
    {
        Quaternion lookat = Camera.main.transform.rotation;
        mT.LookAt(mT.position + lookat * Vector3.forward, lookat * Vector3.up);
    }
}
