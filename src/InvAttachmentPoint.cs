using UnityEngine;

/// <summary>
/// Attachment point is a spot at which items of a specified type are spawned. If you have multiple models then these should
/// be separated into different attachment points. For example specific weapons should be attached to a right hand,
/// shields on the left hand, helmets on the head, etc.
/// </summary>

[AddComponentMenu("NGUI/Examples/Item Attachment Point")]
public class InvAttachmentPoint : MonoBehaviour
{
	public InvBaseItem.Slot slot;

	GameObject mPrefab;
	GameObject mChild;

	/// <summary>
	/// Attach the specified prefab to the attachment point.
	/// </summary>

	public GameObject Attach (GameObject prefab)
	{
		// Passing the current prefab again keeps the existing child. Only a different prefab
		// rebuilds it.
		if (mPrefab != prefab)
		{
			mPrefab = prefab;

			// Destroy takes effect at the end of the frame, so the old child briefly exists
			// alongside the new one.
			if (mChild != null) Destroy(mChild);

			if (mPrefab != null)
			{
				Transform t = transform;
				mChild = Instantiate(mPrefab, t.position, t.rotation) as GameObject;
				Transform c = mChild.transform;
				// After parenting, the local transform is reset so the instance sits exactly on
				// the point at unit scale.
				c.parent = t;
				c.localPosition = Vector3.zero;
				c.localRotation = Quaternion.identity;
				c.localScale = Vector3.one;
			}
		}
		// Returns null when the prefab is null.
		return mChild;
	}
}
