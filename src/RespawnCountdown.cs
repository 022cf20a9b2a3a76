/*
 * Plays one of two countdown animator states, the full display or the pie-only one used for
 * continues.
 */
using UnityEngine;

public class RespawnCountdown : MonoBehaviour {

	Animator animator;

	void Awake () {
		animator = GetComponent <Animator>();
	}

	public void BeginCountdownAnimation () {
		animator.Play ("RespawnCountdownShow");
	}

	public void BeginCountdownAnimationForContinue () {
		animator.Play ("RespawnCountdownShowPieOnly");
	}
}
