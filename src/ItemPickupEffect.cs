using System.Collections;
using UnityEngine;

/// <summary>
/// Pickup animation: the item shrinks away within a second. The item restores its own scale when it
/// leaves play, 1.5 s after the pickup.
/// </summary>
public class ItemPickupEffect : MonoBehaviour
{
    public float duration = 1f;

    AudioSource audioSource;

    void Awake()
    {
        audioSource = GetComponent<AudioSource>();
    }

    public void Play(bool playSound)
    {
        if (playSound && audioSource)
        {
            audioSource.Play();
        }
        StartCoroutine(PlayCoroutine(transform.localScale));
    }

    IEnumerator PlayCoroutine(Vector3 initialScale)
    {
        for (float t = 0f; t < 1f; t += Time.deltaTime / duration)
        {
            transform.localScale = initialScale * (1f - t);
            yield return null;
        }
        transform.localScale = Vector3.zero;
    }
}
