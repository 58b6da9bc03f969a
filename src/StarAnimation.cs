/*
 * Plays a staggered bounce-in of star images, gold for the first TotalGoldStars and silver for the
 * rest. OnEnable zeroes each star's scale and appends one speed, direction and decay entry per
 * star to parallel lists that Update indexes by position; OnDisable clears them so re-enabling
 * does not stack entries. Each star starts once the one before it has slowed, and gold stars get a
 * final hop when the last stops.
 */
using UnityEngine;
using System.Collections.Generic;

public class StarAnimation : MonoBehaviour {

    public List<GUITexture> Stars = new List<GUITexture>();
    public List<float> PowerLossRate = new List<float>();
    public List<float> StarSpeed = new List<float>();
    public List<bool> StarGoingUp = new List<bool>();
    private float DelayCountdown;
    private float CurSpeed;
    private bool EndJumpDone;

    public float TweenSpeed = 1.0f;
    public float BasePowerlossRate = 0.8f;
    private float InitDelay = 0.5f;
    public Texture2D GoldStar;
    public Texture2D SilverStar;

    public static int TotalGoldStars = 0;

	void OnEnable () {
        if (Stars.Count > 0)
        {
            EndJumpDone = false;
            DelayCountdown = InitDelay;
            for (int i = 0; i < Stars.Count; i++)
            {
                StarSpeed.Add(TweenSpeed);
                StarGoingUp.Add(true);
                PowerLossRate.Add(BasePowerlossRate);
                // Example: with TotalGoldStars 2 and three stars, indexes 0 and 1 are gold and
                // index 2 silver.
                if (i >= TotalGoldStars)
                {
                    Stars[i].texture = SilverStar;
                }
                else
                {
                    Stars[i].texture = GoldStar;
                }
                Stars[i].transform.localScale = Vector3.zero;
            }
        }
	}	

    void OnDisable()
    {
        if (Stars.Count > 0)
        {
            StarSpeed.Clear();
            StarGoingUp.Clear();
            PowerLossRate.Clear();
        }
    }
	
	// Update is called once per frame
	void Update () {
        if (DelayCountdown > 0)
        {
            DelayCountdown -= Time.deltaTime;
            return;
        }

        for (int i = 0; i < Stars.Count; i++)
        {
            // The last star's speed reaching zero ends the main sequence; once the end hop starts,
            // EndJumpDone keeps this branch running.
            if (StarSpeed[Stars.Count - 1] > 0 || EndJumpDone)
            {
                // Star i moves only after star i-1 has slowed to 0.4 or below, which produces the
                // stagger.
                if (i == 0 || (i > 0 && StarSpeed[i - 1] <= 0.4f))
                {
                    // The loss rate itself grows each frame, so speed falls ever faster and is
                    // clamped at zero.
                    PowerLossRate[i] += 0.04f * Time.deltaTime;
                    StarSpeed[i] = StarSpeed[i] - PowerLossRate[i] * Time.deltaTime <= 0f ? 0f : StarSpeed[i] - PowerLossRate[i] * Time.deltaTime;
                    Vector3 ScaleUp = new Vector3(StarSpeed[i] * Time.deltaTime, StarSpeed[i] * Time.deltaTime, 0f);
                    if (StarGoingUp[i])
                    {
                        // Bounce limits close in on 0.08 as speed drops: at speed equal to
                        // TweenSpeed the star grows to 0.16 and shrinks back to 0.075, and at zero
                        // speed it settles near 0.08.
                        if (Stars[i].transform.localScale.x >= .08f + (0.08f * (StarSpeed[i] / TweenSpeed)))
                        {
                            StarGoingUp[i] = false;
                        }

                        Stars[i].transform.localScale = Stars[i].transform.localScale + ScaleUp;
                    }
                    else
                    {
                        if (Stars[i].transform.localScale.x <= .08f + (-0.005f * (StarSpeed[i] / TweenSpeed)))
                        {
                            StarGoingUp[i] = true;
                        }
                        Stars[i].transform.localScale = Stars[i].transform.localScale - ScaleUp;
                    }
                }
            }
            else
            {
                if (!EndJumpDone)
                {
                    // Runs once: gold stars get a small fresh speed with fast decay for one last
                    // hop, while silver stars keep zero speed and stay still.
                    EndJumpDone = true;
                    for (int j = 0; j < Stars.Count; j++)
                    {
                        if (Stars[j].texture == GoldStar)
                        {
                            StarSpeed[j] = 0.25f;
                            PowerLossRate[j] = 0.7f;
                            StarGoingUp[j] = true;
                        }
                    }
                }
            }
        }
	}
}
