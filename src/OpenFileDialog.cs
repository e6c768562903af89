/*
 * Exposes the Win32 open-file dialog through P/Invoke into Comdlg32.dll, filling the passed
 * structure.
 */
using System.Runtime.InteropServices;

public class OpenFileDialog
{
    [DllImport("Comdlg32.dll", SetLastError = true, ThrowOnUnmappableChar = true, CharSet = CharSet.Auto)]
    public static extern bool GetOpenFileName([In, Out] OpenFileDlg ofd);

}
