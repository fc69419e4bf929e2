using System;
using System.Net;
using System.Collections.Generic;

namespace PelviMex.Xbox
{
    public class XboxManager
    {
        public class XBOXAchievement : EventArgs
        {
            public XBOXAchievement(uint id, string name, string description, int gamerscore, bool isEarned, bool isSecret, string pictureUrl)
            {
                this.Id = id;
                this.Name = name;
                this.Description = description;
                this.Gamerscore = gamerscore;
                this.IsEarned = isEarned;
                this.IsSecret = isSecret;
                this.PictureUrl = pictureUrl;
            }
            public uint Id { get; private set; }
            public string Name { get; private set; }
            public string Description { get; private set; }
            public int Gamerscore { get; private set; }
            public bool IsEarned { get; set; }
            public bool IsSecret { get; private set; }
            public string PictureUrl { get; private set; }
        }

        public class XBOXAchievementList : EventArgs
        {
            public XBOXAchievementList(List<XBOXAchievement> achList)
            {
                this.AchList = achList;
            }
            public List<XBOXAchievement> AchList { get; private set; }
        }

        public class ExchangeMessagesArgs : EventArgs
        {
            public ExchangeMessagesArgs(bool isAble)
            {
                this.IsAble = isAble;
            }
            public bool IsAble { get; private set; }
        }

        public class CanPlayMultiplayeArgs : EventArgs
        {
            public CanPlayMultiplayeArgs(bool isAble)
            {
                this.IsAble = isAble;
            }
            public bool IsAble { get; private set; }
        }

        public class XBOXProfile : EventArgs
        {
            public XBOXProfile(string gamertag, string gamerPictureUrl)
            {
                this.Gamertag = gamertag;
                this.GamerPictureUrl = gamerPictureUrl;

            }
            public string Gamertag { get; private set; }
            public string GamerPictureUrl { get; private set; }
        }

        public class XBOXIdentity : EventArgs
        {
            public XBOXIdentity(string gamertag, UInt64 xuid)
            {
                this.Gamertag = gamertag;
                this.XUID = xuid;
            }
            public string Gamertag { get; private set; }
            public UInt64 XUID { get; private set; }
        }

        public enum ErrorAction
        {
            None,                   // nothing to do, just displa the error message
            RetrySignIn,            // retry the sign-in
            RouteToXboxSite,        // point the user to xbox.com
            RouteToGamesApp,        // point the user to Gamesapp
            DisplayErrorMessage     // display the error message returned
        };

        public class SignInErrorArg : EventArgs
        {
            public SignInErrorArg(int hresult, ErrorAction recommendAction, string errorString)
            {
                this.HResult = hresult;
                this.RecommendedAction = recommendAction;
                this.ErrorString = errorString;
            }
            public int HResult { get; private set; }
            public ErrorAction RecommendedAction { get; private set; }
            public string ErrorString { get; private set; }
        }

        public class UnlockedAchievementArgs : EventArgs
        {
            public UnlockedAchievementArgs(bool succes, uint id, int hresult)
            {
                this.Success = succes;
                this.Id = id;
                this.HResult = hresult;
            }
            public bool Success { get; private set; }
            public uint Id { get; private set; }
            public int HResult { get; private set; }
        }


        public class SignedOutArgs : EventArgs
        {
            public SignedOutArgs()
            {
                this.Error = new Exception();
            }
            public Exception Error { get; private set; }
        }


        public class PlayerInfoArgs : EventArgs
        {
            public PlayerInfoArgs(bool success, UInt64 xuid, string gamertag, string avatarURL, Exception error)
            {
                this.Success = success;
                this.XUID = xuid;
                this.Gamertag = gamertag;
                this.AvatarURL = avatarURL;
                this.Error = error;
            }
            public bool Success { get; private set; }
            public UInt64 XUID { get; private set; }
            public string Gamertag { get; private set; }
            public string AvatarURL { get; private set; }
            public Exception Error { get; private set; }
        }
     
        #region Fields
        private static Boolean isInited = false;
        private static Boolean isSignedIn = false;
        private static Boolean isFetchingProfile = false;
        private static Boolean isFetchingAchievements = false;
        private static Boolean isSigningIn = false;
        private static XBOXAchievementList _listAchievement = null;
        #endregion

