/*
 * Shows an NGUI texture that starts as defaultTexture and is replaced by an image downloaded from
 * a URL, or by the class icon of the highest-level character. Start and UpdateSprite run
 * RequestProfilePicture by name. That coroutine downloads the image with WWW, applies and scales
 * it, then calls onTextureUpdate.
 */
using UnityEngine;
using System.Collections;

public class WebTexture : UITexture {
	
	public string pictureUrl;
	public Texture2D defaultTexture;
	
	public Texture2D axeManTexture;
	public Texture2D swordsManTexture;
	public Texture2D archerTexture;
	
	public delegate void OnTextureUpdate();
	public OnTextureUpdate onTextureUpdate;
	
	/// <summary>
	/// Applied as local scale after each download; if left at zero, the widget is scaled to zero
	/// width and height.
	/// </summary>
	public Vector2 size = Vector2.zero;

	private void Start () 
	{
		SetDefaultTexture();
		
		if (pictureUrl != null && pictureUrl.Length > 0) 
		{
			StopCoroutine("RequestProfilePicture");
			StartCoroutine("RequestProfilePicture", pictureUrl);
		}
	}
	
	public void UpdateSprite(string url)
	{
		// Stopping the named coroutine first leaves only the newest request running, so an older
		// download cannot replace a newer one.
		StopCoroutine("RequestProfilePicture");
		StartCoroutine("RequestProfilePicture", url);
	}

	private IEnumerator RequestProfilePicture(string pictureUrl) 
	{
		if (string.IsNullOrEmpty(pictureUrl))
		{
			yield break;
		}
		
		WWW www = new WWW(pictureUrl);
		
		yield return www;
		
		mainTexture = www.texture;
		
		MakePixelPerfect();
		
		// This replaces the scale that MakePixelPerfect just set, so size is the final scale.
		gameObject.transform.localScale = new Vector3(size.x, size.y, 1);
			
		if (onTextureUpdate != null)
		{
			onTextureUpdate();
		}
	}
	
	private void SetDefaultTexture() 
	{
		// Every reset to the default texture also assigns this soft-clip shader.
		shader = Shader.Find("Unlit/Transparent Colored (SoftClip)");
		mainTexture = defaultTexture;
		MakePixelPerfect();
	}
	
	public void SetMaxCharIcon(System.Collections.Generic.List<BaseCharacter> characters)
	{
		if (characters.Count <= 0)
			return;
			
		// The highest level wins, and on a tie the earlier character stays because the comparison
		// is strict; hero types other than the three listed keep the current texture.
		BaseCharacter maxCharacter = characters[0];
	    foreach (BaseCharacter c in characters)
	    {
	        if (c.unit.level > maxCharacter.unit.level)
                maxCharacter = c; 
	    }
		
	    if (maxCharacter.unit.GetHeroType() == Common.Types.HeroType.AxeMan)
		{
	        mainTexture = axeManTexture;
		}
	    else if(maxCharacter.unit.GetHeroType() == Common.Types.HeroType.SwordsMan)
		{
	        mainTexture = swordsManTexture;
		}
		else if(maxCharacter.unit.GetHeroType() == Common.Types.HeroType.Archer)
		{
	        mainTexture = archerTexture;
		}

		this.color = Color.white;
		MakePixelPerfect();
    }
}
