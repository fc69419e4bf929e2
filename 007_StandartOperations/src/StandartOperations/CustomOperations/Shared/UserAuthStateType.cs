/*
 * Byte states for an authenticated user: normal, newly created, or on a new device.
 */
namespace Obravel.Operations
{
    public enum UserAuthStateType : byte
    {
        Normal = 0x00,
        NewUser = 0x01,
        NewDevice = 0x02,
    }
}
