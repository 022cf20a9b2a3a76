/*
 * Shows three numbers: the current frame rate, its running average since the last reset, and the
 * average absolute gap between each frame's rate and that average. The three Text fields are
 * rewritten every 11th frame, while the averages accumulate every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class FPS : MonoBehaviour
{
    public Text cFPS;
    public Text aFPS;
    public Text aDFPS;

    float cfps;
    float afps;
    float afpsTotal;
    float afpsCount;

    float adfps;
    float adfpsTotal;
    float adfpsCount;

    int refreshFPSValues;

	void Start ()
    {
        ResetAverageValues();	
	}
	
	void Update ()
    {
        // An unscaled frame of 0.016 s gives 62.5, also while the time scale is 0.
        cfps = 1f / Time.unscaledDeltaTime;
        afpsCount++;
        afpsTotal += cfps;
        afps = afpsTotal / afpsCount;

        adfpsCount++;
        // The gap is measured against an average that already includes this frame.
        adfpsTotal += Mathf.Abs(afps - cfps);
        adfps = adfpsTotal / adfpsCount;

        refreshFPSValues++;
        // The counter reaches 11 before the fields update, so the text lags the numbers by up to
        // ten frames.
        if (refreshFPSValues > 10)
        {
            cFPS.text = cfps.ToString("F0");
            aFPS.text = afps.ToString("F0");
            aDFPS.text = adfps.ToString("F0");

            refreshFPSValues = 0;
        }
	}

    /// <summary>
    /// Starts a new averaging window. The refresh counter is kept, so the display cadence is not
    /// disturbed.
    /// </summary>
    public void ResetAverageValues()
    {
        cfps = 0;

        afps = 0;
        afpsTotal = 0;
        afpsCount = 0;

        adfps = 0;
        adfpsTotal = 0;
        adfpsCount = 0;
    }
}
