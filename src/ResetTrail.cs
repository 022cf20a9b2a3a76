/*
 * Caches every child trail so they can be cleared at once, or unparented to fade out and destroy
 * themselves.
 */
using UnityEngine;

public class ResetTrail : MonoBehaviour {

	TrailRenderer[] trails;

	void Awake () {
		trails = GetComponentsInChildren <TrailRenderer>();
	}

	public void ResetTrails () {
		for(int i = 0; i < trails.Length; i++){
			if (trails[i] != null) trails[i].Clear();
		}
	}

	public void DetachTrails(){
		for(int i = 0; i < trails.Length; i++){
			if (trails[i] != null) {
				trails[i].autodestruct = true;
				trails[i].transform.parent = null;			
			}
		}
	}
}
