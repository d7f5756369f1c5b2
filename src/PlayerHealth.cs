using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Mirrors pht.healthGui into the slider, touching the UI only on frames where the value changed.
/// </summary>
public class PlayerHealth : MonoBehaviour {
    public Slider HealthBar;
    public HealthText pht;
    private float oldslidervalue = -1f;
    // Use this for initialization
    void Start () {
        HealthBar.value = 100;
        // -1 differs from any real health value, so the first Update always pushes the current
        // value.
        oldslidervalue = -1;
    }
	
	// Update is called once per frame
	void Update () {
		if(    pht.healthGui != oldslidervalue  )
        {
            HealthBar.value = pht.healthGui;
            oldslidervalue = pht.healthGui;
        }
	}
}
