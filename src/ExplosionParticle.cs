/*
 * Plays a pooled explosion particle effect at a point with identity rotation and returns it to the
 * pool after 1.5 s.
 */
using UnityEngine;
using System.Collections;

public class ExplosionParticle : MonoBehaviour
{
    // set by pool upon instantiation, don't set yourself here
    [HideInInspector]
    public GameObjectPool gameObjectPool;
    [HideInInspector]
    public int indexInPoolArray;

    private const float lifetime = 1.5f;
    private ParticleSystem particleSys;
    
    public void Awake()
    {
        particleSys = GetComponent<ParticleSystem>();
    }

    public void EnterGameplay(Vector3 pos)
    {
        transform.position = pos;
        transform.rotation = Quaternion.identity;

        particleSys.Play();

        StartCoroutine(ExitGameplayAfterTimeout());
    }

    private IEnumerator ExitGameplayAfterTimeout()
    {
        yield return new WaitForSeconds(lifetime);
        ExitGameplay();
    }

    private void ExitGameplay()
    {
        // With no pool set the object destroys itself instead, so an instance created outside the
        // pool still disappears.
        if (gameObjectPool)
        {
            gameObjectPool.ReturnExplosionParticle(indexInPoolArray);
        }
        else
        {
            Destroy(this.gameObject);
        }
    }
}
