using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Simple example script showing how items can be dynamically created and added to the equipment.
/// In this case the item equipped is a random one. Each time the script is used new item gets equipped.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Random Item")]
public class EquipRandomItem : MonoBehaviour
{
	public InvEquipment equipment;
	
	void OnClick ()
	{
		// Nothing happens while no equipment is assigned.
		if (equipment == null) return;

		// This is an example of how to equip a random item
		List<InvBaseItem> list = InvDatabase.list[0].items;
		if (list.Count == 0) return;
		int imax = (int)InvGameItem.Quality._LastDoNotUse;

		int id = Random.Range(0, list.Count);

		// Create this item and set its properties
		InvBaseItem baseItem = list[id];
		InvGameItem item = new InvGameItem(id, baseItem);
		// The integer maximum is exclusive, so the end marker is never picked.
		item.quality = (InvGameItem.Quality)Random.Range(0, imax);
		item.itemLevel = NGUITools.RandomRange(baseItem.minItemLevel, baseItem.maxItemLevel);

		// Equip this item
		equipment.Equip(item);
	}
}
