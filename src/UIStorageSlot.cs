/*
 * Binds an item slot to one index of a UIItemStorage, reading and swapping items through that
 * storage.
 */
using UnityEngine;

/// <summary>
/// Script that handles storage slots.
/// </summary>

[AddComponentMenu("NGUI/Examples/UI Storage Slot")]
public class UIStorageSlot : UIItemSlot
{
	public UIItemStorage storage;
	public int slot = 0;
	protected override InvGameItem observedItem
	{
		get
		{
			return (storage != null) ? storage.GetItem(slot) : null;
		}
	}
	
	protected override InvGameItem Replace (InvGameItem item)
	{
		// With no storage the item is handed back unchanged.
		return (storage != null) ? storage.Replace(slot, item) : item;
	}
}
