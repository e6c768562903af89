// The Win32 OPENFILENAME record for GetSaveFileName: the same layout as OpenFileDlg.
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
public class SaveFileDlg : OpenFileDlg
{
}
