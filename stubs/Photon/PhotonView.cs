// Stand-in for Photon Unity Networking 1.x (PUN classic): PhotonView (the network identity of a
// GameObject, with RPCs delivered to this client's own [PunRPC] methods), Photon.MonoBehaviour,
// PhotonMessageInfo and PhotonStream. OnPhotonSerializeView is never called: PUN serializes views
// only when other players are in the room, and here this client is always alone.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[StandIn]
public class PhotonView : UnityEngine.MonoBehaviour
{
    public const int MAX_VIEW_IDS = 1000;
    static readonly Dictionary<int, PhotonView> views = new Dictionary<int, PhotonView>();

    int id;
    bool awake;
    public int ownerId;
    public object[] instantiationData { get; set; }

    // As PUN: the owner's actor number is viewID / MAX_VIEW_IDS (0 for scene views).
    public int viewID
    {
        get { return id; }
        set
        {
            Unregister();
            id = value;
            ownerId = value / MAX_VIEW_IDS;
            if (awake) Register();
        }
    }

    public bool isSceneView { get { return ownerId == 0; } }
    public PhotonPlayer owner { get { return PhotonNetwork.player.ID == ownerId ? PhotonNetwork.player : null; } }
    public bool isMine { get { return ownerId == PhotonNetwork.player.ID || (isSceneView && PhotonNetwork.isMasterClient); } }

    void Awake()
    {
        awake = true;
        // Views of a scene get their ids in the editor; scenes are not authored here, so a scene view gets a free one.
        if (id == 0) viewID = FreeViewID(0, null);
        else Register();
    }

    void OnDestroy()
    {
        Unregister();
    }

    void Register()
    {
        if (id == 0) return;
        PhotonView other;
        if (views.TryGetValue(id, out other) && other != this && other != null)
            Debug.LogError("PhotonView ID duplicate found: " + id + ". Another view uses it: " + other.name);
        views[id] = this;
    }

    void Unregister()
    {
        PhotonView current;
        if (id != 0 && views.TryGetValue(id, out current) && (object)current == this) views.Remove(id);
    }

    internal static int FreeViewID(int ownerActor, List<int> alsoTaken)
    {
        for (int sub = 1; sub < MAX_VIEW_IDS; sub++)
        {
            int candidate = ownerActor * MAX_VIEW_IDS + sub;
            PhotonView used;
            if ((!views.TryGetValue(candidate, out used) || used == null) && (alsoTaken == null || !alsoTaken.Contains(candidate))) return candidate;
        }
        throw new InvalidOperationException("AllocateViewID() failed. Actor " + ownerActor + " is out of view ids.");
    }

    internal static void DropDestroyed()
    {
        foreach (KeyValuePair<int, PhotonView> pair in new List<KeyValuePair<int, PhotonView>>(views))
            if (pair.Value == null) views.Remove(pair.Key);
    }

    public static PhotonView Find(int viewID)
    {
        PhotonView view;
        return views.TryGetValue(viewID, out view) && view != null ? view : null;
    }

    public static PhotonView Get(Component component) { return component.GetComponent<PhotonView>(); }
    public static PhotonView Get(GameObject gameObj) { return gameObj.GetComponent<PhotonView>(); }

    // This client is alone in its room: "Others" reach nobody, "All" runs the RPC here at once (as PUN does).
    public void RPC(string methodName, PhotonTargets target, params object[] parameters)
    {
        if (id == 0)
        {
            Debug.LogError("Illegal view ID:" + id + " method: " + methodName + " GO:" + name);
            return;
        }
        if (!PhotonNetwork.connected)
        {
            Debug.LogError("Cannot send messages when not connected. Either connect to Photon OR use offline mode!");
            return;
        }
        if (PhotonNetwork.room == null)
        {
            Debug.LogWarning("RPCs can only be sent in rooms. Call of \"" + methodName + "\" gets executed locally only, if at all.");
            return;
        }
        if (target == PhotonTargets.All) ExecuteRpc(methodName, parameters ?? new object[0]);
    }

    void ExecuteRpc(string methodName, object[] args)
    {
        PhotonMessageInfo info = new PhotonMessageInfo(PhotonNetwork.player, this);
        int receivers = 0;
        foreach (UnityEngine.MonoBehaviour behaviour in GetComponents<UnityEngine.MonoBehaviour>())
        {
            for (Type t = behaviour.GetType(); t != null && t != typeof(UnityEngine.MonoBehaviour); t = t.BaseType)
            {
                MethodInfo found = null;
                object[] callArgs = null;
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != methodName || !m.IsDefined(typeof(PunRPC), true)) continue;
                    callArgs = MatchArguments(m.GetParameters(), args, info);
                    if (callArgs != null) { found = m; break; }
                }
                if (found == null) continue;
                receivers++;
                found.Invoke(behaviour, callArgs);
                break;
            }
        }
        if (receivers == 0)
            Debug.LogError("PhotonView with ID " + id + " has no method \"" + methodName + "\" marked with the [PunRPC] property! Args: " + args.Length);
    }

    // As PUN: the arguments as sent, or with the PhotonMessageInfo added last, or all packed into one object[] parameter.
    static object[] MatchArguments(ParameterInfo[] ps, object[] args, PhotonMessageInfo info)
    {
        if (Fits(ps, args)) return args;
        object[] withInfo = new object[args.Length + 1];
        args.CopyTo(withInfo, 0);
        withInfo[args.Length] = info;
        if (Fits(ps, withInfo)) return withInfo;
        if (ps.Length == 1 && ps[0].ParameterType == typeof(object[])) return new object[] { args };
        return null;
    }

    static bool Fits(ParameterInfo[] ps, object[] args)
    {
        if (ps.Length != args.Length) return false;
        for (int i = 0; i < ps.Length; i++)
        {
            Type p = ps[i].ParameterType;
            if (args[i] == null ? p.IsValueType : !p.IsInstanceOfType(args[i])) return false;
        }
        return true;
    }

    public override string ToString()
    {
        return string.Format("View ({0}){1} on {2} {3}", id, ownerId, gameObject != null ? gameObject.name : "GO==null", isSceneView ? "(scene)" : string.Empty);
    }
}

namespace Photon
{
    [StandIn]
    public class MonoBehaviour : UnityEngine.MonoBehaviour
    {
        PhotonView pvCache;

        public PhotonView photonView
        {
            get
            {
                if (pvCache == null) pvCache = PhotonView.Get(this);
                return pvCache;
            }
        }
    }
}

public class PhotonMessageInfo
{
    public readonly PhotonPlayer sender;
    public readonly PhotonView photonView;

    internal PhotonMessageInfo(PhotonPlayer player, PhotonView view)
    {
        sender = player;
        photonView = view;
    }

    public override string ToString()
    {
        return string.Format("[PhotonMessageInfo: player='{0}']", sender);
    }
}

public class PhotonStream
{
    readonly bool write;
    readonly List<object> data;
    int current;

    public bool isWriting { get { return write; } }

    public void SendNext(object obj)
    {
        if (!write) { Debug.LogError("Error: you cannot write/send to this stream as it is reading!"); return; }
        data.Add(obj);
    }

    public object ReceiveNext()
    {
        if (write) { Debug.LogError("Error: you cannot read this stream that you are writing!"); return null; }
        return data[current++];
    }
}
