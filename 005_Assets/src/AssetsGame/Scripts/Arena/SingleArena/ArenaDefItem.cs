/*
 * Fills one row of the single-arena defender list from a SingleArenaUserDTO and hides the fight
 * controls on the player's own row. Clicking fight checks the price and requests the defender's
 * heroes, storing them as the defender party. It then asks the server to start the arena and loads
 * the arena scene. Either failure hides the loading alert and shows a connection error.
 */
using Common.Operations.DataTransferObjects;
using Common.Types;
using static CustomNetwork;
using Obravel.Logger;
using Obravel.Operations.CustomOperations;

using Common.Helpers;
using Common.Operations.RequestAndResponse;
using Common;
using Common.Operations;

public class ArenaDefItem : UnityEngine.MonoBehaviour 
{
	private const float USER_DETAILS_X_GAP = 10;
	 
    [UnityEngine.SerializeField]
    private UISprite[] _icons;
    public UISprite background;
    public UILabel numberLabel;
    public UILabel nameLabel;
    public UILabel levelLabel;
    public EmoticonsLabel statsLabel;
    public UnityEngine.GameObject fightButton;
    public EmoticonsLabel _priceLabel;
	public UILabel userDetailsLabel;
	
	
    private SingleArenaUserDTO data;

    public void SetData(SingleArenaUserDTO dat)
    {
		data = dat;
		
		numberLabel.text = data.Rank + ".";
		bool isMyParty = data.UserId == AccountState.UserInfo.Id;
		userDetailsLabel.text = string.Format("({0} {1})", Language.Get("General.Level"), dat.MaxLevel);
		string name = isMyParty ? string.Format("{0} ({1})", data.PartyName, Language.Get("Events.Details.Standing.Item.Self", "Screens")) : data.PartyName;
		
		// The name's width budget is 65% of the background's scaled width; a relative width of 1
		// at scale 400 allows 260.
		int filterCharCount = (int)(background.relativeSize.x * background.cachedTransform.localScale.x * 0.65f);
		int trimmedDataLength = nameLabel.font.CalculateCharCount(name, filterCharCount, nameLabel.cachedTransform.localScale.x, true, nameLabel.symbolStyle);
		if(trimmedDataLength < name.Length)
		{
			// When the name doesn't fit, it keeps one character fewer than fits and appends two
			// dots.
			name = name.Substring(0, trimmedDataLength - 1) + "..";
		}
		
		nameLabel.text = name;
        
 		var pos = userDetailsLabel.transform.localPosition;
		var size = nameLabel.relativeSize * nameLabel.font.size;
		// Places the level text just after the name: the name's left X, plus its rendered width,
		// plus a 10-unit gap.
		pos.x = (nameLabel.transform.localPosition.x + size.x) + USER_DETAILS_X_GAP;
		userDetailsLabel.transform.localPosition = pos;
		
		fightButton.transform.parent.gameObject.SetActive(!isMyParty);
		_priceLabel.gameObject.SetActive(!isMyParty);
        statsLabel.text = "[fbbc47]" + data.Score + "[-]";
		_priceLabel.text =  SingleArenaHelper.GetFightPrice().ToPriceStr();
        UpdateIcons();
    }
	
	private void UpdateIcons()
	{
		Log.i("Heroes: {0}, icons: {1}", data.Heroes.Length, _icons.Length);
		
        // Shows one icon per hero up to the number of icon slots and disables the rest; 3 heroes
        // with 5 slots leave slots 3 and 4 disabled.
        int count = System.Math.Min(data.Heroes.Length, _icons.Length);
        for (int i = 0; i < count; i++)
        {
            _icons[i].enabled = true;
			_icons[i].spriteName = ((HeroType)data.Heroes[i]).SpriteName();
			_icons[i].MakePixelPerfect();
        }

        for (int i = count; i < _icons.Length; i++)
        {
            _icons[i].enabled = false;
        }
	}

	private void ProfileButtonClick()
	{
		UIManager.Instance.ShowProfile(data.UserId);
	}
	
	private void FightButtonClick()
	{
		if(AlertManager.CheckPrice(SingleArenaHelper.GetFightPrice()))
		{
			// The alert is shown before the first request; the start-arena response and both
			// failure handlers hide it.
			AlertManager.ShowLoadingAlert(null, 30);
			
			Operations.UserHeroesOp.SendRequest(OnUserHeroesResponce, new UserHeroesRequest(data.UserId), OnFail);
		}
	}
		
	private void OnUserHeroesResponce(UserHeroesResponse respononce)
	{
		// Each received hero DTO is wrapped in HeroData and stored as the defender party before
		// the start request is sent.
		System.Collections.Generic.List<HeroView> heroList = new System.Collections.Generic.List<HeroView>();
        foreach (HeroDTO heroDto in respononce.HeroDTOs)
        {
        	heroList.Add(new HeroData(heroDto));
        }
		
		SingleArenaGameManager.DefenderParty = heroList;
		
		StartArenaReqest();
	}

	private void OnFail(short code)
	{
		AlertManager.HideLoadingAlert();
		Log.e("OnFail {0}", (CustomErrorCode)code);
		AlertManager.ShowConnectErrorMessage((CustomErrorCode)code);
	}
	
	private void StartArenaReqest()
    {
        Operations.StartSingleArenaOp.SendRequest(OnStartSingleArena, new StartSingleArenaRequest(data.UserId), OnFailStartArena);
    }
	
	private void OnFailStartArena(short returnCode)
	{
		AlertManager.HideLoadingAlert();
        AlertManager.ShowConnectErrorMessage((CustomErrorCode)returnCode);
	}
	
	
    private void OnStartSingleArena(StartSingleArenaResponse response)
    {
        AlertManager.HideLoadingAlert();
        
        // The server's finish-level code becomes the random seed and its number becomes the arena
        // id, both set before the scene loads.
        AccountState.RandomSeed = response.FinishLevelCode;
        SingleArenaGameManager.ArenaId = response.Number;
   		SceneLoader.LoadScene("SingleArena", true);
    }
}
