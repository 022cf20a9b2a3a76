/*
 * Aims an arrow along the line between the player and one tracked AI plane, and scales a
 * rangefinder sprite by how far away that plane is. The parent DirectionIndicatorSystem is found
 * in Awake and supplies the player locator, the thresholds and the sound manager. The system binds
 * a target with Activate and releases it with Deactivate. Update does nothing until active is set.
 * After that it recomputes direction and distance every frame and switches between Show and Hide
 * around the hide threshold. The visible flag guards Show and Hide, so their animations play only
 * when the state actually changes.
 */
using UnityEngine;

public class DirectionIndicator : MonoBehaviour
{
    [Header("Own Elemenents")]
    public Animator arrowAnimator;
    public SpriteRenderer rangefinderRenderer;
    
    [HideInInspector] public AIPlane targetAIPlane;
    [HideInInspector] public Transform targetAIPlaneLocator;
    /// <summary>
    /// Resolved once in Awake, so the indicator must sit under a DirectionIndicatorSystem before
    /// Update, Activate or Deactivate read it.
    /// </summary>
    DirectionIndicatorSystem parentDirIndiSystem;

    [HideInInspector] public bool active;

    Vector3 relativePosition;
    float distance;
    float rangefinderScale;
    bool visible = true;

    void Awake()
    {
        parentDirIndiSystem = GetComponentInParent<DirectionIndicatorSystem>();
    }

    void Start()
    {
        // At startup active is still false, so Deactivate plays no down sound. It only snaps the
        // arrow to its instant-deactivated state and disables the rangefinder.
        Deactivate(true, true);
    }

    void Update()
    {
        if (!active)
            return;

        // Player minus target. Once this is nonzero, the waiting loop in ShowAfterTimeout is
        // released.
        relativePosition = parentDirIndiSystem.playerLocator.GetPosition() - targetAIPlaneLocator.position;
        transform.rotation = Quaternion.LookRotation(relativePosition);

        distance = Vector3.Distance(parentDirIndiSystem.playerLocator.GetPosition(), targetAIPlaneLocator.position);

        // The rangefinder grows 1 per 100 units beyond the close distance, up to the cap. With a
        // close distance of 200 and a target 450 away, rangefinderScale is 2.5 before the cap.
        rangefinderScale = Mathf.Clamp((distance - parentDirIndiSystem.sceneManagerGame.gameManager.playerPlane.aiPlaneCloseMaxDistance) / 100f, 0, parentDirIndiSystem.maxRangeFinderScale);

        // At or inside the close distance the clamp gives 0, so the sprite shrinks to nothing.
        rangefinderRenderer.gameObject.transform.localScale = new Vector3(rangefinderScale, rangefinderScale, rangefinderScale);

        // Show also requires a living player, so after the player dies a far target stays hidden.
        if (distance < parentDirIndiSystem.hideIfOpponentCloserThan && visible)
        {
            Hide();
        }
        else if (distance >= parentDirIndiSystem.hideIfOpponentCloserThan && !visible && Game.playerAlive)
        {
            Show();
        }

    }

    public void Activate(AIPlane target)
    {
        targetAIPlane = target;
        targetAIPlaneLocator = targetAIPlane.locator;

        // A dead player gets a bound but invisible indicator. A later Deactivate then goes instant
        // and silent.
        if (Game.playerAlive)
        {
            visible = true;

            // Only enemy and boss instances play a sound; any other instance activates silently.
            switch(target.aiPlaneInstance)
            {
                case AIPlane.AIPlaneInstance.enemyAIPlane:
                    parentDirIndiSystem.sceneManagerGame.soundManager.Play(SoundManager.soundId.indicator, 1);
                    break;
                
                case AIPlane.AIPlaneInstance.bossAIPlane:
                    parentDirIndiSystem.sceneManagerGame.soundManager.Play(SoundManager.soundId.indicatorBoss, 1);
                    break;
            }

        }
        else
        {
            visible = false;
        }

        active = true;
        StartCoroutine(ShowAfterTimeout());
    }

    /// <summary>
    /// Polls every 0.1 s until Update has written a nonzero direction, so the activate animation
    /// and rangefinder start only once the arrow has been aimed. Deactivate stops this coroutine
    /// and zeroes the direction.
    /// </summary>
    System.Collections.IEnumerator ShowAfterTimeout()
    {
        while (relativePosition == Vector3.zero)
        {
            yield return new WaitForSeconds(0.1f);
        }

        if (Game.playerAlive)
        {
            arrowAnimator.Play("DirectionIndicatorArrowActivate");
            rangefinderRenderer.enabled = true;
        }
    }

    public void Deactivate(bool instant, bool playerActionIndependent)
    {
        // Stops a pending ShowAfterTimeout so it cannot re-enable the rangefinder after release.
        StopAllCoroutines();

        // A hidden arrow has nothing to animate out, so it always takes the instant path.
        if (!visible)
            instant = true;

        // The down sound plays only when a shown, active indicator is released with
        // playerActionIndependent true.
        if (active && visible && playerActionIndependent)
            parentDirIndiSystem.sceneManagerGame.soundManager.Play(SoundManager.soundId.indicatorDown, 1);
        
        // Zeroed so the next Activate waits for a fresh Update before showing.
        relativePosition = Vector3.zero;
        
        if (!instant)
            arrowAnimator.Play("DirectionIndicatorArrowDeactivate");
        else
            arrowAnimator.Play("DirectionIndicatorArrowDeactivateInstant");
        
        active = false;
        rangefinderRenderer.enabled = false;
    }

    public void Show()
    {
        if (visible)
            return;

        visible = true;
        rangefinderRenderer.enabled = true;
        arrowAnimator.Play("DirectionIndicatorArrowShow");
    }

    public void Hide()
    {
        if (!visible)
            return;
        
        visible = false;
        rangefinderRenderer.enabled = false;
        arrowAnimator.Play("DirectionIndicatorArrowHide");
    }

}
