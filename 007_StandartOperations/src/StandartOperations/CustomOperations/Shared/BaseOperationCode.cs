/*
 * Byte codes that identify operations, counted down from 254; BaseOperation casts incoming codes
 * to this enum for log text.
 */
namespace Obravel.Operations
{
    public enum BaseOperationCode : byte
    {
        Leave = 254,
        RaiseEvent = 253,
        SetProperties = 252,
        GetProperties = 251,
        Ping = 249,
        ChangeGroups = 248,
        Authenticate                 = 230,

        JoinLobby = 229,
        LeaveLobby = 228,
        CreateGame = 227,
        JoinGame = 226,
        JoinRandomGame = 225,
        DebugGame = 223,
        FiendFriends = 222
    }
}
