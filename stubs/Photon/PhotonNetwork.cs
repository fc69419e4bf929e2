// Stand-in for Photon Unity Networking 1.x (PUN classic): PhotonNetwork, the static front of PUN,
// as a plain in-process Photon client and cloud. ConnectUsingSettings opens no socket: it hands the
// AuthValues to the game server stand-in (stubs/GameServer) and the connection callbacks arrive on a
// later frame. Rooms live in-process with this client as their only player and master client.
// PUN callbacks are sent by name to every active MonoBehaviour, as PUN's SendMonoMessage does.
// offlineMode works as in PUN: connected at once, local rooms, callbacks at once, nothing sent.
// ResetStandIn() (stand-in plumbing for tests) drops the connection, the room and the settings.
using System;
using System.Collections.Generic;
using UnityEngine;
using GameServerStandIn;

public static class PhotonNetwork
{
    public static readonly NetworkingPeer networkingPeer = new NetworkingPeer();

    public static ServerSettings PhotonServerSettings;
    public static AuthenticationValues AuthValues { get; set; }
    public static bool autoJoinLobby { get; set; }
    public static bool UsePrefabCache = true;
    public static Dictionary<string, GameObject> PrefabCache = new Dictionary<string, GameObject>();
    public static PhotonLogLevel logLevel = PhotonLogLevel.ErrorsOnly;
    public static int sendRate { get; set; }
    public static int sendRateOnSerialize { get; set; }
    public static bool isMessageQueueRunning { get; set; }
    public static TypedLobby lobby { get; set; }
    public static PhotonPlayer player { get; private set; }

    static PeerState state;
    static bool isOfflineMode;
    static Room currentRoom;
    static readonly List<GameObject> instantiated = new List<GameObject>();

    static PhotonNetwork()
    {
        autoJoinLobby = true;   // PUN's default; the game turns it off once a process (PhotonSettings.InitSetting), so a reset keeps it
        Defaults();
    }

    // Stand-in plumbing: back to a fresh, disconnected PUN (the peer's event subscribers stay).
    public static void ResetStandIn()
    {
        networkingPeer.Clear();
        networkingPeer.ResetSettings();
        state = PeerState.PeerCreated;
        isOfflineMode = false;
        currentRoom = null;
        instantiated.Clear();
        PhotonView.DropDestroyed();
        Defaults();
    }

    static void Defaults()
    {
        player = new PhotonPlayer(-1, string.Empty);
        PhotonServerSettings = (ServerSettings)Resources.Load("PhotonServerSettings", typeof(ServerSettings));
        AuthValues = null;
        UsePrefabCache = true;
        PrefabCache.Clear();
        logLevel = PhotonLogLevel.ErrorsOnly;
        sendRate = 20;
        sendRateOnSerialize = 10;
        isMessageQueueRunning = true;
        lobby = TypedLobby.Default;
        Host.BeforeFrame -= DispatchIncoming;
        Host.BeforeFrame += DispatchIncoming;
        Host.Busy -= IsBusy;
        Host.Busy += IsBusy;
    }

    static void DispatchIncoming()
    {
        if (isMessageQueueRunning) networkingPeer.DispatchIncomingCommands();
    }

    static bool IsBusy()
    {
        return isMessageQueueRunning && networkingPeer.HasIncoming;
    }

    public static bool offlineMode
    {
        get { return isOfflineMode; }
        set
        {
            if (value == isOfflineMode) return;
            if (value && connected)
            {
                Debug.LogError("Can't start OFFLINE mode while connected!");
                return;
            }
            networkingPeer.Clear();
            state = PeerState.PeerCreated;
            CleanupRoom();
            isOfflineMode = value;
            if (value) SendMonoMessage("OnConnectedToMaster");
        }
    }

    public static bool connected
    {
        get
        {
            if (isOfflineMode) return true;
            return state != PeerState.PeerCreated && state != PeerState.ConnectingToMasterserver && state != PeerState.Disconnecting;
        }
    }

    public static PeerState connectionStateDetailed
    {
        get
        {
            if (isOfflineMode) return currentRoom != null ? PeerState.Joined : PeerState.ConnectedToMaster;
            return state;
        }
    }

    public static Room room { get { return currentRoom; } }
    public static bool isMasterClient { get { return isOfflineMode || currentRoom != null; } }

    // The server counts only this client.
    public static int countOfPlayers { get { return connected && !isOfflineMode ? 1 : 0; } }
    public static int countOfPlayersInRooms { get { return currentRoom != null && !isOfflineMode ? 1 : 0; } }

