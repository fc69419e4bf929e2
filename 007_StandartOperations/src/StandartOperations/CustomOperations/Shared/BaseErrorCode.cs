/*
 * Short return codes. Generic outcomes sit near zero, and specific failures count down from
 * short.MaxValue (32767).
 */
namespace Obravel.Operations
{
    public enum BaseErrorCode : short
    {
        OperationDenied     = -3,
        OperationInvalid    = -2,
        InternalServerError = -1,
        /// <summary>
        /// BaseOperation.OnOperationResponse takes only this value as success; OkSecond still goes
        /// to the fail callback.
        /// </summary>
        Ok                  = 0,
        OkSecond            = 1,

        /// <summary>
        /// Worked values: GameFull is 32767 - 2 = 32765, and OperationFailed is 32767 - 42 = 32725.
        /// </summary>
        InvalidAuthentication       = short.MaxValue,
        GameIdAlreadyExists         = short.MaxValue - 1,
        GameFull                    = short.MaxValue - 2,
        GameClosed                  = short.MaxValue - 3,
        AlreadyMatched              = short.MaxValue - 4,
        ServerFull                  = short.MaxValue - 5,
        UserBlocked                 = short.MaxValue - 6,
        NoMatchFound                = short.MaxValue - 7,
        RedirectRepeat              = short.MaxValue - 8,
        GameIdNotExists             = short.MaxValue - 9,
        MaxCcuReached               = short.MaxValue - 10,
        InvalidRegion               = short.MaxValue - 11,
        CustomAuthenticationFailed  = short.MaxValue - 12,
        OperationFailed             = short.MaxValue - 42
    }
}
