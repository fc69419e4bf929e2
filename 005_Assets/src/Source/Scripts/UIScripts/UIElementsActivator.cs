/*
 * On start, shows the message, quest and arena buttons only at home or in the castle and loads the
 * resource block there; it also adds the chat view when online.
 */
using UnityEngine;

public class UIElementsActivator : MonoBehaviour {
	
	public GameObject messageButton;
	public GameObject promotionButton;
	public GameObject questButton;
	public GameObject arenaButton;
	
	private void Start () {
		
	    messageButton.SetActive(AccountState.isHomeOrCastle);
		
		if(AccountState.isHomeOrCastle)
		    UIManager.TheMainUI.LoadResourceBlock();
		
        if (AccountState.isOnline)
            UIManager.TheMainUI.AddViewToList(ChatUI.Instance.gameObject);

	    questButton.SetActive(AccountState.isHomeOrCastle);
	    arenaButton.SetActive(AccountState.isHomeOrCastle);

	}
}
