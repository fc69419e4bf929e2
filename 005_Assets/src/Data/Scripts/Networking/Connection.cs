/*
 * Drives one client through a Photon session, from connecting to the master server, to joining or
 * switching rooms, to syncing account data before the caller is told the connection is ready.
 * ConnectToRoom stores the caller's success and failure actions and either connects first or goes
 * straight to JoinOrCreateRoom. Photon's callbacks then move control along: OnConnectedToMaster
 * runs one pending action, OnLeftRoom hands the next step to that same slot, and OnJoinedRoom
 * starts the sync chain. SyncInfoWithServer sends one request at a time (storage, then user info,
 * then client data), and each response handler calls it again until nothing is left, when
 * FinisConnection runs the success action. Disconnects either end a logout or start limited
 * reconnect attempts that depend on the room type.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using Common.Helpers;
using Common.Operations;
using Common.Operations.RequestAndResponse;
using Common.Types;
using static CustomNetwork;
using DataStructureLibrary;
using UnityEngine;
using Object = UnityEngine.Object;
using GameAnalyticsSDK;
using Obravel.Common;
using Obravel.Operations.CustomOperations;
using Obravel.Storage;
using Common;

/// <summary>
/// A single instance lives on a GameObject kept across scene loads, and Photon reaches its callback
/// methods by name. All state is held in instance fields that the callbacks share.
/// </summary>
public class Connection : Photon.MonoBehaviour
{
    /// <summary>
    /// The room type picks the room options in GetRoomOptions and the reconnect route in
    /// StartRecconectIfNeed.
    /// </summary>
    public enum RoomType
    {
        Offline,
        Castle,
        Raid,
    }

    /// <summary>
    /// Logout makes OnDisconnectedFromPhoton finish a requested disconnect instead of trying to
    /// reconnect, and Normal allows reconnects.
    /// </summary>
    private enum State
    {
        Normal,
        StayOnMaster,
        Logout
    }

#pragma warning disable 0414    
    /// <summary>
    /// When true, SyncUserInfoIfNeed sends a user-info request. ConnectToRoom sets it before a
    /// fresh connect and Disconnect sets it again; OnUserInfoHandler and OnClientData clear it.
    /// </summary>
    [SerializeField]
    private bool _needSyncUserInfoData = true;
#pragma warning restore 0414
    /// <summary>
    /// Starts true and is set again by Disconnect, and only OnSyncStorageHandler clears it, so
    /// storage is synced once per login.
    /// </summary>
    [SerializeField]
    private bool _needSyncStorage = true;

    const byte COUNT_MAX_IN_CASTLE_ROOM = 20;
    const byte COUNT_MAX_IN_RAID = 6;
    const float LIMIT_TIME_CONNECTION = 5f;
    /// <summary>
    /// Number of automatic reconnect attempts counted in currentTryConnection; once the count
    /// reaches this, a disconnect shows the reconnect alert instead.
    /// </summary>
    const int COUNT_TRY_CONNECTION = 3;
    const string PING_ADRESS = "8.8.8.8";
    const int TIME_TO_START_RESTART_GAME = 120 /*2 min.*/;

    /// <summary>
    /// _type is the room type asked for, and _currnetRoomType is the type of the room last joined
    /// (set in OnJoinedRoom). JoinOrCreateRoom compares the two when it switches rooms.
    /// </summary>
    [SerializeField]
    private RoomType _type;
    [SerializeField]
    private RoomType _currnetRoomType;
    [SerializeField]
    private State _state;
    [SerializeField]
    private LoginInfoKind _loginInfoKind;

    [SerializeField]
    private string _roomName;

    public bool SyncInfo = true;

    /// <summary>
    /// One-shot action that OnConnectedToMaster runs and then clears. It is filled by
    /// ConnectToMaster, by LeaveAndCreateNewRoom, by failed join calls that need a retry, and by
    /// OnLeftRoom.
    /// </summary>
    private Action _onConnectToMaster;
    /// <summary>
    /// One-shot failure action, run and cleared by FailConnect or OnResponseFail.
    /// </summary>
    private Action _onFail;
    private Action _onJoinRoom;
    /// <summary>
    /// Held only until OnLeftRoom, which moves it to _onConnectToMaster so that it runs once the
    /// client is back on the master server after leaving.
    /// </summary>
    private Action _onLeftRoom;
    /// <summary>
    /// Success action run once by FinisConnection. Reconnect paths pass it on again, so a retried
    /// connection still reports to the first caller.
    /// </summary>
    private Action _onComplete;
    private Action _onDisconnect;

    static private Connection _instance;

    private int shouldowntime;
    private static bool canConnect=false;

    public static bool ReconectAfterPause = true;

    /// <summary>
    /// The setter swaps a null or empty name for HomeGameManager.HomeRoomName and logs an error.
    /// </summary>
    private string RoomName
    {
        get
        {
            return _roomName;
        }
        set
        {
            if (!string.IsNullOrEmpty(value))
            {
                _roomName = value;
            }
            else
            {
                Obravel.Logger.Log.e("RoomName can't be IsNullOrEmpty, room set", new object[0]);
                _roomName = HomeGameManager.HomeRoomName;
            }
        }
    }

    private int currentTryConnection { get; set; }

    /// <summary>
    /// Created on first access. DontDestroyOnLoad keeps the object and its pending actions alive
    /// through scene changes.
    /// </summary>
    static public Connection Instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject go = new GameObject("Connection");
                _instance = go.AddComponent<Connection>();
                DontDestroyOnLoad(go);
            }
            return _instance;
        }
    }

    /// <summary>
    /// Unity calls this with true when the app goes to the background and with false when it comes
    /// back. PlayerPrefs are saved on pause so they survive if the process is killed.
    /// </summary>
    void OnApplicationPause(bool paused)
    {
        Logger.i("[CON] OnApplicationPause. Is pause {0}, message queue {1}.", paused, PhotonNetwork.isMessageQueueRunning);

        if (paused)
        {
            PlayerPrefs.Save();
            shouldowntime = CustomDate.Now;
        }
        else if (!PhotonNetwork.connected && ReconectAfterPause)
        {
            // No type or login kind is passed, so this reconnect asks for an Offline room as a
            // Guest, whatever _type held before the pause.
            ConnectToRoom(RoomName, _onComplete, _onFail);
        }
    }

    public void HaveInternetConnection(Action<bool> result)
    {
        Logger.i("HaveInternetConnection Start");
      result(true);
    }

    void Response_Completed(IAsyncResult result)
    {

        try
        {
            HttpWebRequest request = result.AsyncState as HttpWebRequest;
            HttpWebResponse response = request.EndGetResponse(result) as HttpWebResponse;

            bool success = (int)response.StatusCode < 299 && (int)response.StatusCode >= 200;

            Logger.i("(int)response.StatusCode {0}", (int)response.StatusCode);
            
            if (success)
            {
                canConnect = true;
            }
        }
        catch (Exception ex)
        {
            Logger.e("Exception {0}", ex.ToString());
        }
    }

    IEnumerator InternetConnection(Action<bool> result)
    {
        AlertManager.ShowLoadingAlert();

        float time = Time.time;
        canConnect = false;
        
        Ping pingMasterServer = null;

        try
        {
            pingMasterServer = new Ping(PING_ADRESS);
        }
        catch (Exception ex )
        {
            Logger.e("Couldn't create ping: " + ex.Message);

            result(true);
            pingMasterServer = null;
        }

        if(pingMasterServer == null) 
        {
            yield break;
        }

        while (!pingMasterServer.isDone && Time.time < time + 2)
        {
            yield return new WaitForEndOfFrame();
        }

        Logger.i("InternetConnection {0} {1} {2}", pingMasterServer.isDone, pingMasterServer.ip, pingMasterServer.time);

        canConnect = pingMasterServer.isDone && pingMasterServer.time < 2000 && pingMasterServer.time > 0;

        pingMasterServer.DestroyPing();

        AlertManager.HideLoadingAlert();

        Logger.i("HaveInternetConnection End {0}", canConnect);

        result(canConnect);
    }

    /// <summary>
    /// Nothing is stored when the early return is taken, so the earlier _onComplete and _onFail
    /// stay as they were. Otherwise both are replaced before any network call is made.
    /// </summary>
    public void ConnectToRoom(string roomName, Action onConnect, Action onFail, RoomType type = RoomType.Offline, LoginInfoKind loginInfoKind = LoginInfoKind.Guest)
    {
        _loginInfoKind = loginInfoKind;

        _state = State.Normal;

        RoomName = roomName;

        
        Logger.i("[CON] ConnectToRoom  {0} connected {1}",RoomName, PhotonNetwork.connected);

        // Skips all work only when the same type is asked for, the client is in a room with
        // exactly this name, and the type is not Castle. A Castle request always goes through the
        // full join and sync path.
        if (_type == type && PhotonNetwork.connected && _type != RoomType.Castle && PhotonNetwork.room != null && RoomName.Equals(PhotonNetwork.room.name))
        {
            if (onConnect != null) { onConnect(); }
            return;
        }

        _onComplete = onConnect;
        _onFail = onFail;
        _type = type;

        if (PhotonNetwork.connected == false)
        {
            // A fresh connection pauses game time and forces a user-info resync. FinisConnection
            // later unpauses and hides the alert, and so does the logout branch of
            // OnDisconnectedFromPhoton.
            AlertManager.ShowLoadingAlert(ShowReconnect);
            TimeScaleManager.Pause(true);
            _needSyncUserInfoData = true;
            ConnectToMaster(JoinOrCreateRoom);
        }
        else
        {
            JoinOrCreateRoom();
        }
    }

    /// <summary>
    /// When the client is not connected, onDisconnect runs at once. Otherwise it waits for
    /// OnDisconnectedFromPhoton, which sees State.Logout. Both sync flags are reset so that the
    /// next login resyncs storage and user info.
    /// </summary>
    public void Disconnect(Action onDisconnect = null)
    {
        if(AccountState.CurrentHero != null)
        {
            Logger.WriteInfo(LevelType.AUTH, LogOperation.NONE, 
                "Logout user {0}.",AccountState.CurrentHero.AccountId);
        }

        _state = State.Logout;
        _onDisconnect = onDisconnect;
        if (PhotonNetwork.connected)
        {
            AlertManager.ShowLoadingAlert();
            AccountState.OnLogout();
            PhotonNetwork.Disconnect();
        }
        else
        {
            if (_onDisconnect != null) { _onDisconnect(); }
            _onDisconnect = null;
        }

        _needSyncStorage = true;
        _needSyncUserInfoData = true;
    }

    /// <summary>
    /// JoinOrCreateRoom is put in _onConnectToMaster directly. LeaveRoom(null) leaves _onLeftRoom
    /// empty, so OnLeftRoom does not overwrite it, and the new room is joined once the client is
    /// back on the master server.
    /// </summary>
    public void LeaveAndCreateNewRoom(string roomName, Action onConnect, Action onFail, RoomType type)
    {
        RoomName = roomName;
        _type = type;

        _onComplete = onConnect;
        _onFail = onFail;

        _onConnectToMaster = JoinOrCreateRoom;

        LeaveRoom(null);
    }

    /// <summary>
    /// Example: Offline with "CastleFloor3" fails the first test and falls through to the last
    /// branch, giving 20 players and a visible room. Offline with any other name gives 3 players
    /// and a hidden room, Raid gives 6 and visible, and Castle gives 20 and visible.
    /// </summary>
    RoomOptions GetRoomOptions()
    {
        RoomOptions roomOptions = new RoomOptions();

        if (_type == RoomType.Offline &&
            (RoomName == null || !RoomName.Contains("CastleFloor")))
        {
            roomOptions.maxPlayers = 3;
            roomOptions.isOpen = true;
            roomOptions.isVisible = false;
        }
        else if (_type == RoomType.Raid)
        {
            roomOptions.maxPlayers = COUNT_MAX_IN_RAID;
            roomOptions.isOpen = true;
            roomOptions.isVisible = true;
        }
        else
        {
            roomOptions.maxPlayers = COUNT_MAX_IN_CASTLE_ROOM;
            roomOptions.isOpen = true;
            roomOptions.isVisible = true;
        }

        return roomOptions;
    }

    /// <summary>
    /// A floor of -1 sends the client to the server's recommended castle. Any other floor joins the
    /// room named by InfoGameManager.current. When the join call cannot be sent, JoinOrCreateRoom
    /// is queued to retry on the next master connection.
    /// </summary>
    void JoinToCastle()
    {
        if (Elevator.CurrentFloor == -1)
        {
            JointTocastleRecommenderRoom();
        }
        else
        {
            RoomName = InfoGameManager.current.RoomName;
            if (PhotonNetwork.JoinOrCreateRoom(RoomName, GetRoomOptions(), TypedLobby.Default) == false)
            {
                _onConnectToMaster = JoinOrCreateRoom;
            }
        }
    }

    /// <summary>
    /// Three cases apply. With no current room it joins or creates RoomName. In a room with another
    /// name it leaves first and follows up afterwards. Already in the wanted room, it moves
    /// straight to the data sync.
    /// </summary>
    void JoinOrCreateRoom()
    {
        Logger.i("[CON] JoinOrCreateRoom new:{0} old:{1}",RoomName, PhotonNetwork.room);

        if (PhotonNetwork.room == null || string.IsNullOrEmpty(PhotonNetwork.room.name))
        {
            Logger.i("[CON] JoinOrCreateRoom {0}  PhotonNetwork.JoinRoom", _type);

            if (_type == RoomType.Castle)
            {
                JoinToCastle();
            }
            else
            {
                if (_type == RoomType.Offline)
                {
                    // Resetting the floor to 0 means a later JoinToCastle or GameFull failure will
                    // not take the -1 recommendation path.
                    Elevator.CurrentFloor = 0;
                }

                if (PhotonNetwork.JoinOrCreateRoom(RoomName, GetRoomOptions(), TypedLobby.Default) == false)
                {
                    _onConnectToMaster = JoinOrCreateRoom;
                }
            }
        }
        else if (PhotonNetwork.room.name.Equals(RoomName) == false)
        {
            Logger.i("[CON] JoinOrCreateRoom {0} ChangeRoom {1}", _currnetRoomType, _type);
            // Moving into Castle from another room type goes to the recommended castle after
            // leaving. Any other change reruns this method, which then finds no room and takes the
            // first branch.
            var onleft = _type == RoomType.Castle && _currnetRoomType != _type ? new Action(JointTocastleRecommenderRoom) : JoinOrCreateRoom;
            LeaveRoom(onleft);
        }
        else
        {
            Logger.i("[CON] JoinToRoom sync {0} onConnect", _needSyncUserInfoData);

            SyncInfoWithServer();
        }
    }

    /// <summary>
    /// Returns the flag, so SyncInfoWithServer stops while the request is in flight.
    /// OnUserInfoHandler clears the flag and calls the chain again.
    /// </summary>
    bool SyncUserInfoIfNeed()
    {
        if (_needSyncUserInfoData == true)
        {
            Operations.UserInfoOp.SendRequest(OnUserInfoHandler, new UserInfoRequest(string.Empty, (byte)Language.CurrentLanguage(), (byte)AccountState.CurrentPlatform, AccountState.GetDeviceID, string.Empty), OnResponseFail);
        }

        return _needSyncUserInfoData;
    }

    /// <summary>
    /// The reply goes to OnGetCastleRoom and a failure goes to OnGetCastleRoomFail.
    /// </summary>
    void JointTocastleRecommenderRoom()
    {
        Logger.i("[CON]  JointTocastleRecommenderRoom");
        Operations.GetRecommendedCastleOp.SendRequest(OnGetCastleRoom, new GetRecommendedCastleRequest(), OnGetCastleRoomFail);
    }

    /// <summary>
    /// GetRecommendedCastleFailed falls back to the home room. Any other code picks a random floor
    /// from 10 to 98 (the int Range upper bound is exclusive) and joins that floor's room.
    /// </summary>
    void OnGetCastleRoomFail(short returnCode)
    {
        if (returnCode == (short)CustomErrorCode.GetRecommendedCastleFailed)
        {
            RoomName = HomeGameManager.HomeRoomName;
            PhotonNetwork.JoinOrCreateRoom(RoomName, GetRoomOptions(), TypedLobby.Default);
        }
        else
        {
            Elevator.CurrentFloor = UnityEngine.Random.Range(10, 99);
            RoomName = InfoGameManager.current.RoomName;
            JoinOrCreateRoom();
        }
    }

    /// <summary>
    /// The floor from the server decides RoomName. Because the floor is then no longer -1 (unless
    /// the server sent -1), JoinOrCreateRoom reaches JoinToCastle and joins by name instead of
    /// asking again.
    /// </summary>
    void OnGetCastleRoom(GetRecommendedCastleResponce response)
    {
        Logger.i("[CON]  OnGetCastleRoom {0}", response.Floor);

        Elevator.CurrentFloor = response.Floor;
        RoomName = InfoGameManager.current.RoomName;

        JoinOrCreateRoom();
    }

    /// <summary>
    /// End of a successful connect. It unpauses time, hides the loading alert and runs _onComplete
    /// once.
    /// </summary>
    void FinisConnection()
    {
        AlertManager.HideLoadingAlert();
        TimeScaleManager.Pause(false);

        CancelInvoke("FailConnect");

        if (_onComplete != null)
        {
            _onComplete();
            _onComplete = null;
        }
    }

    /// <summary>
    /// onLeave does not run on the leave event itself. OnLeftRoom defers it to the next
    /// OnConnectedToMaster.
    /// </summary>
    public void LeaveRoom(Action onLeave)
    {
        _onLeftRoom = onLeave;

        PhotonNetwork.LeaveRoom();
    }

    /// <summary>
    /// When ConnectUsingSettings refuses to start, the failure is reported through FailConnect at
    /// once. Otherwise onConnect runs from OnConnectedToMaster.
    /// </summary>
    public void ConnectToMaster(Action onConnect)
    {
        _onConnectToMaster = onConnect;
        _state = State.Normal;

        SetStartSettingToPhoton();

        if (PhotonNetwork.ConnectUsingSettings(AccountState.SendVersion) == false)
        {
            Logger.i("[CON] ConnectToMaster failed create connect");
            FailConnect();
        }
    }

    /// <summary>
    /// Auth values are built only while PhotonNetwork.AuthValues is null, so later connects reuse
    /// the first user id and parameters. When the active credentials are not logged in, Guest
    /// credentials are used.
    /// </summary>
    void SetStartSettingToPhoton()
    {
        PhotonSettings.InitSetting();
        PhotonNetwork.PhotonServerSettings = PhotonSettings.GetPhotonServerSettings();

        if (PhotonNetwork.AuthValues == null)
        {
            PhotonNetwork.AuthValues = new AuthenticationValues();
            PhotonNetwork.AuthValues.AuthType = CustomAuthenticationType.Custom;
            ICredentials credentials = CredentialsManager.Instance.ActiveCredentials;
            Logger.i("[CON] Active creditians {0}", credentials.LoginType);
            
            if(!credentials.IsLoggedIn)
            {
                Logger.w("[CON] Active creditians not loginned");
                credentials = CredentialsManager.Instance.GetCredentials(LoginInfoKind.Guest);
            }
            
            PhotonNetwork.AuthValues.UserId = credentials.UserId;
            
            PhotonNetwork.AuthValues.AuthGetParameters = credentials.AuthData.ToString();
        }

        Logger.i("[CON] ConnectToMaster address Address {0}, port {1}, appId {2}, version {3}",
            PhotonNetwork.PhotonServerSettings.ServerAddress,PhotonNetwork.PhotonServerSettings.ServerPort,
            PhotonNetwork.PhotonServerSettings.AppID, AccountState.SendVersion);
    }

    void OnConnectedToPhoton()
    {
        Logger.i("[CON] OnConnectedToPhoton");
    }

    /// <summary>
    /// Runs the pending action, if any, and clears it after the call.
    /// </summary>
    void OnConnectedToMaster()
    {
        Logger.i("[CON] OnConnectedToMaster");

        if (_onConnectToMaster != null)
        {
            _onConnectToMaster();
            _onConnectToMaster = null;
        }
    }

    void OnJoinedLobby()
    {
        Logger.i("[CON] OnJoinLobby. PhotonNetwork.lobby: {0}.", PhotonNetwork.lobby);

        JoinOrCreateRoom();
    }

    void OnLeftLobby()
    {
        Logger.i("[CON] OnLeftLobby. PhotonNetwork.room: {0}.", PhotonNetwork.lobby);
    }

    void OnCreatedRoom()
    {
        Logger.i("[CON] OnCreatedRoom. Room {0}.",PhotonNetwork.room.name);
    }

    /// <summary>
    /// Records which type of room was actually entered, then starts the sync chain that ends in
    /// FinisConnection.
    /// </summary>
    void OnJoinedRoom()
    {
        Logger.i("[CON] OnJoinedRoom. Room {0}.", PhotonNetwork.room.name);
        _currnetRoomType = _type;
        SyncInfoWithServer();
    }

    void OnLeftRoom()
    {
        Logger.i("[CON] OnLeftRoom. {0}.", PhotonNetwork.connectionStateDetailed);

        if (_onLeftRoom != null)
        {
            _onConnectToMaster = _onLeftRoom;
            _onLeftRoom = null;
        }
    }

    /// <summary>
    /// Logout finishes the requested disconnect. A single-player session that is not online goes
    /// straight to the reconnect alert. Otherwise the client retries automatically up to
    /// COUNT_TRY_CONNECTION times, with the retry delayed by one frame's deltaTime through Invoke.
    /// </summary>
    void OnDisconnectedFromPhoton()
    {
        Logger.i("[CON] OnDisconnectedFromPhoton. Connection tries done {0}, current instance state {1}, connection required.",
            currentTryConnection,_state);

        if(_state == State.Logout)
        {
            AlertManager.HideLoadingAlert();
            TimeScaleManager.Pause(false);

            if(_onDisconnect != null) {
                _onDisconnect();
                _onDisconnect = null;
            }

            return;
        }

      if (AccountState.isSinglePlayer && !AccountState.isOnline) {
        ShowReconnect();
      } else if (currentTryConnection < COUNT_TRY_CONNECTION) {
				Invoke("StartRecconectIfNeed", Time.deltaTime);
			} else {
				ShowReconnect();
			}
    }

    /// <summary>
    /// When CredentialsManager.CanReconnect is false, the method returns before counting an
    /// attempt. Offline rebuilds the home room name and connects again, Raid falls back to Castle
    /// and rejoins a castle room, and Castle loads the map scene.
    /// </summary>
    void StartRecconectIfNeed()
    {
        if (CredentialsManager.CanReconnect == false) { return; }

        ++currentTryConnection;

        Logger.i("[CON] OnDisconnectedFromPhoton. Reconnect attempt {0}.", currentTryConnection);

        if (_type == RoomType.Offline)
        {
            HomeGameManager.ClearRoomName();
            RoomName = HomeGameManager.HomeRoomName;
            ConnectToRoom(RoomName, _onComplete ,_onFail, _type, _loginInfoKind);
        }
        else if (_type == RoomType.Raid)
        {
            _type = RoomType.Castle;
            JoinToCastle();
        }
        else if (_type == RoomType.Castle)
        {
            GoMap();
        }
    }

    /// <summary>
    /// The alert offers the main menu or a retry, and the retry reconnects to RoomName as Offline
    /// with the stored success and failure actions.
    /// </summary>
    void ShowReconnect()
    {
        DelegateButton.ButtonAction btn = () => { ConnectToRoom(RoomName, _onComplete, _onFail, RoomType.Offline); };
        AlertManager.ShowReconnectAlert(CustomErrorCode.ConnectionLost, GoHome, btn);
    }

    private void GoMap()
    {
        SceneLoader.LoadScene("MapScene", true);
    }

    void GoHome()
    {
        SceneLoader.LoadScene("MainMenu", true);
    }

    void GoVillage()
    {
        SceneLoader.LoadScene("HomeScene", true);
    }

    void DoLeaveRoom()
    {
        _state = State.StayOnMaster;
    }

    /// <summary>
    /// Setting Logout makes a following OnDisconnectedFromPhoton take the logout branch instead of
    /// starting automatic reconnects.
    /// </summary>
    void OnConnectionFail(DisconnectCause cause)
    {
        _state = State.Logout;
        Logger.w("[CON] OnConnectionFail cause:{0} ", cause);
        FailConnect();
    }

    /// <summary>
    /// For Offline, the saved home room name is cleared, so the next HomeRoomName read can give a
    /// different room. The failure action runs at most once.
    /// </summary>
    void FailConnect()
    {
        Logger.i("[CON] FailConnect type:{0} room: {1}", _type, RoomName);

        if (_type == RoomType.Offline)
        {
            HomeGameManager.ClearRoomName();
        }

        if (_onFail != null)
        {
            _onFail();
            _onFail = null;
        }
    }

    void OnFailedToConnectToPhoton(DisconnectCause cause)
    {
        Logger.i("[CON] OnFailedToConnectToPhoton {0}",cause);
        OnConnectionFail(cause);
    }

    /// <summary>
    /// The error code comes in as an object and is converted through its string to a short.
    /// GameFull on floor -1 asks for another recommended castle, and on any other floor it shows a
    /// retry alert. CastleIsOff offers a retry or the village. Any other code clears the home room
    /// name and retries at once.
    /// </summary>
    void OnPhotonJoinRoomFailed(object[] codeAndMsg)
    {
        Logger.w("[CON] OnPhotonJoinRoomFailed code:{0} msg {1}", codeAndMsg[0], codeAndMsg[1]);

        var code = (short)int.Parse(codeAndMsg[0].ToString());

        if (code == (short)CustomErrorCode.GameFull)
        {
            if (Elevator.CurrentFloor == -1)
            {
                JointTocastleRecommenderRoom();
            }
            else
            {
                AlertManager.ShowReconnectAlert(CustomErrorCode.GameFull, GoHome, JoinOrCreateRoom);
            }
        }
        else if (code == (short)CustomErrorCode.CastleIsOff)
        {
            AlertManager.ShowAlert(Language.Get("Errors:CastleOffGeneral.Title"), Language.Get("Errors:CastleOffGeneral.Message"),
                new DelegateButton.ButtonAction[] { JoinOrCreateRoom, GoVillage }, new string[] { Language.Get("General.OK"), Language.Get("General.Cancel") }, OnClickSound.SoundType.Click);
        }
        else
        {
            HomeGameManager.ClearRoomName();
            if (_type == RoomType.Offline)
                RoomName = HomeGameManager.HomeRoomName;
            JoinOrCreateRoom();
        }
    }

    /// <summary>
    /// Random-join failures are handled the same way as named-join failures.
    /// </summary>
    void OnPhotonRandomJoinFailed(object[] codeAndMsg)
    {
        Logger.w("[CON] OnPhotonRandomJoinFailed code:{0} msg {1}", codeAndMsg[0], codeAndMsg[1]);
        OnPhotonJoinRoomFailed(codeAndMsg);
    }

    /// <summary>
    /// Chat join notices are posted only in raids. A null player is logged and ignored.
    /// </summary>
    protected virtual void OnPhotonPlayerConnected(PhotonPlayer newPlayer)
    {
        if (newPlayer == null)
        {
            Logger.e("[Con] OnPhotonPlayerConnected fail null player");
            return;
        }

        Logger.i("New player connected: " + newPlayer.name + ", online: "+PhotonNetwork.countOfPlayers);

        if (AccountState.isRaid)
        {
            ChatUI.Instance.SystemMessage(newPlayer.name, Language.Get("Social:Chat.JoinedRoom"));
        }
    }

    /// <summary>
    /// Mirrors OnPhotonPlayerConnected: a leave notice is posted only in raids.
    /// </summary>
    protected virtual void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer)
    {
        if (otherPlayer == null) { return; }

        Logger.i("[CON] Player disconnected from the room: " + otherPlayer.name + ", players: "+PhotonNetwork.room.playerCount+", online: "+PhotonNetwork.countOfPlayers);

        if (AccountState.isRaid)
        {
            ChatUI.Instance.SystemMessage(otherPlayer.name, Language.Get("Social:Chat.LeftRoom"));
        }
    }

    /// <summary>
    /// Each SyncXIfNeed sends a request and returns true, which stops the chain until that reply
    /// calls this method again. Example after login: storage is sent and returns true; its handler
    /// clears the flag and calls again; user info is sent; its handler calls again; client data is
    /// sent only if the user changed or no first sync was received; once all three return false,
    /// FinisConnection runs.
    /// </summary>
    void SyncInfoWithServer()
    {
        if (!SyncStorageIfNeed() && !SyncUserInfoIfNeed() && !SyncClientDataIfNeed())
        {
            FinisConnection();
        }
    }

    /// <summary>
    /// Sends the local data as binary together with its hash code. OnClientData resets
    /// IsUserChanged, which stops this step from matching on that flag again.
    /// </summary>
    bool SyncClientDataIfNeed()
    {
        if (AccountState.LocalSettings.IsUserChanged || !AccountState.Progress.RecievedFirstSyncFromServer)
        {
            Operations.GetClientDataOp.SendRequest(OnClientData, new ClientDataRequest(LocalData.Instance.ToBinaryData(), LocalData.Instance.GetHashCode()), OnResponseFail);
            Logger.WriteInfo(LevelType.ACTION, LogOperation.REQUEST, 
                "Requesting client data from server."); 

            return true;
        }

        return false;
    }

    /// <summary>
    /// The offline storage is loaded first, so the request carries the locally saved
    /// StorageClient.Version and the server can answer with changes since that version.
    /// </summary>
    bool SyncStorageIfNeed()
    {
        if (_needSyncStorage == true)
        {
            StorageClient.TryLoadWithOfflineStorage();
            Logger.i("[CON] Update Storage data with version {0} to {1}", StorageClient.Version, Storage.Version);
            Operations.SyncStorageOp.SendRequest(OnSyncStorageHandler, new SyncStorageRequest(StorageClient.Version), OnResponseFail);

            return true;
        }

        return false;
    }

    /// <summary>
    /// Any failed sync request ends the flow here: the return code is ignored, the failure action
    /// runs once, and FinisConnection is not reached.
    /// </summary>
    void OnResponseFail(short returnCode)
    {
        if (_onFail != null)
        {
            _onFail();
            _onFail = null;
        }
    }

    void OnUserInfoHandler(UserInfoResponse response)
    {
        Logger.i("[CON] OnUserInfoHandler");
        ParseUseInfo(response);

        _needSyncUserInfoData = false;
        CredentialsManager.Instance.SetSocialConnections(response.SocialConnects);
        SyncInfoWithServer();
    }

    /// <summary>
    /// Deletions are applied before updates. The instance cache is cleared so cached objects are
    /// rebuilt from the new data, and the new version is stored and saved so that the next sync
    /// starts from it.
    /// </summary>
    void OnSyncStorageHandler(SyncStorageResponse response)
    {
        _needSyncStorage = false;

        if (response.Deleted != null)
        {
            Storage.Remove(response.Deleted);
        }

        if (response.Updated != null)
        {
            Storage.Set(response.Updated);
        }

        Storage.InstanceCache.Clear();
        StorageClient.Version = response.Version;

        PlayerPrefs.Save();

        InvDatabase.Instance.GetItemInfoWithStorage();

        SyncInfoWithServer();
    }

    /// <summary>
    /// Clearing both flags means that SyncStorageIfNeed, SyncUserInfoIfNeed and the IsUserChanged
    /// test in SyncClientDataIfNeed no longer match on the call that follows.
    /// </summary>
    void OnClientData(ClientDataResponse response)
    {
        AccountState.Progress.UpdateLocalData(response.ClientData, response.ClientDataHash);
        AccountState.LocalSettings.IsUserChanged = false;
        _needSyncUserInfoData = false;

        SyncInfoWithServer();
    }

    /// <summary>
    /// Rebuilds client state from the user-info reply. The quest list is replaced rather than
    /// merged, and local settings are reset when the user id differs from the last one seen or the
    /// device is new.
    /// </summary>
    void ParseUseInfo(UserInfoResponse response)
    {
        var user = UserResponseData.Deserialize(response.User);
        AccountState.ServerQuests = new List<Epic.Data.Common.QuestModel.BaseQuest>();
        foreach (var quest in response.Quests)
        {
            AccountState.ServerQuests.Add(Epic.Data.Common.QuestModel.BaseQuest.Create(QuestResponseData.Deserialize(quest)));
        }

        AccountState.UserInfo.SetResponceData(user);

        AccountState.UpdateReceivedHeroes(response.Heroes, response.Inventory);
        
        DelegateNotificationCenter.DefaultCenter.PostNotification(Hero.Unit, DelegateNotificationCenter.NotificationID.OnQuestUpdate);

        if (user.IsSyncClientLog)
        {
            SendBugReport.SendBugReportOperation("Automatic report send", 5);
        }

        if (AccountState.UserInfo.Id != AccountState.LocalSettings.LastUserId || ChooseHeroMenu.userAuthStateType == UserAuthStateType.NewDevice)
        {
            AccountState.LocalSettings.Reset(false);
        }

        // True when the party name fails validation. The name and hero-type choices are then
        // marked as not made, so the player must choose them again.
        var restoreLocalSettings = UserHelper.ErrorCode.None != UserHelper.IsValidUsername(AccountState.UserInfo.PartyName);

        AccountState.LocalSettings.NameChosen = !restoreLocalSettings;
        AccountState.LocalSettings.HeroTypeChosen = !restoreLocalSettings;

        //actualizamos el estado del jugador.
        AccountState.LocalSettings.IsPurchase = response.IsPurchase;

        var isNewUser = ChooseHeroMenu.userAuthStateType == UserAuthStateType.NewUser;

        // New users and Guest logins record this account and its current hero as the device's
        // user.
        if (isNewUser || CredentialsManager.Instance.ActiveCredentials.LoginType == LoginInfoKind.Guest)
        {
            AccountState.LocalSettings.DeviceUserId = AccountState.UserInfo.Id;
            AccountState.LocalSettings.DeviceUserLastHeroType = AccountState.CurrentHero.Type;
            AccountState.LocalSettings.DeviceUserLastHeroTypeExp = AccountState.CurrentHero.Exp;
        }

        // The Photon player name is set to the party name, which is the name raids show in join
        // and leave chat notices.
        PhotonNetwork.player.name = AccountState.UserInfo.PartyName;

        GameAnalytics.SettingsGA.SetCustomUserID(AccountState.UserInfo.Id.ToString());

        UpdatePromotions(user);

        LevelDungeonGameManager.Progress = DungeonLevelHelper.GetDungeonInfo(user.DungeonInfo);
        Common.Helpers.FinishTowerLevelHelper.ParseTowerInfo(user.TowerInfo, out InfinityTowerGameManager.maxFloor, out InfinityTowerGameManager.score);

        Logger.WriteInfo(LevelType.AUTH, LogOperation.RESPONSE,
            "User info received for {7}, name {8}, gold {9}, crystals {10}. Level progress: {5}, hp: {0}, mp: {1}, crystals per day: {2}, infinity tower floor: {3} and score: {4}, hero id: {6}",
            user.HealthPotionCount, user.ManaPotionCount, user.MagicBoxCount, InfinityTowerGameManager.maxFloor, InfinityTowerGameManager.score,
            user.LevelProgress, user.HeroId,
            user.Id, user.PartyName, user.Gold, user.Crystal);
    }

    /// <summary>
    /// Bit i-20 of Promotions marks item type i for i from 20 to 83, so bit 0 maps to 20 and bit 63
    /// to 83. Bits 0 to 11 of DailyPromotions map to types 84 to 95. Both sets are cleared first,
    /// so they match only this reply before promotions are loaded and generated.
    /// </summary>
    static void UpdatePromotions(UserResponseData userinfoResponce)
    {
        PromotionManager.oneTimePromoBought.Clear();
        for (int i = 20; i < 84; i++)
            if (CustomMask.BitIsSet(userinfoResponce.Promotions, i - 20)) PromotionManager.oneTimePromoBought.Add((ResourcesShopItemType)i);

        PromotionManager.dailyPromoOff.Clear();
        for (int i = 84; i <= 95; i++)
            if (CustomMask.BitIsSet(userinfoResponce.DailyPromotions, i - 84)) PromotionManager.dailyPromoOff.Add((ResourcesShopItemType)i);

        PromotionManager.LoadPromotion();
        PromotionManager.GeneratePromotions();
    }
}
