/*
 * Keeps the player's credits and purchased planes in PlayerPrefs. Credits are read once by Load
 * and written back on every change, while the purchase record is re-read from PlayerPrefs on each
 * query rather than cached, so it stays in step with writes.
 */
using UnityEngine;



public class PlayerAssets
{
	// ref.: Game class

	public int credits;
	private const int maxCredits = 999;

	private int      i;
	private string   purchasedPlanesRecord;
	private string[] purchasedPlanesIdArray;


	// =======================
	// METHODS [RUNTIME FED]
	// =======================

	public void Load()
	{
		this.credits = PlayerPrefs.GetInt("playerassets_credits", 0);
	}

	public void AddCredits(int amountToAdd)
	{
		this.credits += amountToAdd;

		// Caps credits at 999: 990 plus 20 stores 999.
		if(this.credits > PlayerAssets.maxCredits)
			this.credits = PlayerAssets.maxCredits;

		PlayerPrefs.SetInt("playerassets_credits", this.credits);
	}

	public void ReduceCredits(int amountToReduce)
	{
		this.credits -= amountToReduce;
		PlayerPrefs.SetInt("playerassets_credits", this.credits);
	}

	public bool MaxCreditsReached()
	{
		if(this.credits >= PlayerAssets.maxCredits)
			return true;
		// else
		return false;
	}

	public void PurchasePlane(string planeId)
	{
		// abide if already purchased
		if(IsPlanePurchased(planeId)) return;

		// The record is a comma-separated ID list that defaults to the starting plane, so that
		// plane counts as purchased from the start and buying X gives plane_01_redbull,X.
		this.purchasedPlanesRecord  = PlayerPrefs.GetString("playerassets_purchasedplanes", "plane_01_redbull");
		this.purchasedPlanesRecord += ","+planeId;

		PlayerPrefs.SetString("playerassets_purchasedplanes", this.purchasedPlanesRecord);
	}

	public bool IsPlanePurchased(string planeId)
	{
		this.purchasedPlanesRecord   = PlayerPrefs.GetString("playerassets_purchasedplanes", "plane_01_redbull");
		this.purchasedPlanesIdArray = this.purchasedPlanesRecord.Split(',');

		for(this.i=0; this.i<this.purchasedPlanesIdArray.Length; ++this.i)
		{
			if(this.purchasedPlanesIdArray[this.i] == planeId)
				return true;
		}
		return false;
	}

	public int PurchasedPlanesCount()
	{
		this.purchasedPlanesRecord   = PlayerPrefs.GetString("playerassets_purchasedplanes", "plane_01_redbull");
		this.purchasedPlanesIdArray = this.purchasedPlanesRecord.Split(',');

		// The default plane is included, so a fresh install returns 1.
		return this.purchasedPlanesIdArray.Length;
	}
}
