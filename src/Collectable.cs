using UnityEngine;

/// <summary>
/// Pooled pickup: either sits on a placeholder until taken, or is dropped loose and disappears
/// after 5 s.
/// </summary>
public class Collectable : MonoBehaviour
{
    // set by pool upon instantiation, don't set yourself here
    [HideInInspector]
    public GameObjectPool gameObjectPool;
    [HideInInspector]
    public int indexInPoolArray;
    // parent position, for assignment of lost collectables
    [HideInInspector]
    public Vector3 pooledHomePosition;
    public Color pickupFxColor;

    private const float lifetimeAfterPickupAnimation = 1.5f;
    [HideInInspector]
    public bool unavailable;
    private Vector3 initialScale;
    private CollectablePlaceholder parentPlaceholder;
    private SphereCollider spCollider;
    private ItemPickupEffect itemPickupEffect;
    private Rotate rot;
    private Levitate lev;
    private ParticleSystem particleSys;

    void Awake()
    {
        spCollider = GetComponent<SphereCollider>();
        itemPickupEffect = GetComponent<ItemPickupEffect>();
        // get component of child
        rot = GetComponentInChildren<Rotate>();
        lev = GetComponentInChildren<Levitate>();
        particleSys = GetComponentInChildren<ParticleSystem>();
        // Hidden until EnterGameplay, so idle pooled items show no particles.
        particleSys.gameObject.SetActive(false);

        initialScale = transform.localScale;
    }


    void OnTriggerEnter(Collider col)
    {
        // Ignores triggers while the pool reports this item as not in play.
        if (!gameObjectPool.IsCollectableInGame(indexInPoolArray))
        {
            return;
        }

        // Set on pickup and on expiry, so the item can be collected at most once per use.
        if (unavailable)
        {
            return;
        }

        if (col.CompareTag("Player") && Game.playerAlive)
        {
            // disable collectable
            unavailable = true;

            // signal that the player has picked up a collectable, first, so that we don't trigger it again
            gameObjectPool.gameManager.CollectablePickUp();

            // activate full screen fx
            gameObjectPool.gameManager.sceneManagerGame.screenFader.FadeScreenIn(pickupFxColor, false, false);

            // pick up
            itemPickupEffect.Play(false);

            // stop this' particle system immediately
            if (particleSys.isPlaying)
            {
                particleSys.Stop(true, ParticleSystemStopBehavior.StopEmittingAndClear);
            }

            // consume parent placeholder
            if (parentPlaceholder)
            {
                parentPlaceholder.ItemPickedUpFromThisPlaceholder();
            }

            // Ends a loose drop's expiry, then returns to the pool 1.5 s later, leaving time for the
            // pickup effect to play.
            StopAllCoroutines();
            StartCoroutine(ExitGameplayAfterTimeout());
        }
    }

    public void EnterGameplay(CollectablePlaceholder collectablePlaceholder, Vector3 worldPosition)
    {
        // With a placeholder the world position is ignored and the item stays until picked up;
        // without one it gets the 5 s limit.
        if (collectablePlaceholder)
        {
            parentPlaceholder = collectablePlaceholder;
            transform.parent = parentPlaceholder.gameObject.transform;
            transform.localPosition = Vector3.zero;
        }
        else
        {
            parentPlaceholder = null;
            transform.position = worldPosition;
            
            StartLimitedLifetime();
        }

        transform.rotation = Quaternion.identity;

        rot.enabled = true;
        lev.enabled = true;
        particleSys.gameObject.SetActive(true);
        if (!particleSys.isPlaying)
        {
            particleSys.Play();
        }

        // to allow touching them once again
        unavailable = false;

        SetColliderState(true);
    }

    private void StartLimitedLifetime()
    {
        StartCoroutine(LimitedLifetimeCoroutine());
    }

    private System.Collections.IEnumerator LimitedLifetimeCoroutine()
    {
        // A loose drop is collectable for 5 s, then plays the pickup effect without a pickup and
        // leaves 1.5 s later.
        yield return new WaitForSeconds(5f);

        // disable collectable
        unavailable = true;

        // pick up
        itemPickupEffect.Play(false); // no sound

        // stop this' particle system immediately
        if (particleSys.isPlaying)
        {
            particleSys.Stop(true, ParticleSystemStopBehavior.StopEmittingAndClear);
        }

        StartCoroutine(ExitGameplayAfterTimeout());
    }

    private System.Collections.IEnumerator ExitGameplayAfterTimeout()
    {
        yield return new WaitForSeconds(lifetimeAfterPickupAnimation);
        ExitGameplay();
    }

    public void ExitGameplay()
    {
        // release parent, if any
        parentPlaceholder = null;

        SetColliderState(false);
        
        // ensure last localscale matches initial
        transform.localScale = initialScale;

        rot.enabled = false;
        rot.SetRotationToDefault();

        lev.enabled = false;
        lev.SetLocalPositionToDefault();

        if (particleSys.isPlaying)
        {
            particleSys.Stop(true, ParticleSystemStopBehavior.StopEmittingAndClear);
        }
        particleSys.gameObject.SetActive(false);

        // Cancels a pending expiry or exit timer so it cannot act on the next use of this item.
        StopAllCoroutines();
        gameObjectPool.ReturnCollectable(indexInPoolArray);
    }

    private void SetColliderState(bool enabled)
    {
        spCollider.enabled = enabled;
    }
}
