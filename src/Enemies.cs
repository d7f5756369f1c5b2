using UnityEngine;

/// <summary>
/// Holds tuning values only; health and worth are fields with no behaviour here.
/// </summary>
public class Enemies : MonoBehaviour
{
    public GameObject obj;
    public float health = 100f;
    public int worth = 50;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
