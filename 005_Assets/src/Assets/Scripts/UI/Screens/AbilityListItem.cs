/*
 * Fills one row of the ability list from an ability, using the same level display rules as the
 * details header. A click opens the details screen for the stored ability.
 */
using static NPC;
using UnityEngine;

public class AbilityListItem : MonoBehaviour 
{
	public UILabel nameLabel;
	public UILabel descriptionLabel;
	public UISprite lockSprite;
	public UISlider progressBar;
	public UILabel progressLabel;
	public UISprite iconSprite;
	public UILabel levelLabel;
	public UISprite levelBack;
	
	private Special special;

	public void SetSpecial(Special special) {
		this.special = special;

		nameLabel.text = special.title;
		descriptionLabel.text = special.description;
		// Shows level minus 1 out of 10. For example, level 6 gives 0.5 and "5/10".
		progressBar.sliderValue = Mathf.Max(0, special.level - 1) / 10f;
		progressLabel.text = Mathf.Max(0, special.level - 1) + "/" + 10;
		
		iconSprite.spriteName = special.spriteNamePrefix;
		iconSprite.color = special.level == 0 ? new Color(0.4f,0.4f,0.4f) : Color.white;
		levelLabel.text = (special.level-1).ToString();
		
		levelLabel.enabled = special.level > 1;
		levelBack.enabled = special.level > 1;
		progressBar.gameObject.SetActive(special.level > 1);
		
		lockSprite.spriteName = "ability_lock";

		// The lock appears only for level 0, meaning not yet unlocked.
		lockSprite.gameObject.SetActive(special.level == 0);
	}

	/// <summary>
	/// Relies on SetSpecial having run first, otherwise null is passed.
	/// </summary>
	public void OnClick() {
		ScreenController.LoadScreen(ScreenNames.AbilityDetails, special);
	}
}
