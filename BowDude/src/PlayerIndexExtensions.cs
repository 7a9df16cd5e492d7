/*
 * Extension method that reports whether the gamer on a controller may buy content: false with no
 * signed-in gamer or when not on Live, otherwise their purchase privilege.
 */
using System.Windows;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;

namespace BowDude
{
    public static class PlayerIndexExtensions
    {
        public static bool CanBuyGame(this PlayerIndex player)
        {
            SignedInGamer gamer = Gamer.SignedInGamers[player];
            if (gamer == null)
                return false;

            if (!gamer.IsSignedInToLive)
                return false;

            return gamer.Privileges.AllowPurchaseContent;
        }
    }
}
