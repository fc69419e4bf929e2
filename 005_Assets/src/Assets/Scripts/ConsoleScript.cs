/*
 * Destroys the assigned root object, with everything under it, when this component receives its
 * OnClick message.
 */
using Common.Operations;
using Common.Operations.GameServer;
using Common.Operations.RequestAndResponse;
using UnityEngine;
using ExitGames.Client.Photon;
using Common.Resources;
using Common;
using Common.Types;
using Common.Constants;
using Common.Operations.LocalOperations;
using Common.Helpers;
using Obravel.Net;

public class CloseBugreport : MonoBehaviour
{
 	public GameObject rootObject;

    void OnClick()
    {
        Destroy(rootObject);
    }	
}
