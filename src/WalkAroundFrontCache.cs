/*
 * Draws a label in a rectangle lying entirely above and left of the screen's top-left corner, so
 * it never shows.
 */
using UnityEngine;

public class WalkAroundFrontCache : MonoBehaviour
{
    void Start()
    {
    }

    void OnGUI()
    {
        GUI.Label(new Rect(-150, -100, 150, 100), "请无视我");
    }

    void Update()
    {
    }
}
