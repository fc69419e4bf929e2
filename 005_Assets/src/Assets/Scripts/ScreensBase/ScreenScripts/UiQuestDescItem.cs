using UnityEngine;

public class UIQuestDescItem : MonoBehaviour 
{
    public UISprite icon;
    public UISprite plashka;
    public UILabel countLabel;

    public void Set (UIAtlas atlas, string spriteName, string text = null) 
	{
        icon.atlas = atlas;
        icon.spriteName = spriteName;
        if (atlas.GetSprite(spriteName) == null)
        {
            Logger.WriteInfo(LevelType.ERROR, LogOperation.NONE, "No enemy sprite: {0}", spriteName);
        }
        if (text != null && text.Length > 0)
        {
            countLabel.gameObject.SetActive (true);
            plashka.gameObject.SetActive (true);
            countLabel.text = text;
        } 		
		else 
		{
			countLabel.gameObject.SetActive (false);
			plashka.gameObject.SetActive (false);
		}
	}
}