    public static int MaxResendsBeforeDisconnect
    {
        get { return networkingPeer.SentCountAllowance; }
        set { networkingPeer.SentCountAllowance = Math.Max(3, Math.Min(10, value)); }
    }

    public static bool ConnectUsingSettings(string gameVersion)
    {
        if (state != PeerState.PeerCreated)
        {
            Debug.LogWarning("ConnectUsingSettings() failed. Can only connect while in state 'Disconnected'. Current state: " + state);
            return false;
        }
        if (PhotonServerSettings == null)
        {
            Debug.LogError("Can't connect: Loading settings failed. ServerSettings asset must be in any 'Resources' folder as: PhotonServerSettings");
            return false;
        }
        if (isOfflineMode)
        {
            Debug.LogWarning("ConnectUsingSettings() disabled the offline mode. No longer offline.");
            offlineMode = false;
        }
        isMessageQueueRunning = true;
        networkingPeer.ServerAddress = PhotonServerSettings.ServerAddress + ":" + PhotonServerSettings.ServerPort;
        state = PeerState.ConnectingToMasterserver;

        AuthenticationValues auth = AuthValues;
        bool accepted = GameServer.Authenticate(auth);
        networkingPeer.Later(() =>
        {
            SendMonoMessage("OnConnectedToPhoton");
            if (accepted)
            {
                EnterMaster();
                return;
            }
            // As PUN: the server refused the authentication and disconnects.
            state = PeerState.PeerCreated;
            networkingPeer.ServerAddress = string.Empty;
            if (auth != null && auth.AuthType == CustomAuthenticationType.Custom) SendMonoMessage("OnCustomAuthenticationFailed", "Custom authentication failed for user " + auth.UserId);
            else SendMonoMessage("OnConnectionFail", DisconnectCause.InvalidAuthentication);
            SendMonoMessage("OnDisconnectedFromPhoton");
        });
        return true;
    }

    // After authentication or after leaving a room the client is on the master server.
    static void EnterMaster()
    {
        if (autoJoinLobby)
        {
            state = PeerState.JoinedLobby;
            SendMonoMessage("OnJoinedLobby");
        }
        else
        {
            state = PeerState.ConnectedToMaster;
            SendMonoMessage("OnConnectedToMaster");
        }
    }

    public static void Disconnect()
    {
        if (isOfflineMode)
        {
            offlineMode = false;
            SendMonoMessage("OnDisconnectedFromPhoton");
            return;
        }
        if (state == PeerState.PeerCreated || state == PeerState.Disconnecting) return;
        networkingPeer.Clear();
        state = PeerState.Disconnecting;
        networkingPeer.Later(() =>
        {
            CleanupRoom();
            state = PeerState.PeerCreated;
            networkingPeer.ServerAddress = string.Empty;
            SendMonoMessage("OnDisconnectedFromPhoton");
        });
    }

    public static bool JoinOrCreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
    {
        if (string.IsNullOrEmpty(roomName))
        {
            Debug.LogError("JoinOrCreateRoom failed. A roomname is required. If you don't know one, how will you join?");
            return false;
        }
        return EnterRoom(roomName, roomOptions, true);
    }

    // In-process rooms exist only while this client is inside, so joining an existing one always fails.
    static bool EnterRoom(string roomName, RoomOptions options, bool create)
    {
        if (isOfflineMode)
        {
            if (currentRoom != null)
            {
                Debug.LogError("In offline mode you still have to leave a room to enter another.");
                return false;
            }
            JoinedRoom(roomName ?? "offline room", options, create);
            return true;
        }
        if (state != PeerState.ConnectedToMaster && state != PeerState.JoinedLobby)
        {
            Debug.LogError("Joining a room failed. Client is not on Master Server or not yet ready to call operations. Wait for callback: OnJoinedLobby or OnConnectedToMaster. State: " + state);
            return false;
        }
        PeerState onMaster = state;
        state = PeerState.Joining;
        networkingPeer.Later(() =>
        {
            if (create)
            {
                JoinedRoom(roomName, options, true);
                return;
            }
            state = onMaster;
            if (roomName == null) SendMonoMessage("OnPhotonRandomJoinFailed", (short)32760, "No match found");
            else SendMonoMessage("OnPhotonJoinRoomFailed", (short)32758, "Game does not exist");
        });
        return true;
    }

    static void JoinedRoom(string roomName, RoomOptions options, bool created)
    {
        currentRoom = new Room(roomName, options);
        player.ID = 1;
        if (!isOfflineMode) state = PeerState.Joined;
        if (created) SendMonoMessage("OnCreatedRoom");
        SendMonoMessage("OnJoinedRoom");
    }

