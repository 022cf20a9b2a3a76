using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Dims the game behind pause and the tutorial, and can zoom the camera through currentFOVModifier.
/// Runs in unscaled time, so it works while the game is frozen.
/// </summary>
public class GameFader : MonoBehaviour
{
    public Image image;
    public float semiTransparentAlpha = 0.5f;
    public float zoomFOVModifier = -5f;
    public float speed = 4f;

    [HideInInspector]
    public float currentFOVModifier;

    public void LerpToSemiTransparent(bool zoom)
    {
        LerpTo(semiTransparentAlpha, zoom ? zoomFOVModifier : 0f);
    }

    public void LerpToTransparent()
    {
        LerpTo(0f, 0f);
    }

    public void SetTransparent()
    {
        StopAllCoroutines();
        SetAlpha(0f);
        currentFOVModifier = 0f;
    }

    void LerpTo(float alpha, float fovModifier)
    {
        StopAllCoroutines();
        StartCoroutine(LerpCoroutine(image.color.a, alpha, currentFOVModifier, fovModifier));
    }

    IEnumerator LerpCoroutine(float fromAlpha, float toAlpha, float fromFOV, float toFOV)
    {
        for (float t = 0f; t < 1f; t += Time.unscaledDeltaTime * speed)
        {
            SetAlpha(Mathf.Lerp(fromAlpha, toAlpha, t));
            currentFOVModifier = Mathf.Lerp(fromFOV, toFOV, t);
            yield return null;
        }
        SetAlpha(toAlpha);
        currentFOVModifier = toFOV;
    }

    void SetAlpha(float alpha)
    {
        Color color = image.color;
        color.a = alpha;
        image.color = color;
        image.enabled = alpha > 0f;
    }
}
