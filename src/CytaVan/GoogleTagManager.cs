/*
 * Bridges Unity to the Android Google Tag Manager Java library through JNI wrappers. The
 * constructor, on Android only, takes the Unity player's current activity, gets the Java
 * TagManager instance for it and then its data layer. Each load method forwards a container id and
 * a default container resource id to the Java load call of the same name. GoogleTagManager is a
 * persistent singleton component that creates one such bridge in Awake and keeps it as its
 * strategy.
 */
using CytaVan.Core;

namespace CytaVan
{
    using CytaVan.Ads;
    using UnityEngine;

    public sealed class TagManager_Android : ITagManager
    {
        private AndroidJavaClass mTagManagerClass;
        private AndroidJavaObject mCurrentActivity;
        /// <summary>
        /// Java TagManager instance that every load call goes through; it stays null when not
        /// running on Android.
        /// </summary>
        private AndroidJavaObject mTagManager;
        private AndroidJavaObject mDataLayer;
        private AndroidJavaObject mContainer;

        public TagManager_Android()
        {
            // Only execute if we are running on an Android device.

            if (Application.platform != RuntimePlatform.Android)
                return;

            // Get activity
            AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            // The Java getInstance call needs a context, and the Unity player's static
            // currentActivity field supplies it.
            mCurrentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");


            // Init the tag manager here...
             mTagManagerClass = new AndroidJavaClass("com.google.android.gms.tagmanager.TagManager");

            // Get TagManager instance
            mTagManager = mTagManagerClass.CallStatic<AndroidJavaObject>("getInstance", mCurrentActivity);

            // Get DataLayer
            mDataLayer = mTagManager.Call<AndroidJavaObject>("getDataLayer");
        }

        /// <summary>
        /// Passes both arguments unchanged to the Java method; this needs the constructor to have
        /// run on Android, since mTagManager is null otherwise.
        /// </summary>
        public void LoadContainerDefaultOnly(string containerId, int defaultContainerResourceId)
        {
            // Call load
            AndroidJavaObject verifyLoad = mTagManager.Call<AndroidJavaObject>("loadContainerDefaultOnly",
                containerId, defaultContainerResourceId);
        }

        /// <summary>
        /// Same forwarding as LoadContainerDefaultOnly, but to loadContainerPreferFresh.
        /// </summary>
        public void LoadContainerPreferFresh(string containerId, int defaultContainerResourceId)
        {
            // Call load
            AndroidJavaObject verifyLoad = mTagManager.Call<AndroidJavaObject>("loadContainerPreferFresh",
                containerId, defaultContainerResourceId);
        }

        /// <summary>
        /// Same forwarding again, to loadContainerPreferNonDefault.
        /// </summary>
        public void LoadContainerPreferNonDefault(string containerId, int defaultContainerResourceId)
        {
            // Call load
            AndroidJavaObject verifyLoad = mTagManager.Call<AndroidJavaObject>("loadContainerPreferNonDefault",
                containerId, defaultContainerResourceId);
        }
    }

    public class GoogleTagManager : DonDestroyMonoSingleton<GoogleTagManager>
    {
        private ITagManager _strategy;

        private void Awake()
        {
            // The bridge is built on every platform, and its constructor alone decides whether to
            // skip the Java setup.
            _strategy = new TagManager_Android();
        }
    }
}
