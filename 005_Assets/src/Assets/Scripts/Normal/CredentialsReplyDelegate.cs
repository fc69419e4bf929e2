using System;
using Common.Types;

/// <summary>
/// Delegate for obtaining userdata
/// </summary>
/// <param name="credentials">Credentials data</param>
public delegate void CredentialsReplyDelegate(ICredentials credentials);
