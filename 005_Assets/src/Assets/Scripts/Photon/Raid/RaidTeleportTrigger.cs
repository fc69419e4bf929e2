/*
 * Marks a teleport spot in the raid waiting area. When the local hero walks onto it, the spot asks
 * the RaidTeleportManager on its parent to seat the hero in slot spotNumber − 1, walks the hero
 * onto the spot and shows an NPC phrase. Leaving the spot asks for that slot to be freed. If the
 * slot is already taken, the hero is nudged aside instead.
 */
using UnityEngine;
using System.Collections;
using ExitGames.Client.Photon;
using Common.Types;
using Common.Models.StorageModels;
using Common.User.Managers;
using Assets.Scripts.Common.Managers;
using Common;

public class RaidTeleportTrigger : MonoBehaviour
{
    public ParticleSystem spotEffect;

    /// <summary>
    /// 1-based and matching the child name the manager looks up; every call to the manager
    /// subtracts 1.
    /// </summary>
    public int spotNumber;

    private RaidTeleportManager raidManager;


    #region Unity methods

    void Awake()
    {
        // The manager must sit on the parent object; only the first matching component is kept.
        Component[] components = transform.parent.gameObject.GetComponents(typeof(RaidTeleportManager));
        foreach (Component c in components)
        {
            if (c is RaidTeleportManager)
            {
                raidManager = c as RaidTeleportManager;
                break;
            }
        }
    }

    void OnTriggerEnter(Collider other)
    {
        // Ignores other colliders and any entry while the hero is in the Forced state.
        if (other.gameObject != Hero.Unit.gameObject
            || Hero.InState(FiniteStateMachineList.StateId.Forced))
        {
            return;
        }

        if (!raidManager.IsSpotFree(spotNumber - 1))
        {
            // Pushes the hero by a random offset of up to one unit on each of x and z, and
            // releases it after half a second.
            Hero.Unit.ForcePosition(Hero.Position + new Vector3(Random.value, 0, Random.value));
            Invoke("StopForcePosition", 0.5f);
            return;
        }

        // Sends the account id, the current hero level and the default raid mob mask; the manager
        // broadcasts this to all clients.
        raidManager.RequestAddNewPlayer(AccountState.UserInfo.Id, (byte)AccountState.CurrentHeroLevel, (byte)(spotNumber - 1), StorageDefault.DefaultRaidMobs);

        Hero.Unit.ForcePosition(transform);
        Invoke("StopForcePosition", 1.5f);
        
        // The phrase depends on whether every slot is filled at the moment of this check.
        var message = raidManager.IsAllReady ? "NPC:NPC.Valkyrie.FinishPhrase" : "NPC:NPC.Valkyrie.MoreHeroes";
        StartCoroutine(ShowDialog(0.1f, message));
    }

    void OnTriggerExit(Collider other)
    {
        if (other.gameObject != Hero.Unit.gameObject)
        {
            return;
        }

        // Leaving frees only this spot's slot, and only if it still holds this user.
        raidManager.RequestRemovePlayer(AccountState.UserInfo.Id, spotNumber - 1);
    }

    #endregion

    private IEnumerator ShowDialog(float delay, string message)
    {
        yield return new WaitForSeconds(delay);
        Dialog2 dialog = Dialog2.Create(this, false);
        Dialog2 talker = dialog.AddTalker(gameObject.transform.parent.gameObject.GetComponentInChildren<DialogBlock>().DialogPanel.gameObject, 1.5f);

        Dialog2 phrase = talker.AddPhrase(0, message, 1.0f);
        phrase.Start();
    }

    private void CheatTeleport()
    {
        AlertManager.ShowAlert(Language.Get("Screens:Alert.Castle.RaidShortcut.Title"),
                 Language.Get("Screens:Alert.Castle.RaidShortcut.Text"),
                 new DelegateButton.ButtonAction[2]
                 {
                    new DelegateButton.ButtonAction(delegate ()
                    {                   
                        raidManager.Cheat();
                    }),
                    null                   
                 },
                 new string[2] { Language.Get("General.Yes"), Language.Get("General.No") }, OnClickSound.SoundType.Click);
    }

    void StopForcePosition()
    {
        // Skips the release when Hero.Unit is null at the time the delayed call runs.
        if (Hero.Unit != null)
        {
            Hero.Unit.ForcePositionStop();
        }
    }
}
