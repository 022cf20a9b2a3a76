/*
 * Asks the player to confirm a plane purchase. Show fills in the name and animates the panel in.
 * Confirming runs the purchase on the plane selection panel and hides this panel at once, while
 * cancelling plays the animated hide.
 */
using UnityEngine;
using UnityEngine.UI;

public class PurchaseConfirmationPanel : MonoBehaviour {

    // Scene Manager:
    public SceneManagerMenu sceneManagerMenu;

    [Space (10f)]
    public Animator animator;

    [Header("Sub Elements")]
    public Text purchaseName;

    // Setup a purchase for confirming
	public void Show(string planeName)
    {
        // A name of "falcon" is shown as "FALCON?".
        purchaseName.text = planeName.ToUpper() + "?";
        // The object is activated before the animator plays, since an inactive Animator does not
        // run.
        gameObject.SetActive(true);

        animator.Play("GUIMenuPurchaseConfirmationShow");
    }

    public void ShowAnimationCallback()
    {
        sceneManagerMenu.soundManager.Play(SoundManager.soundId.guiPop);
    }

    public void Hide()
    {
        animator.Play("GUIMenuPurchaseConfirmationHide");
    }

    public void HideInstant()
    {
        animator.Play("GUIMenuPurchaseConfirmationHideInstant");
    }

    public void PurchaseConfirmed()
    {
        sceneManagerMenu.soundManager.Play(SoundManager.soundId.guiClick);

        // The purchase logic lives on the plane selection panel, which this looks up through the
        // menu's panels.
        sceneManagerMenu.guiMenu.panels.selectPlane.GetComponent<SelectPlanePanel>().ProcessPlanePurchase();

        // Uses the instant hide rather than the animated one after a confirmed purchase.
        HideInstant();
    }

    public void PurchaseCancelled()
    {
        sceneManagerMenu.soundManager.Play(SoundManager.soundId.guiClick);
        Hide();
    }
}
