// Stand-in for the StandaloneFileBrowser plug-in: no dialog is shown; the chosen paths come from the environment variable
// STUB_OPENFILEPANEL_PATHS ('|'-separated).
using System;
using System.IO;
using System.Linq;

namespace SFB
{
    /// <summary>
    /// Title and directory are ignored. A path is kept only when its extension matches a filter
    /// entry case-insensitively or an entry is "*"; with no filters every path is kept.
    /// </summary>
    public struct ExtensionFilter
    {
        public string Name;
        public string[] Extensions;

        public ExtensionFilter(string filterName, params string[] filterExtensions)
        {
            Name = filterName;
            Extensions = filterExtensions;
        }
    }

    public static class StandaloneFileBrowser
    {
        public static string[] OpenFilePanel(string title, string directory, ExtensionFilter[] extensions, bool multiselect)
        {
            var value = Environment.GetEnvironmentVariable("STUB_OPENFILEPANEL_PATHS");
            if (string.IsNullOrEmpty(value))
            {
                return new string[0];
            }
            var allowed = (extensions ?? new ExtensionFilter[0]).SelectMany(f => f.Extensions ?? new string[0]).ToList();
            var paths = value.Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries)
                .Where(p => allowed.Count == 0 || allowed.Any(e => e == "*" || string.Equals(e, Path.GetExtension(p).TrimStart('.'), StringComparison.OrdinalIgnoreCase)));
            return (multiselect ? paths : paths.Take(1)).ToArray();
        }
    }
}
