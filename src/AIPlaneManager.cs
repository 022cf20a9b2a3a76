/*
 * Runs the fight cycle for the planes in aiPlanes. Awake picks the opening phase from the first
 * level's definition. NewGameAIPlaneSetup spawns that phase's planes and every respawning plane,
 * and AIPlaneShotDown moves the cycle on each time an enemy or boss goes down. The phase lives in
 * the static Game.levelPhase, so every reader of that field shares this state. An enemy phase ends
 * when the defeated count reaches the level's enemiesSimultaneously; that spawns the boss, and a
 * downed boss raises the level and starts the next enemy phase.
 * PickPositionForAIPlaneInstantiation finds spawn points ahead of the camera.
 */
using UnityEngine;
using System.Collections.Generic;

public class AIPlaneManager : MonoBehaviour
{
    [Header("References")]
    public GameManager gameManager;
    public LevelDefinitions levelDefinitions;

    /// <summary>
    /// Upper limit on random birthplace draws for one spawn position; once it is reached, the last
    /// draw is used even if it failed the checks.
    /// </summary>
    private const int attemptsToFindSpawnAheadAIPlaneBirthplace = 25;
    [Space]
    public List<AIPlane> aiPlanes;


    /// <summary>
    /// Target for the current enemy phase, taken from the level's enemiesSimultaneously when the
    /// phase begins; the defeated counter below is compared against it.
    /// </summary>
    private int enemyAIPlanesToDefeatInCurrentEnemyAIFightLevelPhase = 0;
    private int enemyAIPlanesDefeatedInCurrentEnemyAIFightLevelPhase = 0;

    [Header("AI Plane Instantiation Place")]
    public float spawnAheadCameraAngle = 75;
    /// <summary>
    /// Holds the three most recent spawn picks, newest at index 0; all three start as zero vectors.
    /// </summary>
    private Vector3[] lastPickedAIPlanePos;


    // Use this for initialization
    void Awake()
    {
        SetFirstLevelInitialPhase();
        lastPickedAIPlanePos = new Vector3[3];
    }

    void SetFirstLevelInitialPhase()
    {
        // If there are no levels with enemyAIPlanePrefabs.length > 0 then the boss AI is spawned at the beginning of the game
        if (levelDefinitions.levels[0].enemyAIPlanePrefabs.Length == 0 || levelDefinitions.levels[0].enemiesSimultaneously == 0)
        {
            Game.levelPhase = Game.LevelPhase.bossAIFight;
        } else
        {
            Game.levelPhase = Game.LevelPhase.enemyAIFight;
        }
    }

    public void NewGameAIPlaneSetup()
    {
        LevelBeginSoSpawnInitialAIPlaneSetup();

        // Special case:
        // AI dogfight planes spawn from the beginning and should continue to be spawned
        // when they're down not matter what category the player is in
        foreach (AIPlane aiPlane in aiPlanes)
        {
            if (aiPlane.aiPlaneInstance == AIPlane.AIPlaneInstance.AIPlane)
            {
                aiPlane.CreateAfterTimeout();
            }
        }
    }

    public void ContinueGameAIPlaneSetupCheck()
    {

    }

    public void LevelBeginSoSpawnInitialAIPlaneSetup()
    {
        switch (Game.levelPhase)
        {
            case Game.LevelPhase.enemyAIFight:
                enemyAIPlanesDefeatedInCurrentEnemyAIFightLevelPhase = 0;
                // Both counters are reset at the start of every enemy phase, so defeats never
                // carry over from an earlier level.
                enemyAIPlanesToDefeatInCurrentEnemyAIFightLevelPhase = levelDefinitions.levels[Game.GetCurrentLevelIndex()].enemiesSimultaneously;

                // Counts spawned enemy planes; the loop stops once the count reaches the target,
                // so the first matching entries in list order are the ones that spawn.
                int i = 0;
                foreach (AIPlane aiPlane in aiPlanes)
                {
                    if (aiPlane.aiPlaneInstance == AIPlane.AIPlaneInstance.enemyAIPlane)
                    {
                        aiPlane.CreateAfterTimeout();
                        i++;
                    }

                    if (i >= enemyAIPlanesToDefeatInCurrentEnemyAIFightLevelPhase)
                    {
                        break;
                    }
                }
            
                break;

            case Game.LevelPhase.bossAIFight:
                // The phase is bossAIFight here, so GetCurrentBossAIPlane does not return null on
                // phase grounds; it returns the first bossAIPlane entry.
                GetCurrentBossAIPlane().CreateAfterTimeout();
                break;
        }
    }