    public static bool LeaveRoom()
    {
        if (isOfflineMode)
        {
            CleanupRoom();
            SendMonoMessage("OnLeftRoom");
            return true;
        }
        if (state != PeerState.Joined)
        {
            Debug.LogWarning("Not sending leave operation. State is not 'Joined': " + state);
            return false;
        }
        state = PeerState.Leaving;
        networkingPeer.Later(() =>
        {
            CleanupRoom();
            SendMonoMessage("OnLeftRoom");
            // The client goes back to the master server.
            networkingPeer.Later(EnterMaster);
        });
        return true;
    }

    // As PUN leaving a room: what this client instantiated over the network is destroyed.
    static void CleanupRoom()
    {
        foreach (GameObject go in instantiated) if (go != null) UnityEngine.Object.Destroy(go);
        instantiated.Clear();
        currentRoom = null;
        player.ID = -1;
    }

    public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, int group)
    {
        return Instantiate(prefabName, position, rotation, group, null);
    }

    public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, int group, object[] data)
    {
        if (currentRoom == null)
        {
            Debug.LogError("Failed to Instantiate prefab: " + prefabName + ". Client should be in a room. Current connectionStateDetailed: " + connectionStateDetailed);
            return null;
        }
        return DoInstantiate(prefabName, position, rotation, data, player.ID);
    }

    public static GameObject InstantiateSceneObject(string prefabName, Vector3 position, Quaternion rotation, int group, object[] data)
    {
        if (currentRoom == null || !isMasterClient)
        {
            Debug.LogError("Failed to InstantiateSceneObject prefab: " + prefabName + ". Client is not the MasterClient in a room.");
            return null;
        }
        return DoInstantiate(prefabName, position, rotation, data, 0);
    }

    // As PUN: the prefab's views get their new ids and data, the prefab is cloned, then told OnPhotonInstantiate.
    static GameObject DoInstantiate(string prefabName, Vector3 position, Quaternion rotation, object[] data, int ownerActor)
    {
        GameObject prefab;
        if (!UsePrefabCache || !PrefabCache.TryGetValue(prefabName, out prefab))
        {
            prefab = Resources.Load(prefabName, typeof(GameObject)) as GameObject;
            if (UsePrefabCache) PrefabCache.Add(prefabName, prefab);
        }
        if (prefab == null)
        {
            Debug.LogError("Failed to Instantiate prefab: " + prefabName + ". Verify the Prefab is in a Resources folder (and not in a subfolder)");
            return null;
        }
        // The game's prefabs carry a PhotonView; a blank stand-in prefab gets one.
        if (prefab.GetComponent<PhotonView>() == null) prefab.AddComponent<PhotonView>();

        PhotonView[] views = prefab.GetComponentsInChildren<PhotonView>(true);
        List<int> ids = new List<int>();
        foreach (PhotonView view in views)
        {
            ids.Add(PhotonView.FreeViewID(ownerActor, ids));
            view.viewID = ids[ids.Count - 1];
            view.instantiationData = data;
        }
        GameObject go = (GameObject)UnityEngine.Object.Instantiate(prefab, position, rotation);
        foreach (PhotonView view in views)
        {
            view.viewID = 0;
            view.instantiationData = null;
        }
        instantiated.Add(go);
        go.SendMessage("OnPhotonInstantiate", new PhotonMessageInfo(player, go.GetComponent<PhotonView>()), SendMessageOptions.DontRequireReceiver);
        return go;
    }

    public static void Destroy(GameObject targetGo)
    {
        if (targetGo == null) return;
        PhotonView view = targetGo.GetComponent<PhotonView>();
        if (view == null)
        {
            Debug.LogError("Failed to 'network-remove' GameObject because has no PhotonView components: " + targetGo);
            return;
        }
        if (!view.isMine && !isMasterClient)
        {
            Debug.LogError("Failed to 'network-remove' GameObject. Client is neither owner nor masterClient taking over for owner who left: " + view);
            return;
        }
        instantiated.Remove(targetGo);
        UnityEngine.Object.Destroy(targetGo);
    }

    // PUN's SendMonoMessage: one argument is passed as it is, several as one object[].
    internal static void SendMonoMessage(string methodName, params object[] parameters)
    {
        if (logLevel == PhotonLogLevel.Full) Debug.Log("PUN callback " + methodName);
        object value = parameters.Length == 0 ? null : parameters.Length == 1 ? parameters[0] : parameters;
        HashSet<GameObject> targets = new HashSet<GameObject>();
        foreach (UnityEngine.Object o in UnityEngine.Object.FindObjectsOfType(typeof(UnityEngine.MonoBehaviour)))
            targets.Add(((Component)o).gameObject);
        foreach (GameObject go in targets)
            if (go != null) go.SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
    }
}
