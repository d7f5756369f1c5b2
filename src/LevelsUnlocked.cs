/*
 * Shows the lock image on a level button when its object name, parsed as a level number, exceeds
 * the saved highest unlocked level.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelsUnlocked : MonoBehaviour
{
    public Sprite LockedSprite;
    public GameObject image;

    int LevelNumber;
    // Use this for initialization
    void Start()
    {
        LevelNumber = int.Parse(gameObject.name);

        if (PlayerPrefs.GetInt("LevelUnlocked") < LevelNumber)
        {
            image.SetActive(true);
        }
        else
        {
            image.SetActive(false);
        }
    }
}
