/*
 * The plug-in host object is created on first access to any of the three properties, with the
 * Windows implementation of each component added. Each property then returns its component from
 * that one object, which DontDestroyOnLoad keeps alive across scenes.
 */
using Client.NativePlugin;
using UnityEngine;

namespace Client
{
    /// <summary>
    /// This platform's native plug-ins, on one GameObject that survives scene loads.
    /// </summary>
    public static class NativePlugins
    {
        private static GameObject mHost;

        public static Device device
        {
            get
            {
                return Host.GetComponent<Device>();
            }
        }

        public static MediaLibrary mediaLibrary
        {
            get
            {
                return Host.GetComponent<MediaLibrary>();
            }
        }

        public static SystemDialog systemDialog
        {
            get
            {
                return Host.GetComponent<SystemDialog>();
            }
        }

        private static GameObject Host
        {
            get
            {
                // In Unity, a destroyed object also compares equal to null, so a destroyed host is
                // built again here.
                if (mHost == null)
                {
                    mHost = new GameObject("NativePlugins");
                    Object.DontDestroyOnLoad(mHost);
                    mHost.AddComponent<DeviceWindows>();
                    mHost.AddComponent<MediaLibraryWindows>();
                    mHost.AddComponent<SystemDialogWindows>();
                }
                return mHost;
            }
        }
    }
}
