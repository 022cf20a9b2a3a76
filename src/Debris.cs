/*
 * Launches a pooled debris piece from a point with a random orientation and an impulse, then
 * returns it to the pool five seconds later.
 */
using UnityEngine;
using System.Collections;

public class Debris : MonoBehaviour
{
    public float spreadForce;
    // set by pool upon instantiation, don't set yourself here
    [HideInInspector]
    public GameObjectPool gameObjectPool;
    [HideInInspector]
    public int indexInPoolArray;

    private const float lifetime = 5f;
    private Rigidbody rb;
    private TrailRenderer trail;

    private void Awake()
    {
        rb = GetComponent<Rigidbody>();
        trail = GetComponentInChildren<TrailRenderer>();
    }

    public void EnterGameplay(Vector3 pos)
    {
        transform.position = pos;
        transform.rotation = Random.rotation;

        trail.enabled = true;
        trail.Clear();

        // Physics is active only while in play; ExitGameplay sets the body kinematic again so
        // pooled pieces stay still.
        rb.isKinematic = false;
        // The impulse has size spreadForce and its direction comes from the random rotation, so
        // each piece scatters differently.
        rb.AddRelativeForce(transform.forward * spreadForce, ForceMode.Impulse);

        StartCoroutine(ExitGameplayAfterTimeout());
    }

    private IEnumerator ExitGameplayAfterTimeout()
    {
        yield return new WaitForSeconds(lifetime);
        ExitGameplay();
    }

    private void ExitGameplay()
    {
        trail.enabled = false;
        rb.isKinematic = true;
        gameObjectPool.ReturnDebris(indexInPoolArray);
    }
}
