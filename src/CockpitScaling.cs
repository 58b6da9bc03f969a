/*
 * Scales the object evenly by screen aspect ratio once, in Start. The scale goes linearly from
 * niceSquareScale at 1:1 to niceWideScale at 2:1.
 */
using UnityEngine;


public class CockpitScaling : MonoBehaviour
{
    float screenRatio;
    float ratioFraction;
    float wideScreenRatio = 2f;
    float squareScreenRatio = 1f;

    float scaleRange;
    float scaleFraction;
    public float niceWideScale = 1.15f;
    public float niceSquareScale = 0.6f;

    // Use this for initialization
    void Start()
    {
        screenRatio = (float)Screen.width / (float)Screen.height;
        ratioFraction = (screenRatio - squareScreenRatio) / (wideScreenRatio - squareScreenRatio);
        scaleRange = niceWideScale - niceSquareScale;
        // The result is not clamped. For example, 16:9 gives a fraction of 0.778 and a scale of
        // about 1.03, while ratios outside 1 to 2 go past the two scales.
        scaleFraction = (ratioFraction * scaleRange) + niceSquareScale;

        transform.localScale = Vector3.one * scaleFraction;
    }
}
