/*
 * Shrinks a hitpoint bar along x in proportion to the hitpoints left. It is shown only for planes
 * with more than one hitpoint. Init records the full value and shows the bar, and ShowHPValue does
 * nothing while the bar is hidden.
 */
using UnityEngine;

public class AIPlaneStatusIndicator : MonoBehaviour 
{
    public Transform hitpointBar;

    float defaultXScale;
    Vector3 currentScale;
    int valueFull;
    bool visible = false;
    
	// Use this for initialization
	void Awake () 
    {
        defaultXScale = hitpointBar.localScale.x;
        currentScale = hitpointBar.localScale;
	}

    void Start()
    {
    }

    public void Show()
    {
        gameObject.SetActive(true);
        visible = true;
    }

    public void Hide()
    {
        gameObject.SetActive(false);
        visible = false;
    }

    public void Init(int maxHitpoints)
    {
        // One-hitpoint planes get no bar; the early return leaves the visibility as it was.
        if (maxHitpoints == 1)
        {
            return;
        }

        valueFull = maxHitpoints;
        currentScale.x = defaultXScale;
        hitpointBar.localScale = currentScale;
        Show();
    }

    public void ShowHPValue(int currentHitpoints)
    {
        if (!visible)
        {
            return;
        }

        // For example, a default width of 2, a full value of 5 and 3 hitpoints left give a scale
        // of 2 / 5 * 3 = 1.2.
        currentScale.x = defaultXScale / valueFull * currentHitpoints;
        hitpointBar.localScale = currentScale;
    }
}
