// Stand-in for the Starter Assets third-person controller: holds the animator the game hands it.
using UnityEngine;

namespace StarterAssets
{
    public class ThirdPersonController : MonoBehaviour
    {
        public Animator _animator;
    }
}
