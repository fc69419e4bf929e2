/*
 * Chooses and loads Photon server settings. PhotonServerSettings maps a ServerAddressOption to a
 * host, using its own ServerAddress for Custom and a fixed table for the other options.
 * PhotonSettings applies one-time network tuning and stores the chosen option as an int through
 * Keys. Outside the editor, it loads a settings asset from Resources whose name suffix depends on
 * that option.
 */
using System;
using UnityEngine;
using ChannelStorage.ServiceChannels;
using System.Collections.Generic;

[Serializable]
public class PhotonServerSettings : ServerSettings
{
	public enum ServerAddressOption
	{
		None,
		Custom,
		Local,
		Development,
		Test,
		Publish,
		Work,
		Beta,
		NorthAmerica,
		Europe,
		Asia,
		Global,
        Amazon,
	}

    /// <summary>
    /// Read by the ServerType field initializer, so it only affects instances created after a
    /// change.
    /// </summary>
    public static ServerAddressOption DefaultServerType = ServerAddressOption.Custom;

    public ServerAddressOption ServerType = DefaultServerType;

    public static string DefaultServerAddress = "127.0.0.1";

    /// <summary>
    /// Every enum member has an entry, so lookups for defined values do not throw. Local takes
    /// DefaultServerAddress when the dictionary is built, because that field is initialized first;
    /// later changes to it are not reflected here.
    /// </summary>
    public static readonly Dictionary<ServerAddressOption,string> ServerAddressDictionary = new Dictionary<ServerAddressOption, string> {
        { ServerAddressOption.None,           string.Empty},
        { ServerAddressOption.Custom,         string.Empty},
        { ServerAddressOption.Amazon,         string.Empty},
        { ServerAddressOption.Local,          DefaultServerAddress},
        { ServerAddressOption.Work,           "192.168.0.128"},
        { ServerAddressOption.Development,    "192.168.0.128"},
        { ServerAddressOption.Test,           "test.game-server.example"},
        { ServerAddressOption.Publish,        "prod.game-server.example"},
        { ServerAddressOption.Beta,           "beta.game-server.example"},
        { ServerAddressOption.NorthAmerica,   "na-live.game-server.example"},
        { ServerAddressOption.Europe,         "eu-live.game-server.example"},
        { ServerAddressOption.Asia,           "as-live.game-server.example"},
        { ServerAddressOption.Global,         "build-ia-150.game-server.example"},
    };

    public string GetServerAddress 
    {
        get 
        {
            // Custom uses the inherited ServerAddress field, and every other option uses the
            // table.
            switch(ServerType)
            {
                case ServerAddressOption.Custom:
                    return ServerAddress;
                default:
                    return ServerAddressDictionary[ServerType];
            }
        }
    }

	public override string ToString()
	{
		return string.Format("ServerType {0}, {1}", ServerType, base.ToString());
    }
}

public static class PhotonSettings
{
	private static bool _initedSetting = false;
    public static void InitSetting()
	{
		// Repeated calls do nothing; the flag is set only after all the settings below are
		// applied.
		if(_initedSetting) return;
		
		PhotonNetwork.autoJoinLobby = false;
		
		// Logs the MTU and resend limit before they are overwritten below.
		Obravel.Logger.Log.i("SetStartSettingToPhoton {0} {1} "
                                       , PhotonNetwork.networkingPeer.MaximumTransferUnit
		                               , PhotonNetwork.MaxResendsBeforeDisconnect);

        PhotonNetwork.networkingPeer.MaximumTransferUnit = 2048;
		PhotonNetwork.networkingPeer.DisconnectTimeout = 30000;
		PhotonNetwork.sendRate = 5;
		PhotonNetwork.sendRateOnSerialize = 5;
        PhotonNetwork.logLevel = PhotonLogLevel.ErrorsOnly;
		
		_initedSetting = true;
	}

    public static PhotonServerSettings.ServerAddressOption Server
    {
        get
        {
            // When the key is missing, the value is 0, which casts to None, so the -dev settings
            // are loaded.
            int value = Keys.GetInt("ServerAddressOption", 0);
            return (PhotonServerSettings.ServerAddressOption)value;
        }
        set
        {
            Keys.SetInt("ServerAddressOption", (int)value);
        }
    }

    public static PhotonServerSettings GetPhotonServerSettings()
	{
		string fname = "-dev";
		// In the editor, the -dev asset is always loaded whatever Server holds.
		if(!Application.isEditor) 
		{
            switch (Server)
            {
	            case PhotonServerSettings.ServerAddressOption.NorthAmerica:
	            case PhotonServerSettings.ServerAddressOption.Europe:
	            case PhotonServerSettings.ServerAddressOption.Asia:
					// The enum name becomes part of the asset name; for example, Europe loads
					// PhotonServerSettings-live-Europe.
					fname = "-live-"+Server;
	                break;
	            case PhotonServerSettings.ServerAddressOption.Test:
					fname = "-Test";
	                break;	
                case PhotonServerSettings.ServerAddressOption.Publish:
                    fname = "-Publish";
                    break;
                case PhotonServerSettings.ServerAddressOption.Global:
                    fname = "-Global";
                    break;
                default:
					fname = "-dev";
	                break;
            }
		}
		
		// Resources.Load returns null when no asset of that name and type exists, and the cast
		// lets null through.
		PhotonServerSettings serverSettings = (PhotonServerSettings)Resources.Load("PhotonServerSettings"+fname, typeof(PhotonServerSettings));
        return serverSettings;
    }
}
