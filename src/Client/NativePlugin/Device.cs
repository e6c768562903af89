/*
 * Supplies default device services for Unity builds: channel, device name, identifier and memory
 * come from UnityEngine.SystemInfo, while phone, store, permission and messaging features only log
 * a message and return an empty, zero or false value. Platform subclasses override the virtual
 * members. CallClientFun encodes a request to the host app as JSON, and QuitApp uses it to hand
 * control back when the game is not running in the Unity model.
 */
using System;
using System.Collections.Generic;
using AOT;
using LitJson;
using Newtonsoft.Json;
using UnityEngine;

namespace Client.NativePlugin
{
    public class Device : MonoBehaviour
    {
        public virtual string GetURLConnection()
        {
            LogUtils.Log("mobile only");
            return "";
        }

        public virtual string GetChannel()
        {
            return "Android";
        }

        public virtual string GetDeviceName()
        {
            return SystemInfo.deviceName;
        }

        public virtual string GetIdentifier()
        {
            return SystemInfo.deviceUniqueIdentifier;
        }

        public virtual string GetTotalMemory()
        {
            // Example: a systemMemorySize of 8192 gives "8192MB".
            return StringUtils.LinkText(SystemInfo.systemMemorySize.ToString(), "MB");
        }

        public virtual void OpenAppStore(string url)
        {
            LogUtils.Log("ios only!");
        }

        public virtual void GetMute(Action<string> action)
        {
            LogUtils.Log("Mobile Only");
        }

        public virtual int GetCamAuth()
        {
            // Zero is the default status here; no platform query is made.
            return 0;
        }

        public virtual int GetMicAuth()
        {
            return 0;
        }

        public virtual bool HasInstallWechat()
        {
            LogUtils.Log("mobole only");
            return false;
        }

        public virtual bool HasInstallBoxStudent()
        {
            LogUtils.Log("mobole only");
            return false;
        }

        public virtual bool OpenBoxStudent()
        {
            LogUtils.Log("mobole Only");
            return false;
        }

        public virtual void TelPhone(string phoneNumber)
        {
            LogUtils.Log("mobole onley");
        }

        public virtual void SystemMute(string code)
        {
            LogUtils.Log("iOS Only");
        }

        public virtual void OpenSystemSetting()
        {
            LogUtils.Log("iOS Only");
        }

        public virtual string GetFriendApp()
        {
            LogUtils.Log("mobile only");
            return "";
        }

        /// <summary>
        /// Builds and returns the JSON without sending it. For funName "backToNative" and no args
        /// the result is {"funName":"backToNative"}; any args are added as a nested "params" object
        /// of string pairs.
        /// </summary>
        public virtual string CallClientFun(string funName, Dictionary<string, string> args = null)
        {
            JsonData jd = new JsonData();
            jd["funName"] = funName;
            if (args != null)
            {
                JsonData innerJd = new JsonData();
                foreach (KeyValuePair<string, string> kv in args)
                {
                    innerJd[kv.Key] = kv.Value;
                }

                jd["params"] = innerJd;
            }

            return jd.ToJson();
        }

        public void QuitApp()
        {
            // In the Unity model the application quits; otherwise the request goes through the
            // virtual CallClientFun, so a subclass override decides what happens, and
            // DeviceWindows's override only logs and returns an empty string.
            if (GameConfig.Singleton.GetModel() == GameModel.Unity)
            {
                Application.Quit();
                return;
            }
            CallClientFun("backToNative");
        }
    }
}
