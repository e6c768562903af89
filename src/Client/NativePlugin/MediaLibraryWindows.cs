/*
 * Implements image picking on Windows and a base class for system dialogs. MediaLibraryWindows
 * opens the StandaloneFileBrowser file dialog and reports the result through the base class's
 * PickImageFinished and SeletePhotoFinished, calling the matching base method first in each
 * override. SystemDialog keeps one MessageParams of up to three callbacks for the dialog shown
 * last. OnSystemCallback later turns a numeric code string into a CallBackType and runs the slot
 * that code maps to, so a Show call must come before the code that answers it.
 */
using System;
using UnityEngine;

namespace Client.NativePlugin
{
    public class MediaLibraryWindows : MediaLibrary
    {
        /// <summary>
        /// Logs and returns a hard-coded true; no device is queried.
        /// </summary>
        public override bool IsCameraSupported()
        {
            bool result = true;
            LogUtils.Log($"[MediaLibrary] IsCameraSupported={result}");

            return result;
        }

        /// <summary>
        /// Only logs. The value is neither stored nor used on this platform.
        /// </summary>
        public override void SetAllowsImageEditing(bool _value)
        {
            LogUtils.Log("iOS only!");
        }

        public override void PickImage(eImageSource _source, float _scaleFactor, MediaLibrary.PickImageCompletion _onCompletion)
        {
            base.PickImage(_source, _scaleFactor, _onCompletion);
            // Single-selection dialog filtered to jpg and png. Only paths[0] is ever reported.
            var paths = SFB.StandaloneFileBrowser.OpenFilePanel("Open Project", "",
                    new[] { new SFB.ExtensionFilter("Image Files", "jpg", "png") }, false);

            if (paths != null && paths.Length > 0)
            {
                // A one-element array holding an empty string is handled like no selection: both
                // cases end as FAILED with an empty path.
                if (paths.Length == 1 && string.IsNullOrEmpty(paths[0]))
                {
                    PickImageFinished(string.Empty, ePickImageFinishReason.FAILED);
                    return;
                }

                PickImageFinished(paths[0], ePickImageFinishReason.SELECTED);
            }
            else
            {
                PickImageFinished(string.Empty, ePickImageFinishReason.FAILED);
            }
        }

        public override void SeletePhoto(Action<string[]> finishAction, Action<int> failAction, bool multiselect)
        {
            base.SeletePhoto(finishAction, failAction, multiselect);
            // Same dialog as PickImage with jpeg added and multiselect passed through, so several
            // paths may come back.
            var paths = SFB.StandaloneFileBrowser.OpenFilePanel("Open Project", "",
                new[] { new SFB.ExtensionFilter("Image Files", "jpg", "png" ,"jpeg") }, multiselect);

            // Each local path becomes a file URL string through Utility.URL.FileURLWithPath.
            // toPaths keeps the dialog's order, one entry per path.
            string[] toPaths = new string[paths.Length];
            for (int i = 0; i < paths.Length; i++)
            {
                toPaths[i] =  Utility.URL.FileURLWithPath(paths[i]).URLString;
            }

            if (paths != null && paths.Length > 0)
            {
                if (paths.Length == 1 && string.IsNullOrEmpty(paths[0]))
                {
                    SeletePhotoFinished(null, ePickImageFinishReason.FAILED);
                    return;
                }

                // On success the URL strings are reported, not the raw paths. On failure null is
                // reported instead of an array.
                SeletePhotoFinished(toPaths, ePickImageFinishReason.SELECTED);
            }
            else
            {
                SeletePhotoFinished(null, ePickImageFinishReason.FAILED);
            }
            
            
        }

        public override void UploadImage(Byte[] data, string key, string token, MediaLibrary.UpLoadImageCompletion _onCompletion)
        {
            base.UploadImage(data, key, token, _onCompletion);
        }
    }


    public class SystemDialog : MonoBehaviour
    {
        /// <summary>
        /// Holds up to three callbacks in the fixed slots Param0 to Param2. Which slot a button
        /// runs is decided by OnSystemCallback or by the platform override.
        /// </summary>
        public class MessageParams
        {
            /// <summary>
            /// Returns a new empty instance on every read, so each AddParam chain starts from empty
            /// slots rather than a shared object.
            /// </summary>
            public static MessageParams Params
            {
                get
                {
                    return new MessageParams();
                }
            }

            public MessageParams()
            {
            }

