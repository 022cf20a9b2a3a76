/*
 * Sets its GameObject active or inactive when EnableDisableBy is called, based on a chosen
 * condition and an optional random chance. The random draw is made first and passed into the
 * kills, score or level check. That check applies the draw only when the current value lies within
 * minValue and maxValue inclusive. Outside that range the object is disabled whatever the draw
 * was.
 */
using UnityEngine;

public class EnableBy : MonoBehaviour
{
    [Header("Enable by")]
    public DataTypes.EnableByCondition condition;
    public int minValue;
    public int maxValue;

    [Space(10)]
    public bool useProbability;
    [Tooltip("Chance to show object is 1/probability")][Range(1,10)]
    public int probability = 1;
    public bool inverted;

    /// <summary>
    /// Copies of game values taken at check time; they are not kept in sync between calls.
    /// </summary>
    int kills;
    int score;
    int level;

    public void EnableDisableBy() 
    {
        // A condition with no case here leaves the active state unchanged.
        switch (condition)
        {
            case (DataTypes.EnableByCondition.AlwaysEnable):
            {
                gameObject.SetActive(RequestStateByProbability());
                break;
            }
            //----------------------------------------------------
            case (DataTypes.EnableByCondition.Kills):
            {
                EnableDisableByKills(RequestStateByProbability());
                break;
            }
            //----------------------------------------------------
            case (DataTypes.EnableByCondition.Score):
            {
                EnableDisableByScore(RequestStateByProbability());
                break;
            }
            //----------------------------------------------------
            case (DataTypes.EnableByCondition.Level):
            {
                EnableDisableByLevel(RequestStateByProbability());
                break;
            }
           //----------------------------------------------------
        }
    }

    public bool RequestStateByProbability()
    {
        // With probability off, the draw always passes, so only the range test decides.
        if (!useProbability)
            return true;

        if (inverted == false)
        {
            // Random.Range with ints excludes the upper bound, so 0 comes up one time in
            // probability. With probability 3 the object shows one time in three.
            if (Random.Range(0, probability) == 0)
                return true;
            else
                return false;
        } else if (inverted)
        {
            // When inverted, the object is shown except one time in probability.
            if (Random.Range(0, probability) == 0)
                return false;
            else
                return true;
        }
        
        return false;
    }

    public void EnableDisableByKills(bool probabilitySubcondition)
    {
        kills = Game.kills;

        // A dead player counts as 0 kills, so the range must include 0 for the object to show.
        if (Game.playerAlive == false)
            kills = 0;

        // Clamp leaves the value unchanged only when it is inside the range. With min 3 and max 5,
        // 4 passes, while 7 clamps to 5, fails the comparison, and the object is disabled.
        if (Mathf.Clamp(kills, minValue, maxValue) == kills)
            gameObject.SetActive(probabilitySubcondition);
        else
            gameObject.SetActive(false);
    }

    public void EnableDisableByScore(bool probabilitySubcondition)
    {
        // Score is taken as 0 here, so the object can be enabled only when minValue ≤ 0 ≤
        // maxValue.
        score = 0;

        if (Game.playerAlive == false)
            score = 0;

        if (Mathf.Clamp(score, minValue, maxValue) == score)
            gameObject.SetActive(probabilitySubcondition);
        else
            gameObject.SetActive(false);
    }

    public void EnableDisableByLevel(bool probabilitySubcondition)
    {
        level = Game.level;

        // A dead player is treated as level 1.
        if (Game.playerAlive == false)
            level = 1;

        if (Mathf.Clamp(level, minValue, maxValue) == level)
            gameObject.SetActive(probabilitySubcondition);
        else
            gameObject.SetActive(false);

    }
}
