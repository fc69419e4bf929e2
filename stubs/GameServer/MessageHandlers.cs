// Stand-in for the game server's messages and support topic: a personal message that another player of the
// server writes to this account arrives as event 100 (MessageEvents.ChatMessageEvent.SendMessage) with the
// text, the sender and the time; UploadClientLog 149 keeps the client's uploaded logs (the server asks for
// them with the user's IsSyncClientLog flag, AccountSyncClientLog, cleared once they came).
using System;
using System.Collections.Generic;
using Common.Operations;
using ExitGames.Client.Photon;
using Obravel.Common;

namespace GameServerStandIn
{
    public static partial class GameServer
    {
        // The server asks the client for its logs (UserInfo's user row).
        public static bool AccountSyncClientLog;
        // The logs the client uploaded: its message and the log bytes.
        public static readonly List<KeyValuePair<string, byte[]>> UploadedLogs = new List<KeyValuePair<string, byte[]>>();
        static readonly bool messageHandlers = RegisterMessageHandlers();

        static bool RegisterMessageHandlers()
        {
            Resetting += () => { AccountSyncClientLog = false; UploadedLogs.Clear(); SentMessages.Clear(); RelationRows.Clear(); };

            Register((byte)CustomOperationCode.UploadClientLog, p =>
            {
                byte[] logs = (byte[])p[108];
                UploadedLogs.Add(new KeyValuePair<string, byte[]>(p.ContainsKey((byte)CustomParameterCode.Message) ? (string)p[(byte)CustomParameterCode.Message] : null, logs));
                AccountSyncClientLog = false;   // the logs came: the request is done
                return new Dictionary<byte, object>();
            });
            return true;
        }

        // Another player of the server writes to this account: the server sends the message on as an event.
        public static void MessageFrom(long userId, string text)
        {
            OtherPlayer sender = FindPlayer(userId);
            PushEvent(new EventData
            {
                Code = (byte)MessageEvents.ChatMessageEvent.SendMessage,
                Parameters = new Dictionary<byte, object>
                {
                    { (byte)CustomParameterCode.Message, text },
                    { (byte)CustomParameterCode.UserId, sender.UserId },
                    { (byte)CustomParameterCode.PartyName, sender.PartyName },
                    { (byte)CustomParameterCode.Created, CustomDate.Now }
                }
            });
        }
    }
}