            public MessageParams(Action action)
            {
                Param0 = action;
                Param1 = null;
                Param2 = null;
            }

            public MessageParams(Action action0, Action action1)
            {
                Param0 = action0;
                Param1 = action1;
                Param2 = null;
            }

            public MessageParams(Action action0, Action action1, Action action2)
            {
                Param0 = action0;
                Param1 = action1;
                Param2 = action2;
            }

            public void Clear()
            {
                Param0 = null;
                Param1 = null;
                Param2 = null;
            }

            public Action Param0 { get; private set; }
            public Action Param1 { get; private set; }
            public Action Param2 { get; private set; }

            /// <summary>
            /// Fills the first null slot and returns this for chaining; for example,
            /// Params.AddParam(a).AddParam(b) gives Param0 = a and Param1 = b. When all three slots
            /// are taken the action is dropped without notice. Adding null leaves the slot free for
            /// the next call.
            /// </summary>
            public MessageParams AddParam(Action action)
            {
                if (Param0 == null)
                {
                    Param0 = action;
                }
                else if (Param1 == null)
                {
                    Param1 = action;
                }
                else if (Param2 == null)
                {
                    Param2 = action;
                }

                return this;
            }
        }

        /// <summary>
        /// Values run from 0 to 5 in declared order and are the integer codes OnSystemCallback
        /// receives. The rate-us codes use all three slots, Dialog_Yes and Dialog_No use Param0 and
        /// Param1, and Message_Ok uses Param0.
        /// </summary>
        public enum CallBackType
        {
            RateUs_Rate,
            RateUs_Remind,
            RateUs_Declined,

            Dialog_Yes,
            Dialog_No,
            Message_Ok,
        }

        /// <summary>
        /// Holds the callbacks of the most recently shown dialog. Each Show call replaces it, so
        /// the callbacks of an earlier dialog that was never answered are lost.
        /// </summary>
        protected MessageParams mMsgParam;

        /// <summary>
        /// The base versions only keep the callback and log the texts; no dialog is drawn here.
        /// </summary>
        public virtual void ShowRateUsPopUP(string title, string message, string rate, string remind, string declined, MessageParams callback)
        {
            mMsgParam = callback;
            LogUtils.Log(StringUtils.LinkText("ShowRateUsPopUP", "title=", title, "message=", message, "rate=", rate, "remind=", remind, "declined", declined));
        }

        public virtual void ShowDialog(string title, string message, string yes, string no, MessageParams callback)
        {
            mMsgParam = callback;
            LogUtils.Log(StringUtils.LinkText("ShowDialog", "title=", title, "message=", message, "yes=", yes, "no=", no));
        }

        public virtual void ShowMessage(string title, string message, string ok, MessageParams callback)
        {
            mMsgParam = callback;
            LogUtils.Log(StringUtils.LinkText("ShowMessage", "title=", title, "message=", message, "ok=", ok));
        }

        public void OnSystemCallback(string code)
        {
            if (mMsgParam == null)
                return;

            // Cleared before dispatch, so a repeated code cannot fire the callbacks twice and a dialog
            // that a callback shows keeps its own.
            MessageParams msgParam = mMsgParam;
            mMsgParam = null;
            // Example: code "4" parses to Dialog_No and runs Param1. A value outside 0 to 5
            // matches no case, so nothing runs, although the stored callbacks have already been
            // cleared.
            CallBackType codeType = (CallBackType)StringUtils.StringToInt(code);
            switch(codeType)
            {
                case CallBackType.RateUs_Rate:
                    {
                        if (msgParam.Param0 != null)
                            msgParam.Param0();
                    }
                    break;
                case CallBackType.RateUs_Remind:
                    {
                        if (msgParam.Param1 != null)
                            msgParam.Param1();
                    }
                    break;
                case CallBackType.RateUs_Declined:
                    {
                        if (msgParam.Param2 != null)
                            msgParam.Param2();
                    }
                    break;

                case CallBackType.Dialog_Yes:
                    {
                        if (msgParam.Param0 != null)
                            msgParam.Param0();
                    }
                    break;
                case CallBackType.Dialog_No:
                    {
                        if (msgParam.Param1 != null)
                            msgParam.Param1();
                    }
                    break;
                case CallBackType.Message_Ok:
                    {
                        if (msgParam.Param0 != null)
                            msgParam.Param0();
                    }
                    break;
            }
        }
    }
}
