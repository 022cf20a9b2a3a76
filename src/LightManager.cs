/*
 * Dims or restores a light by tilting its transform about local X between the rotation it had in
 * Awake and that rotation plus dimmedAdditionalXLocalRotation degrees. Each request stops the
 * previous coroutine, so only one tilt runs at a time.
 */
using UnityEngine;
using System.Collections;

public class LightManager : MonoBehaviour
{
    public float dimmedAdditionalXLocalRotation = 35;
    public float speed = 0.15f;

    private Quaternion defaultLocalRotation;
    private Quaternion dimmedLocalRotation;
    private float t;
    private Coroutine lastStartedRoutine;


    private void Awake()
    {
        defaultLocalRotation = transform.localRotation;
        // With the default of 35, the dimmed rotation is the starting rotation turned a further 35
        // degrees about its local X axis.
        dimmedLocalRotation = defaultLocalRotation * Quaternion.Euler(Vector3.right * dimmedAdditionalXLocalRotation);
    }

    public void DimLightIntensity()
    {
        if(lastStartedRoutine != null) {
            StopCoroutine(lastStartedRoutine);
        }
        lastStartedRoutine = StartCoroutine(DimCoroutine());
    }

    IEnumerator DimCoroutine()
    {
        // Each tilt starts from its fixed endpoint, so a restore begun partway through a dim
        // begins from the fully dimmed rotation.
        t = 0;
        while(t < 1)
        {
            transform.localRotation = Quaternion.Lerp(defaultLocalRotation, dimmedLocalRotation, t);
            yield return null;
            // At speed 0.15, t reaches 1 after about 6.7 unscaled seconds.
            t += Time.unscaledDeltaTime * speed;
        }
        // The loop ends with t just below 1, so this sets the exact endpoint.
        transform.localRotation = dimmedLocalRotation;
    }

    public void RestoreLightIntensity()
    {
        if(lastStartedRoutine != null) {
            StopCoroutine(lastStartedRoutine);
        }
        lastStartedRoutine = StartCoroutine(RestoreCoroutine());
    }

    IEnumerator RestoreCoroutine()
    {
        t = 0;
        while(t < 1)
        {
            transform.localRotation = Quaternion.Lerp(dimmedLocalRotation, defaultLocalRotation, t);
            yield return null;
            t += Time.unscaledDeltaTime * speed;
        }
        transform.localRotation = defaultLocalRotation;
    }
}
