using System;
using System.IO;

namespace Client.Utility
{
    public class URL
    {
        public string URLString { get; private set; }

        /// <summary>
        /// The file:// URL of a path; an empty path gives an empty URL.
        /// </summary>
        public static URL FileURLWithPath(string path)
        {
            return new URL { URLString = string.IsNullOrEmpty(path) ? string.Empty : new Uri(Path.GetFullPath(path)).AbsoluteUri };
        }
    }
}
