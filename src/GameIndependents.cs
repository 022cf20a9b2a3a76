/*
 * Spawns pooled visual effects at world positions for other game code. Each method pulls one
 * object from the game manager's object pool. When the pool hands one back, it calls the object's
 * EnterGameplay at the given point; when the pull is empty, the effect is silently skipped.
 */
using UnityEngine;

public class GameIndependents : MonoBehaviour
{
    public GameManager gameManager;

    Debris[] explosionDebris;
    int i;

    Vector3 vec;

    ExplosionParticle invokedExplosionParticle;
    CrashParticle invokedCrashParticle;
    WaterRipple invokedWaterRipple;

    void Start()
    {
        // Sized once to the pool's debris count, so DebrisExplosion must be called after Start
        // with particles no larger than that count. A larger value would index past the array.
        explosionDebris = new Debris[gameManager.gameObjectPool.debrisCount];
    }

    public void DebrisExplosion(Vector3 position, int particles = 10)
    {        
        for (i = 0; i < particles; i++)
        {
            explosionDebris[i] = gameManager.gameObjectPool.PullOutDebris();
            // An empty pull leaves that slot null, so fewer pieces appear than requested.
            if (explosionDebris[i])        
                explosionDebris[i].EnterGameplay(position);
        }
    }

    public void CrashParticleSys(Vector3 worldPosition)
    {
        invokedCrashParticle = gameManager.gameObjectPool.PullOutCrashParticle();
        if (invokedCrashParticle) 
            invokedCrashParticle.EnterGameplay(worldPosition);
    }

    public void ExplosionParticleSys(Vector3 worldPosition)
    {
        invokedExplosionParticle = gameManager.gameObjectPool.PullOutExplosionParticle();
        if (invokedExplosionParticle)
            invokedExplosionParticle.EnterGameplay(worldPosition);
    }

    public void WaterRippleEffect(Vector3 worldPosition)
    {
        invokedWaterRipple = gameManager.gameObjectPool.PullOutWaterRipple();
        if (invokedWaterRipple)
        {
            vec = worldPosition;
            // The ripple height is fixed at -11 whatever height the caller passes, so only x and z
            // are kept.
            vec.y = -11f;
            invokedWaterRipple.EnterGameplay(vec);
        }
    }
}
