// Stand-in for the Rewired input system: players whose buttons and axes the host sets, and a
// controller-disconnected event that the host raises.
using System;
using System.Collections.Generic;

namespace Rewired
{
    public interface IControllerTemplate
    {
    }

    public interface IControllerTemplateAxis
    {
    }

    public class ControllerStatusChangedEventArgs : EventArgs
    {
    }

    public class Player
    {
        private HashSet<string> held = new HashSet<string>();
        private HashSet<string> down = new HashSet<string>();
        private Dictionary<string, float> axes = new Dictionary<string, float>();

        public bool GetButtonDown(string actionName)
        {
            return down.Contains(actionName);
        }

        public bool GetButton(string actionName)
        {
            return held.Contains(actionName) || down.Contains(actionName);
        }

        public float GetAxis(string actionName)
        {
            return axes.TryGetValue(actionName, out float value) ? value : 0f;
        }

        /// <summary>
        /// Holds the button down from the next frame on; GetButtonDown is true in that frame only.
        /// </summary>
        public void Hold(string actionName)
        {
            if (held.Add(actionName))
            {
                down.Add(actionName);
            }
        }

        public void Release(string actionName)
        {
            held.Remove(actionName);
        }

        /// <summary>
        /// Down for one frame, then up.
        /// </summary>
        public void Press(string actionName)
        {
            down.Add(actionName);
        }

        public void SetAxis(string actionName, float value)
        {
            axes[actionName] = value;
        }

        internal void EndFrame()
        {
            down.Clear();
        }
    }

    public static class ReInput
    {
        private static Dictionary<int, Player> all = new Dictionary<int, Player>();

        public static PlayerHelper players { get; } = new PlayerHelper();

        public static event Action<ControllerStatusChangedEventArgs> ControllerDisconnectedEvent;

        public static void Disconnect()
        {
            ControllerDisconnectedEvent?.Invoke(new ControllerStatusChangedEventArgs());
        }

        internal static void EndFrame()
        {
            foreach (Player player in all.Values)
            {
                player.EndFrame();
            }
        }

        internal static void Reset()
        {
            all.Clear();
        }

        public class PlayerHelper
        {
            public Player GetPlayer(int playerId)
            {
                if (!all.TryGetValue(playerId, out Player player))
                {
                    all[playerId] = player = new Player();
                }
                return player;
            }

            public Player GetSystemPlayer()
            {
                return GetPlayer(-1);
            }
        }
    }
}
