/*
 * Plays a short overlay animation on one life icon: gaining a life shows the image and grows it
 * from its starting scale toward one, losing a life shows it at full opacity and fades it out.
 * Start caches the image and its starting scale and color, so the Visualize methods need Start to
 * have run first. Both animations share the field t, and each Visualize method stops all running
 * coroutines before starting its own, so only the latest request keeps animating.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class LifeIndicatorGhost : MonoBehaviour
{
    private const float animationSpeed = 0.5f;

    private Image image;
    private Vector3 initialLocalScale;
    private Color initialColor;
    private Color opaqueOverlayColor;
    public Color transparentOverlayColor;

    private float t;

    private void Start()
    {
        image = GetComponent<Image>();
        image.enabled = false;
        initialLocalScale = transform.localScale;
        initialColor = image.color;
        // Same RGB as the image's starting color but alpha 1, used as the start of the fade.
        opaqueOverlayColor = new Color(initialColor.r, initialColor.g, initialColor.b, 1);
        // Whatever alpha is set in the inspector is overwritten, so only the RGB of this color
        // affects the fade's end.
        transparentOverlayColor.a = 0;
    }

    public void VisualizeLifeAchieved()
    {
        StopAllCoroutines();
        StartCoroutine(VisualizeLifeAchievedCoroutine());
    }

    IEnumerator VisualizeLifeAchievedCoroutine()
    {   
        // Setup
        transform.localScale = initialLocalScale;
        image.enabled = true;
        image.color = initialColor;
        t = 0;

        // Scale down
        while(t <= 1)
        {   
            // Lerps from the current scale rather than the start scale, so each frame covers a
            // fraction t of the remaining distance, an ease-out that reaches one when t reaches 1.
            transform.localScale = Vector3.Lerp(transform.localScale, Vector3.one, t);
            yield return null;
            // Unscaled time keeps the animation running while time scale is zero; at 0.5 per
            // second it lasts about two seconds.
            t += Time.unscaledDeltaTime * animationSpeed;
        }

        image.enabled = false;
    }

    public void VisualizeLifeLost()
    {
        StopAllCoroutines();
        StartCoroutine(VisualizeLifeLostCoroutine());
    }

    IEnumerator VisualizeLifeLostCoroutine()
    {
        // Setup
        transform.localScale = Vector3.one;
        image.enabled = true;
        image.color = opaqueOverlayColor;
        t = 0;

        // Fade out
        while(t <= 1)
        {   
            image.color = Color.Lerp(opaqueOverlayColor, transparentOverlayColor, t);
            yield return null;
            t += Time.unscaledDeltaTime * animationSpeed;
        }

        image.enabled = false;
    }
}
