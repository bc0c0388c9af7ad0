/*
 * Builds the first-play tutorial overlay. It draws a dotted arc from the ball to the basket, split
 * into tap hops, with an arrow and instruction labels. All objects are spawned as children of this
 * GameObject, so Clear can tear them down. Display moves the basket, picks evenly spaced tap
 * points and joins each pair with a cubic Bézier arc. It places a rotated dash wherever the curve
 * has moved at least 0.25 units, then adds tap and dunk labels. Display does nothing for players
 * who have seen the tutorial or while an overlay already exists.
 */
using System.Collections.Generic;
using System.Linq;
using TeltaVio.Utilities;
using TMPro;
using UnityEngine;

public class Tuto : MonoBehaviour
{
    public GameObject ball;
    public GameObject basket;
    public GameObject tapFeedbakPrefab;
    public GameObject dashPrefab;
    public GameObject dashBallPrefab;
    public GameObject arrowPrefab;
    public GameObject tutoLabelPrefab;

    private bool mCurveHasBeenInstantiated = false;
    private GameObject mDashBall;
    private GameObject mLabelPlay;

    void Start()
    {
        
    }

    public void Clear()
    {
        // Destroying the children removes the dash ball and play label too. Unity's overloaded
        // null check then makes Display create them again.
        if (transform.childCount == 0) { return; }

        foreach (Transform child in transform)
        {
            Destroy(child.gameObject);
        }

        // Lets the next Display rebuild the overlay.
        mCurveHasBeenInstantiated = false;
    }

    public void Display()
    {
        // Player has already seen the tuto
        if (Singleton<Player>.Instance.TutoSeen)
        {
            return;
        }

        // The tuto is already instantiated
        if (mCurveHasBeenInstantiated)
        {
            return;
        }

        // The basket is moved to the horizontal centre of the screen, at height 1, before the path
        // is measured from it.
        float halfWidth = Device.Width / 2f;

        //X and Y positions
        basket.transform.position = new Vector3(halfWidth, 1);

        if (mDashBall == null)
        {
            mDashBall = Instantiate(dashBallPrefab, ball.transform.position, Quaternion.Euler(Vector3.zero), gameObject.transform);
        }

        var dashBallSize = mDashBall.GetComponent<Renderer>().bounds.size;

        //L’offset * le rayon (size y) / 2 donne la taille souhaitée par rapport au ballon
        Vector3 posStart = new Vector3(ball.transform.position.x, ball.transform.position.y + dashBallSize.y / 2 + 0.2f);
        // The end point sits 0.675 units left of the basket's position.
        Vector3 posEnd = new Vector3(basket.transform.position.x - .675f, basket.transform.position.y);


        float x_Dist, y_Dist;
        x_Dist = posEnd.x - posStart.x;
        y_Dist = posEnd.y - posStart.y;

        //Number of dashes
        int nDashes = (int)(x_Dist / 1.5f) - 1;
        if (nDashes < 1)
        {
            nDashes = 1;
        }

        List<Vector3> listPos = new List<Vector3>();
        listPos.Add(posStart);
        Vector3 pos = Vector3.zero;
        for (var i = 0; i < nDashes; i++)
        {
            // Tap points are spaced evenly along the straight line from start to end, dividing it
            // into nDashes + 1 hops. Each point also gets a tap-feedback marker 0.25 units below
            // it.
            pos = new Vector3(posStart.x + (x_Dist / (nDashes + 1) ) * (i + 1), posStart.y + (y_Dist / (nDashes + 1) ) * (i + 1));
            Instantiate(tapFeedbakPrefab, pos + new Vector3(0, -0.25f), Quaternion.Euler(Vector3.zero), gameObject.transform);
            listPos.Add(pos);
        }
        listPos.Add(posEnd);

        Vector3 posCurve = Vector3.zero;
        Vector3 posOld = Vector3.zero;
        Vector3 tangent = Vector3.zero;
        // Each hop is sampled 1000 times, and a dash is kept only once it is 0.25 units or more
        // from the last one placed, so dashes stay about evenly spaced along the curve.
        int samplesPerHop = 1000;

        for (int i = 0; i < listPos.Count - 1; i++)
        {
            for (int j = 0; j < samplesPerHop; j++)
            {
                posCurve = GetBezierPosition(listPos.ElementAt(i), listPos.ElementAt(i + 1), j / ((float)samplesPerHop));

                // The first sample of each hop is always kept, so every hop starts with a dash at
                // its tap point.
                if (j != 0 && Mathf.Abs(Vector3.Distance(posOld, posCurve)) < 0.25f)
                {
                    continue;
                }
                else
                {
                    tangent = GetTangent(listPos.ElementAt(i), listPos.ElementAt(i + 1), j / ((float)samplesPerHop));
                    // The dash is rotated to the curve's direction, using the angle of the tangent
                    // in degrees.
                    Instantiate(dashPrefab, posCurve, Quaternion.Euler(new Vector3(0, 0, Mathf.Atan2(tangent.y, tangent.x) * Mathf.Rad2Deg)), gameObject.transform);
                    posOld = posCurve;
                }
            }
            // Cleared per hop, since the j == 0 rule already places the next hop's first dash.
            posOld = Vector3.zero;
        }

        Instantiate(arrowPrefab, posEnd, Quaternion.Euler(new Vector3(0, 0, 180)), gameObject.transform);

        for (var i = 0; i < listPos.Count; i++)
        {
            if (i == 0)
            {
                // The play label is made once and reused. Only its position and text are refreshed
                // on later calls.
                if (mLabelPlay == null)
                {
                    mLabelPlay = Instantiate(tutoLabelPrefab, mDashBall.transform.position - new Vector3(0, dashBallSize.y / 2 + 0.25f), Quaternion.Euler(Vector3.zero), gameObject.transform);
                }

                TextMeshPro textPro = mLabelPlay.GetComponent<TextMeshPro>();
                mLabelPlay.transform.position = mDashBall.transform.position - new Vector3(0, dashBallSize.y / 2 + 0.25f);
                textPro.text = Localizer.Shared.Localize("tutorial.instruction.tap");
            }
            else if (i == listPos.Count - 1)
            {
                // The last point gets the dunk instruction, offset up and left of the end point.
                // Each middle tap point gets a tap instruction 0.6 units below it.
                GameObject newTextLayer = Instantiate(tutoLabelPrefab, listPos.ElementAt(i) + new Vector3(-0.3f, 0.7f), Quaternion.Euler(Vector3.zero), gameObject.transform);
                TextMeshPro newTextPro = newTextLayer.GetComponent<TextMeshPro>();
                newTextPro.text = Localizer.Shared.Localize("tutorial.instruction.dunk");
                newTextLayer.transform.position = listPos.ElementAt(i) + new Vector3(-0.3f, 0.7f);
            }
            else
            {
                GameObject newTextLayer = Instantiate(tutoLabelPrefab, listPos.ElementAt(i) - new Vector3(0, 0.6f), Quaternion.Euler(Vector3.zero), gameObject.transform);
                TextMeshPro newTextPro = newTextLayer.GetComponent<TextMeshPro>();
                newTextPro.text = Localizer.Shared.Localize("tutorial.instruction.tap");
                newTextLayer.transform.position = listPos.ElementAt(i) - new Vector3(0, 0.6f);
            }
        }

        mCurveHasBeenInstantiated = true;
    }


