/*
 * Item slot container: MarkDirty refreshes the slot holding an item, and removing a slot also
 * empties it.
 */
using System.Collections.Generic;

using UnityEngine;

public abstract class SlotContainer : GenericSlotContainer <UIItemSlot> {

	[HideInInspector]public List<InvGameItem> items;
	
	public void MarkDirty(InvGameItem item)
	{
		if(item == null)
			return;
		
		foreach(UIInventorySlot s in slots)
		{
			// Matches by reference and stops at the first hit.
			if(s.SlotItem == item)
			{
				s.MarkDirty();
				break;
			}
		}
	}
	
	protected override void RemoveSlot (UIItemSlot slot)
	{
		base.RemoveSlot (slot);
		slot.Replace(null);
	}
}
