/*
 * These tests drive the inventory parts on a fresh engine with two prefabs: sword and shield.
 * Database adds an item database holding both. The tests check equipping at start, carrying items
 * between slots by tapping, random equipping, and how attachment points swap the child object.
 */
using UnityEngine;
using Xunit;
using Slot = InvBaseItem.Slot;

public class InventoryTests : GameTest
{
	InvDatabase db;
	GameObject sword, shield;

	/// <summary>
	/// This discards whatever the base class scene built, then makes the prefabs the items attach.
	/// </summary>
	void Reset()
	{
		Engine.Reset();
		sword = Engine.NewPrefab("Sword");
		shield = Engine.NewPrefab("Shield");
	}

	void Database()
	{
		Reset();
		// carried is static, so clearing it keeps an item held from an earlier test from reaching
		// this one.
		UIItemSlot.carried = null;
		// A fixed seed makes the sword's rolled level repeatable, within 5 to 9.
		Random.seed = 1;
		db = Scene.Add<InvDatabase>(null, "Database");
		db.items.Add(new InvBaseItem { id = 1, name = "Sword", slot = Slot.Weapon, iconName = "sword", attachment = sword, minItemLevel = 5, maxItemLevel = 9 });
		db.items.Add(new InvBaseItem { id = 2, name = "Shield", slot = Slot.Shield, iconName = "shield", attachment = shield });
	}

	[Fact]
	public void EquippedItemsShowOnTheKnightAndMoveFromTheirSlotToStorage()
	{
		Database();
		GameObject knight = Scene.Child(null, "Knight");
		InvAttachmentPoint hand = Scene.Add<InvAttachmentPoint>(knight, "Hand");
		hand.slot = Slot.Weapon;
		// ID 7 is not in the database. Only the sword and the shield are asserted to be equipped,
		// and EquipItems has removed itself after one frame.
		knight.AddComponent<EquipItems>().itemIDs = new[] { 1, 7, 2 };
		UIEquipmentSlot weaponSlot = Scene.Wire(Scene.Add<UIEquipmentSlot>(null, "Weapon Slot"));
		weaponSlot.slot = Slot.Weapon;
		UIStorageSlot bag = Scene.Wire(Scene.Add<UIStorageSlot>(null, "Bag Slot"));
		Host.Frames(1);

		InvEquipment eq = knight.GetComponent<InvEquipment>();
		Assert.Null(knight.GetComponent<EquipItems>());
		Assert.InRange(eq.GetItem(Slot.Weapon).itemLevel, 5, 9);
		Assert.Equal("Shield", eq.GetItem(Slot.Shield).baseItem.name);
		Assert.Equal("Sword(Clone)", hand.transform.GetChild(0).name);
		weaponSlot.equipment = eq;
		Host.Frames(1);
		Assert.EndsWith(" Sword", weaponSlot.label.text);
		Assert.Equal("sword", weaponSlot.icon.spriteName);

		// The first tap picks the sword up from the weapon slot and the second drops it into the
		// bag. Together they unequip it, remove its clone from the hand, and leave nothing
		// carried.
		Host.Tap(weaponSlot);
		Host.Tap(bag);
		Host.Frames(1);
		Assert.Null(eq.GetItem(Slot.Weapon));
		Assert.Equal(0, hand.transform.childCount);
		Assert.Equal("", weaponSlot.label.text);
		Assert.Equal("Sword", bag.storage.GetItem(0).baseItem.name);
		Assert.EndsWith(" Sword", bag.label.text);
		Assert.Null(UIItemSlot.carried);
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void EquipRandomItemEquipsFromTheFirstDatabaseOnlyWithEquipment(bool withEquipment)
	{
		Database();
		// With the shield removed, the database holds only the sword, so any random pick must be
		// it.
		db.items.RemoveAt(1);
		InvEquipment eq = Scene.Add<InvEquipment>(null, "Knight");
		EquipRandomItem button = Scene.Add<EquipRandomItem>(null, "Random");
		if (withEquipment) button.equipment = eq;
		Host.Tap(button);
		InvGameItem item = eq.GetItem(Slot.Weapon);
		Assert.Equal(withEquipment, item != null);
		if (withEquipment) Assert.True(item.baseItem == db.items[0] && item.quality < InvGameItem.Quality._LastDoNotUse);
	}

	[Fact]
	public void AttachmentPointKeepsItsChildForTheSamePrefabAndReplacesItForAnother()
	{
		Reset();
		InvAttachmentPoint point = Scene.Add<InvAttachmentPoint>(null, "Hand");
		point.transform.position = new Vector3(1, 2, 3);
		// The point is scaled by 2, yet the attached clone keeps local scale one and sits at the
		// point's origin.
		point.transform.localScale = Vector3.one * 2;
		GameObject first = point.Attach(sword);
		Assert.Same(point.transform, first.transform.parent);
		Assert.Equal(Vector3.zero, first.transform.localPosition);
		Assert.Equal(Vector3.one, first.transform.localScale);
		// Attaching the same prefab again returns the existing child instead of making a new one.
		Assert.Same(first, point.Attach(sword));
		GameObject second = point.Attach(shield);
		// The old child is still there until the next frame, because Unity's Destroy is deferred.
		Assert.Equal(2, point.transform.childCount);
		Host.Frames(1);
		Assert.True(first == null);
		// Attaching null clears the point after one frame.
		point.Attach(null);
		Host.Frames(1);
		Assert.True(second == null);
		Assert.Equal(0, point.transform.childCount);
	}

	// Without equipment or storage a slot shows nothing and hands the carried item back.
	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void UnassignedSlotShowsNothingAndKeepsTheCarriedItem(bool equipmentSlot)
	{
		Database();
		UIItemSlot slot = equipmentSlot ? Scene.Add<UIEquipmentSlot>(null, "Slot") : (UIItemSlot)Scene.Add<UIStorageSlot>(null, "Slot");
		slot.icon = Scene.Add<UISprite>(slot.gameObject, "Icon");
		slot.label = Scene.Add<UILabel>(slot.gameObject, "Label");
		// The carried item stays carried because the slot has no equipment or storage to put it
		// in.
		InvGameItem carried = UIItemSlot.carried = new InvGameItem(1, db.items[0]);
		Host.Tap(slot);
		Assert.Same(carried, UIItemSlot.carried);
		Assert.False(slot.icon.enabled);
		Assert.Equal("", slot.label.text);
	}
}