    public void AIPlaneShotDown(AIPlane aiPlaneDown)
    {
        if (aiPlaneDown.aiPlaneInstance == AIPlane.AIPlaneInstance.AIPlane) // Respawning AIPlane!
        {
            aiPlaneDown.CreateAfterTimeout();
            return;
        }

        // Enemy AIPlane or Boss AIPlane

        if (Game.levelPhase == Game.LevelPhase.enemyAIFight) //In enemy fight
        {
            // Counts every enemy or boss loss while the enemy phase runs, before deciding what
            // happens next.
            enemyAIPlanesDefeatedInCurrentEnemyAIFightLevelPhase++;
            
            
        }

        if (Game.levelPhase == Game.LevelPhase.enemyAIFight && enemyAIPlanesDefeatedInCurrentEnemyAIFightLevelPhase < enemyAIPlanesToDefeatInCurrentEnemyAIFightLevelPhase) //In enemy fight and haven't defeated all enemy planes yet
        {
            
            // With no boss prefab for the level, the increment is undone and the same plane is
            // respawned, so the phase continues with the same number of enemies. With a boss
            // prefab, the downed plane stays gone: for a target of 3, the first two losses do
            // nothing and the third matches the target and brings in the boss.
            if (!levelDefinitions.levels[Game.GetCurrentLevelIndex()].bossAIPlanePrefab) // If there is no boss AI plane to be spawned
            {
                enemyAIPlanesDefeatedInCurrentEnemyAIFightLevelPhase--;
                aiPlaneDown.CreateAfterTimeout();
            }
        } else if (Game.levelPhase == Game.LevelPhase.enemyAIFight && enemyAIPlanesDefeatedInCurrentEnemyAIFightLevelPhase == enemyAIPlanesToDefeatInCurrentEnemyAIFightLevelPhase)
        {
            // start boss fight phase
            GetBossAIPlaneInstance().CreateAfterTimeout();
            // The boss is fetched with GetBossAIPlaneInstance before the phase switches, because
            // GetCurrentBossAIPlane would still return null while the phase is enemyAIFight.
            Game.levelPhase = Game.LevelPhase.bossAIFight;
            gameManager.atmoChange.EnteredDuel(); // Duel color & fog 
        } else if (Game.levelPhase == Game.LevelPhase.bossAIFight) //In Boss Fight
        {
            // The level is raised first. LevelBeginSoSpawnInitialAIPlaneSetup then reads the new
            // level's enemiesSimultaneously, and FinishedDuel picks the new level's atmosphere.
            Game.IncrementLevel(); // leveldefinitions etc.
            gameManager.soundManager.Play(SoundManager.soundId.levelUp);
            Game.levelPhase = Game.LevelPhase.enemyAIFight;
            LevelBeginSoSpawnInitialAIPlaneSetup(); // Spawn enemy planes
            gameManager.atmoChange.FinishedDuel(); // Normal color & fog again
        } else
        {
            Debug.LogWarning("Here it should really not come.");
        }

        
    }

    /// <summary>
    /// Returns the first bossAIPlane entry whatever the phase, or null if the list has none.
    /// </summary>
    public AIPlane GetBossAIPlaneInstance()
    {
        foreach (AIPlane aiPlane in aiPlanes)
        {
            if (aiPlane.aiPlaneInstance == AIPlane.AIPlaneInstance.bossAIPlane)
            {
                return aiPlane;
            }
        }

        return null;
    }

    /// <summary>
    /// Same search as GetBossAIPlaneInstance, but returns null outside the boss phase.
    /// </summary>
    public AIPlane GetCurrentBossAIPlane()
    {
        if (Game.levelPhase != Game.LevelPhase.bossAIFight)
        {
            return null;
        }

        foreach (AIPlane aiPlane in aiPlanes)
        {
            if (aiPlane.aiPlaneInstance == AIPlane.AIPlaneInstance.bossAIPlane)
            {
                return aiPlane;
            }
        }

        return null;
    }

    /// <summary>
    /// Draws random birthplaces until one lies between the player's close and distant spawn
    /// distances, within spawnAheadCameraAngle of the camera's view direction, and is not among the
    /// last three picks. dirTo points from the pick to the camera and is compared with the reversed
    /// forward vector, so 0° means straight ahead; with 75, a pick 80° off the view axis is
    /// rejected.
    /// </summary>
    public Vector3 PickPositionForAIPlaneInstantiation()
    {
        Vector3 pick = Vector3.zero;
        bool justUsedBefore = false;

        float distance;
        Vector3 dirTo;
        float angle;

        for (int i = 0; i < attemptsToFindSpawnAheadAIPlaneBirthplace; i++)
        {
            pick = gameManager.worldTileManager.GetRandomAIPlaneBirthPlace();
            justUsedBefore = false;
            foreach (Vector3 lastPick in lastPickedAIPlanePos)
            {
                if (pick == lastPick)
                {
                    justUsedBefore = true;
                    break;
                }
            }
        
            distance = Vector3.Distance(pick, gameManager.playerInput.flightModel.GetPosition());
            dirTo = (gameManager.playerInput.mainCamera.transform.position - pick);
            angle = Vector3.Angle(gameManager.playerInput.mainCamera.transform.forward * -1, dirTo);


            if (
                distance > gameManager.playerPlane.aiPlaneCloseMaxDistance 
                && distance < gameManager.playerPlane.aiPlaneDistantMinDistance            
                && angle < spawnAheadCameraAngle
                && !justUsedBefore)
            {
                break;
            }
        } 

        // The history shifts and the oldest pick drops out; the pick is recorded even when it is a
        // fallback that failed the checks.
        lastPickedAIPlanePos[2] = lastPickedAIPlanePos[1];
        lastPickedAIPlanePos[1] = lastPickedAIPlanePos[0];
        lastPickedAIPlanePos[0] = pick;

        return pick;
    }
}
