using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Mode manager class
/// </summary>
public class ModeManager : MonoBehaviour
{
    /// <summary>
    /// The theme index.
    /// </summary>
    public static int themeIndex;

    /// <summary>
    /// The level index.
    /// </summary>
    public static int levelIndex;

    /// <summary>
    /// The theme text.
    /// </summary>
    public Text themeText;

    /// <summary>
    /// The lvl text.
    /// </summary>
    public Text lvlText;

    /// <summary>
    /// The theme slider.
    /// </summary>
    public Slider themeSlider;

    /// <summary>
    /// The lvl slider.
    /// </summary>
    public Slider lvlSlider;

    /// <summary>
    /// Theme Slider value change methid.
    /// </summary>
    public void ThemeValueChange()
    {
        // The cast drops any fraction, matching the index PlayBtn stores.
        themeText.text = "Theme: " + (int)themeSlider.value;
    }

    /// <summary>
    /// Level slider value chnage method.
    /// </summary>
    public void LvlValueChange()
    {
        lvlText.text = "Level: " + (int)lvlSlider.value;
    }

    /// <summary>
    /// Play Button callback method.
    /// </summary>
    public void PlayBtn()
    {
        // Static, so the choice outlives the menu and can be read after the next scene loads.
        themeIndex = (int)themeSlider.value;
        levelIndex = (int)lvlSlider.value;
        // Loads by build index, so the play scene must sit at position 1.
        SceneManager.LoadScene(1);
    }

}
