// Stand-in for Unity's PlayerPrefs (kept in <persistentDataPath>/PlayerPrefs.txt, one escaped key=value a line) and SystemInfo.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, string> s_Values;
        static string s_Path;

        static Dictionary<string, string> Values
        {
            get
            {
                var path = Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
                if (path != s_Path)
                {
                    s_Path = path;
                    s_Values = new Dictionary<string, string>();
                    if (File.Exists(path))
                    {
                        foreach (var line in File.ReadAllLines(path))
                        {
                            int i = line.IndexOf('=');
                            if (i > 0)
                            {
                                s_Values[Unescape(line.Substring(0, i))] = Unescape(line.Substring(i + 1));
                            }
                        }
                    }
                }
                return s_Values;
            }
        }

        static string Escape(string s)
        {
            return s.Replace("\\", "\\\\").Replace("\n", "\\n").Replace("\r", "\\r").Replace("=", "\\e");
        }

        static string Unescape(string s)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (c == '\\' && i + 1 < s.Length)
                {
                    c = s[++i];
                    c = c == 'n' ? '\n' : c == 'r' ? '\r' : c == 'e' ? '=' : c;
                }
                sb.Append(c);
            }
            return sb.ToString();
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Values.TryGetValue(key, out var v) ? v : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Values[key] = value ?? "";
            // Every change rewrites the whole file in this stub; Unity keeps changes in memory
            // until Save or quit.
            Save();
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return int.TryParse(GetString(key, null), out var v) ? v : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            SetString(key, value.ToString());
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            Values.Remove(key);
            Save();
        }

        public static void Save()
        {
            var values = Values;
            Directory.CreateDirectory(Path.GetDirectoryName(s_Path));
            File.WriteAllLines(s_Path, values.Select(kv => Escape(kv.Key) + "=" + Escape(kv.Value)));
        }
    }

    public static class SystemInfo
    {
        public static string deviceModel
        {
            get
            {
                const string dmi = "/sys/class/dmi/id/product_name";
                return File.Exists(dmi) ? File.ReadAllText(dmi).Trim() : Environment.OSVersion.Platform.ToString();
            }
        }

        public static string deviceName => Environment.MachineName;

        public static string deviceUniqueIdentifier
        {
            get
            {
                using (var md5 = MD5.Create())
                {
                    return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(Environment.MachineName)).Select(b => b.ToString("x2")));
                }
            }
        }

        public static string operatingSystem => Environment.OSVersion.ToString();

        public static int systemMemorySize
        {
            get
            {
                try
                {
                    var line = File.ReadLines("/proc/meminfo").First(l => l.StartsWith("MemTotal:"));
                    return (int)(long.Parse(line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)[1]) / 1024);
                }
                catch (Exception)
                {
                    return 0;
                }
            }
        }
    }
}
