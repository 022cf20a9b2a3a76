using System.Collections;
using UnityEngine;

/// <summary>
/// Scales the parachute model in when it appears and out when it disappears. The end of the
/// disappear state hands the parachute back to the pool.
/// </summary>
public class ParachuteModelTransform : MonoBehaviour
{
    public enum state { appear, disappear }

    public float duration = 1f;

    Vector3 initialScale;
    Parachute parachute;

    void Awake()
    {
        initialScale = transform.localScale;
        parachute = GetComponentInParent<Parachute>();
    }

    public void Play(state playState)
    {
        StopAllCoroutines();
        StartCoroutine(PlayCoroutine(playState));
    }

    IEnumerator PlayCoroutine(state playState)
    {
        for (float t = 0f; t < 1f; t += Time.deltaTime / duration)
        {
            transform.localScale = initialScale * (playState == state.appear ? t : 1f - t);
            yield return null;
        }
        transform.localScale = playState == state.appear ? initialScale : Vector3.zero;

        if (playState == state.disappear)
        {
            parachute.ExitGameplay();
        }
    }

    public void StopAndResetToInitial()
    {
        StopAllCoroutines();
        transform.localScale = initialScale;
    }
}
