/*
 * Keeps fixed sets of prefab instances made up front and lends them out, so play reuses objects
 * instead of instantiating new ones. Awake fills one array per kind and gives each instance the
 * pool and its array index. A pull-out scans for the first entry not in game, flags it and returns
 * its component. Later that index goes to the matching return method, which clears the flag and
 * puts the instance back under the pool. The inGame flags in the arrays are the only record of
 * what is lent out.
 */
using UnityEngine;

/// <summary>
/// Instantiates each pooled prefab count times on Awake and lends the instances out. An item out of
/// play waits under the pool, at its position. Pull-outs return null when every instance is in game.
/// </summary>
public class GameObjectPool : MonoBehaviour
{
    public GameManager gameManager;

    [Header("Prefabs")]
    public GameObject bulletPrefab;
    public GameObject collectablePrefab;
    public GameObject crashParticlePrefab;
    public GameObject debrisPrefab;
    public GameObject explosionParticlePrefab;
    public GameObject missilePrefab;
    public GameObject parachutePrefab;
    public GameObject planeSmokeSourcePrefab;
    public GameObject waterRipplePrefab;

    [Header("Counts")]
    public int bulletCount;
    public int collectableCount;
    public int crashParticleCount;
    [Tooltip("At least 10: an explosion pulls 10 pieces")]
    public int debrisCount;
    public int explosionParticleCount;
    public int missileCount;
    public int parachuteCount;
    public int planeSmokeSourceCount;
    public int waterRippleCount;

    /// <summary>
    /// One entry per instance, holding its GameObject, its component and the inGame flag; an
    /// entry's position in its array is the index the item was given in Awake.
    /// </summary>
    PooledBullet[] bullets;
    PooledCollectable[] collectables;
    PooledCrashParticle[] crashParticles;
    PooledDebris[] debris;
    PooledExplosionParticle[] explosionParticles;
    PooledMissile[] missiles;
    PooledParachute[] parachutes;
    PooledPlaneSmokeSource[] planeSmokeSources;
    PooledWaterRipple[] waterRipples;

    /// <summary>
    /// Loop counter shared by every loop in this class rather than declared in each; after a
    /// successful pull-out it is left at the lent entry's index.
    /// </summary>
    int i;

