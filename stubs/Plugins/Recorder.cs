// Stand-in for Photon Voice's Recorder: the microphone's transmit switch.
using UnityEngine;

namespace Photon.Voice.Unity
{
    public class Recorder : MonoBehaviour
    {
        /// <summary>
        /// Whether the microphone's voice is being sent.
        /// </summary>
        public bool TransmitEnabled { get; set; }
    }
}
