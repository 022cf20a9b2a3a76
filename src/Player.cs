/*
 * While the player is alive, each frame checks whether the player's plane is broken and, if so,
 * tells the GameManager, passing whether it was shot down; Init forwards to the cannon.
 */
using UnityEngine;

public class Player : MonoBehaviour
{
    public GameManager gameManager;
    [Space(10)]
    public PlayerLocator playerLocator;
    public PlayerCannon playerCannon;


    private void Update()
    {
        if (!Game.playerAlive)
            return;

        if (gameManager.playerInput.planeBehavioralModel.IsPlaneBroken())
        {

            gameManager.PlayerDead(gameManager.playerInput.planeBehavioralModel.HasPlaneBeenShotDown());
        }
    }


    public void Init()
    {
        playerCannon.Init();
    }

}
