// Stand-in for Reach UI's SwitchManager: a toggle switch's state.
using UnityEngine;

namespace Michsky.UI.Reach
{
    public class SwitchManager : MonoBehaviour
    {
        public bool isOn;
    }
}
