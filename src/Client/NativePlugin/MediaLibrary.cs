/*
 * Base for the platform photo pickers. PickImage and SeletePhoto only store their callbacks; a
 * platform subclass shows its picker and later reports through PickImageFinished or
 * SeletePhotoFinished, which pass the result to those callbacks. A second pick before the first
 * one reports replaces the first pick's callbacks. UploadImage stands apart from the pickers and
 * posts through NetWorkManager.
 */
using System;
using System.IO;
using BestHTTP;
using UnityEngine;

namespace Client.NativePlugin
{
    /// <summary>
    /// Photo picking and upload. Platforms show their pickers and report back through the Finished methods.
    /// </summary>
    public class MediaLibrary : MonoBehaviour
    {
        public delegate void PickImageCompletion(ePickImageFinishReason reason, Texture2D image);
        public delegate void SaveImageToGalleryCompletion(bool success);
        public delegate void UpLoadImageCompletion(bool success, string result);

        public enum ePickImageFinishReason
        {
            SELECTED,
            CANCELLED,
            FAILED,
        }

        public enum eImageSource
        {
            ALBUM,
            CAMERA,
            BOTH,
        }

        /// <summary>
        /// This field is overwritten by each PickImage call.
        /// </summary>
        private PickImageCompletion mPickImageCompletion;
        private Action<string[]> mSeletePhotoFinish;
        private Action<int> mSeletePhotoFail;

        /// <summary>
        /// The base reports no camera; subclasses override this.
        /// </summary>
        public virtual bool IsCameraSupported()
        {
            return false;
        }

        public virtual void SetAllowsImageEditing(bool value)
        {
        }

        public virtual void PickImage(eImageSource source, float scaleFactor, PickImageCompletion onCompletion)
        {
            // Only the callback is kept here.
            mPickImageCompletion = onCompletion;
        }

        public virtual void SeletePhoto(Action<string[]> finishAction, Action<int> failAction, bool multiselect)
        {
            mSeletePhotoFinish = finishAction;
            mSeletePhotoFail = failAction;
        }

        /// <summary>
        /// Posts the bytes with key and token to the upload address of the settings.
        /// </summary>
        public virtual void UploadImage(byte[] data, string key, string token, UpLoadImageCompletion onCompletion)
        {
            // On success the callback gets the response body; on failure it gets the reason built
            // by CreateMessage.
            var request = NetWorkManager.CreateMessage(HTTPMethods.Post, GameConfig.Singleton.UploadURL,
                (result) => onCompletion?.Invoke(true, result), (reason) => onCompletion?.Invoke(false, reason));
            request.AddField("key", key);
            request.AddField("token", token);
            // The key is also used as the file name of the uploaded part.
            request.AddBinaryData("file", data, key);
            request.Send();
        }

        /// <summary>
        /// A picked file is loaded into a texture of its own size; one that is not an image fails.
        /// </summary>
        protected void PickImageFinished(string path, ePickImageFinishReason reason)
        {
            Texture2D texture = null;
            if (reason == ePickImageFinishReason.SELECTED)
            {
                // 2x2 is only a starting size; LoadImage resizes the texture to the image's own
                // dimensions.
                texture = new Texture2D(2, 2);
                // A missing file, or bytes that do not decode, turn SELECTED into FAILED with no
                // texture.
                if (!File.Exists(path) || !texture.LoadImage(File.ReadAllBytes(path)))
                {
                    texture = null;
                    reason = ePickImageFinishReason.FAILED;
                }
            }
            // CANCELLED and FAILED results pass a null texture.
            mPickImageCompletion?.Invoke(reason, texture);
        }

        protected void SeletePhotoFinished(string[] urls, ePickImageFinishReason reason)
        {
            if (reason == ePickImageFinishReason.SELECTED)
            {
                mSeletePhotoFinish?.Invoke(urls);
                return;
            }
            // The failure callback gets the enum's number: 1 for CANCELLED, 2 for FAILED.
            mSeletePhotoFail?.Invoke((int)reason);
        }
    }
}
