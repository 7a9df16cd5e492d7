/*
 * Moves a cloud layer right by a fixed step on every update and wraps it across a 3500-unit band.
 * The band is measured against the camera offset scaled by 0.6, so the clouds scroll slower than
 * the scene.
 */
using Microsoft.Xna.Framework;
using System.IO.IsolatedStorage;
using System.Xml.Serialization;

namespace BowDude
{
    public class Clouds : GameComponent
    {
        MasterState masterState;
        Camera camera;
        public Vector2 position = new Vector2(1240, -256);
        public Vector2 velocity = new Vector2(0.25f, 0);
        public Vector2 drawOffset = new Vector2(0, 0);

        public Clouds(Game game, MasterState mMasterState, Camera cCamera) : base(game)
        {
            masterState = mMasterState;
            camera = cCamera;
        }

        public override void Update(GameTime gameTime)
        { 
            position += velocity;
            // Example: with X at -430 and a camera offset of 0, -430 < -420, so X becomes 3070,
            // which stays under the 3080 limit checked next.
            if (position.X + (camera.drawOffset.X *.6f) < -420)
            {
                position.X += 3500;
            }
            if (position.X + (camera.drawOffset.X * .6f) > 3080)
            {
                position.X -= 3500;
            }
        }
    }
}
