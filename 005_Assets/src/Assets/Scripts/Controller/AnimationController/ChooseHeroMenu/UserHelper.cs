using System.Linq;

/// <summary>Checks a party name before it is sent to the server.</summary>
public static class UserHelper
{
    public const int MinNameLength = 3;
    public const int MaxNameLength = 12;

    public enum ErrorCode
    {
        None,
        Length,
        Format,
        Reserved,
        Banned,
    }

    public static ErrorCode IsValidUsername(string name)
    {
        if (string.IsNullOrEmpty(name) || name.Trim().Length < MinNameLength || name.Length > MaxNameLength)
        {
            return ErrorCode.Length;
        }
        if (name.Trim() != name || !name.All(c => char.IsLetterOrDigit(c) || c == ' ' || c == '_' || c == '-'))
        {
            return ErrorCode.Format;
        }
        if (!Autobanning.IsNicknameValid(name))
        {
            return ErrorCode.Reserved;
        }
        if (Autobanning.FilterMessage(name) != name)
        {
            return ErrorCode.Banned;
        }
        return ErrorCode.None;
    }
}
