/*
 * Shows the three system dialogs as blocking Win32 message boxes, called through P/Invoke with no
 * owner window. The callback slot for the pressed button runs as soon as the box returns. This
 * path uses neither mMsgParam nor OnSystemCallback, and callback must not be null.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Client.NativePlugin
{
    public class SystemDialogWindows : SystemDialog
    {
        [DllImport("User32.dll", EntryPoint = "MessageBox", CharSet = CharSet.Auto, SetLastError = true, ThrowOnUnmappableChar = true)]
        public static extern int MessageBox(IntPtr handle, String message, String title, int type);

        /// <summary>
        /// The rate, remind and declined labels are not shown. Yes runs Param0, No runs Param1, and
        /// any other result, such as Cancel or closing the box, runs Param2.
        /// </summary>
        public override void ShowRateUsPopUP(string title, string message, string rate, string remind, string declined, MessageParams callback)
        {
            int result = MessageBox(IntPtr.Zero, message, title, (int)MessageBoxButtons.YesNoCancel);
            if (result == (int)DialogResult.Yes)
            {
                if (callback.Param0 != null)
                {
                    callback.Param0();
                }
            }
            else if (result == (int)DialogResult.No)
            {
                if (callback.Param1 != null)
                {
                    callback.Param1();
                }
            }
            else
            {
                if (callback.Param2 != null)
                {
                    callback.Param2();
                }
            }
        }

        /// <summary>
        /// OK and Cancel stand in for yes and no; a result other than these two runs nothing.
        /// </summary>
        public override void ShowDialog(string title, string message, string yes, string no, MessageParams callback)
        {
            int result = MessageBox(IntPtr.Zero, message, title, (int)MessageBoxButtons.OKCancel);
            if (result == (int)DialogResult.OK)
            {
                if (callback.Param0 != null)
                {
                    callback.Param0();
                }
            }
            else if (result == (int)DialogResult.Cancel)
            {
                if (callback.Param1 != null)
                {
                    callback.Param1();
                }
            }
        }

        public override void ShowMessage(string title, string message, string ok, MessageParams callback)
        {
            int result = MessageBox(IntPtr.Zero, message, title, (int)MessageBoxButtons.OK);
            if (result == (int)DialogResult.OK)
            {
                if (callback.Param0 != null)
                {
                    callback.Param0();
                }
            }
        }
    }
}
