/*
 * Shows a pooled water ripple at a point, laid flat by facing world up. It runs its transparency
 * and scale effects for 2.5 s, then stops them and returns to the pool, or destroys itself when it
 * has none.
 */
using UnityEngine;
using System.Collections;

public class WaterRipple : MonoBehaviour
{
	[HideInInspector]
	public GameObjectPool gameObjectPool;
	[HideInInspector]
	public int indexInPoolArray;

	const float lifetime = 2.5f;
    float defaultScaleSpeed;

    public float scaleSpeedSpread = 5f;

    SpriteTransparency st;
    Scale sc;
    
    void Awake() {
        st = GetComponent<SpriteTransparency>();
        sc = GetComponent<Scale>();
        defaultScaleSpeed = sc.speed;
    }

    public void EnterGameplay(Vector3 pos) {

        transform.position = pos;

        transform.rotation = Quaternion.LookRotation(Vector3.up);

        st.Play();

        // Each ripple gets a random scale speed. With a default of 10 and a spread of 5, it falls
        // between 5 and 15.
        sc.speed = Random.Range(defaultScaleSpeed - scaleSpeedSpread, defaultScaleSpeed + scaleSpeedSpread);
        sc.Play();

        StartCoroutine(ExitGameplayAfterTimeout());
    }

	IEnumerator ExitGameplayAfterTimeout() {

		yield return new WaitForSeconds(lifetime);

		ExitGameplay();
	}

	void ExitGameplay() {

		// Exit routines
        st.Stop();
        sc.Stop();

        // Returning to the pool?
        if (gameObjectPool) {
            gameObjectPool.ReturnWaterRipple(indexInPoolArray);
        }
        else {
            Destroy(gameObject);
        }
    }

}
