using System;
using System.Collections.Generic;
using UnityEngine;

// A scrollable list of slots: the slots are made from slotPrefab under the backpack grid on demand and reused.
public abstract class GenericSlotContainer<T> : MonoBehaviour where T : MonoBehaviour
{
	public GameObject slotPrefab;
	public UIGrid backpack;
	public UIDraggablePanel dPanel;

	[HideInInspector] public List<T> slots = new List<T>();

	public abstract void Filter(Enum type);

	protected virtual GameObject SlotGameObject(T slot)
	{
		return slot.gameObject;
	}

	// Returns the slot at index, making it when the list holds fewer slots
	protected T GetSlot(int index)
	{
		while (slots.Count <= index)
		{
			GameObject go = NGUITools.AddChild(backpack != null ? backpack.gameObject : gameObject, slotPrefab);
			T newSlot = go.GetComponent<T>();
			if (newSlot == null && !typeof(T).IsAbstract)
			{
				newSlot = go.AddComponent<T>();
			}
			slots.Add(newSlot);
		}

		T slot = slots[index];
		if (slot != null)
		{
			SlotGameObject(slot).SetActive(true);
		}
		return slot;
	}

	protected virtual void RemoveSlot(T slot)
	{
		if (slot != null)
		{
			SlotGameObject(slot).SetActive(false);
		}
	}

	protected void ClearSlots()
	{
		foreach (T slot in slots)
		{
			RemoveSlot(slot);
		}
	}
}
