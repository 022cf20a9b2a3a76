/*
 * A horizontally scrolling plane selector for the menu. Start builds one option per public plane
 * in PlaneDefinitions, clones the first cell for each, puts a stripped-down copy of each plane
 * model into its cell, marks unpurchased and locked planes with replacement materials, and jumps
 * to the saved selected plane. Once the GUI has settled, each Update finds the cell nearest the
 * center transform, moves that plane's model under the center so it spins, levitates and pulses,
 * returns the previous model to its cell, and eases the content toward the chosen cell while no
 * drag is active. Pointer events slide the side models back into view and, after a timeout, slide
 * them away again. The shared field i is the loop counter in many methods, including the
 * coroutines, and each of those loops finishes before any yield.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.EventSystems;

/// <summary>
/// Serializable so the nested button reference can be assigned in the inspector under the panel.
/// </summary>
[Serializable]
public class SelectPlanePanelButtonReferences
{
	public GameObject purchase;
}

/// <summary>
/// Not serializable; one instance per public plane is created in InitializeOptionArray, and its
/// array index equals the cell's position in the scrolling content.
/// </summary>
public class SelectPlanePanelOption
{
	public GameObject cell;						// A reference to the cell used in GUIGame.cs
	/// <summary>
	/// FindCellInCenter rewrites this every frame as the absolute world-space x gap between the
	/// cell and the center transform, then picks the smallest gap.
	/// </summary>
	public float cellDistanceFromCenter;		// Used to calculate when the cell isn't rendered

	public GameObject planeModel;				// A reference to the plane model to be placed on the cell

	public string planeId;						// The unique ID of this plane

	public string name;							// The display name of the plane

	/// <summary>
	/// InitializeOptionAttributes compares this with the highest level reached, and the locked
	/// material is applied when this value is greater.
	/// </summary>
	public int unlockPurchaseOnLevel;			// If the level reaches this amount on the run or the player has enough in their wallet, this is automatically set to true
	/// <summary>
	/// ProcessPlanePurchase subtracts this from the player's credits.
	/// </summary>
	public int purchasePrice;					// The price to unlock this plane via real cash
	/// <summary>
	/// Read from player assets at Start, set to true by ProcessPlanePurchase, and passed to each
	/// Rotate in ActivatePlane.
	/// </summary>
	public bool purchased;						// If the user has unlocked the plane, this is set to true
}

public class SelectPlanePanel : MonoBehaviour {
    public SceneManagerMenu  sceneManagerMenu;
    [Space(10)]
    public Material  defaultMaterial;
    public Material  unpurchasedMaterial;
    public Material  lockedMaterial;
    [Header("Subscript references")]
    public LevelIndicator  levelIndicator;
    [Header("Element references")]
    public Text  title;
    public Text  price;
    public Text  overtext;
    [Header("Hide Inactive After Timeout")]
    public float  hideInactiveHorizShift = 350.0f;
    /// <summary>
    /// Used only for the first touch, tracked by firstScrollViewTouch.
    /// </summary>
    public float  revealDelayedAfterFirstTouch = 0.1f;
    [Space(10)]
    public RectTransform  content;
    public GameObject  firstCell;
    public RectTransform  center;
    public SelectPlanePanelButtonReferences  buttons;
    [Header("Constants")]
    public float  snapLerpSpeed;
    public Vector3  defaultModelScale;
    public Vector3  defaultModelPosition;
    public Vector3  activeModelScale;
    public Vector3  activeModelPosition;
    [Header("Pseudo Landing Model From Above")]
    public float  landingFromUpDistance;
    public float  landingspeed;
    private PlaneDefinitions planeDefinitions;
    private int optionCount;
    private SelectPlanePanelOption[] option;
    /// <summary>
    /// Incremented in OnGUI and checked by Update before any centering happens.
    /// </summary>
    private int onGuiCounter;
    private bool firstScrollViewTouch = true;
    /// <summary>
    /// Set by StartDrag and EndDrag. While true, Update does not snap and the hide coroutine leaves
    /// models where they are.
    /// </summary>
    private bool dragging;
    private float cellWidth;
    private float lowestCellDistanceFromCenter;
    /// <summary>
    /// Index of the option whose cell is nearest the center. MoveToCell sets it directly, and
    /// FindCellInCenter sets it every frame.
    /// </summary>
    private int centeredCellIndex;
    private int i;
    private int i2;
    private Quaternion rot;
    private int planeDefinitionsPlaneIndex;
    private Vector2 v2;
    private string cellName;
    private TrailRenderer[] rTrails;
    private MeshRenderer[] rMeshes;
    private CapsuleCollider[] rColliders;
    private PlanePartBehavioralModel[] rPlanePartBehModels;
    private Rotate[] rRotates;
    private Rotate rRotate;
    private Pulse rPulse;
    private Levitate rLevitate;
    private Coroutine hideOtherCellsRoutine;
    private bool otherCellsVisible;
    private const float waitBeforeHideOtherCells = 5.0f;
    private Vector3 v;
    private float shiftX;
    /// <summary>
    /// -1 means no plane was active before, which Update uses to skip copying the rotation and
    /// playing the select sound.
    /// </summary>
    private int lastCenteredCellIndex = -1;
    
    void Awake() {
        // Cleared so no text from the scene shows before a plane is activated.
        title.text = null;
        price.text = null;
    }

    
    void Start() {
        // The order below matters. Options must exist before cells, models are parented into
        // cells, and attribute lookup uses the planeId set while instantiating the models.
        planeDefinitions = sceneManagerMenu.appManager.planeDefinitions;
        levelIndicator.UpdateLevel(Game.GetHighestLevelReached());
        optionCount = planeDefinitions.GetNumberOfPublicPlaneModels();
        option = new SelectPlanePanelOption[optionCount];
        InitializeOptionArray();
        InitializeCells();
        InstantiatePlaneModelsToCells();
        InitializeOptionAttributes();
        MoveToCellOfPlaneWithThisID(Game.GetSelectedPlayerPlaneID());
        // Set equal before the first Update so the start position does not count as a change,
        // which would trigger a second activation and the select sound.
        lastCenteredCellIndex = centeredCellIndex;
        // A pulse multiplier of 0 is passed for this initial activation.
        ActivatePlane(centeredCellIndex, 0.0f);
        // Places the side models off to the sides at once, without the animated slide.
        HideOtherCellsNow();
    }

    public void OnEnable() {
        // Replays the show animation every time the panel is enabled, not only the first time.
        levelIndicator.gameObject.GetComponent<Animator>().Play("GUIMenuLevelIndicatorShow");
    }

    public void OnGUI() {
        // Unity can call OnGUI several times per frame, once for each GUI event, so this counts
        // calls, not frames.
        onGuiCounter++;
    }

    /// <summary>
    /// Waits until OnGUI has run four times, so layout positions settle and the centered cell is
    /// not picked from stale positions.
    /// </summary>
    public void Update() {
        if (onGuiCounter <= 3) {
            return;
        }

        FindCellInCenter();

        // A different cell has reached the center. The new plane is activated first so the old
        // plane's rotation can be copied before it is reset.
        if (centeredCellIndex != lastCenteredCellIndex) {
            ActivatePlane(centeredCellIndex);
            if (lastCenteredCellIndex != -1) {
                // Carries the spin angle over so the newly centered model continues smoothly from
                // where the previous one was.
                option[centeredCellIndex].planeModel.GetComponent<Rotate>().SetCurrentRotation(option[lastCenteredCellIndex].planeModel.GetComponent<Rotate>().GetCurrentRotation());
                DeactivatePlane(lastCenteredCellIndex);
                sceneManagerMenu.soundManager.Play(SoundManager.soundId.planeSelect, 1.0f);
            }
        }
        lastCenteredCellIndex = centeredCellIndex;

        // While dragging, the user controls the content position. Snapping resumes when the drag
        // ends.
        if (!dragging) {
            LerpToCell(centeredCellIndex);
        }
    }

    /// <summary>
    /// Called on every activation. It hides the purchase button, enables play, and saves the
    /// centered plane's id as the selected plane.
    /// </summary>
    public void UpdateGUI() {
        price.text = null;
        sceneManagerMenu.guiMenu.SetPlayButtonState(true);
        buttons.purchase.SetActive(false);
        Game.SetSelectedPlayerPlaneID(option[centeredCellIndex].planeId);
    }

    void FindCellInCenter() {
        // The first pass measures every cell. The second pass takes the minimum, and because it
        // uses a strict less-than, a tie keeps the lower index.
        for (i = 0; i < optionCount; ++i) {
            option[i].cellDistanceFromCenter = Mathf.Abs(option[i].cell.transform.position.x - center.transform.position.x);
        }

        lowestCellDistanceFromCenter = float.PositiveInfinity;
        for (i = 0; i < optionCount; ++i) {
            if (option[i].cellDistanceFromCenter < lowestCellDistanceFromCenter) {
                lowestCellDistanceFromCenter = option[i].cellDistanceFromCenter;
                centeredCellIndex = i;
            }
        }
    }

    /// <summary>
    /// Target x is -index × cellWidth. For example, cell 3 with a width of 200 gives -600,
    /// approached a fraction per frame.
    /// </summary>
    void LerpToCell(int cellIndex) {
        v2 = content.anchoredPosition;
        v2.x = Mathf.Lerp(content.anchoredPosition.x, cellIndex * -cellWidth, Time.unscaledDeltaTime * snapLerpSpeed);
        content.anchoredPosition = v2;
    }

    /// <summary>
    /// Same target as LerpToCell but applied immediately. It also sets centeredCellIndex so Start
    /// can activate that plane before any Update runs.
    /// </summary>
    void MoveToCell(int cellIndex) {
        v2 = content.anchoredPosition;
        v2.x = cellIndex * -cellWidth;
        content.anchoredPosition = v2;
        centeredCellIndex = cellIndex;
    }

    /// <summary>
    /// The id must match one of the options. Otherwise the loop runs past the array end and the
    /// indexing throws.
    /// </summary>
    void MoveToCellOfPlaneWithThisID(string focusedPlaneId) {
        i = 0;
        while (option[i].planeId != focusedPlaneId) {
            ++i;
        }
        MoveToCell(i);
    }

    /// <summary>
    /// Logs and returns on an out-of-range index. Passing true also includes Rotate components on
    /// inactive children.
    /// </summary>
    void ActivatePlane(int optionIndex, float defaultPulseMultiplier = 1.0f) {
        if ((optionIndex < 0) || (optionIndex >= optionCount)) {
            Debug.LogError("ActivatePlane() index out of range");
            return;
        }

        rRotates = option[optionIndex].planeModel.GetComponentsInChildren<Rotate>(true);
        foreach (var rotate in rRotates) {
            rotate.Activate(option[optionIndex].purchased);
        }
        
        rLevitate = option[optionIndex].planeModel.GetComponent<Levitate>();
        rLevitate.enabled = true;

        // Reparenting under the center keeps the active model fixed in place while the cells
        // scroll beneath it.
        option[optionIndex].planeModel.transform.SetParent(center);
        option[optionIndex].planeModel.transform.localPosition = activeModelPosition;
        option[optionIndex].planeModel.transform.localScale = activeModelScale;

        rPulse = option[optionIndex].planeModel.GetComponent<Pulse>();
        rPulse.Begin(defaultPulseMultiplier);

        UpdateGUI();
    }

    /// <summary>
    /// Returns silently on an out-of-range index. Only the Rotate on the model root is reset to its
    /// default angle, while every Rotate is deactivated.
    /// </summary>
    void DeactivatePlane(int optionIndex) {
        if ((optionIndex < 0) || (optionIndex >= optionCount)) {
            return;
        }

        rRotates = option[optionIndex].planeModel.GetComponentsInChildren<Rotate>();
        foreach (var rotate in rRotates) {
            if (rotate.gameObject == option[optionIndex].planeModel) {
                rotate.SetRotationToDefault();
            }
            rotate.Deactivate();
        }

        rLevitate = option[optionIndex].planeModel.GetComponent<Levitate>();
        rLevitate.enabled = false;

        option[optionIndex].planeModel.transform.SetParent(option[optionIndex].cell.transform);
        option[optionIndex].planeModel.transform.localPosition = defaultModelPosition;
        option[optionIndex].planeModel.transform.localScale = defaultModelScale;

        rPulse = option[optionIndex].planeModel.GetComponent<Pulse>();
        // MakePlaneModelReadyForSelector calls this before a Pulse is added, so the component can
        // be missing here.
        if (rPulse) {
            rPulse.ResetToInitialAndEnd();
        }
    }
    
    void SwitchModelMaterial(int optionIndex, Material newMaterial) {
        rMeshes = option[optionIndex].planeModel.GetComponentsInChildren<MeshRenderer>();
        foreach (var mesh in rMeshes) {
            // Renderer.materials returns a copy of the array, so the edited array is assigned back
            // to take effect.
            Material[] mats = mesh.materials;
            for (i2 = 0; i2 < mats.Length; ++i2) {
                mats[i2] = newMaterial;
            }
            mesh.materials = mats;
        }
    }

    /// <summary>
    /// Keeps the current spin angle across the material swap. It then re-activates the centered
    /// option with a stronger pulse, whatever optionIndex is given.
    /// </summary>
    void RestoreModel(int optionIndex) {
        rot = option[optionIndex].planeModel.GetComponent<Rotate>().GetCurrentRotation();
        SwitchModelMaterial(optionIndex, defaultMaterial);
        option[optionIndex].planeModel.GetComponent<Rotate>().SetCurrentRotation(rot);
        ActivatePlane(centeredCellIndex, 1.25f);
    }

    public void PseudoLandWithSelectedModelFromAbove() {
        StartCoroutine(PseudoLandWithSelectedModelFromAboveCoroutine());
    }

    private IEnumerator PseudoLandWithSelectedModelFromAboveCoroutine() {
        // Starts the model landingFromUpDistance above its active local position.
        Vector3 landFromLocalPosition = new Vector3(activeModelPosition.x, activeModelPosition.y + landingFromUpDistance, activeModelPosition.z);
        option[centeredCellIndex].planeModel.transform.localPosition = landFromLocalPosition;

        // Each step lerps from the current position with a growing t, so motion slows as it nears
        // the target. With landingspeed 2 at 60 fps, t rises about 0.033 per frame, giving about
        // 30 frames, and the final line snaps the model exactly into place.
        for (float t = 0.0f; t <= 1.0f; t += Time.unscaledDeltaTime * landingspeed) {
            option[centeredCellIndex].planeModel.transform.localPosition = Vector3.Lerp(option[centeredCellIndex].planeModel.transform.localPosition, activeModelPosition, t);
            yield return null;
        }

        option[centeredCellIndex].planeModel.transform.localPosition = activeModelPosition;
    }

    void InitializeOptionArray() {
        for (i = 0; i < optionCount; ++i) {
            option[i] = new SelectPlanePanelOption();
        }
    }

    void InitializeCells() {
        // The scene's first cell becomes option 0, and the others are clones parented beside it.
        // LerpToCell and MoveToCell assume consecutive cells sit one cellWidth apart.
        firstCell.SetActive(true);
        cellWidth = firstCell.GetComponent<RectTransform>().sizeDelta.x;

        option[0].cell = firstCell;

        cellName = option[0].cell.name;

        for (i = 0; i < optionCount; ++i) {
            if (i != 0) {
                option[i].cell = Instantiate(firstCell);
                option[i].cell.transform.SetParent(firstCell.transform.parent);
                option[i].cell.transform.localPosition = Vector3.zero;
                option[i].cell.transform.localRotation = Quaternion.identity;
                option[i].cell.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            }

            // Suffixes names with the index, for example "Cell (2)", so each clone is unique.
            option[i].cell.name = cellName + " (" + i.ToString() + ")";
        }
    }

    void InstantiatePlaneModelsToCells() {
        // The plane index carries over between outer iterations, so options follow the order of
        // the planes array and skip planes not public in this panel. There must be at least
        // optionCount public planes.
        planeDefinitionsPlaneIndex = -1;
        for (i = 0; i < optionCount; ++i) {
            do {
                ++planeDefinitionsPlaneIndex;

            } while (!planeDefinitions.planes[planeDefinitionsPlaneIndex].publicInPlaneSelectPanel);

            option[i].planeModel = Instantiate(planeDefinitions.planes[planeDefinitionsPlaneIndex].model);
            // The id is the prefab's name, not the instance's name, so it matches what
            // GetPlaneArrayIndexByID and player assets use.
            option[i].planeId = planeDefinitions.planes[planeDefinitionsPlaneIndex].model.name;

            SimplifyPlaneModel(option[i].planeModel);
            MakePlaneModelReadyForSelector(i);
        }
    }

    /// <summary>
    /// Turns off flight logic, colliders and part behaviours, and destroys trail objects, so the
    /// copy acts only as a display model.
    /// </summary>
    void SimplifyPlaneModel(GameObject planeModel) {
        planeModel.GetComponent<FlightModel>().enabled = false;
        planeModel.GetComponent<PlaneBehavioralModel>().enabled = false;
        rColliders = planeModel.GetComponents<CapsuleCollider>();
        foreach (var capCollider in rColliders) {
            capCollider.enabled = false;
        }
        rTrails = planeModel.GetComponentsInChildren<TrailRenderer>();
        foreach (var trailRenderer in rTrails) {
            Destroy(trailRenderer.gameObject);
        }
        rPlanePartBehModels = planeModel.GetComponentsInChildren<PlanePartBehavioralModel>();
        foreach (var planePartBehModel in rPlanePartBehModels) {
            planePartBehModel.enabled = false;
        }
        rRotates = planeModel.GetComponentsInChildren<Rotate>();
        foreach (var rotate in rRotates) {
            // Unscaled time keeps the spinning independent of Time.timeScale.
            rotate.SetUpdateToUnscaledTime();
        }
    }

    void MakePlaneModelReadyForSelector(int optionIndex) {
        // Adds a root-level Rotate and Levitate for the display spin and bob. DeactivatePlane then
        // turns levitation off and parents the model into its cell.
        rRotate = option[optionIndex].planeModel.AddComponent<Rotate>();
        rRotate.SetUpdateToUnscaledTime();
        rRotate.speedY = 25.0f;

        rLevitate = option[optionIndex].planeModel.AddComponent<Levitate>();
        rLevitate.speed = 10.0f;
        rLevitate.amplitude = 6.667f;

        DeactivatePlane(optionIndex);

        option[optionIndex].planeModel.transform.localScale = defaultModelScale;

        // Pulse is added last, after DeactivatePlane has already run for this model.
        option[optionIndex].planeModel.AddComponent<Pulse>();
    }

    void InitializeOptionAttributes() {
        for (i = 0; i < optionCount; ++i) {
            planeDefinitionsPlaneIndex = planeDefinitions.GetPlaneArrayIndexByID(option[i].planeId);

            option[i].name = planeDefinitions.planes[planeDefinitionsPlaneIndex].readableName;
            option[i].purchasePrice = planeDefinitions.planes[planeDefinitionsPlaneIndex].purchasePrice;
            option[i].unlockPurchaseOnLevel = planeDefinitions.planes[planeDefinitionsPlaneIndex].unlockPurchaseOnLevel;
        }

        for (i = 0; i < optionCount; ++i) {
            option[i].purchased = Game.playerAssets.IsPlanePurchased(option[i].planeId);
        }

        // The locked check runs after the unpurchased check, so a plane that is both unpurchased
        // and above the highest level reached (for example needing 5 with highest 3) ends with the
        // locked material.
        for (i = 0; i < optionCount; ++i) {
            if (!option[i].purchased) {
                SwitchModelMaterial(i, unpurchasedMaterial);

                rRotates = option[i].planeModel.GetComponentsInChildren<Rotate>(true);
                foreach (var rotate in rRotates) {
                    rotate.DeactivateRotoFake();
                }
            }
            if (option[i].unlockPurchaseOnLevel > Game.GetHighestLevelReached()) {
                SwitchModelMaterial(i, lockedMaterial);

                rRotates = option[i].planeModel.GetComponentsInChildren<Rotate>(true);
                foreach (var rotate in rRotates) {
                    rotate.DeactivateRotoFake();
                }
            }
        }
    }

    /// <summary>
    /// Restarts the countdown, so only the most recent pointer release leads to hiding.
    /// </summary>
    void StartHidingOtherCellsTimer() {
        if (hideOtherCellsRoutine != null) {
            StopCoroutine(hideOtherCellsRoutine);
        }
        hideOtherCellsRoutine = StartCoroutine(HideOtherCellsCoroutine());
    }

    private IEnumerator HideOtherCellsCoroutine() {
        yield return new WaitForSeconds(waitBeforeHideOtherCells);

        otherCellsVisible = false;

        sceneManagerMenu.soundManager.Play(SoundManager.soundId.guiSwoosh, 1.0f);

        v = Vector3.zero;
        shiftX = 0.0f;

        // shiftX approaches the full shift by a factor of 5 × unscaled delta per frame and stops
        // within 5 units of it. The y drop is a third of the shift, clamped at -10, so a shift of
        // 30 or more gives -10.
        while (shiftX < hideInactiveHorizShift - 5.0f) {
            shiftX = Mathf.Lerp(shiftX, hideInactiveHorizShift, Time.unscaledDeltaTime * 5.0f);
            for (i = 0; i < optionCount; ++i) {
                if (i == centeredCellIndex) {
                    continue;
                }
                v.x = shiftX * (i < centeredCellIndex ? -1 : 1);
                v.y = Mathf.Clamp(shiftX * -0.3334f, -10f, 0f);
                if (!dragging) {
                    option[i].planeModel.transform.localPosition = defaultModelPosition + v;
                }
            }

            yield return null;
        }
    }

    /// <summary>
    /// Puts side models at the full shift at once, with no y drop.
    /// </summary>
    public void HideOtherCellsNow() {
        for (i = 0; i < optionCount; ++i) {
            if (i == centeredCellIndex) {
                continue;
            }
            option[i].planeModel.transform.localPosition = new Vector3(defaultModelPosition.x + hideInactiveHorizShift * (i < centeredCellIndex ? -1 : 1), defaultModelPosition.y, defaultModelPosition.z);
        }
        otherCellsVisible = false;
    }

    void RevealOtherCells() {
        // A pending or running hide is stopped first. If the models are already marked visible,
        // nothing more is needed.
        if (hideOtherCellsRoutine != null) {
            StopCoroutine(hideOtherCellsRoutine);
        }
        if (otherCellsVisible) {
            return;
        }
        StartCoroutine(RevealOtherCellsCoroutine());
        otherCellsVisible = true;
    }

    private IEnumerator RevealOtherCellsCoroutine() {
        if (firstScrollViewTouch) {
            yield return new WaitForSeconds(revealDelayedAfterFirstTouch);
        }

        sceneManagerMenu.soundManager.Play(SoundManager.soundId.guiSwoosh, 1.0f);

        v = Vector3.zero;
        // Starts from fully hidden, closes quickly at 25 × unscaled delta per frame, ends once
        // under 1 unit, then snaps every side model to its default position.
        shiftX = hideInactiveHorizShift;

        while (shiftX > 1.0f) {
            shiftX = Mathf.Lerp(shiftX, 0f, Time.unscaledDeltaTime * 25.0f);
            for (i = 0; i < optionCount; ++i) {
                if (i == centeredCellIndex) {
                    continue;
                }
                v.x = shiftX * (i < centeredCellIndex ? -1 : 1);
                v.y = Mathf.Clamp(shiftX * -0.3334f, -10f, 0f);
                option[i].planeModel.transform.localPosition = defaultModelPosition + v;
            }

            yield return null;
        }

        for (i = 0; i < optionCount; ++i) {
            if (i == centeredCellIndex) {
                continue;
            }
            option[i].planeModel.transform.localPosition = defaultModelPosition;
        }
    }

    public void PointerDown() {
        // Reveal runs before the flag is cleared, so only the first touch waits
        // revealDelayedAfterFirstTouch.
        RevealOtherCells();
        firstScrollViewTouch = false;
    }

    public void PointerUp() {
        StartHidingOtherCellsTimer();
    }

    void StartDrag() {
        dragging = true;
    }

    void EndDrag() {
        dragging = false;
    }

    public void PurchasePlane() {
        sceneManagerMenu.soundManager.Play(SoundManager.soundId.guiClick, 1.0f);
        // Only opens the confirmation panel with the plane's display name. The purchase itself
        // happens in ProcessPlanePurchase.
        sceneManagerMenu.guiMenu.panels.purchaseConfirmation.Show(option[centeredCellIndex].name);
    }

    /// <summary>
    /// Records the plane, deducts its price, marks it purchased, restores the default material and
    /// re-activates the model, then plays a sound and runs a white screen fade.
    /// </summary>
    public void ProcessPlanePurchase() {
        Game.playerAssets.PurchasePlane(option[centeredCellIndex].planeId);
        Game.playerAssets.ReduceCredits(option[centeredCellIndex].purchasePrice);
        option[centeredCellIndex].purchased = true;
        RestoreModel(centeredCellIndex);
        sceneManagerMenu.soundManager.Play(SoundManager.soundId.planePurchase, 1.0f);
        sceneManagerMenu.screenFader.FadeScreenIn(Color.white, false, false);
    }

    /// <summary>
    /// Only the click sound plays, and the option state is unchanged.
    /// </summary>
    public void CancelPlanePurchase() {
        sceneManagerMenu.soundManager.Play(SoundManager.soundId.guiClick, 1.0f);
    }
}
