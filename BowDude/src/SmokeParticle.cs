/*
 * A single smoke puff that, only while masterState is INGAME and alive is true, drifts, spins and
 * fades in Update and is drawn by Draw shifted by the camera's draw offset. When it expires it
 * clears alive and resets only fade, so position, velocity and rotation keep their last values.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;

namespace BowDude
{
    public class SmokeParticle : GameComponent
    {
        private ElementVar elementVar;
        private MasterState masterState;
        private TextureLoader textureLoader;

        public bool alive = false;
        public bool dead = false;
        public Vector2 velocity = new Vector2(16f, -15f);
        public float rotation = 0;
        public Vector2 position = new Vector2(620, 500);
        public float fade = 255;
        public Vector2 orgin = new Vector2(64, 64);

        public SmokeParticle(Game game, ElementVar eElementVar, MasterState mMasterState, TextureLoader tTextureLoader)
            : base(game)
        {
            elementVar = eElementVar;
            masterState = mMasterState;
            textureLoader = tTextureLoader;
        }
       
       /// <summary>
       /// the updates positions the smoke over time, and makes it fade away
       /// </summary>
        public override void Update(GameTime gameTime)
        {
            if (masterState.masterState == (byte)masterstate.INGAME)
            {
                if (alive == true)
                {
                    // Starting from 255 and dropping 1.5 per update, fade first goes negative on
                    // the 171st update, which ends the puff.
                    fade -= 1.5f;

                    if (fade < 0)
                    {
                        alive = false;
                        fade = 255;
                    }

                    // Velocity is divided before it is added, so the drift starting from (16, -15)
                    // adds up to at most (160, -150) in total.
                    velocity.X /= 1.1f;
                    velocity.Y /= 1.1f;

                    rotation += MathHelper.ToRadians(1);
                    position.Y += velocity.Y;
                    position.X += velocity.X;
                }

            }
        }

        public void Draw(SpriteBatch spriteBatch, Camera cam)
        {
            if (masterState.masterState == (byte)masterstate.INGAME)
            {
                if (alive == true)
                {
                    // fade drives all four colour channels, so the puff darkens and turns
                    // transparent together. It is drawn at half scale and rotated about texture
                    // point (64, 64).
                    spriteBatch.Draw(textureLoader.smokeParticle, new Vector2(position.X + cam.drawOffset.X, position.Y + cam.drawOffset.Y), null, new Color((byte)fade, (byte)fade, (byte)fade, (byte)fade), rotation, orgin, 0.5f, SpriteEffects.None, 0.9f);
                }
            }
        }
    }
}
