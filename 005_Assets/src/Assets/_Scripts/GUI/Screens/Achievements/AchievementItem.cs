using UnityEngine;

// One row of the achievements screen (AchievementsControll): an Xbox achievement, earned or not.
public class AchievementItem : MonoBehaviour
{
	public UILabel nameLabel;
	public UILabel descriptionLabel;
	public UILabel scoreLabel;
	public GameObject earnedMark;

	public uint Id { get; private set; }

	public void SetData(XboxUnityManager.XBOXAchievement achievement)
	{
		if (achievement == null)
		{
			return;
		}
		Id = achievement.Id;
		if (nameLabel != null) nameLabel.text = achievement.Name;
		if (descriptionLabel != null) descriptionLabel.text = achievement.Description;
		if (scoreLabel != null) scoreLabel.text = achievement.Gamerscore.ToString();
		if (earnedMark != null) earnedMark.SetActive(achievement.IsEarned);
	}
}
