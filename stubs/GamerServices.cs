// Stand-in for XNA's Xbox LIVE services (Microsoft.Xna.Framework.GamerServices: sign-in,
// marketplace, trial licence), which exist only on the Xbox and XNA's Windows runtime.
// It answers as LIVE does for an unpaid game with nobody signed in: trial mode, no gamers,
// no Guide screens. Only a test's own call sets it otherwise.
using System.Collections.Generic;

namespace Microsoft.Xna.Framework.GamerServices
{
    public class GamerServicesComponent : GameComponent
    {
        public GamerServicesComponent(Game game)
            : base(game)
        {
        }
    }

    public static class Guide
    {
        public static bool IsTrialMode { get; internal set; } = true;

        public static bool IsVisible
        {
            get { return false; }
        }

        public static void ShowMarketplace(PlayerIndex player)
        {
        }

        public static void ShowComposeMessage(PlayerIndex player, string text, IEnumerable<Gamer> recipients)
        {
        }
    }

    public class Gamer
    {
        public static List<SignedInGamer> SignedInGamers { get; } = new List<SignedInGamer>();
    }

    public class SignedInGamer : Gamer
    {
        public PlayerIndex PlayerIndex;
        public bool IsSignedInToLive;
    }
}
