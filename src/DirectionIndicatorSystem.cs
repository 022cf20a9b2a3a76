/*
 * Hands out a fixed pool of DirectionIndicator children to AI planes as they sign in, and releases
 * the matching indicators when planes sign out. It also holds the player locator, the scene
 * manager and the distance and scale limits that each indicator reads every frame.
 */
using UnityEngine;

public class DirectionIndicatorSystem : MonoBehaviour
{
    public SceneManagerGame sceneManagerGame;
    
    [Header("Sub Elemenents")]
    public DirectionIndicator[] dirIndicator;

    [Space]
    public DirectionAlert directionAlert;
    
    [Space(10)]
    public PlayerLocator playerLocator;

    [Space(10)]
    public float hideIfOpponentCloserThan;
    [Space(10)]
    public float maxRangeFinderScale;

    public void NewAIPlaneSignIn(AIPlane targetAIPlane)
    {
        // Planes whose instance is plain AIPlane never get an indicator.
        if (targetAIPlane.aiPlaneInstance == AIPlane.AIPlaneInstance.AIPlane)
            return;

        // The first inactive indicator in array order wins. If every indicator is active, the new
        // plane simply gets none.
        foreach(DirectionIndicator directionIndicator in dirIndicator)
        {
            if (directionIndicator.active == false)
            {
                directionIndicator.Activate(targetAIPlane);
                break;
            }

        }
    }

    public void DestroyedAIPlaneSignOut(AIPlane destroyedAIPlane, bool instant, bool playerActionIndependent)
    {
        // Matching is by the stored target reference, not by active state, so every indicator
        // holding this plane is deactivated.
        foreach (DirectionIndicator directionIndicator in dirIndicator)
        {
            if (directionIndicator.targetAIPlane == destroyedAIPlane)
            {
                directionIndicator.Deactivate(instant, playerActionIndependent);
            }

        }
    }

    public void HideAll()
    {
        // HideAll and ShowAll touch only active indicators, leaving idle ones in their deactivated
        // animation.
        foreach (DirectionIndicator directionIndicator in dirIndicator)
        {
            if (directionIndicator.active == true)
                directionIndicator.Hide();
        }
    }

    public void ShowAll()
    {
        foreach (DirectionIndicator directionIndicator in dirIndicator)
        {
            if (directionIndicator.active == true)
                directionIndicator.Show();
        }
    }
}
