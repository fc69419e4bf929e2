/*
 * Runs the home scene's arrival sequence after the hero teleports in, chaining timed coroutine
 * steps and dialogs. After a finished single-player mission it plays either hired-buddy dialogs,
 * which swap the hired units to tavern spots and fade them out, or party banter chosen by the
 * stored fight result. It then picks one mage conversation (a location-cleared story, a
 * new-mission notice or the base behaviour) or starts the tutorial if it is unfinished. Finally it
 * clears the mission flags and opens at most one popup or alert. fightResult is copied from
 * AccountState at the start and read by every buddy dialog.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Common;

public class HomeTeleportArrive : TeleportArriveScript
{    
	public MageController mage;
	public Transform positionForMageDialog;
	
	public HomeTutorialScript homeTutorial;
	/// <summary>
	/// Indexed by hired-buddy position: buddy i is pinned to and replaced at
	/// buddyTavernTransforms[i].
	/// </summary>
	public Transform[] buddyTavernTransforms;

    /// <summary>
    /// The hired and return arrays are indexed by buddy slot; the party Win and Lost arrays are
    /// indexed by a random value from 0 to 3.
    /// </summary>
    string[] hiredBuddiesWinDialogs = { "NPC:HiredBuddies.Win.0", "NPC:HiredBuddies.Win.1" };
    string[] hiredBuddiesLostDialogs = { "NPC:HiredBuddies.Lost.0", "NPC:HiredBuddies.Lost.1" };
    string[] myBuddiesBackDialogs = { "NPC:Buddies.Return.0", "NPC:Buddies.Return.1" };
    string[] myBuddiesLostDialogs = { "NPC:Buddies.Lost.0", "NPC:Buddies.Lost.1", "NPC:Buddies.Lost.2", "NPC:Buddies.Lost.3" };
    string[] myBuddiesWinDialogs = { "NPC:Buddies.Win.0", "NPC:Buddies.Win.1", "NPC:Buddies.Win.2", "NPC:Buddies.Win.3" };
	
	/// <summary>
	/// Snapshot of AccountState.LastMissionFightResult taken before that field is reset later in
	/// TeleportFinished, so the dialog methods still see the mission outcome.
	/// </summary>
	private FightResult fightResult;

	NPCSignPanel mageSignPanel;

	public override void PlayScript(){
		base.PlayScript();
        this.mage.StartTeleport();
	}
	
	protected override IEnumerator TeleportFinished()
	{
		if(AccountState.singlePlayerFinished)
		{
			fightResult = AccountState.LastMissionFightResult;

            var hiredBuddies = Hero.HiredBuddies();
            //Диалоги о нанятых бойцах
			if(hiredBuddies.Count > 0)
			{
				// Pins the hero at the mage dialog spot and disables the mage's dialog trigger so
				// no mage conversation can start during the buddy scene; both are restored further
				// down.
				Hero.Unit.ForcePosition(positionForMageDialog);
				mage.dialogTrigger.SetActive(false);
				yield return new WaitForSeconds(0.5f);

				StartHiredBuddiesDialogs(hiredBuddies);
                //Время, за которое отыграет диалог нанятых бойцов     
				yield return new WaitForSeconds(1.7f);
				mage.dialogTrigger.SetActive(true);
				// Run as a separate coroutine: it repositions and swaps the buddies at once but
				// waits its own 4 seconds before talking, so it overlaps the 4-second wait below.
				StartCoroutine(StartMyBuddiesBackDialog(hiredBuddies));
				
				yield return new WaitForSeconds(4);
				
				// Fades and destroys each object in hiredBuddies, starting them 0.3 s apart.
				for(int i = 0; i < hiredBuddies.Count; i++)
				{
                    StartCoroutine(SmoothDestroyBuddy(hiredBuddies[i].gameObject));
					yield return new WaitForSeconds(0.3f);
				}
				Hero.Unit.ForcePositionStop();
			}
			else //Диалог о возвращение своих бойцов из боя
			{
				// StartMyBuddiesDialog only delays 0.2 s and starts its dialog, so this does not
				// wait for the banter to end.
				yield return StartCoroutine(StartMyBuddiesDialog());
			}
		}

		if(HomeTutorialScript.TotallyCompleted)
		{
             //Диалоги с магом, если случилось одно из открытий локаций
			if(AccountState.UserInfo.FinishedLevel == 6 && !AccountState.Progress.ForestLocationCleared)
			{
				AccountState.Progress.ForestLocationCleared = true;
				// The array carries the localization key prefix and the phrase count;
				// StartEndLocationDialog casts the second element back to int.
				StartCoroutine(StartEndLocationDialog(new object[]{"ForestOver", 12}));
				yield break;
			}
			else
			if(AccountState.UserInfo.FinishedLevel == 14 && !AccountState.Progress.DesertLocationCleared)
			{
				AccountState.Progress.DesertLocationCleared = true;
				StartCoroutine(StartEndLocationDialog(new object[]{"DesertOver", 12}));
				yield break;
			}
			else
			if(AccountState.UserInfo.FinishedLevel == 23 && !AccountState.Progress.SwampLocationCleared)
			{
				AccountState.Progress.SwampLocationCleared = true;
				StartCoroutine(StartEndLocationDialog(new object[]{"SwampOver", 13}));
				yield break;
			}
			else
			{
				mageSignPanel = mage.GetComponentInChildren<NPCSignPanel>();
				//Если закрыли новую миссию, запустим диалог
				if(AccountState.newLevelFinish)
				{
					mage.dialogTrigger.SetActive(false);
					Hero.Unit.ForcePosition(positionForMageDialog);
					yield return new WaitForSeconds(0.5f);
					// The mage speaks one phrase. The hero is released, the flag cleared and the
					// trigger restored only in OnFinish, while the teleport collider is re-enabled
					// straight away.
					Dialog2.Create(this, false).AddTalker(mageSignPanel.DialogPanel.gameObject, 1.5f)
						.AddPhrase(0, "NPC:NewMissionUnlocked.0", 0)
						.OnFinish(
							delegate {
							Hero.Unit.ForcePositionStop();
							AccountState.newLevelFinish = false;
							mage.dialogTrigger.SetActive(true);
						})
						.Start();
					teleport.collider.enabled = true;
				}
				else 
				{ //НОРМАЛЬНЫЙ ВЫШЕДШИЙ ДИАЛОГ
					mage.dialogTrigger.SetActive(true);
					// Hands the usual arrival behaviour to the base class and waits for it.
					yield return StartCoroutine(base.TeleportFinished());
				}
			}
		}
		else //Обучение ещё не пройдено
		{
			homeTutorial.gameObject.SetActive(true);
		}
		
		
		
		// leaderChanged is consumed here so the monolog plays once per leader change; otherwise
		// the hero only plays a speech sound.
		if(ChooseHeroMenu.leaderChanged)
		{
			ChooseHeroMenu.leaderChanged = false;
			StartNewLeaderMonolog();
		}
		else
			Hero.Unit.PlaySound("SpeechSFX");

        // Clearing these makes the buddy dialogs play only on the first arrival after a mission.
        AccountState.singlePlayerFinished = false;
        AccountState.LastMissionFightResult = FightResult.None;

        // Without a current hero no popup or alert is attempted.
        if (AccountState.CurrentHero == null)
        {
            yield break;
        }

		// Popups are exclusive and checked in priority order: daily bonus (hero level 2 or more),
		// active promotions, an unlocked-feature alert, and otherwise the review prompt check.
		if(AccountState.isDailyBonusAvailable && AccountState.CurrentHeroLevel >= 2)
		{
            PopUpController.OpenPopUp(Popups.DailyBonus, fade:false, layerName: "GUI");
		}
        else if (AccountState.NeedShowActivePromotions)
        {
            PopUpController.OpenPopUp(Popups.ActivePromotions, fade: false, layerName: "GUI");
        }
		else
        {
            string currentAllowedOpportunityDescription = null;
            if(IsNeedShowNewOpportunityAlert(out currentAllowedOpportunityDescription))
            {
                var message = Language.Get("Tutorial:NewActivityUnlock");
                AlertManager.ShowAlert(message, currentAllowedOpportunityDescription);
                // Syncs progress because the check just marked a scroll tutorial as passed.
                AccountState.Progress.SynchronizeWithServer();
            }
            else
                ApplicationReview.CheckReviewAlertNeedShow((AccountState.UserInfo.FinishedLevel >= 2));
        }

    }

    /// <summary>
    /// Checks Tavern, WeaponUpgrade and SkillUpgrade in that order and reports only the first
    /// allowed feature whose scroll tutorial is not yet passed. That tutorial is marked passed at
    /// once, so each feature's alert appears a single time. description gets the formatted text
    /// with the NPC's localized name and stays empty when false is returned.
    /// </summary>
    bool IsNeedShowNewOpportunityAlert(out string description){
        bool isNeedShowAlert = false;
        description = string.Empty;
        if(FeaturesPermission.Allow(Common.Types.NpcType.Tavern)
            && !TutorialScroll.IsTutorialPassed(ScrollTutorials.HeroHire))
        {
            isNeedShowAlert = true;
            TutorialScroll.MarkTutorialPassed(ScrollTutorials.HeroHire);
            description = Language.GetFormatted("Tutorial:TavernAllow", Language.Get("NPC:NPC." + (int)Common.Types.NpcType.Tavern + ".Name"));
        } else if(FeaturesPermission.Allow(Common.Types.NpcType.WeaponUpgrade)
            && !TutorialScroll.IsTutorialPassed(ScrollTutorials.WeaponUpgrade))
        {
            isNeedShowAlert = true;
            TutorialScroll.MarkTutorialPassed(ScrollTutorials.WeaponUpgrade);
            description = Language.GetFormatted("Tutorial:WeaponUpgradeAllow", Language.Get("NPC:NPC." + (int)Common.Types.NpcType.WeaponUpgrade + ".Name"));
        } else if(FeaturesPermission.Allow(Common.Types.NpcType.SkillUpgrade) 
            && !TutorialScroll.IsTutorialPassed(ScrollTutorials.SkillUpgrade))
        {
            isNeedShowAlert = true;
            TutorialScroll.MarkTutorialPassed(ScrollTutorials.SkillUpgrade);
            description = Language.GetFormatted("Tutorial:SkillUpgradeAllow", Language.Get("NPC:NPC." + (int)Common.Types.NpcType.SkillUpgrade + ".Name"));
        }        
        return isNeedShowAlert;
    }

    /// <summary>
    /// Takes the first child SkinnedMeshRenderer under the armor and the first child Renderer under
    /// the weapon; if either is missing it exits without destroying the buddy.
    /// </summary>
    IEnumerator SmoothDestroyBuddy(GameObject buddy)//Уничтожение бойцов плавно
	{
		BaseUnitCharacter u = buddy.GetComponent<BaseUnitCharacter>();
        SkinnedMeshRenderer rendArmor = null;
        foreach(Transform tran in u.Armor.transform){
            SkinnedMeshRenderer r = tran.GetComponent<SkinnedMeshRenderer>();
            if(r != null){
                rendArmor = r;
                break;
            }
        }
        Renderer rendWeapon = null;
        foreach(Transform tran in u.Weapon.transform){
            Renderer r = tran.GetComponent<Renderer>();
            if(r != null){
                rendWeapon = r;
                break;
            }
        }
        if(rendArmor == null || rendWeapon == null){
            yield break;
        }

		// Only materials with a _Color property are faded; others are destroyed at once. Alpha
		// drops 0.1 per frame on both materials, so from 1.0 the loop runs about eleven frames
		// until the armor alpha falls below zero.
		if(rendArmor.material.HasProperty("_Color"))
		{
			Color colArmor = rendArmor.material.color;
			Color colWeapon = rendWeapon.material.color;
            while (colArmor.a >= 0) {
                colArmor.a -= 0.1f;
                colWeapon.a -= 0.1f;
                rendArmor.material.color = new Color(colArmor.r, colArmor.g, colArmor.b, colArmor.a);
                rendWeapon.material.color = new Color(colWeapon.r, colWeapon.g, colWeapon.b, colWeapon.a);
                yield return new WaitForEndOfFrame();
            }
		}
		
		DestroyImmediate(buddy);
		yield break;
	}	
	
	/// <summary>
	/// Counts consecutive keys NPC:NewLeader.0, .1 and so on until one is missing, then shows a
	/// random one above the hero. Example: keys 0 to 2 exist, count becomes 3, and Random.Range(0,
	/// 3) picks 0, 1 or 2.
	/// </summary>
	void StartNewLeaderMonolog()
	{
		string part = "NPC:NewLeader.";
		int count = 0;
		while(Language.Has(part + count)){ count++; }
		Dialog2 dialog = Dialog2.Create (this, false);
		var block = UIManager.AddUIObjectScaled(Resources.Load("DialogBlock") as GameObject, Hero.instance.gameObject);
		dialog.AddTalker(block.GetComponent<DialogBlock>(), 1.5f);
		dialog.AddPhrase (0, part + Random.Range (0, count), 1.4f);
		dialog.Start ();
	}

    /// <summary>
    /// Attaches a dialog block to each hired buddy and gives buddy i one phrase as talker i, chosen
    /// by fightResult and paired with its speech sound.
    /// </summary>
    void StartHiredBuddiesDialogs(List<Buddy> hiredBuddies)
	{
		Dialog2 dialog = Dialog2.Create (this, false);
		
        for(int i = 0; i < hiredBuddies.Count; i++)
		{
			var block = UIManager.AddUIObjectScaled(Resources.Load("DialogBlock") as GameObject, hiredBuddies[i].gameObject);
			dialog.AddTalker(block.GetComponent<DialogBlock>(), 1.5f);
			dialog.AddPhrase(new Dialog2.Phrase(i, fightResult == FightResult.Win ? hiredBuddiesWinDialogs[i] : hiredBuddiesLostDialogs[i], 0.8f, hiredBuddies[i].unit.PlaySoundAction("SpeechSFX")));
		}		
		dialog.Start ();
	}
	
    /// <summary>
    /// Pins each hired unit, replaces it through Buddy.ChangeBuddy at its tavern spot and attaches
    /// dialog blocks to the returned buddies, then waits 4 seconds before starting the return
    /// phrases.
    /// </summary>
    IEnumerator StartMyBuddiesBackDialog(List<Buddy> hiredBuddies)
	{
		Dialog2 dialog2 = Dialog2.Create (this, false);
		
        for(int i = 0; i < hiredBuddies.Count; i++)
		{
			hiredBuddies[i].unit.ForcePosition(buddyTavernTransforms[i].position);
			Buddy buddy = Buddy.ChangeBuddy(hiredBuddies[i], buddyTavernTransforms[i].position);
			
            var block = UIManager.AddUIObjectScaled(Resources.Load("DialogBlock") as GameObject, buddy.gameObject);

			dialog2.AddTalker(block.GetComponent<DialogBlock>(), 1.5f);
			dialog2.AddPhrase(new Dialog2.Phrase(i, myBuddiesBackDialogs[i], 1.2f, buddy.unit.PlaySoundAction("SpeechSFX")));
		}

		yield return new WaitForSeconds(4);
		dialog2.Start();
	}

	IEnumerator StartMyBuddiesDialog()
	{
		yield return new WaitForSeconds(0.2f);
		
		
		Dialog2 dialog2 = Dialog2.Create (this, false);
        // Every party member gets a dialog block, but only slots 0 and 1 speak below.
        foreach (Buddy buddy in Hero.party){
            var block = UIManager.AddUIObjectScaled(Resources.Load("DialogBlock") as GameObject, buddy.gameObject);
            dialog2.AddTalker(block.GetComponent<DialogBlock>(), 1.5f);
        }

		// Two or three phrases are used (the int Random.Range upper bound is exclusive), starting
		// at a random index 0 to 3 and stepping by 1 or 3. An odd step modulo 4 never repeats
		// within three phrases: start 2 with step 3 gives 2, 1, 0. Speakers alternate between
		// party slots 0 and 1 through i & 1.
		int phrasesCount = Random.Range (2, 4);
		int rnd1 = Random.Range(0, 4);
		int increment = Random.Range(0, 2) * 2 + 1;
		for(int i = 0; i < phrasesCount; i++)
		{
			dialog2.AddPhrase(new Dialog2.Phrase(i & 1 , fightResult == FightResult.Win ? myBuddiesWinDialogs[rnd1] : myBuddiesLostDialogs[rnd1], 1.5f, Hero.party[i & 1].unit.PlaySoundAction("SpeechSFX")));
			
			rnd1 = (rnd1 + increment) % 4;
		}
		
		dialog2.Start();
		yield break;
	}
	
	/// <summary>
	/// par[0] is the key prefix and par[1] the phrase count; talker 0 is the hero and talker 1 the
	/// mage, following the AddTalker order.
	/// </summary>
	IEnumerator StartEndLocationDialog(object[] par)
	{
		int t = 0;
		string phrase = string.Empty;
		Dialog2 dialog = Dialog2.Create (this, true);
		dialog.AddTalker(Hero.Unit.GetComponentInChildren<DialogBlock>().DialogPanel.gameObject, 1.5f).AddTalker(mage.GetComponentInChildren<NPCSignPanel>().DialogPanel.gameObject, 1.5f);
        Hero.Unit.ForcePosition(positionForMageDialog);
		yield return new WaitForSeconds(0.5f);

		// For each phrase the hero's key is used if it exists, otherwise the mage's. Example: if
		// NPC:ForestOver.Phrase.3.Talker.0 is missing, phrase 3 goes to talker 1 with the Talker.1
		// key, and t resets to 0 for the next phrase.
		for(int i=0; i<(int)par[1]; i++)
		{
            if (Language.Has(string.Format("NPC:{0}.Phrase.{1}.Talker.{2}", par[0], i, t)))
            {
                phrase = string.Format("NPC:{0}.Phrase.{1}.Talker.{2}", par[0], i, t);
            }
            else
            {
                t++;
                phrase = string.Format("NPC:{0}.Phrase.{1}.Talker.{2}", par[0], i, t);
            }
			dialog.AddPhrase(t,phrase ,0);
			t=0;
		}
		// The teleport collider and the mage trigger stay off until OnFinish runs, so neither
		// reacts during the dialog.
		teleport.collider.enabled = false;
		mage.dialogTrigger.SetActive(false);
		dialog.OnFinish(
			delegate {
			Hero.Unit.ForcePositionStop();
			mage.dialogTrigger.SetActive(true);
			teleport.collider.enabled = true;
		}).Start();
		
	}
	
	
}
