/*
 * Instantiates the selected player plane under this transform and tags it Player. A new campaign
 * places it at the birthplace with a random heading in 90-degree steps and runs a descent
 * coroutine from above. A continued campaign restores the given position and turn instead.
 * DestroyModel removes the instance at once.
 */
using System.Collections;
using UnityEngine;

public class PlayerPlane : MonoBehaviour
{
    public GameManager gameManager;

    [Space(10)]
    public Transform modelBirthplace;
    public float descentElevation;
    public float descentSpeed;

    [Header("AI Plane relations")]
    public float aiPlaneCloseMaxDistance;
    public float aiPlaneDistantMinDistance;

    [HideInInspector]
    public Vector3 initialPosition;

    private PlaneDefinitions planeDefinitions;
    private float bossAIPlaneOrientationAngle;
    private float bossAIPlaneDistance;

    private GameObject model;
    private Vector3 vec;

    private void Update()
    {
        if (!Game.playerAlive)
            return;
    }

    public void InstantiateModel(bool completelyNewCampaign, Vector3 lastPosition, float lastTurn)
    {
        if (!planeDefinitions)
        {
            // Cached on first use.
            planeDefinitions = gameManager.sceneManagerGame.appManager.planeDefinitions;
        }

        // The birthplace height is the target the descent ends at.
        initialPosition = modelBirthplace.position;

        model = Instantiate(planeDefinitions.GetPlaneModelByID(Game.GetSelectedPlayerPlaneID()));
        model.tag = "Player";
        model.transform.parent = transform;


        if (completelyNewCampaign)
        {
            model.transform.position = modelBirthplace.position;
            // Random.Range with ints excludes the maximum, so the heading is 0, 90, 180 or 270.
            model.GetComponent<FlightModel>().AdjustTurnManually(Random.Range(0, 4) * 90);
            StartModelDescent();
        }
        else
        {
            model.transform.position = lastPosition;
            model.GetComponent<PlaneBehavioralModel>().ResetTrails();
            model.GetComponent<FlightModel>().AdjustTurnManually(lastTurn);
        }
    }

    public void DestroyModel()
    {
        // DestroyImmediate removes the model within this call instead of at the end of the frame.
        DestroyImmediate(model);
    }


    void StartModelDescent()
    {
        // The descent starts descentElevation above the birthplace.
        model.transform.position = initialPosition + Vector3.up * descentElevation;

        model.GetComponent<PlaneBehavioralModel>().ResetTrails();

        StartCoroutine(ModelDescentCoroutine());
    }


    IEnumerator ModelDescentCoroutine()
    {
        // Only the height is pulled toward the target, while x and z keep the model's current
        // values; with elevation 100 and descentSpeed 2 the gap shrinks to 0.01 in about 4.6
        // seconds.
        do
        {
            vec = model.transform.position;
            vec.y = initialPosition.y;
            // Lerp only approaches the target height, so the loop ends within 0.01 of it. Each
            // frame covers deltaTime times descentSpeed of the remaining gap.
            model.transform.position = Vector3.Lerp(model.transform.position, vec, Time.deltaTime * descentSpeed);

            yield return null;

        } while (model.transform.position.y > initialPosition.y + 0.01f);
    }
}
