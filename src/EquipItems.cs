using UnityEngine;

/// <summary>
/// Simple example script showing how items can be dynamically created and added to the equipment.
/// In this case the items being equiped are done so via a simple array, entered in the inspector.
/// Typically items would be saved in some form of an inventory.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Items")]
public class EquipItems : MonoBehaviour
{
	public int[] itemIDs;

	void Start ()
	{
		// An InvEquipment is added only when there are items to equip.
		if (itemIDs != null && itemIDs.Length > 0)
		{
			// Get the object's item equipment
			InvEquipment equip = GetComponent<InvEquipment>();

			// If the object doesn't yet have equipment, add it now
			if (equip == null) equip = gameObject.AddComponent<InvEquipment>();
			
			// Maximum item quality
			int maxQuality = (int) InvGameItem.Quality._LastDoNotUse;
			
			// Run through the entire list of items
			for (int i = 0, imax = itemIDs.Length; i < imax; ++i)
			{
				int id = itemIDs[i];

				// Find the item in the database
				InvBaseItem baseItem = InvDatabase.FindByID(id);

				// Unknown IDs are skipped with a warning, and the remaining items are still
				// equipped.
				if (baseItem != null)
				{
					// Create this item and set its properties
					InvGameItem gameItem = new InvGameItem(id, baseItem);
					gameItem.quality = (InvGameItem.Quality)Random.Range(0, maxQuality);
					gameItem.itemLevel = NGUITools.RandomRange(baseItem.minItemLevel, baseItem.maxItemLevel);
					
					// Equip this item
					equip.Equip(gameItem);
				}
				else Debug.LogWarning("Can't resolve the item ID of " + id);
			}
		}
		// This component removes itself after one run, whether or not anything was equipped. The
		// equipment stays.
		Destroy(this);
	}
}