        #region EventHandlers
        public static EventHandler<XBOXIdentity> SignedIntoXboxLIVE;
        public static EventHandler<XBOXProfile> FetchedXboxProfile;
        public static EventHandler<XBOXAchievementList> FetchedXboxAchievements;
        public static EventHandler<SignedOutArgs> SignedOut;
        public static EventHandler<SignInErrorArg> ErrorOcurred;
        public static EventHandler<UnlockedAchievementArgs> UnlockedAchievement;
        public static EventHandler<PlayerInfoArgs> ReceivedPlayerInfo;
        public static EventHandler<ExchangeMessagesArgs> CanExchangeMessagesResponse;
        public static EventHandler<CanPlayMultiplayeArgs> CanPlayMultiplayerResponse;
        #endregion

        #region Metodos publicos
        /// <summary>
        /// Metodo para inicializar la clase si es que no fue inicializada
        /// </summary>
        private static void Init()
        {
            if (!isInited)
            {               
                isInited = true;
            }
        }


        /// <summary>
        /// Metodo que empieza el proceso para hacer el signin en el titulo
        /// </summary>
        public static void SignIn()
        {
            if (!isSigningIn)
            {
                Init();
                SignInAsync();
            }

        }

        /// <summary>
        /// Metodo para recargar los achievements
        /// </summary>
        public static void ReloadAchievements()
        {
                GetAchievements();
        }

        /// <summary>
        /// Metodo para recargar el perfil del usuario
        /// </summary>
        public static void ReloadProfile()
        {
                GetProfile();
        }

        

        /// <summary>
        /// Metodo para desbloquear un achievement
        /// </summary>
        /// <param name="id">id del achievement a desbloquear</param>
        public static void UnlockAchievement(uint id)
        {
                UnlockAchievementAsync(id);
        }

        /// <summary>
        ///Retrieves the Player info from a given XUID.
        /// </summary>
        /// <param name="XUID">XUID to extract the info from.</param>
        public static void GetPlayerInfo(UInt64 XUID)
        {
                GetPlayerInfoCompleted(null, XUID);
        }

        /// <summary>
        /// Complementary private method for GetPlayerInfo.
        /// </summary>
        private static void GetPlayerInfoCompleted(System.Net.DownloadStringCompletedEventArgs e, UInt64 XUID)
        {
            ReceivedPlayerInfo(null, new PlayerInfoArgs(true, XUID, "Gamertag_" + (XUID % 100), "http://avatar.xboxlive.com/avatar/SampleGamer/avatarpic-l.png", null));
        }
        #endregion

        #region Metodos privados

        /// <summary>
        /// Metodo privado para desbloquear achievements
        /// </summary>
        private static void UnlockAchievementAsync(uint id)
        {
            try
            {
                SetUnlockAchievement(id);
                UnlockedAchievement(null, new UnlockedAchievementArgs(true, id, 0));

                ReloadAchievements(); // refresh the achievement info

            }
            catch (Exception ex)
            {
                UnlockedAchievement(null, new UnlockedAchievementArgs(false, id, -1));
            }
            
        }

        /// <summary>
        /// Metodo privado para hacer signin
        /// </summary>
        private static void SignInAsync()
        {
            if (!isSignedIn && !isSigningIn)
            {
                try
                {
                    isSigningIn = true;
                    
                
                   isSigningIn = false;
                   isSignedIn = true;  

                XBOXIdentity ide = new XBOXIdentity("WWWWWWWWWWWWWWW", 0);
                SignedIntoXboxLIVE(null, ide);

                GetProfile();
                GetAchievements();
            }
            catch (Exception ex)
                {
                    isSigningIn = false;
                    
                    ErrorOcurred(null, CreateSignInErrorArg(ex));
                }
            }
        }

        /// <summary>
        /// Metodo privado para extraer los datos del perfil del usuario
        /// </summary>
        private static void GetProfile()
        {
            if (isSignedIn && !isFetchingProfile)
            {
                try
                {
                    isFetchingProfile = true;
                    isFetchingProfile = false;
                    FetchedXboxProfile(null, new XBOXProfile("WWWWWWWWWWWWWWW", "http://avatar.xboxlive.com/avatar/SampleGamer/avatarpic-l.png"));
                }
                catch (Exception ex)
                {
                    isFetchingProfile = false;
                    ErrorOcurred(null, CreateSignInErrorArg(ex));
                }
            }
        }

