/*
 * Shows the Time Cube count and the DPS multiplier it gives. The widget hides itself when there
 * are no cubes, and its text is only filled once, at Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class UITimeCubes : MonoBehaviour
{
    public Text textTimeCubeCount;
    public Text textHint;

    public NewGamePlus newGamePlus;

    // Use this for initialization
    void Start()
    {
        // With zero or fewer cubes, the widget is deactivated and never refreshed.
        if (newGamePlus.GetTotalTimeCubes() <= 0)
        {
            gameObject.SetActive(false); 
            return;
        }

        Refresh();
    }

    void Refresh()
    {
        string timeCubesAsString = newGamePlus.GetTotalTimeCubes().ToString("#,##0");
        textTimeCubeCount.text = timeCubesAsString;

        // The multiplier is shown with one decimal, such as "1.5x DPS".
        string dpsMultiplierAsString = NewGamePlus.GetTimeCubeDPSMultiplier().ToString("#,##0.0");
        textHint.text = string.Format("{0} Time Cubes\n{1}x DPS", timeCubesAsString, dpsMultiplierAsString);
    }
}
