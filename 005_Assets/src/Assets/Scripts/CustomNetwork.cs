/*
 * Routes Photon traffic to the game's operation objects. The static constructor builds the
 * Operations registry, subscribes to the peer listener's responses and events, and points
 * BaseOperation's request sending at that listener. CustomNetwork must therefore be touched before
 * any operation sends. Raw responses and events are wrapped in custom types and dispatched by code
 * to the registered operation. Room custom properties are read and written directly through
 * PhotonNetwork.
 */
using System;

using Obravel.Operations.CustomOperations;
using Common.Operations.CustomOperations;
using Common.Operations;
using Common;
using Obravel.Operations;

public static class CustomNetwork
{
    public static readonly Operations Operations;
    static CustomNetwork() 
    { 
        Operations = new Operations();

        PhotonPeerListener.Instance.onResponse += OnOperationResponse;
        PhotonPeerListener.Instance.onEvent += OnEvent;
        BaseOperation.RequestAction = PhotonPeerListener.Instance.SendRequest;
    }

    public static bool IsRequestSent { get { return PhotonPeerListener.Instance.IsSended == 0; } }

    private static void OnOperationResponse(ExitGames.Client.Photon.OperationResponse operationResponse)
    {
        OnOperationResponse(new CustomOperationResponse(operationResponse.OperationCode, operationResponse.ReturnCode, operationResponse.Parameters));
    }

    private static void OnOperationResponse(CustomOperationResponse operationResponse)
    {
        // Unexpected return codes are only logged; the response is still handed to its operation
        // below.
        if (operationResponse.ReturnCode != (Int16)CustomErrorCode.None && operationResponse.ReturnCode != (Int16)CustomErrorCode.InfoAlreadyExists)
        {
            Obravel.Logger.Log.w("[CustomNetwork] OnOperationResponse ReturnCode {0}", (CustomErrorCode)operationResponse.ReturnCode);
        }

        var operation = default(BaseOperation);
        // A registered code whose entry is null is logged separately from an unknown code.
        if (Operations.TryGetOperation(operationResponse.OperationCode, out operation))
        {
            if (operation == null)
            {
                Obravel.Logger.Log.w("[CustomNetwork] Operation Response null by code : " + (CustomOperationCode)operationResponse.OperationCode);
            }
            else
            {
                operation.OnOperationResponse(operationResponse);
            }
        }
        else
        {
            Obravel.Logger.Log.w("[CustomNetwork] Response not identify with operation code: " + (CustomOperationCode)operationResponse.OperationCode);
        }
    }

    private static void OnEvent(ExitGames.Client.Photon.EventData eventData)
    {
        // MessageService receives every raw event before the code filter below.
        MessageService.ReceiveMessage(eventData);
        OnEvent(new CustomEventData(eventData.Code, eventData.Parameters));
    }

    private static void OnEvent(CustomEventData eventData)
    {
        // Any event code other than 100 is logged as an error and not dispatched.
        if (eventData.Code != 100)
        {
            Obravel.Logger.Log.e("Fail Parse event by id {0} {1}", eventData.Code, eventData.Parameters.Count);
            return;
        }

        var operation = default(BaseOperation);
        if (Operations.TryGetOperation(eventData.Code, out operation))
        {
            operation.OnEvent(eventData);
            Obravel.Logger.Log.w("[CustomNetwork] OnEvent not identify with code1: " + eventData);
        }
        else
        {
            Obravel.Logger.Log.w("[CustomNetwork] OnEvent not identify with code: " + eventData);
        }
    }

    /// <summary>
    /// Gets the custom property for the current room on the server (if provided key does not exist returns defaultValue)
    /// </summary>
    public static T GetRoom<T>(string key, T defaultValue)
    {
        // Requires a current room; a stored value of another type makes the cast throw.
        if (PhotonNetwork.room.customProperties.ContainsKey(key))
        {
            return (T)PhotonNetwork.room.customProperties[key];
        }
        return defaultValue;
    }

    /// <summary>
    /// Sets the custom property for the current room to the server (if provided key does not exist adds it with provided value, or edits value if key exists, provided data is serialized)
    /// </summary>
    public static void SetRoom<T>(string name, T value)
    {
        // Sets the key on the table read from the room, then sends that whole table.
        ExitGames.Client.Photon.Hashtable customProperties = PhotonNetwork.room.customProperties;
        customProperties[name] = value;
        PhotonNetwork.room.SetCustomProperties(customProperties, null, false);
    }
}
