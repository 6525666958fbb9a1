using UnityEngine;

/// <summary>
/// Sets the Hand trigger twice, with delays of 2 and 6 seconds.
/// </summary>
public class vrvidcpishake : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        Delayer.Delay(2f, () =>
        {
            this.GetComponent<Animator>().SetTrigger("Hand");
        });

        Delayer.Delay(6f, () =>
        {
            this.GetComponent<Animator>().SetTrigger("Hand");
        });
    }
}