        /// <summary>
        /// Metodo privado para extraer los achievements del usuario
        /// </summary>
        private static void GetAchievements()
        {
            if (isSignedIn && !isFetchingAchievements)
            {
                try
                {
                    isFetchingAchievements = true;
                    isFetchingAchievements = false;

                    FetchedXboxAchievements(null, ListAchievement);
                }
                catch (Exception ex)
                {
                    isFetchingProfile = false;
                    ErrorOcurred(null, CreateSignInErrorArg(ex));
                }
            }
        }

        /// <summary>
        /// Metodo privado para extraer la lista de los achievements del usuario;
        /// si la lista esta nullo entonces se crea la lista de achvievements
        /// </summary>
        private static XBOXAchievementList ListAchievement
        {
            get
            {
                if (_listAchievement == null)
                    _listAchievement = CreateAchList();

                return _listAchievement;
            }
        }

        /// <summary>
        /// Metodo privado para desbloquear un achievement
        /// </summary>
        private static void SetUnlockAchievement(uint id)
        {
            
                    foreach (XBOXAchievement ach in ListAchievement.AchList)
                    {
                        if (ach.Id == id)
                            ach.IsEarned = true;
                    }
            
        }
 
        /// <summary>
        /// Metodo privado para crear una lista predeterminada de achievements
        /// </summary>
        private static XBOXAchievementList CreateAchList()
        {
            List<XBOXAchievement> achTemp = new List<XBOXAchievement>(20);

            for (int i = 0; i < 20; i++)
            {
                achTemp.Add(new XBOXAchievement((uint)(i+1), "Achievement " + i, "Test achievement " + i, 10, false, false, i%2 ==0? "C:\\Data\\SharedData\\EdmCache\\Games\\4e44138c\\ach1.png" : "ms-appdata:///local/Microsoft.Xbox/unearnedAchievement.png"));
            }
            return new XBOXAchievementList(achTemp);
        }
    
        /// <summary>
        /// Metodo privado para crear un objeto tipo ErrorArgs
        /// </summary>
        private static SignInErrorArg CreateSignInErrorArg(Exception ex)
        {
            int hresult = 1;
            string exceptionMssg = "";
            ErrorAction recommendedAction = ErrorAction.None;

                exceptionMssg = ex.Message;
                recommendedAction = ErrorAction.None;

            return new SignInErrorArg(hresult, recommendedAction, exceptionMssg);
        }
        #endregion

        #region CanExchangeMessages

        /// <summary>
        /// Metodo publico para saber si esque el titulo tiene la capacidad de enviar mensajes
        /// </summary>
        public static void CanExchageMessages()
        {
            CanExchangeMessagesAsync();
        }

        /// <summary>
        /// Metodo privado para saber si esque el titulo tiene la capacidad de enviar mensajes
        /// </summary>
        private static void CanExchangeMessagesAsync()
        {
            try
            {
                CanExchangeMessagesResponse(null, new ExchangeMessagesArgs(true));
            }
            catch (Exception ex)
            {
                CanExchangeMessagesResponse(null, new ExchangeMessagesArgs(false));
            }
        }

        #endregion

        #region CanPlayMultiplayer

        /// <summary>
        /// Metodo publico para saber si esque el titulo es capaz de jugar en multiplayer
        /// </summary>
        public static void CanPlayMultiplayer()
        {
            CanPlayMultiplayerAsync();
        }

        /// <summary>
        /// Metodo privado para saber si esque el titulo es capaz de jugar en multiplayer
        /// </summary>
        private static void CanPlayMultiplayerAsync()
        {
            try
            {
                bool resultado = true;
                CanPlayMultiplayerResponse(null, new CanPlayMultiplayeArgs(true));
            }
            catch (Exception ex)
            {
                CanPlayMultiplayerResponse(null, new CanPlayMultiplayeArgs(false));
            }
        }
        #endregion
    }
}
