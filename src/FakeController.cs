/*
 * Sets up a Ball and TapHandler from inspector fields, and applies ballMode again every frame so
 * inspector edits take effect live.
 */
using UnityEngine;

public class FakeController: MonoBehaviour {
    public Ball ball;
    public TapHandler tapHandler;

    public Ball.Mode ballMode;

    void Start () {
        ball.BallMode = ballMode;

        tapHandler.LeftOrientation = false;
        tapHandler.Enabled = true;
    }

    void Update () {
        ball.BallMode = ballMode;
    }
}
