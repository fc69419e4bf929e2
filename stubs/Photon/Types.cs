// Stand-in for Photon Unity Networking 1.x (PUN classic): the plain data types of the PUN API:
// Room, PhotonPlayer, RoomOptions, TypedLobby, AuthenticationValues, ServerSettings (the settings
// asset the game subclasses), PhotonTargets, PeerState, DisconnectCause and the [PunRPC] attribute.
// The PUN enums and interfaces that the tree already holds (Assets/Scripts/Photon) are used from there.
using System;
using System.Collections.Generic;
using UnityEngine;
using Hashtable = ExitGames.Client.Photon.Hashtable;

public class Room
{
    readonly Hashtable properties = new Hashtable();

    internal Room(string name, RoomOptions options)
    {
        this.name = name;
        if (options != null)
        {
            maxPlayers = options.maxPlayers;
            open = options.isOpen;
            visible = options.isVisible;
        }
    }

    public string name { get; internal set; }
    public int maxPlayers { get; set; }
    public bool open { get; set; } = true;
    public bool visible { get; set; } = true;
    // Only this client is ever inside an in-process room.
    public int playerCount { get { return 1; } }
    public Hashtable customProperties { get { return properties; } }

    // As PUN: string keys are merged in (a null value removes the key) and the change is announced at once.
    // With expectedValues the (in-process) server sets them only if the room still holds those values.
    public void SetCustomProperties(Hashtable propertiesToSet, Hashtable expectedValues = null, bool webForward = false)
    {
        if (propertiesToSet == null) return;
        if (expectedValues != null)
            foreach (KeyValuePair<object, object> pair in expectedValues)
                if (!Equals(properties[pair.Key], pair.Value)) return;
        Hashtable changed = PhotonPlayer.MergeStringKeys(properties, propertiesToSet);
        PhotonNetwork.SendMonoMessage("OnPhotonCustomRoomPropertiesChanged", changed);
    }

    public override string ToString()
    {
        return string.Format("Room: '{0}' {1},{2} {3}/{4} players.", name, visible ? "visible" : "hidden", open ? "open" : "closed", playerCount, maxPlayers);
    }
}

public class PhotonPlayer
{
    readonly Hashtable properties = new Hashtable();

    internal PhotonPlayer(int actorID, string name)
    {
        ID = actorID;
        this.name = name;
    }

    public int ID { get; internal set; }
    public string name { get; set; }
    public Hashtable customProperties { get { return properties; } }

    public void SetCustomProperties(Hashtable propertiesToSet)
    {
        if (propertiesToSet == null) return;
        Hashtable changed = MergeStringKeys(properties, propertiesToSet);
        PhotonNetwork.SendMonoMessage("OnPhotonPlayerPropertiesChanged", this, changed);
    }

    internal static Hashtable MergeStringKeys(Hashtable target, Hashtable source)
    {
        Hashtable changed = new Hashtable();
        foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(source))
        {
            if (!(pair.Key is string)) continue;
            changed[pair.Key] = pair.Value;
            if (pair.Value == null) target.Remove(pair.Key);
            else target[pair.Key] = pair.Value;
        }
        return changed;
    }

    public override string ToString()
    {
        return string.IsNullOrEmpty(name) ? string.Format("#{0:00}", ID) : string.Format("'{0}'", name);
    }
}

public class RoomOptions
{
    public bool isVisible = true;
    public bool isOpen = true;
    public byte maxPlayers;
}

public class TypedLobby
{
    public string Name;
    public LobbyType Type;
    public static readonly TypedLobby Default = new TypedLobby();

    public TypedLobby() { Name = string.Empty; Type = LobbyType.Default; }

    public override string ToString() { return string.Format("lobby '{0}'[{1}]", Name, Type); }
}

public class AuthenticationValues
{
    public CustomAuthenticationType AuthType { get; set; } = CustomAuthenticationType.None;
    public string AuthGetParameters { get; set; }
    public string UserId { get; set; }

    public override string ToString()
    {
        return string.Format("AuthenticationValues UserId: {0}, GetParameters: {1}", UserId, AuthGetParameters);
    }
}

// PUN's settings asset (Resources/PhotonServerSettings); the game subclasses it.
[Serializable]
public class ServerSettings : ScriptableObject
{
    public string ServerAddress = "";
    public int ServerPort = 5055;
    public string AppID = "";

    public override string ToString()
    {
        return "ServerSettings: " + ServerAddress + ":" + ServerPort + " " + AppID;
    }
}

public enum PhotonTargets { All, Others }

public enum PeerState
{
    PeerCreated,
    ConnectingToMasterserver,
    ConnectedToMaster,
    JoinedLobby,
    Joining,
    Joined,
    Leaving,
    Disconnecting,
}

public enum DisconnectCause
{
    InvalidAuthentication = 32767,
}

[AttributeUsage(AttributeTargets.Method)]
public class PunRPC : Attribute { }
