// Stand-in for the Facebook SDK (Facebook.Unity): initialisation and app events, each event
// printed as `fb: EVENT ...`.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public static class FB
    {
        public static bool IsInitialized { get; private set; }

        /// <summary>
        /// Sets initialised and calls back at once, where the Facebook SDK waits for asynchronous
        /// startup.
        /// </summary>
        public static void Init(InitDelegate onInitComplete)
        {
            IsInitialized = true;
            onInitComplete?.Invoke();
        }

        public static void ActivateApp()
        {
            Engine.Print("fb: ActivateApp");
        }

        public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
        {
            string value = valueToSum.HasValue ? " " + valueToSum.Value : string.Empty;
            string extra = parameters == null ? string.Empty : " " + string.Join(" ", parameters.Select(p => p.Key + "=" + p.Value));
            Engine.Print("fb: " + logEvent + value + extra);
        }
    }
}
