/*
 * Shows and hides a menu dialog by playing animator states. Show activates the object first, since
 * an inactive object plays no animation. ShowAnimationCallback plays the pop sound. Confirming
 * plays a click and then runs the hide animation; Hide itself does not deactivate the object.
 */
using UnityEngine;
using UnityEngine.UI;

public class CreditDialogPanel : MonoBehaviour {

    public SceneManagerMenu sceneManagerMenu;

    [Space(10)]
    public Animator animator;

    [Header("Sub Elements")]
    public Text dialogText;

    public void Show()
    {
        gameObject.SetActive(true);
        animator.Play("GUIMenuCreditDialogShow");
    }

    public void ShowAnimationCallback()
    {
        sceneManagerMenu.soundManager.Play(SoundManager.soundId.guiPop);
    }

    public void Hide()
    {
        animator.Play("GUIMenuCreditDialogHide");
    }

    public void HideInstant()
    {
        animator.Play("GUIMenuCreditDialogHideInstant");
    }

    public void DialogConfirmed()
    {
        sceneManagerMenu.soundManager.Play(SoundManager.soundId.guiClick);
        Hide();
    }
}
