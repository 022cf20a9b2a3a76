using System;
using UnityEngine;

/// <summary>
/// One plane of the game. The model's name is the plane id.
/// </summary>
[Serializable]
public class PlaneDefinition
{
    public GameObject model;
    public bool publicInPlaneSelectPanel;
    public string readableName;
    public int purchasePrice;
    public int unlockPurchaseOnLevel;
}

/// <summary>
/// Every plane model, in carousel order. Lives under the persistent App Manager.
/// </summary>
public class PlaneDefinitions : MonoBehaviour
{
    public PlaneDefinition[] planes;

    public int GetNumberOfPublicPlaneModels()
    {
        int count = 0;
        foreach (PlaneDefinition plane in planes)
        {
            if (plane.publicInPlaneSelectPanel)
            {
                count++;
            }
        }
        return count;
    }

    /// <summary>
    /// Returns -1 for an unknown id.
    /// </summary>
    public int GetPlaneArrayIndexByID(string id)
    {
        for (int i = 0; i < planes.Length; i++)
        {
            if (planes[i].model.name == id)
            {
                return i;
            }
        }
        return -1;
    }

    public GameObject GetPlaneModelByID(string id)
    {
        return planes[GetPlaneArrayIndexByID(id)].model;
    }
}
