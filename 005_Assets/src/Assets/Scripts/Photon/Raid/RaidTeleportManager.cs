/*
 * Keeps the raid waiting area in sync across a Photon room. Each teleport spot has one slot
 * holding a player id, a level and a raid mob mask, and a spot's effect glows while its slot is
 * filled. Spot triggers call RequestAddNewPlayer and RequestRemovePlayer, which broadcast the
 * AddNewPlayer and RemovePlayer RPCs to every client. The writing side of OnPhotonSerializeView
 * also streams all three arrays. When the master client fills the last slot, it works out levels
 * for the raid type and broadcasts a teleport RPC. Each receiving client checks whether its user
 * is listed, stores the raid parameters in the target game manager's static fields, and then
 * either creates the new room (the chosen creator) or just loads the raid scene.
 */
using UnityEngine;
using System.Collections;
using ExitGames.Client.Photon;
using Common.Types;
using Common.Models.StorageModels;
using Common.User.Managers;
using Assets.Scripts.Common.Managers;
using System.Collections.Generic;
using System;
using System.Globalization;
using Common.Utils;
using Obravel.Logger;
using Obravel.Extentions;
using Obravel.Storage;
using Common.Models;
using Assets.Common.Helpers;


public class RaidTeleportManager : Photon.MonoBehaviour
{
    #region Constants
    public const int LowBossLevelCorrect = 5;
    public const int HighBossLevelCorrect = 1;
    
    /// <summary>
    /// Id stored in an empty slot. IsAllReady, IsSpotFree, PlayersCount and the effects compare
    /// against the literal -1, so both values must stay equal.
    /// </summary>
    private const long EmptyPlayerId = -1;
    private const byte EmptyPlayerLevel = 0;
    #endregion



    [SerializeField] private RaidType _raidType;

    public RaidTeleportTrigger[] raidTeleports;
    public ParticleSystem teleportEffectPrefab;

    /// <summary>
    /// One particle system per slot, taken from the child spot triggers in slot order.
    /// </summary>
    private ParticleSystem[] spotEffects;

    /// <summary>
    /// Number of slots, fixed in Awake from the count of assigned teleport triggers.
    /// </summary>
    protected int _memberNeeds;
    protected long[] _playersId;
    protected byte[] _playersLevel;
    /// <summary>
    /// Per-slot raid mob bit masks as sent by each joining player; 0 marks an empty slot.
    /// </summary>
    protected long[] _raidMobs;
    #region Unity methods

    void Awake()
    {
        _memberNeeds = raidTeleports.Length;
        InitPlayersArray(_memberNeeds);
    }

    #endregion

    private void InitPlayersArray(int size)
    {
        _playersId = new long[size];
        _playersLevel = new byte[size];
        _raidMobs = new long[size];
        spotEffects = new ParticleSystem[size];
        for (int i = 0; i < size; i++)
        {
            // Child objects must be named "1", "2" and so on up to the slot count; slot i takes
            // the effect of the child named i+1.
            spotEffects[i] = transform.FindChild((i + 1).ToString(CultureInfo.InvariantCulture)).GetComponent<RaidTeleportTrigger>().spotEffect;
        }
        ResetPlayers();
    }
    #region Photon messages
    void OnCreatedRoom()
    {
        // A freshly created room starts with every slot empty and every spot effect off.
        ResetPlayers();
        ActivateEffect();
    }
    #endregion

    protected void ResetPlayers()
    {
        for (int i = 0; i < _memberNeeds; i++)
        {
            _playersId[i] = EmptyPlayerId;
            _playersLevel[i] = EmptyPlayerLevel;
            _raidMobs[i] = 0;
        }
    }

    #region Photon callbacks

