// Stand-in for the game's own Photon server (the "custom server" the client authenticates with and
// sends its custom operations to), in-process: custom authentication, a registry of operation
// handlers keyed by operation code, and events the server pushes to the client.
// The Photon stand-in (stubs/Photon) calls Authenticate and HandleOperation, and delivers the
// answers and pushed events to the client on a later frame.
//
// Adding handlers: in a file of this folder for the topic, write `partial class GameServer` with a static
// field whose initializer calls Register(code, handler) for each operation of the topic, e.g.
// `static readonly bool questHandlers = RegisterQuestHandlers();`; they all run once, before the first operation. A handler gets the request parameters and returns the
// response parameters (ReturnCode 0); to answer an error it throws OperationError(returnCode, message).
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;

namespace GameServerStandIn
{
    public class OperationError : Exception
    {
        public readonly short ReturnCode;
        public readonly Dictionary<byte, object> Parameters;

        public OperationError(short returnCode, string message, Dictionary<byte, object> parameters = null) : base(message)
        {
            ReturnCode = returnCode;
            Parameters = parameters;
        }
    }

    public static partial class GameServer
    {
        // Photon server return codes.
        public const short Ok = 0;
        public const short InternalServerError = -1;
        public const short OperationInvalid = -2;

        // made on first use: the topic files' field initializers register before this file's would run
        static Dictionary<byte, Func<Dictionary<byte, object>, Dictionary<byte, object>>> handlers;
        static readonly Queue<EventData> events = new Queue<EventData>();

        // The account that authenticated last (null before that).
        public static string UserId { get; private set; }
        public static string AuthGetParameters { get; private set; }

        // Raised by Reset(), after the server dropped its session, so that handlers can drop their data too.
        public static event Action Resetting;

        public static void Register(byte code, Func<Dictionary<byte, object>, Dictionary<byte, object>> handler)
        {
            if (handlers == null) handlers = new Dictionary<byte, Func<Dictionary<byte, object>, Dictionary<byte, object>>>();
            handlers[code] = handler;
        }

        // Custom authentication (or none) always accepts this machine's one account; other providers are not set up.
        public static bool Authenticate(AuthenticationValues auth)
        {
            if (auth != null && auth.AuthType != CustomAuthenticationType.Custom && auth.AuthType != CustomAuthenticationType.None)
                return false;
            UserId = auth != null ? auth.UserId : null;
            AuthGetParameters = auth != null ? auth.AuthGetParameters : null;
            return true;
        }

        public static OperationResponse HandleOperation(byte code, Dictionary<byte, object> parameters)
        {
            OperationResponse response = new OperationResponse { OperationCode = code };
            Func<Dictionary<byte, object>, Dictionary<byte, object>> handler;
            if (handlers == null || !handlers.TryGetValue(code, out handler))
            {
                UnityEngine.Debug.LogWarning("[GameServer] operation " + code + " is not handled by the server stand-in");
                response.ReturnCode = OperationInvalid;
                response.DebugMessage = "not handled by the server stand-in";
                response.Parameters = new Dictionary<byte, object>();
                return response;
            }
            LoadAccount();   // the account kept from the last start (AccountFile.cs)
            try
            {
                response.ReturnCode = Ok;
                response.Parameters = handler(parameters ?? new Dictionary<byte, object>()) ?? new Dictionary<byte, object>();
            }
            catch (OperationError error)
            {
                response.ReturnCode = error.ReturnCode;
                response.DebugMessage = error.Message;
                response.Parameters = error.Parameters ?? new Dictionary<byte, object>();
            }
            catch (Exception ex)
            {
                UnityEngine.Debug.LogError("[GameServer] operation " + code + " failed: " + ex);
                response.ReturnCode = InternalServerError;
                response.DebugMessage = ex.ToString();
                response.Parameters = new Dictionary<byte, object>();
            }
            SaveAccount();
            return response;
        }

        // Queues an event for the connected client; it arrives on the next frame.
        public static void PushEvent(EventData e)
        {
            if (e != null) events.Enqueue(e);
        }

        internal static int PendingEvents { get { return events.Count; } }
        internal static EventData TakeEvent() { return events.Count > 0 ? events.Dequeue() : null; }

        // Drops the session (account signed in, queued events); registered handlers stay.
        public static void Reset()
        {
            UserId = null;
            AuthGetParameters = null;
            events.Clear();
            Action resetting = Resetting;
            if (resetting != null) resetting();
        }
    }
}
