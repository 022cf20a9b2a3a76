using UnityEngine;

public class MissileLauncher : MonoBehaviour {

    public GameManager gameManager;
    Missile firedMissile;
    /// <summary>
    /// Returns false and fires nothing when the pool has no missile.
    /// </summary>
    public bool Fire(Vector3 position, Quaternion rotation, GameObject launcherOwner, Transform target)
    {
        firedMissile = gameManager.gameObjectPool.PullOutMissile();
        if (firedMissile)
        {
            firedMissile.EnterGameplay(position, rotation, launcherOwner, target);
            return true;
        }
        return false;
    }
}
