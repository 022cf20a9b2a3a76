/*
 * Declares an enum for which ministat to show, a single-value NotchedSide enum, and pool-entry
 * structs. All nine Pooled structs share one shape: the pooled GameObject, its typed component,
 * and an inGame flag marking whether the entry is currently in use in the game rather than idle in
 * the pool.
 */
using UnityEngine;

internal enum MinistatToShow
{
	/// <summary>
	/// The default value of this enum is unset, which stays distinct from an explicit choice of
	/// nothing.
	/// </summary>
	unset,
	levelReached,
	shotdowns,
	shotdownsInLastLevel,
	diamonds,
	parachutes,
	collapsedStructures,
	nothing
}

public enum NotchedSide { left }

internal struct PooledBullet
{
	public GameObject instance;
	public Bullet bullet;
	/// <summary>
	/// These entries are structs, so assigning one copies it, and setting inGame on a copy leaves
	/// the stored entry unchanged.
	/// </summary>
	public bool inGame;
}

internal struct PooledCollectable
{
	public GameObject instance;
	public Collectable collectable;
	public bool inGame;
}

internal struct PooledCrashParticle 
{
	public GameObject instance;
	public CrashParticle crashParticle;
	public bool inGame;
}

internal struct PooledDebris
{
	public GameObject instance;
	public Debris debris;
	public bool inGame;
}

internal struct PooledExplosionParticle
{
	public GameObject instance;
	public ExplosionParticle explosionParticle;
	public bool inGame;
}

internal struct PooledMissile
{
	public GameObject instance;
	public Missile missile;
	public bool inGame;
}

internal struct PooledParachute
{
	public GameObject instance;
	public Parachute parachute;
	public bool inGame;
}

internal struct PooledPlaneSmokeSource 
{
	public GameObject instance;
	public PlaneSmokeSource planeSmokeSource;
	public bool inGame;
}

internal struct PooledWaterRipple
{
	public GameObject instance;
	public WaterRipple waterRipple;
	public bool inGame;
}
