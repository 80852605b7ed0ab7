using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class mainscript : MonoBehaviour {

    public static mainscript Instance;
    public static Dictionary<int, BallColor> colorsDict = new Dictionary<int, BallColor>();

    void Awake () {
        Instance = this;
    }

    #region Colors in game

    // Refills colorsDict, keys from 0, with the distinct plain colours of the balls in the scene.
    public void GetColorsInGame()
    {
        colorsDict.Clear();
        foreach (var color in FindObjectsOfType<ColorBallScript>().Select(item => item.mainColor).Where(item => item <= BallColor.yellow).Distinct())
            colorsDict.Add(colorsDict.Count, color);
    }

    #endregion
}
