using UnityEngine;

/// <summary>
/// Level manager class
/// </summary>
public class LevelManager : MonoBehaviour
{
    /// <summary>
    /// Prefabe array of Levels
    /// </summary>
    public GameObject[] levelObject;

    /// <summary>
    /// Gets or sets the completed level.
    /// </summary>
    /// <value>The completed level.</value>
    public static int CompletedLevel
    {
        get
        {
            return PlayerPrefs.GetInt("CurrantLevel", 0);
        }
        set
        {
            // Progress only moves forward and stays below 108, so replaying earlier levels never
            // lowers it.
            if (value > CompletedLevel && value < 108)
            {
                PlayerPrefs.SetInt("CurrantLevel", value);
            }
        }
    }

    /// <summary>
    /// Awake Method
    /// </summary>
    private void Awake()
    {
        // The completed count is the index: 3 completed shows levelObject[3], the fourth level.
        levelObject[CompletedLevel].SetActive(true);
    }

}
