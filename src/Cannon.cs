/*
 * Fires a bullet by taking one from the shared pool and putting it into play; it returns false
 * when the pool gives nothing, so callers can tell no shot happened.
 */
using UnityEngine;

public class Cannon : MonoBehaviour {

    public GameManager gameManager;
    Bullet firedBullet;
    public bool Fire(Vector3 position, Quaternion rotation, float extraSpeed, float extraForwardPosition, Bullet.BulletOwner bulletOwner)
    {
        firedBullet = gameManager.gameObjectPool.PullOutBullet();
        if (firedBullet)
        {
            firedBullet.EnterGameplay(position, rotation, extraSpeed, extraForwardPosition, bulletOwner);
            return true;
        }
        return false;
    }
}
