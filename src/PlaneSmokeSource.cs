/*
 * Places a pooled particle emitter, aimed along world up, at a given point and starts it.
 * ExitGameplay stops the emission and returns the emitter to its pool, or destroys the object when
 * no pool is assigned.
 */
using UnityEngine;

public class PlaneSmokeSource : MonoBehaviour
{
    [HideInInspector]
    public GameObjectPool gameObjectPool;
    [HideInInspector]
    public int indexInPoolArray;
    ParticleSystem particleSys;

    public void Awake()
    {
        particleSys = GetComponent<ParticleSystem>();
    }

    public void EnterGameplay(Vector3 pos)
    {
        transform.position = pos;
        transform.rotation = Quaternion.LookRotation(Vector3.up);
        particleSys.Play();
    }

    public void ExitGameplay()
    {
        particleSys.Stop();
        // Without a pool there is no slot to return to, so the object is destroyed instead.
        if (gameObjectPool)
        {
            gameObjectPool.ReturnPlaneSmokeSource(indexInPoolArray);
        }
        else
        {
            Destroy(gameObject);
        }
    }
}
