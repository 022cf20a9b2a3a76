using System;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

[Serializable]
public class SelectPlanePanelButtonReferences
{
	public GameObject purchase;
}

/// <summary>
/// One selectable plane, linking its cell and model with its id, display name, unlock level and
/// price.
/// </summary>
public class SelectPlanePanelOption
{
	public GameObject cell;						// A reference to the cell used in GUIGame.cs
	public float cellDistanceFromCenter;		// Used to calculate when the cell isn't rendered

	public GameObject planeModel;				// A reference to the plane model to be placed on the cell

	public string planeId;						// The unique ID of this plane

	public string name;							// The display name of the plane

	public int unlockPurchaseOnLevel;			// If the level reaches this amount on the run or the player has enough in their wallet, this is automatically set to true
	public int purchasePrice;					// The price to unlock this plane via real cash
	/// <summary>
	/// The unlock level and the price are the two ways a plane can be unlocked; this flag records
	/// the result.
	/// </summary>
	public bool purchased;						// If the user has unlocked the plane, this is set to true
}
