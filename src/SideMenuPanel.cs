/*
 * Slides a side menu in and out by playing named Animator states. The menu is hidden instantly at
 * Start, and the opened flag stops repeated SlideIn or SlideOut calls from replaying an animation.
 */
using UnityEngine;

public class SideMenuPanel : MonoBehaviour {
    public Animator  animator;
    bool opened;

    void Start() {
        animator.Play("GUIMenuSideMenuHideInstant");
        opened = false;
    }

    public void SlideIn() {
        if (opened == true) {
            return;
        }
        animator.Play("GUIMenuSideMenuShow");
        opened = true;
    }

    public void SlideOut() {
        if (opened == false) {
            return;
        }
        animator.Play("GUIMenuSideMenuHide");
        opened = false;
    }
}
