/*
 * Draws the frame time and frames per second in the top-left corner with IMGUI, using a smoothed
 * frame time that Update keeps.
 */
using UnityEngine;
using UnityEngine.UI;

public class FPSDisplay : MonoBehaviour
{
    private float deltaTime;

    private GUIStyle mCachedStyle;
    private Rect mCachedRect;

    void Awake()
    {
        GUIStyle style = new GUIStyle();
        style.alignment = TextAnchor.UpperLeft;
        // Integer math gives 2% of screen height, so a 1080-pixel screen gets 21.
        style.fontSize = Screen.height * 2 / 100;
        style.normal.textColor = Color.white;

        mCachedStyle = style;

        mCachedRect = new Rect(0, 0, Screen.width, Screen.height * 2 / 100);
    }

    void Update()
    {
        // Moves 10% of the way toward the latest frame time, so 0.016 and a 0.026 frame give
        // 0.017.
        deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
    }

    void OnGUI()
    {
        float msec = deltaTime * 1000.0f;
        float fps = 1.0f / deltaTime;
        string text = string.Format("{0:0.0} ms ({1:0.} fps)", msec, fps);
        GUI.Label(mCachedRect, text, mCachedStyle);
    }
}
