/*
 * Pages through the tutorial. On each enable it shows only the current page, slides it in from
 * above and plays that page's animator state. The Next button shows on every page except the last,
 * which shows Finish. Next advances the page and redraws, and Finish hands control back to the
 * tutorial manager. The page index is not reset here, so re-enabling resumes on the same page.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class TutorialPanelButtonReferences
{
    public GameObject next;
    public GameObject finish;
}

public class TutorialPanel : MonoBehaviour {

    public SceneManagerGame sceneManagerGame;
    [Header("Element references")]
    public TutorialPanelButtonReferences buttons;
    public GameObject[] pages;
    [Space(10)]
    public Animator animator;

    private int activePage;
    private int i;
    
	void Awake () {
	}

    void OnEnable () {
        this.Init();
	}

    void Init()
    {
        this.ShowActivePage();
    }

    void ShowActivePage()
    {
        for (i = 0; i < this.pages.Length; i++)
        {
            pages[i].SetActive(i == this.activePage);
        }
        this.SlideInActivePage(this.pages[this.activePage].transform);
        // For a four-page tutorial, pages 0 to 2 show Next and page 3 shows Finish.
        this.buttons.next.SetActive((this.activePage == this.pages.Length - 1) ? false : true);
        this.buttons.finish.SetActive((this.activePage == this.pages.Length - 1) ? true : false);
        // Animator states exist only for pages 0 to 3; any other index plays nothing.
        switch (this.activePage)
        {
            case 0:
                this.animator.Play("TutorialPage1");
                break;
            case 1:
                this.animator.Play("TutorialPage2");
                break;
            case 2:
                this.animator.Play("TutorialPage3");
                break;
            case 3:
                this.animator.Play("TutorialPage4");
                break;
        }
    }

    private void SlideInActivePage(Transform t)
    {
        // Stops a slide that is still running for the previous page before starting the new one.
        this.StopAllCoroutines();
        this.StartCoroutine(this.SlideInActivePageCorotuine(t));
    }

    private IEnumerator SlideInActivePageCorotuine(Transform t)
    {
        t.localPosition = new Vector3(0f, 500f, 0f);
        // f grows by 5 per unscaled second, so the slide lasts about 0.2 s and eases in even when
        // the timescale is slowed. Each step moves the page a fraction f of the remaining
        // distance.
        for (float f = 0f; f <= 1f; f += Time.unscaledDeltaTime * 5f)
        {
            t.localPosition = Vector3.Lerp(t.localPosition, Vector3.zero, f);
            yield return null;
        }
        t.localPosition = Vector3.zero;
    }

    public void Next()
    {
        this.sceneManagerGame.soundManager.Play(SoundManager.soundId.guiClick, 1f);
        this.activePage += 1;
        this.ShowActivePage();
    }

    public void Finish()
    {
        this.sceneManagerGame.soundManager.Play(SoundManager.soundId.guiClick, 1f);
        this.sceneManagerGame.tutorialManager.TutorialFinished();
    }
}
