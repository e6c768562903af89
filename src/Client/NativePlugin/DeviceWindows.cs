/*
 * Adapts Device for PC builds: it reports the channel as "PC" and turns host-app calls into a log
 * line that returns an empty string.
 */
using LitJson;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Net.NetworkInformation;
using System.Windows.Forms;
using UnityEngine;

namespace Client.NativePlugin
{
    public class DeviceWindows : Device
    {
        public override string GetChannel()
        {
            return "PC";
        }

        public override string CallClientFun(string funName, Dictionary<string, string> args = null)
        {
            Debug.Log("Mobile Only");
            return "";
        }

        bool bQuit = false;

    }
}
