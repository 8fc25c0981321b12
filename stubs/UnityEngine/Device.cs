// Stand-in for UnityEngine.Input, KeyCode, Touch, TouchPhase, Screen, SystemInfo, DeviceType and Network: an idle desktop of 1280x720 with no keys, mouse or touches pressed.
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Tab = 9,
        Return = 13,
        Escape = 27,
        Space = 32,
    }

    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Stationary = 2,
        Ended = 3,
        Canceled = 4,
    }

    public struct Touch
    {
        public Vector2 position;
        public Vector2 deltaPosition;
        public TouchPhase phase;
    }

    public static class Input
    {
        public static Vector3 mousePosition
        {
            get { return Vector3.zero; }
        }

        public static int touchCount
        {
            get { return 0; }
        }

        public static Touch[] touches
        {
            get { return new Touch[0]; }
        }

        public static float GetAxis(string axisName)
        {
            return 0f;
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return false;
        }

        public static bool GetMouseButton(int button)
        {
            return false;
        }
    }

    public static class Screen
    {
        private static int m_Width = 1280;
        private static int m_Height = 720;

        public static int width
        {
            get { return m_Width; }
        }

        public static int height
        {
            get { return m_Height; }
        }

        /// <summary>
        /// Takes effect at once and ignores fullscreen, while Unity applies a resolution change
        /// only after the current frame.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            m_Width = width;
            m_Height = height;
        }
    }

    public enum DeviceType
    {
        Unknown = 0,
        Handheld = 1,
        Console = 2,
        Desktop = 3,
    }

    public static class SystemInfo
    {
        private static string m_DeviceUniqueIdentifier;

        public static DeviceType deviceType
        {
            get { return DeviceType.Desktop; }
        }

        public static string deviceModel
        {
            get { return Environment.MachineName; }
        }

        public static string operatingSystem
        {
            get { return RuntimeInformation.OSDescription; }
        }

        public static string deviceUniqueIdentifier
        {
            get
            {
                if (m_DeviceUniqueIdentifier == null)
                {
                    string machineId = File.Exists("/etc/machine-id") ? File.ReadAllText("/etc/machine-id").Trim() : Environment.MachineName;
                    // Each install (its own persistent data folder) stands for its own device.
                    byte[] hash = SHA1.HashData(Encoding.UTF8.GetBytes(machineId + "|" + Application.persistentDataPath));
                    m_DeviceUniqueIdentifier = Convert.ToHexString(hash).ToLowerInvariant();
                }
                return m_DeviceUniqueIdentifier;
            }
        }
    }

    public struct NetworkPlayer
    {
        public string ipAddress
        {
            // Always the loopback address here, not the machine's own address.
            get { return "127.0.0.1"; }
        }
    }

    public static class Network
    {
        public static NetworkPlayer player
        {
            get { return new NetworkPlayer(); }
        }
    }
}
