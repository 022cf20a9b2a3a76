/// <summary>
/// Shared enums for axes, player input states, directions, follow movement modes, enable conditions
/// and AI cannon autofire modes, nested here so they are written as DataTypes.Name.
/// </summary>
public class DataTypes 
{
    public enum Axis
    {
        X,
        Y,
        Z
    }

    public enum PlayerInputState
    {
        Idle,
        TurnLeft,
        TurnRight,
        Boost
    }

    public enum Direction
    {
        Top,
        Bottom,
        Left,
        Right
    }

    public enum FollowMovement
    {
        Transform,
        Lerp,
        LerpAffectedByPlayerBoost,
        SmoothDamp
    }

    public enum EnableByCondition
    {
        AlwaysEnable, 
        Score,
        Kills,
        Level
    }
    
    public enum AICannonAutofireMode
    {
        PlayerDistance,
        PlayerDistanceAndAngle
    }
}
