// Stand-in for XNA's GamerServices (sign-in and marketplace services are not rebuilt): nobody is
// signed in, no guide is shown, and the title always stays a trial.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;
using Microsoft.Xna.Framework.Storage;

[assembly: InternalsVisibleTo("BizzyBee.Tests")]

namespace Microsoft.Xna.Framework.GamerServices
{
    public enum GamerPresenceMode { AtMenu }

    public static class Guide
    {
        static bool _purchasedForTest;

        /// <summary>Kept for the caller; the trial stays in force whatever is set here.</summary>
        public static bool SimulateTrialMode { get; set; }

        /// <summary>
        /// Always false in this stub; in XNA it is true while the guide is on screen.
        /// </summary>
        public static bool IsVisible { get { return false; } }

        public static bool IsTrialMode { get { return !_purchasedForTest; } }

        /// <summary>Only a test's own call may mark the title purchased.</summary>
        internal static void MarkPurchasedForTest(bool purchased)
        {
            _purchasedForTest = purchased;
        }

        public static void ShowSignIn(int paneCount, bool onlineOnly)
        {
        }

        public static void ShowMarketplace(PlayerIndex player)
        {
        }

        /// <summary>
        /// The callback runs at once on the calling thread with a completed result in this stub,
        /// while XNA shows a device selector and completes later.
        /// </summary>
        public static IAsyncResult BeginShowStorageDeviceSelector(AsyncCallback callback, object state)
        {
            IAsyncResult result = new CompletedResult(state);
            if (callback != null)
                callback(result);
            return result;
        }

        public static StorageDevice EndShowStorageDeviceSelector(IAsyncResult result)
        {
            // Ignores result and returns a new device, unlike XNA, which returns the device the
            // player chose.
            return new StorageDevice();
        }

        class CompletedResult : IAsyncResult
        {
            readonly object _state;
            public CompletedResult(object state) { _state = state; }
            public object AsyncState { get { return _state; } }
            public WaitHandle AsyncWaitHandle { get { return new ManualResetEvent(true); } }
            public bool CompletedSynchronously { get { return true; } }
            public bool IsCompleted { get { return true; } }
        }
    }

    public class GamerServicesComponent : GameComponent
    {
        public GamerServicesComponent(Game game) : base(game)
        {
        }
    }

    public class GamerPresence
    {
        public GamerPresenceMode PresenceMode { get; set; }
    }

    public abstract class Gamer
    {
        static readonly SignedInGamerCollection _signedInGamers = new SignedInGamerCollection();

        public static SignedInGamerCollection SignedInGamers { get { return _signedInGamers; } }
    }

    public class SignedInGamer : Gamer
    {
        readonly GamerPresence _presence = new GamerPresence();

        public PlayerIndex PlayerIndex { get; internal set; }
        public bool IsSignedInToLive { get; internal set; }
        public GamerPresence Presence { get { return _presence; } }
    }

    /// <summary>Always empty: the stand-in signs nobody in.</summary>
    public class SignedInGamerCollection : IEnumerable<SignedInGamer>
    {
        readonly List<SignedInGamer> _gamers = new List<SignedInGamer>();

        public int Count { get { return _gamers.Count; } }

        public SignedInGamer this[PlayerIndex index]
        {
            get { return _gamers.Find(g => g.PlayerIndex == index); }
        }

        public IEnumerator<SignedInGamer> GetEnumerator() { return _gamers.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }
}
