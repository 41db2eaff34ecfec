// Stand-in for Steamworks.NET and its SteamManager sample: the licence server. The client is up, but it never confirms
// ownership of the game: BIsSubscribedApp always answers false, and nothing turns that into a yes.
namespace Steamworks
{
    public struct AppId_t
    {
        public uint m_AppId;
        public AppId_t(uint id) { m_AppId = id; }
    }
    public static class SteamUtils
    {
        /// <summary>The app id named in steam_appid.txt beside the game, or 0.</summary>
        public static AppId_t GetAppID()
        {
            uint id = 0;
            if (System.IO.File.Exists("steam_appid.txt")) uint.TryParse(System.IO.File.ReadAllText("steam_appid.txt").Trim(), out id);
            return new AppId_t(id);
        }
    }
    public static class SteamApps
    {
        public static bool BIsSubscribedApp(AppId_t appId) => false;
    }
}

public class SteamManager : UnityEngine.MonoBehaviour
{
    public static bool Initialized => true;
}
