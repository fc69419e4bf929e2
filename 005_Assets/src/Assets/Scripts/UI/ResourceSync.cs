using Common.Types;
using UnityEngine;

// The resources block of a screen: shows the party's gold, crystals and teeth as they change.
public class ResourceSync : MonoBehaviour
{
	public UILabel goldLabel;
	public UILabel crystalLabel;
	public UILabel teethLabel;
	public UIImageButton addResourcesButton;

	void Update()
	{
		if (AccountState.UserInfo == null || AccountState.UserInfo.Funds == null)
			return;
		Funds funds = AccountState.UserInfo.Funds;
		if (goldLabel != null)
			goldLabel.text = funds.Gold.ToString();
		if (crystalLabel != null)
			crystalLabel.text = funds.Crystal.ToString();
		if (teethLabel != null)
			teethLabel.text = funds.Teeth.ToString();
	}
}
