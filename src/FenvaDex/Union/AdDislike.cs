/*
 * Wraps an Android Java ad object and forwards calls to it by Java method name; only the library
 * can construct it.
 */
using UnityEngine;

namespace FenvaDex.Union
{
    public sealed class AdDislike
    {
        private readonly AndroidJavaObject ad;

        internal AdDislike(AndroidJavaObject ad)
        {
            this.ad = ad;
        }

        /// <summary>
        /// Show the native dislike dialog.
        /// </summary>
        public void ShowDislikeDialog()
        {
            ad.Call("showDislikeDialog");
        }

        /// <summary>
        /// Set a monitoring callback and listen for the exit reason of the advertising dialog box.
        /// </summary>
        public void SetDislikeInteractionCallback(IDislikeInteractionListener listener)
        {
            // The managed listener is wrapped in a callback object that is passed to Java, which
            // reports the dialog's exit reason through it.
            var callback = new DislikeInteractionCallback(listener);
            ad.Call("setDislikeInteractionCallback", callback);
        }
    }
}
