/*
 * One tile of a repeating world grid. Its first child is the visible model, which is shown or
 * hidden at once or after a random delay of up to 0.1 s; a new request cancels any pending one.
 * Cycle takes a tile on the edge opposite the given direction and moves it to the far side of the
 * grid. It then turns the tile at random if allowed, refills its collectable placeholders and
 * reruns its EnableBy checks.
 */
using UnityEngine;
using System.Collections;

public class WorldTile : MonoBehaviour {

    [Space(10)]
    public bool fixedRotation;
    public float[] specifiedRotationAngles;
    private GameObject tileModel;
    [HideInInspector]
    public bool tileModelVisible;

    private CollectablePlaceholder[] collectablePlaceholder;
    private int collectablePlaceholderCount;
    private EnableBy[] enableBy;
    private int enableByCount;

    private int i;
    private bool thisTileCycled;

    private const float showHideMaxDelay = 100f;//in miliseconds
    private Coroutine lastStartedRoutine;

    public void Awake()
    {
        // The model must be the first child; hiding it leaves this object and its other children
        // active.
        this.tileModel = this.transform.GetChild(0).gameObject;
        this.collectablePlaceholder = this.gameObject.GetComponentsInChildren<CollectablePlaceholder>();
        this.collectablePlaceholderCount = this.collectablePlaceholder.Length;
        this.enableBy = this.gameObject.GetComponentsInChildren<EnableBy>();
        this.enableByCount = this.enableBy.Length;
    }

    #region Show/Hide

    public void Show()
    {
        // Cancels a pending delayed show or hide so that it cannot undo this call.
        this.ResetCoroutineTimer();
        this.tileModel.SetActive(true);
        this.tileModelVisible = true;
    }

    public void ShowRandomlyDelayed()
    {
        this.ResetCoroutineTimer();
        lastStartedRoutine = this.StartCoroutine(this.WaitRandomTimeAndShow());
    }

    private IEnumerator WaitRandomTimeAndShow()
    {
        yield return new WaitForSeconds(Random.Range(0f,showHideMaxDelay)/1000f);
        this.Show();
    }

    public void Hide()
    {
        this.ResetCoroutineTimer();
        this.tileModel.SetActive(false);
        this.tileModelVisible = false;
    }

    public void HideRandomlyDelayed()
    {
        this.ResetCoroutineTimer();
        lastStartedRoutine = this.StartCoroutine(this.WaitRandomTimeAndHide());
    }

    private IEnumerator WaitRandomTimeAndHide()
    {
        yield return new WaitForSeconds(Random.Range(0f, showHideMaxDelay) / 1000f);
        this.Hide();
    }

    private void ResetCoroutineTimer()
    {
        // Only the most recent routine is tracked, which is enough because every show and hide
        // path calls this before acting.
        if (lastStartedRoutine != null) this.StopCoroutine(lastStartedRoutine);
    }
    #endregion

    #region Transform & Cycle

    public float GetX()
    {
        return this.transform.position.x;
    }

    public float GetZ()
    {
        return this.transform.position.z;
    }

    /// <summary>
    /// The min and max values are the extreme tile positions on each axis. Tiles are matched by
    /// exact float equality, so they must sit exactly on those grid values.
    /// </summary>
    public void Cycle(DataTypes.Direction direction, float minX, float minZ, float maxX, float maxZ, int rows, int columns, float tileSize)
    {
        thisTileCycled = false;
        switch (direction)
        {
            case DataTypes.Direction.Top:
                if (this.GetZ() == minZ)
                {
                    // With 5 rows of size 100, a tile at minZ 0 moves to z 500, one row past the
                    // previous top row at 400.
                    this.transform.Translate(0f, 0f, rows * tileSize, Space.World);
                    thisTileCycled = true;
                }
                break;
            case DataTypes.Direction.Bottom:
                if (this.GetZ() == maxZ)
                {
                    this.transform.Translate(0f, 0f, rows * tileSize * -1, Space.World);
                    thisTileCycled = true;
                }
                break;
            case DataTypes.Direction.Right:
                // Right moves the leftmost column past the right edge, and Left moves the
                // rightmost column past the left edge.
                if (this.GetX() == minX)
                {
                    this.transform.Translate(columns * tileSize * 1, 0f, 0f, Space.World);
                    thisTileCycled = true;
                }
                break;
            case DataTypes.Direction.Left:
                if (this.GetX() == maxX)
                {
                    this.transform.Translate(columns * tileSize * -1, 0f, 0f, Space.World);
                    thisTileCycled = true;
                }
                break;
        }
        // Only tiles that moved are rerandomised; the others keep their rotation and contents.
        if (thisTileCycled)
        {
            this.RotateRandomlyIfAllowed();
            this.PopulateCollectablePlaceholders();
            this.RecallConditionalObjectEnableDisable();
        }
    }

    #endregion

    #region Others


    public void RotateRandomlyIfAllowed()
    {
        if (!fixedRotation)
        {
            // With no listed angles, one of 0, 90, 180 or 270 degrees is picked, because the
            // integer Random.Range excludes its upper bound.
            if (this.specifiedRotationAngles.Length == 0)
                this.transform.rotation = Quaternion.Euler(0f, Random.Range(0, 4) * 90, 0f);
            else
                this.transform.rotation = Quaternion.Euler(0f, this.specifiedRotationAngles[Random.Range(0, this.specifiedRotationAngles.Length)], 0f);
        }
    }

    private void PopulateCollectablePlaceholders()
    {
        for (i = 0; i < this.collectablePlaceholderCount; i++)
        {
            this.collectablePlaceholder[i].PopulateWithItem();
        }
    }

    public void RecallConditionalObjectEnableDisable()
    {
        for (i = 0; i < this.enableByCount; i++)
        {
            this.enableBy[i].EnableDisableBy();
        }
    }

    #endregion
}
