// Stand-in only: what the ad SDK stand-ins share. A load answers after LoadSeconds of simulated time, a shown ad
// reports its events one StepSeconds apart, a test can switch loads to fail or the next video to be closed early.
// Also the SDKs' error object and their builders' settings.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace Android
{
    public static class AdSdk
    {
        public const float LoadSeconds = 0.5f;
        public const float StepSeconds = 1f;

        static int s_errorCode;
        static string s_errorMessage;
        static bool s_closeEarly;

        static AdSdk() { Engine.onReset += () => { s_errorMessage = null; s_closeEarly = false; }; }

        /// <summary>Set by a test: from now on ad loads fail with this error. A null message or Engine.Reset ends it.</summary>
        public static void Fail(int code, string message)
        {
            s_errorCode = code;
            s_errorMessage = message;
        }

        /// <summary>After the load time: loaded(), or failed(error) while a test has loads fail.</summary>
        public static void Load(string what, Action loaded, Action<AdError> failed)
        {
            Debug.Log("[AdSdk] loading " + what);
            var error = s_errorMessage == null ? null : new AdError(s_errorCode, s_errorMessage);
            JavaTime.After(LoadSeconds, () =>
            {
                if (error == null) loaded();
                else failed(error);
            });
        }

        /// <summary>Shows the ad and runs its events, each StepSeconds after the one before.</summary>
        public static void Play(string what, params Action[] events)
        {
            Debug.Log("[AdSdk] showing " + what);
            for (int i = 0; i < events.Length; i++) JavaTime.After((i + 1) * StepSeconds, events[i]);
        }

        /// <summary>Set by a test: the user closes the next video shown before its reward. Engine.Reset ends it.</summary>
        public static void CloseEarly() { s_closeEarly = true; }

        /// <summary>Plays a video as Play does: its events, or the closedEarly ones when a test closes it early.</summary>
        public static void PlayVideo(string what, Action[] closedEarly, params Action[] events)
        {
            Play(what, s_closeEarly ? closedEarly : events);
            s_closeEarly = false;
        }
    }

    public class AdError
    {
        public readonly int code;
        public readonly string message;

        public AdError(int code, string message)
        {
            this.code = code;
            this.message = message;
        }

        public int getErrorCode() { return code; }
        public string getErrorMsg() { return message; }
        public string toString() { return code + ": " + message; }
    }

    /// <summary>A builder's settings by setter name; build() hands on a copy as the params object.</summary>
    public class Settings
    {
        public readonly Dictionary<string, object> values = new Dictionary<string, object>();

        protected Settings Put(object value, [CallerMemberName] string key = null)
        {
            values[key] = value;
            return this;
        }

        public Settings build()
        {
            var result = new Settings();
            foreach (var pair in values) result.values[pair.Key] = pair.Value;
            return result;
        }

        public string Get(string key)
        {
            object value;
            return values.TryGetValue(key, out value) ? Convert.ToString(value) : null;
        }
    }
}
