/*
 * Highlights one tutorial target on the crafting screen at a time. Awake maps each enum value to
 * its inspector-assigned object and hides them all. ShowArea swaps which single highlight is
 * visible, and Hide clears it; currentShownArea is the only state these calls share.
 */
using System.Collections.Generic;
using UnityEngine;


public class CraftTutorialGUI : MonoBehaviour
{

	public enum AreaType
	{
        NPCButton,
        CraftArmorTab,
        CraftFirstItem,
        CraftGemSelectButton,
        CraftUpgradeButton,
        GemFirstItem,
        CloseScreen,
    }

    public GameObject npcButtonArea;
    public GameObject craftArmorTabArea;
    public GameObject craftFirstItemArea;
    public GameObject craftGemSelectButtonArea;
    public GameObject craftUpgradeButtonArea;
    public GameObject gemFirstItemArea;
    public GameObject closeScreenArea;

	private GameObject currentShownArea;

	/// <summary>
	/// Filled only in Awake, so calling ShowArea before Awake has run throws KeyNotFoundException.
	/// </summary>
	private Dictionary<AreaType, GameObject> areasCollection = new Dictionary<AreaType, GameObject>();

	#region MonoBehaviour Functions
	void Awake()
	{
		areasCollection[AreaType.NPCButton] = npcButtonArea;
		areasCollection[AreaType.CraftArmorTab] = craftArmorTabArea;
		areasCollection[AreaType.CraftFirstItem] = craftFirstItemArea;
		areasCollection[AreaType.CraftGemSelectButton] = craftGemSelectButtonArea;
		areasCollection[AreaType.CraftUpgradeButton] = craftUpgradeButtonArea;
		areasCollection[AreaType.GemFirstItem] = gemFirstItemArea;
		areasCollection[AreaType.CloseScreen] = closeScreenArea;

		// Every area starts hidden, so nothing is highlighted until ShowArea is called; an
		// unassigned field fails here.
		foreach (var go in areasCollection.Values) {
			go.SetActive(false);
		}
	}

    #endregion

	public void ShowArea(AreaType type)
	{
        ShowArea(areasCollection[type]);
	}

	public void Hide()
	{
		if (currentShownArea != null)
			currentShownArea.SetActive(false);

		currentShownArea = null;
	}

	private void ShowArea(GameObject go)
	{
		// Turning off the previous area first keeps at most one highlight active; showing the same
		// area twice simply leaves it on.
		if (currentShownArea != null)
		{
			currentShownArea.SetActive(false);
		}

		currentShownArea = go;
		currentShownArea.SetActive(true);
	}
}
