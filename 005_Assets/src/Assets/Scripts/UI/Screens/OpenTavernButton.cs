/*
 * A click requests heroes for a party behind a loading alert. Success opens the party-choice
 * screen with this button's index and passes it the friend and top heroes. Failure only hides the
 * alert.
 */
using Common.Operations.RequestAndResponse;
using static CustomNetwork;
using UnityEngine;

public class OpenTavernButton : MonoBehaviour
{
	/// <summary>
	/// Passed as the screen parameter when the party-choice screen opens.
	/// </summary>
	public int index;

	public void OnClick()
	{
		AlertManager.ShowLoadingAlert(null, 30);
		Operations.HeroesForPartyOp.SendRequest(OnHeroForParty, new HeroesForPartyRequest(false), OnHeroForPartyFail);
	}

	private void OnHeroForPartyFail(short returnCode)
	{
		AlertManager.HideAlert();
	}

	private void OnHeroForParty(HeroesForPartyResponse response)
	{
		AlertManager.HideAlert();
		// Assumes the loaded screen has a PartyScreen component, otherwise SetHeroes throws.
		PartyScreen partyScreen = ScreenController.LoadScreen(NPC.ScreenNames.ChooseParty, index).GetComponent<PartyScreen>();
		partyScreen.SetHeroes(response.FriendsHeroes, response.TopHeroes, Mercenaries.None);
	}
}
