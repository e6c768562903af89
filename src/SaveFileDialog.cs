/*
 * Exposes the Win32 save-file dialog through P/Invoke into Comdlg32.dll, filling the passed
 * structure.
 */
using System.Runtime.InteropServices;

public class SaveFileDialog
{
    [DllImport("Comdlg32.dll", SetLastError = true, ThrowOnUnmappableChar = true, CharSet = CharSet.Auto)]
    public static extern bool GetSaveFileName([In, Out] SaveFileDlg ofd);

}
