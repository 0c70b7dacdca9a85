// Stand-in for the console's sign-in and marketplace services (Microsoft.Xna.Framework.GamerServices),
// which MonoGame does not have. Nobody is signed in and the game is in trial (unpaid); only a
// test's own call (internal, visible to the test project alone) signs a gamer in or buys the game.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Microsoft.Xna.Framework;

[assembly: InternalsVisibleTo("Plank.Tests")]

namespace Microsoft.Xna.Framework.GamerServices
{
    public static class Guide
    {
        static bool s_bTrialMode = true;
        static bool s_bVisible = false;

        /// <summary>Unpaid until a test calls SetTrialModeForTest(false).</summary>
        public static bool IsTrialMode
        {
            get { return s_bTrialMode; }
        }

        /// <summary>No console overlay exists here: it is shown only while a test says so.</summary>
        public static bool IsVisible
        {
            get { return s_bVisible; }
        }

        /// <summary>The marketplace cannot be opened here: shows nothing and changes nothing.</summary>
        public static void ShowMarketplace(PlayerIndex player)
        {
        }

        internal static void SetTrialModeForTest(bool bTrialMode)
        {
            s_bTrialMode = bTrialMode;
        }

        internal static void SetVisibleForTest(bool bVisible)
        {
            s_bVisible = bVisible;
        }
    }

    public class GamerServicesComponent : GameComponent
    {
        public GamerServicesComponent(Game game)
            : base(game)
        {
        }
    }

    public class GamerPrivileges
    {
        public bool AllowOnlineSessions { get; internal set; }
        public bool AllowPurchaseContent { get; internal set; }
    }

    public abstract class Gamer
    {
        static readonly SignedInGamerCollection s_SignedInGamers = new SignedInGamerCollection();

        public static SignedInGamerCollection SignedInGamers
        {
            get { return s_SignedInGamers; }
        }

        public string Gamertag { get; internal set; }
    }

    public class SignedInGamer : Gamer
    {
        internal SignedInGamer(string szGamertag, PlayerIndex playerIndex, bool bSignedInToLive, bool bAllowPurchase)
        {
            Gamertag = szGamertag;
            PlayerIndex = playerIndex;
            IsSignedInToLive = bSignedInToLive;
            Privileges = new GamerPrivileges { AllowOnlineSessions = bSignedInToLive, AllowPurchaseContent = bAllowPurchase };
            Avatar = AvatarDescription.CreateRandom();
        }

        public PlayerIndex PlayerIndex { get; private set; }
        public bool IsSignedInToLive { get; private set; }
        public GamerPrivileges Privileges { get; private set; }
        internal AvatarDescription Avatar { get; private set; }
    }

    public class SignedInGamerCollection
    {
        readonly List<SignedInGamer> m_Gamers = new List<SignedInGamer>();

        public int Count
        {
            get { return m_Gamers.Count; }
        }

        public SignedInGamer this[int index]
        {
            get { return m_Gamers[index]; }
        }

        internal void SignInForTest(SignedInGamer gamer)
        {
            m_Gamers.Add(gamer);
        }

        internal void SignOutAllForTest()
        {
            m_Gamers.Clear();
        }
    }
}
