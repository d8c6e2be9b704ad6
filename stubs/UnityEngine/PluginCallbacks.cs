// Stand-in for the Unity engine: the way native plugins answer the game. An answer is queued and reaches
// the game at the end of a frame, on the frame loop, as the plugins' messages do; an exception in it goes
// to the log.
using System;

namespace UnityEngine
{
    internal static class PluginCallbacks
    {
        internal static void Post(Action answer)
        {
            Engine.EndOfFrame += () =>
            {
                try
                {
                    answer();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            };
        }
    }
}