    /// <summary>
    /// Cubic Bézier for one hop. P1 rises straight up from the start by the hop's height difference
    /// plus 0.6, and P2 sits 0.2 left of and 0.6 above the end, which gives an arc that lifts up
    /// and then drops in.
    /// </summary>
    private Vector3 GetBezierPosition(Vector3 posBegin, Vector3 posEnd, float t)
    {
        Vector3 P0 = posBegin;
        Vector3 P1 = P0 + new Vector3(0.0f, Mathf.Abs(posEnd.y - posBegin.y) + 0.6f);
        Vector3 P3 = posEnd;
        Vector3 P2 = P3 + new Vector3(-0.2f, 0.6f);

        return Mathf.Pow((1.0f - t), 3) * P0 + 3 * Mathf.Pow((1.0f - t), 2) * t * P1 + 3 * (1.0f - t) * Mathf.Pow(t, 2) * P2 + Mathf.Pow(t, 3) * P3;
    }

    /// <summary>
    /// The derivative of the same cubic with the same control points, so it gives the direction of
    /// travel used to rotate each dash.
    /// </summary>
    private Vector3 GetTangent(Vector3 posBegin, Vector3 posEnd, float t)
    {
        Vector3 P0 = posBegin;
        Vector3 P1 = P0 + new Vector3(0.0f, Mathf.Abs(posEnd.y - posBegin.y) + 0.6f);
        Vector3 P3 = posEnd;
        Vector3 P2 = P3 + new Vector3(-0.2f, 0.6f);

        return (-3 * Mathf.Pow((1 - t), 2) * P0 + 3 * Mathf.Pow((1 - t), 2) * P1 - 6 * t * (1 - t) * P1 - 3 * Mathf.Pow(t, 2) * P2 + 6 * t * (1 - t) * P2 + 3 * Mathf.Pow(t, 2) * P3);
    }
}
