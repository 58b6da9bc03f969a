/*
 * Binds an item slot to one slot of an InvEquipment: the shown item is what that slot holds, and
 * swaps go through the equipment.
 */
using UnityEngine;

/// <summary>
/// Script that handles equipment slots.
/// </summary>

[AddComponentMenu("NGUI/Examples/UI Equipment Slot")]
public class UIEquipmentSlot : UIItemSlot
{
	public InvEquipment equipment;
	public InvBaseItem.Slot slot;
	protected override InvGameItem observedItem
	{
		get
		{
			return (equipment != null) ? equipment.GetItem(slot) : null;
		}
	}
	
	protected override InvGameItem Replace (InvGameItem item)
	{
		// With no equipment the item is handed back unchanged.
		return (equipment != null) ? equipment.Replace(slot, item) : item;
	}
}
