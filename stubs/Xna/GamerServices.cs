// Stand-in for XNA 4.0's Microsoft.Xna.Framework.GamerServices (Xbox Live sign-in and marketplace),
// which MonoGame does not have and no registry serves. It is not rebuilt: the game runs unpaid
// (trial mode), with nobody signed in, and the marketplace never sells.
namespace Microsoft.Xna.Framework.GamerServices
{
    public static class Guide
    {
        /// <summary>The game is unpaid; only a test's own call may change this.</summary>
        public static bool IsTrialMode { get; internal set; } = true;

        /// <summary>No guide is ever shown.</summary>
        public static bool IsVisible => false;

        public static void ShowSignIn(int paneCount, bool onlineOnly) { }

        public static void ShowMarketplace(PlayerIndex player) { }
    }

    public abstract class Gamer
    {
        public static SignedInGamerCollection SignedInGamers { get; } = new SignedInGamerCollection();
    }

    public sealed class SignedInGamerCollection
    {
        /// <summary>Nobody is signed in on any pad.</summary>
        public SignedInGamer this[PlayerIndex index] => null;
    }

    public sealed class SignedInGamer : Gamer
    {
        public bool IsSignedInToLive => false;
        public GamerPrivileges Privileges { get; } = new GamerPrivileges();
    }

    public sealed class GamerPrivileges
    {
        public bool AllowPurchaseContent => false;
    }

    public class GamerServicesComponent : GameComponent
    {
        public GamerServicesComponent(Game game) : base(game) { }
    }
}
