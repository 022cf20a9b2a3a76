using System.Collections;
using UnityEngine;

/// <summary>
/// Owns the world shaders' curvature: the game bends the horizon, the menu shows it flat.
/// </summary>
public class MaterialManager : MonoBehaviour
{
    public float worldCurvature;
    public float lerpSpeed = 1f;

    [HideInInspector]
    public float currentCurvature;

    public void LerpToCurve()
    {
        StopAllCoroutines();
        StartCoroutine(LerpToCurveCoroutine());
    }

    IEnumerator LerpToCurveCoroutine()
    {
        for (float t = 0f; t < 1f; t += Time.unscaledDeltaTime * lerpSpeed)
        {
            currentCurvature = Mathf.Lerp(0f, worldCurvature, t);
            yield return null;
        }
        currentCurvature = worldCurvature;
    }

    public void FlattenWorldShaders()
    {
        StopAllCoroutines();
        currentCurvature = 0f;
    }
}
