/*
 * File helpers over System.IO. Reads return null for a missing file instead of throwing, and
 * writes first create the whole folder chain of the target path.
 */
using System.IO;

public static class FileUtils
{
    public static string ReadAllText(string path)
    {
        return File.Exists(path) ? File.ReadAllText(path) : null;
    }

    public static void WriteAllText(string path, string contents)
    {
        // Passing recursive as true creates any missing parent folders, so a path several levels
        // deep works.
        PathUtils.DirectoryCreate(Path.GetDirectoryName(path), true);
        File.WriteAllText(path, contents);
    }

    public static void WriteAllBytes(string path, byte[] bytes)
    {
        PathUtils.DirectoryCreate(Path.GetDirectoryName(path), true);
        File.WriteAllBytes(path, bytes);
    }

    /// <summary>
    /// The whole file in memory, or null when it is missing.
    /// </summary>
    public static MemoryStream ReadFileByBytes(string path)
    {
        return File.Exists(path) ? new MemoryStream(File.ReadAllBytes(path)) : null;
    }
}
