/*
 * Keeps four scrolling background layers (two mountain ranges, trees and ground) tiling endlessly
 * as the camera pans. Each Update reads the shared camera's drawOffset, computes each layer's
 * on-screen X, and jumps any layer that has left its window by one window width to the other side.
 * The mountains move at 0.6 and 0.5 of the camera offset for parallax. The positions are public
 * fields, so drawing code elsewhere reads them after Update.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;


namespace BowDude
{
    public class BackGroundProps : GameComponent
    {
        private MasterState masterState;
        Camera camera;
        public Vector2 mountain1position = Vector2.Zero;
        public Vector2 mountain2position = Vector2.Zero;
        public Vector2 treeposition = Vector2.Zero;
        public Vector2 groundposition = Vector2.Zero;

        public BackGroundProps(Game game, MasterState mMasterState , Camera cCamera)
            : base(game)
        {
            masterState = mMasterState;
            camera = cCamera;
        }

        public override void Update(GameTime gameTime)
        {
            
            // On-screen X is position plus the scaled camera offset, and it is kept within -320 to
            // 3180, a 3500-wide window. For example, with drawOffset.X of -1000 and mountain1 at
            // 0: 0 + (-600) is below -320, so X becomes 3500, and next frame it shows at 2900.
            if (mountain1position.X + camera.drawOffset.X *.6 < -320)
            {
                mountain1position.X += 3500;
            }
            if (mountain1position.X + camera.drawOffset.X * .6 > 3180)
            {
                mountain1position.X -= 3500;
            }
            if (mountain2position.X + camera.drawOffset.X * .5 < -320)
            {
                mountain2position.X += 3500;
            }
            if (mountain2position.X + camera.drawOffset.X * .5 > 3180)
            {
                mountain2position.X -= 3500;
            }
            if (treeposition.X + camera.drawOffset.X < -320)
            {
                treeposition.X += 3500;
            }
            if (treeposition.X + camera.drawOffset.X > 3180)
            {
                treeposition.X -= 3500;
            }
            // Ground uses a wider window, -1240 to 2480, so it wraps by its width of 3720.
            if (groundposition.X + camera.drawOffset.X < -1240)
            {
                groundposition.X += 3720;
            }
            if (groundposition.X + camera.drawOffset.X > 2480)
            {
                groundposition.X -= 3720;
            }
            
        }
    }
}
