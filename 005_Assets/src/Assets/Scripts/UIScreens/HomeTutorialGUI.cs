/*
 * Highlights one tutorial target at a time on the home, shop and inventory screens. Awake binds
 * each enum value to its inspector-assigned object and deactivates them all. ShowArea hides
 * whatever was shown before and activates the requested area; Hide turns it off. Both methods
 * share currentShownArea, which holds the one visible highlight or null.
 */
using System.Collections.Generic;
using UnityEngine;


public class HomeTutorialGUI : MonoBehaviour
{
    public enum AreaType
    {
        NPCButton,
        InventoryFirstItem,
        ShopSecondItem,
        ShopThirdItem,
        ShopPotionsTab,
        ShopScrollsTab,
        InventoryScrollsTab,
        CloseScreen,
    }

    public GameObject npcButtonArea;
    public GameObject inventoryFirstItemArea;
    public GameObject shopSecondItemArea;
    public GameObject shopThirdItemArea;
    public GameObject shopPotionsTabArea;
    public GameObject shopScrollsTabArea;
    public GameObject inventoryScrollsTabArea;
    public GameObject closeScreenArea;

	private GameObject currentShownArea;

	/// <summary>
	/// Populated only in Awake, so ShowArea before Awake throws KeyNotFoundException.
	/// </summary>
	private Dictionary<AreaType, GameObject> areasCollection = new Dictionary<AreaType, GameObject>();

	#region MonoBehaviour Functions
	void Awake()
	{
        areasCollection[AreaType.NPCButton] = npcButtonArea;
        areasCollection[AreaType.InventoryFirstItem] = inventoryFirstItemArea;
        areasCollection[AreaType.ShopSecondItem] = shopSecondItemArea;
        areasCollection[AreaType.ShopThirdItem] = shopThirdItemArea;
        areasCollection[AreaType.ShopPotionsTab] = shopPotionsTabArea;
        areasCollection[AreaType.ShopScrollsTab] = shopScrollsTabArea;
        areasCollection[AreaType.InventoryScrollsTab] = inventoryScrollsTabArea;
		areasCollection[AreaType.CloseScreen] = closeScreenArea;

		// All areas begin inactive; an unassigned field fails here.
		foreach (var go in areasCollection.Values) {
			go.SetActive(false);
		}
	}

    #endregion

	public void ShowArea(AreaType type)
	{
        ShowArea(areasCollection[type]);
	}

	/// <summary>
	/// Safe to call when nothing is shown; it just resets the tracked area.
	/// </summary>
	public void Hide()
	{
		if (currentShownArea != null)
			currentShownArea.SetActive(false);

		currentShownArea = null;
	}

	private void ShowArea(GameObject go)
	{
		// Deactivating the old area first keeps a single highlight visible.
		if (currentShownArea != null)
		{
			currentShownArea.SetActive(false);
		}

		currentShownArea = go;
		currentShownArea.SetActive(true);
	}
}
