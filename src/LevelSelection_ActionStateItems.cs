/*
 * Holds boolean checks, each with a fixed log message, whose states UpdateItems overwrites by
 * position; on a length mismatch it logs and updates only the shared prefix.
 */
using UnityEngine;
using System.Collections.Generic;

public class ActionStateChecks
{
	public ActionStateChecks(bool inState, string inLogMessage)
	{
		this.State = inState;
		this.LogMessage = inLogMessage;
	}

	public bool State { get; set; }

	public string LogMessage { get; private set; }
}

public class ActionStateItems
{
	public List<ActionStateChecks> items = new List<ActionStateChecks>();

	public void UpdateItems(List<bool> inItems)
	{
		if(items.Count != inItems.Count)
			Debug.Log("Invalid inItem count!");

		for (int ii = 0; ii < items.Count && ii < inItems.Count; ++ii)
		{
			items[ii].State = inItems[ii];
		}
	}
}
