// Stand-in for the Facebook SDK for Unity (v6, namespace Facebook): the sign-in service. Nobody is ever
// signed in on this machine: Init completes, and every call that needs a signed-in user answers an error.
using System;

namespace Facebook
{
    public delegate void InitDelegate();
    public delegate void FacebookDelegate(FBResult result);

    public static class FB
    {
        const string NotSignedIn = "Facebook: not signed in";

        public static bool IsInitialized { get; private set; }
        public static bool IsLoggedIn { get { return false; } }

        public static void Init(InitDelegate onInitComplete)
        {
            IsInitialized = true;
            if (onInitComplete != null) onInitComplete();
        }

        public static void Login(string scope, FacebookDelegate callback) { Fail(callback); }
        public static void API(string query, FacebookDelegate callback) { Fail(callback); }
        public static void Feed(string linkName, string linkCaption, string linkDescription, FacebookDelegate callback) { Fail(callback); }
        public static void AppRequest(string message, FacebookDelegate callback) { Fail(callback); }

        static void Fail(FacebookDelegate callback)
        {
            if (callback != null) callback(new FBResult(null, NotSignedIn));
        }
    }
}
