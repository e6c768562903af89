using System.IO;
using UnityEngine;

public static class PathUtils
{
    public static string PersistentDataPath
    {
        get
        {
            return Application.persistentDataPath;
        }
    }

    public static string TempPath
    {
        get
        {
            return CombinePath(PersistentDataPath, "temp");
        }
    }

    /// <summary>
    /// Joins with one '/' between parts, so it serves URLs too: "http://h/a/" and "x" give "http://h/a/x".
    /// </summary>
    public static string CombinePath(params string[] paths)
    {
        string result = string.Empty;
        foreach (var path in paths)
        {
            result = result.Length == 0 ? path : StringUtils.LinkText(result.TrimEnd('/', '\\'), "/", path.TrimStart('/', '\\'));
        }
        return result;
    }

    /// <summary>
    /// Without recursive, the folder is made only when its parent exists.
    /// </summary>
    public static void DirectoryCreate(string path, bool recursive)
    {
        if (!Directory.Exists(path) && (recursive || Directory.Exists(Path.GetDirectoryName(path))))
        {
            Directory.CreateDirectory(path);
        }
    }

    public static void DirectoryDelete(string path, bool recursive)
    {
        if (Directory.Exists(path))
        {
            Directory.Delete(path, recursive);
        }
    }
}
