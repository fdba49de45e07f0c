// Stand-in for the Steam client and its API. Steam is not running here: SteamManager.Initialized
// stays false unless the host signs the stand-in client in under a persona name.
using System.Collections.Generic;

namespace Steamworks
{
    public static class SteamManager
    {
        internal static string persona;

        public static bool Initialized
        {
            get { return persona != null; }
        }

        /// <summary>
        /// Starts the stand-in client signed in as the name; null stops it.
        /// </summary>
        public static void SignIn(string personaName)
        {
            persona = personaName;
            Callback<GameOverlayActivated_t>.handlers.Clear();
        }

        public static void OpenOverlay()
        {
            if (Initialized)
            {
                Callback<GameOverlayActivated_t>.Dispatch(new GameOverlayActivated_t { m_bActive = 1 });
            }
        }
    }

    public static class SteamFriends
    {
        public static string GetPersonaName()
        {
            return SteamManager.persona;
        }
    }

    public struct GameOverlayActivated_t
    {
        public byte m_bActive;
    }

    public class Callback<T>
    {
        public delegate void DispatchDelegate(T param);

        internal static List<DispatchDelegate> handlers = new List<DispatchDelegate>();

        public static Callback<T> Create(DispatchDelegate func)
        {
            handlers.Add(func);
            return new Callback<T>();
        }

        internal static void Dispatch(T param)
        {
            foreach (DispatchDelegate handler in handlers.ToArray())
            {
                handler(param);
            }
        }
    }
}