    protected virtual void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        try
        {
            // Write and read order must match: ids, then levels, then mob masks. A reading client
            // replaces its arrays outright with the received ones.
            if (stream.isWriting)
            {
                stream.SendNext(_playersId);
                stream.SendNext(_playersLevel);
                stream.SendNext(_raidMobs);
            }
            else
            {
                _playersId = (long[])stream.ReceiveNext();
                _playersLevel = (byte[])stream.ReceiveNext();
                _raidMobs = (long[])stream.ReceiveNext();
            }
        }
        catch (Exception e)
        {
            // A failed read or cast is only logged; the effects are still refreshed from whatever
            // arrays are in place.
            Log.e(e);
        }
        ActivateEffect();
    }

    #endregion

    protected void ActivateEffect()
    {
        // If a received id array is shorter than the slot count, the arrays are rebuilt, which
        // also empties every slot.
        if (_playersId.Length < _memberNeeds)
        {
            Log.w("Error players count arrat size = {0} need = {1}", _playersId.Length, _memberNeeds);
            InitPlayersArray(_memberNeeds);
        }
        for (int x = 0; x < _memberNeeds; x++)
        {
            // A filled slot emits 120 particles per second, an empty one none.
            spotEffects[x].emissionRate = (_playersId[x] == -1) ? 0 : 120;
        }
    }

    void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer)
    {
        // The departing player's "data" property is read as a Hashtable. When it carries a user id
        // under key 225, that id is removed from whichever slot holds it, because byte.MaxValue
        // means "any slot" to RemovePlayer.
        var playerData = otherPlayer.customProperties["data"];
        if (playerData == null)
        {
            Log.w("Null data for player.");
            return;
        }
        Log.i("OnPhotonPlayerDisconnected {0}", playerData);
        var playerExtendedPros = ((ExitGames.Client.Photon.Hashtable)playerData);

        object userId = null;
        if (playerExtendedPros.TryGetValue((byte)225, out userId))
            RequestRemovePlayer((long)userId, byte.MaxValue);
    }

    void AddPlayerToRoom(long playerId, byte spotNumber)
    {
        // Reads the slot list stored in the room properties under the raid type's name, or starts
        // a fresh list of empty slots.
        var roomPropertie = PhotonNetwork.room.customProperties;
        object o;
        long[] players;
        if (roomPropertie.TryGetValue(_raidType.ToString(), out o))
        {
            players = (long[])o;
        }
        else
        {
            players = new long[_memberNeeds];
            for (var i = 0; i < players.Length; i++)
            {
                players[i] = -1;
            }
        }

        // A player holds at most one slot here: any earlier slot with this id is cleared before
        // the new one is set.
        for (int i = 0; i < players.Length; i++)
        {
            if (players[i] == playerId)
            {
                players[i] = -1;
            }
        }

        players[spotNumber] = playerId;
        roomPropertie[_raidType.ToString()] = players;

        PhotonNetwork.room.SetCustomProperties(roomPropertie, null, false);
    }

    /// <summary>
    ///  For masterclient: Add player and Init boss, adds requested player to  AddNewPlayer rpc
    /// </summary>
    /// <param name="playerId"></param>
    /// <param name="playerLevel"></param>
    /// <param name="spotNumber"></param>
    public void RequestAddNewPlayer(long playerId, byte playerLevel, byte spotNumber, long raidMobs)
    {
        Log.i("Try add player {0}, {1}, {2}, {3}.", playerId, playerLevel, spotNumber, raidMobs);
        // Sent to all clients, so each one applies the same add in AddNewPlayer.
        photonView.RPC("AddNewPlayer", PhotonTargets.All, playerId, playerLevel, spotNumber, raidMobs);
    }

    [PunRPC]
    public void AddNewPlayer(long playerId, byte playerLevel, byte spotNumber, long raidMobs)
    {
        Log.i("Add player {0}, {1}, {2} {3}.", playerId, playerLevel, spotNumber, raidMobs);
        // A slot already taken on this client makes the request a no-op here.
        if (!IsSpotFree(spotNumber))
        {
            Log.i("Spot is not free");
            return;
        }

        // Clears any other slot this player held, so moving between spots never leaves two slots
        // with the same id.
        RemovePlayer(playerId, byte.MaxValue);
        
        _playersId[spotNumber] = playerId;
        
        _playersLevel[spotNumber] = playerLevel;

        _raidMobs[spotNumber] = raidMobs;

        Log.i("Add player isMasterClient {0}, IsAllReady {1}.", PhotonNetwork.isMasterClient, IsAllReady);

        // Only the master client, and only once every slot is filled, goes on to start the raid;
        // every other case just refreshes the spot effects.
        if (!PhotonNetwork.isMasterClient || !IsAllReady)
        {
            ActivateEffect();
            return;
        }

        // A new id shared by all players so that they meet in the same new room.
        string roomId = Guid.NewGuid().ToString();

        int maxLevel = int.MinValue;
        long allLevelSum = 0;
        long members = PlayersCount;
        // Sums the levels and finds the highest one over all slots. Every slot is filled at this
        // point, so members equals the slot count.
        for (int i = 0; i < _memberNeeds; i++)
        {
            var currentLevel = (long)_playersLevel[i];
            allLevelSum += currentLevel;
            if (maxLevel < currentLevel)
                maxLevel = (int)currentLevel;
        }
        byte avgUserLevel = (byte)(allLevelSum / members);
        // Above level 15 the boss is one level under the strongest player, otherwise five under,
        // but never below the integer average. Levels 20, 10 and 12 give an average of 14 and a
        // max of 20, so max(19, 14) = 19. Levels 10, 8 and 6 give an average of 8 and a max of 10,
        // so max(5, 8) = 8.
        byte raidBossLevel = (byte)(maxLevel > 15 ? Math.Max(maxLevel - 1, avgUserLevel) : Math.Max(maxLevel - 5, (int)avgUserLevel));
        
        switch (_raidType)
        {
            case RaidType.Nazgul:
                // The last argument is the slot index whose player creates the new room; for this
                // raid type it is the last slot.
                photonView.RPC("TeleportPlayersToNazguls", PhotonTargets.All, roomId, raidBossLevel, _playersId, _playersLevel, (byte)(_playersId.Length - 1));
                break;
            case RaidType.Dragon:
                photonView.RPC("TeleportPlayersToDragon", PhotonTargets.All, roomId, raidBossLevel, _playersId, _playersLevel, (byte)(_playersId.Length - 1));
                break;
            case RaidType.Dark:

                // The Dark Tower creator is the highest-level player, and strict comparison keeps
                // the lowest slot index on ties. The start floor is always 1, and the average
                // level is sent where other raids send a boss level.
                byte maxLevelPlayerIndex = 0;
                byte maxLevelPlayer = 0;
                for (byte i = 0; i < _playersLevel.Length; i++)
                {
                    if (maxLevelPlayer < _playersLevel[i])
                    {
                        maxLevelPlayer = _playersLevel[i];
                        maxLevelPlayerIndex = i;
                    }
                }

                byte startfloor = 1;
                photonView.RPC("TeleportPlayersToDarkTower", PhotonTargets.All, roomId, avgUserLevel, _playersId, _playersLevel, startfloor, maxLevelPlayerIndex);
                break;
            case RaidType.Boss:
                // Starts from the stored allowed-mob mask and intersects it with each player's
                // mask, so only mob types every player offers remain. A player's mask of 0 is
                // skipped with an error log rather than wiping the result.
                RaidMobType mobTypes = (RaidMobType)(long)Storage.Get<RaidBossConstStorageItem>(new SimpleStorageKey(StorageKeyType.RaidBossConst)).RaidMobsMask;
                for (int i = 0; i < _memberNeeds; i++)
                {
                    Log.i("RaidMobs playerId {0}, mobMask {1}", playerId, _raidMobs[i]);
                    if (_raidMobs[i] != 0)
                        mobTypes &= (RaidMobType)_raidMobs[i];
                    else
                        Log.e("Mob mask can't be empty");
                }
                RaidMobType bossType;
                byte bossLevel;
                RaidMobType[] mobs;
                byte mobLevel;

                // InitBossRaid picks the boss, its level, the mob types and their level from the
                // average level and the remaining mask.
                RaidBossHelper.InitBossRaid(avgUserLevel, mobTypes, Storage.Get<RaidBossConstStorageItem>(new SimpleStorageKey(StorageKeyType.RaidBossConst)),
                    out bossType, out bossLevel,
                    out mobs, out mobLevel);

                // Boss and mob types are packed into one bit mask for the RPC; SetBossType unpacks
                // it on each client.
                RaidMobType avaliableMobs = bossType;
                foreach (var item in mobs)
                    avaliableMobs |= item;

                photonView.RPC("TeleportPlayersToBossRaid", PhotonTargets.All, roomId, avgUserLevel, _playersId, _playersLevel,
                    (long)avaliableMobs, bossLevel, mobLevel, (byte)(_playersId.Length - 1));
                break;
        }

        ActivateEffect();
    }

    public void RequestRemovePlayer(long playerId, int spotNumber)
    {
        Log.i("Try remove player  {0} {1}.", playerId, spotNumber);

        photonView.RPC("RemovePlayer", PhotonTargets.All, playerId, spotNumber);
    }

    [PunRPC]
    public void RemovePlayer(long playerId, int spotNumber)
    {
        // byte.MaxValue (255) removes the id from every slot that holds it; moves and disconnects
        // use this form.
        if (spotNumber == byte.MaxValue)
        {
            for (int i = 0; i < _playersId.Length; i++)
            {
                if(_playersId[i] == playerId)
                {
                    _playersId[i] = EmptyPlayerId;
                    _playersLevel[i] = EmptyPlayerLevel;
                    _raidMobs[i] = 0;
                }
            }
            ActivateEffect();
            return;
        }

        // An index past the slot count is logged and ignored.
        if(_playersId.Length <= spotNumber)
        {
            Log.e("Error index spotNumber player {0} _ids length {1}", spotNumber, _playersId.Length);
            return;
        }
        Log.i("Remove player {0} from {1}, that has {2}.", playerId, spotNumber, _playersId[spotNumber]);

        // The slot is cleared only if it still holds this player, so a removal aimed at a slot now
        // held by someone else changes nothing.
        if (_playersId[spotNumber] == playerId)
        {
            _playersId[spotNumber] = EmptyPlayerId;
            _playersLevel[spotNumber] = EmptyPlayerLevel;
            _raidMobs[spotNumber] = 0;
        }

        ActivateEffect();
    }

    protected void StartTeleportArena(string scene)
    {
        StartCoroutine("StartTeleportToArena", scene);
    }

    private void PlayTeleportEffect()
    {
        for (int i = 0; i < raidTeleports.Length; i++)
        {
            var t = raidTeleports[i];
            // A short-lived burst at every spot, destroyed after 3 seconds.
            ParticleSystem spotEffect = Instantiate(teleportEffectPrefab, t.transform.position, Quaternion.Euler(-90, 0, 0)) as ParticleSystem;
            
            if (spotEffect != null)
            {
                spotEffect.Play();
                Destroy(spotEffect.gameObject, 3f);
            }                
        }
    }

    #region RPC
    /// <summary>
    /// Teleport to the arena scene
    /// </summary>
    /// <param name="sceneName"></param>
    /// <returns></returns>
    protected IEnumerator StartTeleportToArena(string sceneName)
    {
        // Used by clients that do not create the room. It holds the hero, plays the effect after 1
        // second, and after 2 more seconds disables every spot collider so no further joins fire.
        // It then loads the scene.
        Hero.Unit.ForceCurrentPosition();
        yield return new WaitForSeconds(1);
        PlayTeleportEffect();
        yield return new WaitForSeconds(2);
        foreach (var t in raidTeleports)  // Manager - apply to all players
        {
            t.gameObject.collider.enabled = false;
        }
		SceneLoader.LoadScene(sceneName, true);
    }

    protected IEnumerator StartLeadTeleport(object[] param)
    {
        // param holds the new room name and then the scene name, matching the array built in
        // StartTeleport.
        string roomName = (string)param[0];
        string sceneName = (string)param[1];

        Hero.Unit.ForceCurrentPosition();
        yield return new WaitForSeconds(1);
        PlayTeleportEffect();
        yield return new WaitForSeconds(0.5f);
        foreach (var t in raidTeleports)  // Manager - apply to all players
        {
            t.gameObject.collider.enabled = false;
        }
        Action action = delegate()
        {
            SceneLoader.LoadScene(sceneName, true);
        };
        // The same loading action is passed for both callbacks of LeaveAndCreateNewRoom, so the
        // scene loads whichever one is invoked.
        Connection.Instance.LeaveAndCreateNewRoom(roomName, action, action, Connection.RoomType.Raid);
    }
    #endregion

    #region API

    public bool IsAllReady
    {
        get
        {
            // True only when no slot holds -1.
            foreach (var id in _playersId)
            {
                if (id == -1)
                {
                    return false;
                }
            }
            return true;
        }
    }

    public bool IsSpotFree(int spotNumber)
    {
        // Takes a 0-based slot index; the spot triggers convert their 1-based spot number before
        // calling.
        return _playersId[spotNumber] == -1;
    }

    /// <summary>
    /// Scans the master's id list for the local user. createRoom is set only when that user sits at
    /// the given index, and false is returned when the user is absent.
    /// </summary>
    public static bool IsPlayerAtSpot(long[] masterPlayersId, byte index, out bool createRoom)
    {
        createRoom = false;
        for (var i = 0; i < masterPlayersId.Length; i++)
        {
            if (masterPlayersId[i] == AccountState.UserInfo.Id)
            {
                if (i == index)
                    createRoom = true;
                return true;
            }
        }

        return false;
    }
    #endregion

    protected int PlayersCount
    {
        get
        {
            int count = 0;
            // Counts slots not marked -1.
            foreach (var id in _playersId)
            {
                if (id == -1)
                {
                    continue;
                }
                count++;
            }
            return count;
        }
    }

    // Cheat on teleport to raid
    public void Cheat()
    {
    }

    #region RPC

    [PunRPC]
    private void TeleportPlayersToDarkTower(string roomId, byte avgUserLevel, long[] masterPlayersId, byte[] masterPlayersLevel, byte startfloor, byte whoCreateRoom)
    {
        string gamePrefix = "DarkTower";
        string sceneName = "DarkTowerRaid";
        Action setCustomRaidParameters = delegate()
        {
            SetDarkTowerRaidParameters(roomId, avgUserLevel, masterPlayersId, startfloor);
        };
        TeleportPlayersToCustomRaid(roomId, masterPlayersId, masterPlayersLevel, whoCreateRoom, gamePrefix, sceneName, setCustomRaidParameters);
    }

    private static void SetDarkTowerRaidParameters(string roomId, byte avgUserLevel, long[] masterPlayersId, byte startfloor)
    {
        // The player count comes from the length of the master's list, and the floor is raised to
        // at least 1.
        NetworkGameManager.CountPlayers = masterPlayersId.Length;

        DarkTowerRaidGameManager.AvgUserLevel = avgUserLevel;             
        DarkTowerRaidGameManager.CurrentFloor = (byte)(Mathf.Max((int)startfloor, 1));
        DarkTowerRaidGameManager.roomId = roomId;
    }

    [PunRPC]
    protected void TeleportPlayersToNazguls(string roomId, byte raidBossLevel, long[] masterPlayersId, byte[] masterPlayersLevel, byte whoCreateRoom)
    {
        string gamePrefix = "Nazgul";
        string sceneName = "BrokenCastle";
        Action setCustomRaidParameters = delegate()
        {
            SetNazgulRaidParameters(roomId, raidBossLevel);
        };
        TeleportPlayersToCustomRaid(roomId, masterPlayersId, masterPlayersLevel, whoCreateRoom, gamePrefix, sceneName, setCustomRaidParameters);
    }

    private void SetNazgulRaidParameters(string roomId, byte raidBossLevel)
    {
        NazgulArenaGameManager.nazgulRoomId = roomId;
        NetworkGameManager.Level = raidBossLevel;
        // Reads _playersId after TeleportPlayersToCustomRaid has replaced it with the master's
        // list, so this is the master's slot count.
        NazgulArenaGameManager.playerCount = _playersId.Length;
    }

    [PunRPC]
    private void TeleportPlayersToDragon(string roomId, byte raidBossLevel, long[] masterPlayersId, byte[] masterPlayersLevel, byte whoCreateRoom)
    {
        string gamePrefix = "Dragon";
        string sceneName = "SyncArena";
        Action setCustomRaidParameters = delegate()
        {
            SetDragonRaidParameters(roomId, raidBossLevel);
        };
        TeleportPlayersToCustomRaid(roomId, masterPlayersId, masterPlayersLevel, whoCreateRoom, gamePrefix, sceneName, setCustomRaidParameters);
    }

    private static void SetDragonRaidParameters(string roomId, byte raidBossLevel)
    {
        DragonArenaGameManager.dragonRoomId = roomId;
        NetworkGameManager.Level = raidBossLevel;
    }

    [PunRPC]
    private void TeleportPlayersToBossRaid(string roomId, byte avgUserLevel, long[] masterPlayersId, byte[] masterPlayersLevel, long raidMobs, byte bossLevel, byte mobLevel, byte whoCreateRoom)
    {
        string gamePrefix = "BossArena";

        // Must run before the scene name is looked up, because that name depends on the boss type
        // set here.
        SetBossType(raidMobs);

        string sceneName = Common.Utils.EnumExtention.GetBossSeceneName(BossRaidGameManager.BossType);

        Action setCustomRaidParameters = delegate()
        {
            SetBossRaidParametrs(roomId, avgUserLevel, raidMobs, bossLevel, mobLevel);
        };
        TeleportPlayersToCustomRaid(roomId, masterPlayersId, masterPlayersLevel, whoCreateRoom, gamePrefix, sceneName, setCustomRaidParameters);
    }

    private void SetBossType(long raidMobs)
    {
        RaidMobType bossType = RaidMobType.None;
        var mobTypes = new List<RaidMobType>(4);

        var values = Obravel.Extentions.EnumExt.Elements<RaidMobType>();

        // Every enum member whose bit is set in the mask is sorted into boss or mob. If several
        // boss bits are set, the last one listed wins.
        foreach (var t in values)
        {
            if ((raidMobs & (long)t) == 0)
            {
                continue;
            }
            if (EnumExtention.IsBoss(t))
            {
                bossType = t;
            }
            else
            {
                mobTypes.Add(t);
            }
        }

        BossRaidGameManager.BossType = bossType;
        BossRaidGameManager.MobTypes = mobTypes.ToArray();
    }

    private void SetBossRaidParametrs(string roomId, byte avgUserLevel, long raidMobs, byte bossLevel, byte mobLevel)
    {
        BossRaidGameManager.roomId = roomId;
        Log.w("TeleportPlayersToBossRaid avgLvl={0}:bossLevel={1}:mobLevel={2}:raidMobs={3}", avgUserLevel, bossLevel, mobLevel, raidMobs);
        NetworkGameManager.Level = bossLevel;
        NetworkGameManager.MobLevel = mobLevel;

        BossRaidGameManager.AvgUserLevel = avgUserLevel;
        // The player count here is the local slot count rather than the length of the received
        // list.
        NetworkGameManager.CountPlayers = _memberNeeds;
    }

    private void TeleportPlayersToCustomRaid(string roomId, long[] masterPlayersId, byte[] masterPlayersLevel, byte whoCreateRoom,
            string gamePrefix, string sceneName, Action setCustomRaidParameters)
    {
        // Adopts the master's lists so this client works from the same slot layout the master
        // used.
        _playersId = masterPlayersId;
        _playersLevel = masterPlayersLevel;

        bool createRoom;
        // Clients whose user is not in the master's list skip the teleport; every client then
        // empties its slots either way.
        if (IsPlayerAtSpot(masterPlayersId, whoCreateRoom, out createRoom))
        {
            setCustomRaidParameters();
            StartTeleport(roomId, createRoom, gamePrefix, sceneName);
        }

        ResetPlayers();
    }

    private void StartTeleport(string roomId, bool creater, string gamePrefix, string sceneName)
    {
        if (creater)
        {
            // The room name joins the raid prefix, the current elevator floor and the shared id,
            // for example "Dragon" with floor 3 gives "Dragon3_" followed by the id.
            var roomName = string.Format("{0}{1}_{2}", gamePrefix, Elevator.CurrentFloor, roomId);
            // Only the creator leaves and creates the new room; the rest load the scene directly,
            // after a longer wait.
            StartCoroutine("StartLeadTeleport", new object[] {roomName, sceneName});
        }
        else
        {
            StartCoroutine("StartTeleportToArena", sceneName);
        }
    }
    #endregion
}