    /// <summary>
    /// Builds all nine arrays in a fixed order. A count of 0 gives an empty array, so that kind's
    /// pull-out always returns null; a negative count makes the array allocation throw. Pull-outs
    /// and returns need Awake to have run, since the arrays are null before it.
    /// </summary>
    void Awake()
    {
        bullets = new PooledBullet[bulletCount];
        for (i = 0; i < bulletCount; i++)
        {
            // Each instance is spawned under the pool at its position; the component fetched here
            // is what a pull-out hands out, and it is told the pool and its index so it can later
            // be returned by that index.
            bullets[i].instance = Spawn(bulletPrefab);
            bullets[i].bullet = bullets[i].instance.GetComponent<Bullet>();
            bullets[i].bullet.gameObjectPool = this;
            bullets[i].bullet.indexInPoolArray = i;
        }

        collectables = new PooledCollectable[collectableCount];
        for (i = 0; i < collectableCount; i++)
        {
            collectables[i].instance = Spawn(collectablePrefab);
            collectables[i].collectable = collectables[i].instance.GetComponent<Collectable>();
            collectables[i].collectable.gameObjectPool = this;
            collectables[i].collectable.indexInPoolArray = i;
            // Only collectables, missiles and parachutes get pooledHomePosition, the pool's
            // position at the moment Awake runs; moving the pool afterwards does not update it.
            collectables[i].collectable.pooledHomePosition = transform.position;
        }

        crashParticles = new PooledCrashParticle[crashParticleCount];
        for (i = 0; i < crashParticleCount; i++)
        {
            crashParticles[i].instance = Spawn(crashParticlePrefab);
            crashParticles[i].crashParticle = crashParticles[i].instance.GetComponent<CrashParticle>();
            crashParticles[i].crashParticle.gameObjectPool = this;
            crashParticles[i].crashParticle.indexInPoolArray = i;
        }

        debris = new PooledDebris[debrisCount];
        for (i = 0; i < debrisCount; i++)
        {
            debris[i].instance = Spawn(debrisPrefab);
            debris[i].debris = debris[i].instance.GetComponent<Debris>();
            debris[i].debris.gameObjectPool = this;
            debris[i].debris.indexInPoolArray = i;
        }

        explosionParticles = new PooledExplosionParticle[explosionParticleCount];
        for (i = 0; i < explosionParticleCount; i++)
        {
            explosionParticles[i].instance = Spawn(explosionParticlePrefab);
            explosionParticles[i].explosionParticle = explosionParticles[i].instance.GetComponent<ExplosionParticle>();
            explosionParticles[i].explosionParticle.gameObjectPool = this;
            explosionParticles[i].explosionParticle.indexInPoolArray = i;
        }

        missiles = new PooledMissile[missileCount];
        for (i = 0; i < missileCount; i++)
        {
            missiles[i].instance = Spawn(missilePrefab);
            missiles[i].missile = missiles[i].instance.GetComponent<Missile>();
            missiles[i].missile.gameObjectPool = this;
            missiles[i].missile.indexInPoolArray = i;
            missiles[i].missile.pooledHomePosition = transform.position;
        }

        parachutes = new PooledParachute[parachuteCount];
        for (i = 0; i < parachuteCount; i++)
        {
            parachutes[i].instance = Spawn(parachutePrefab);
            parachutes[i].parachute = parachutes[i].instance.GetComponent<Parachute>();
            parachutes[i].parachute.gameObjectPool = this;
            parachutes[i].parachute.indexInPoolArray = i;
            parachutes[i].parachute.pooledHomePosition = transform.position;
        }

        planeSmokeSources = new PooledPlaneSmokeSource[planeSmokeSourceCount];
        for (i = 0; i < planeSmokeSourceCount; i++)
        {
            planeSmokeSources[i].instance = Spawn(planeSmokeSourcePrefab);
            planeSmokeSources[i].planeSmokeSource = planeSmokeSources[i].instance.GetComponent<PlaneSmokeSource>();
            planeSmokeSources[i].planeSmokeSource.gameObjectPool = this;
            planeSmokeSources[i].planeSmokeSource.indexInPoolArray = i;
        }

        waterRipples = new PooledWaterRipple[waterRippleCount];
        for (i = 0; i < waterRippleCount; i++)
        {
            waterRipples[i].instance = Spawn(waterRipplePrefab);
            waterRipples[i].waterRipple = waterRipples[i].instance.GetComponent<WaterRipple>();
            waterRipples[i].waterRipple.gameObjectPool = this;
            waterRipples[i].waterRipple.indexInPoolArray = i;
        }
    }

    /// <summary>
    /// Instantiates at the pool's position with no rotation and makes the pool the parent, so new
    /// items start at the same place where returned items wait.
    /// </summary>
    GameObject Spawn(GameObject prefab)
    {
        GameObject instance = Instantiate(prefab, transform.position, Quaternion.identity);
        instance.transform.parent = transform;
        return instance;
    }

    /// <summary>
    /// Takes a returned item back under the pool, so it doesn't go with an object it was parented to.
    /// </summary>
    void Home(GameObject instance)
    {
        // Restores only parent and world position; the instance keeps whatever rotation and scale
        // it had in play.
        instance.transform.parent = transform;
        instance.transform.position = transform.position;
    }

    // PULL OUT //

    public Bullet PullOutBullet()
    {
        // Linear scan from index 0, so the lowest free index wins. Example: with three bullets
        // where 0 and 2 are in game, entry 1 is flagged and returned. Nothing is moved or
        // activated here; the caller places the item, as MissileLauncher.Fire does through
        // EnterGameplay. Returns null when all are in game or the array is empty.
        for (i = 0; i < bullets.Length; i++)
        {
            if (!bullets[i].inGame)
            {
                bullets[i].inGame = true;
                return bullets[i].bullet;
            }
        }
        return null;
    }

    public Collectable PullOutCollectable()
    {
        for (i = 0; i < collectables.Length; i++)
        {
            if (!collectables[i].inGame)
            {
                collectables[i].inGame = true;
                return collectables[i].collectable;
            }
        }
        return null;
    }

