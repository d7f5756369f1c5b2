// Stand-in for the first-person controller package: the player's script and its health readout.
using UnityEngine;

public class FPSPlayer : MonoBehaviour
{
    public static FPSPlayer instance;
    public bool crosshairEnabled = true;

    void Start()
    {
        instance = this;
    }
}

public class HealthText : MonoBehaviour
{
    public float healthGui = 100f;
}
