// Stand-in for the Facebook SDK: the host's part. The user who logs in, the friends picked in a request
// dialog, the pages the user likes and whether the user cancels the next dialogs are what the host or a test
// gives (no friends, no likes and no cancel by default); the requests sent and the posts made are kept in
// memory and can be read back.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace Facebook.Unity
{
    public static class FacebookHost
    {
        internal static readonly List<string> _recipients = new List<string>();
        internal static readonly List<string> _likes = new List<string>();
        internal static readonly List<string> _requests = new List<string>();
        internal static readonly List<string> _posts = new List<string>();
        private static int _cancels;

        [ModuleInitializer]
        internal static void ForgetOnRestart()
        {
            Engine.LibraryReset += Reset;
            Reset();
        }

        public static string UserId { get; set; }

        // The friends the user picks in the next request dialogs.
        public static IList<string> Recipients
        {
            get { return _recipients; }
        }

        // The messages of the requests sent.
        public static IReadOnlyList<string> Requests
        {
            get { return _requests; }
        }

        // What was posted: the links shared and the graph paths posted to.
        public static IReadOnlyList<string> Posts
        {
            get { return _posts; }
        }

        // The user cancels the next count dialogs (login, share or request).
        public static void CancelNext(int count)
        {
            _cancels = count;
        }

        internal static bool Cancels()
        {
            if (_cancels <= 0)
            {
                return false;
            }
            _cancels--;
            return true;
        }

        internal static void Reset()
        {
            UserId = "local-" + Environment.UserName;
            _recipients.Clear();
            _likes.Clear();
            _requests.Clear();
            _posts.Clear();
            _cancels = 0;
            FB.IsInitialized = false;
            AccessToken.CurrentAccessToken = null;
        }
    }
}