    public CrashParticle PullOutCrashParticle()
    {
        for (i = 0; i < crashParticles.Length; i++)
        {
            if (!crashParticles[i].inGame)
            {
                crashParticles[i].inGame = true;
                return crashParticles[i].crashParticle;
            }
        }
        return null;
    }

    public Debris PullOutDebris()
    {
        // Successive calls each rescan from index 0, so a burst of pulls takes the lowest free
        // entries in order; once none is free the caller gets null.
        for (i = 0; i < debris.Length; i++)
        {
            if (!debris[i].inGame)
            {
                debris[i].inGame = true;
                return debris[i].debris;
            }
        }
        return null;
    }

    public ExplosionParticle PullOutExplosionParticle()
    {
        for (i = 0; i < explosionParticles.Length; i++)
        {
            if (!explosionParticles[i].inGame)
            {
                explosionParticles[i].inGame = true;
                return explosionParticles[i].explosionParticle;
            }
        }
        return null;
    }

    public Missile PullOutMissile()
    {
        for (i = 0; i < missiles.Length; i++)
        {
            if (!missiles[i].inGame)
            {
                missiles[i].inGame = true;
                return missiles[i].missile;
            }
        }
        return null;
    }

    public Parachute PullOutParachute()
    {
        for (i = 0; i < parachutes.Length; i++)
        {
            if (!parachutes[i].inGame)
            {
                parachutes[i].inGame = true;
                return parachutes[i].parachute;
            }
        }
        return null;
    }

    public PlaneSmokeSource PullOutPlaneSmokeSource()
    {
        for (i = 0; i < planeSmokeSources.Length; i++)
        {
            if (!planeSmokeSources[i].inGame)
            {
                planeSmokeSources[i].inGame = true;
                return planeSmokeSources[i].planeSmokeSource;
            }
        }
        return null;
    }

    public WaterRipple PullOutWaterRipple()
    {
        for (i = 0; i < waterRipples.Length; i++)
        {
            if (!waterRipples[i].inGame)
            {
                waterRipples[i].inGame = true;
                return waterRipples[i].waterRipple;
            }
        }
        return null;
    }

    // RETURN //

    public void ReturnBullet(int index)
    {
        // The index must be the one this item received in Awake; one outside the array throws
        // IndexOutOfRangeException. The flag is cleared without checking that it was set, so a
        // second return of the same index leaves it free and re-homes it again. Once cleared, the
        // entry is a candidate for the next pull-out.
        bullets[index].inGame = false;
        Home(bullets[index].instance);
    }

    public void ReturnCollectable(int index)
    {
        collectables[index].inGame = false;
        Home(collectables[index].instance);
    }

    public void ReturnCrashParticle(int index)
    {
        crashParticles[index].inGame = false;
        Home(crashParticles[index].instance);
    }

    public void ReturnDebris(int index)
    {
        debris[index].inGame = false;
        Home(debris[index].instance);
    }

    public void ReturnExplosionParticle(int index)
    {
        explosionParticles[index].inGame = false;
        Home(explosionParticles[index].instance);
    }

    public void ReturnMissile(int index)
    {
        missiles[index].inGame = false;
        Home(missiles[index].instance);
    }

    public void ReturnParachute(int index)
    {
        parachutes[index].inGame = false;
        Home(parachutes[index].instance);
    }

    public void ReturnPlaneSmokeSource(int index)
    {
        planeSmokeSources[index].inGame = false;
        Home(planeSmokeSources[index].instance);
    }

    public void ReturnWaterRipple(int index)
    {
        waterRipples[index].inGame = false;
        Home(waterRipples[index].instance);
    }

    // IN GAME //

    public bool IsCollectableInGame(int index)
    {
        // Reads the lent-out flag by the index assigned in Awake; true between a pull-out and the
        // matching return.
        return collectables[index].inGame;
    }

    public bool IsMissileInGame(int index)
    {
        return missiles[index].inGame;
    }

    /// <summary>
    /// Only collectables, missiles and parachutes offer this query.
    /// </summary>
    public bool IsParachuteInGame(int index)
    {
        return parachutes[index].inGame;
    }
}
