/*
 * Animates one fading, spinning fireball sprite while the game is in the INGAME state and the
 * particle is flagged alive. Update moves, slows and fades it each frame and clears alive once the
 * fade runs out. Draw renders it shifted by the camera offset.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;


namespace BowDude {
    public class FireBallParticle : GameComponent
    {

        public bool alive = false;

        public bool dead = false;

        public Vector2 velocity = new Vector2(16, -15);

        public float rotation = 0;

        public Vector2 position = new Vector2(620, 500);

        public float time = 0;

        public float fade = 255;

        Vector2 drawOffset = new Vector2(0, 0);

        public Vector2 orgin = new Vector2(64, 64);

        ElementVar elementVar;

        private MasterState masterState;

        private TextureLoader textureLoader;

        public FireBallParticle(Game game, ElementVar eElementVar, MasterState mMasterState, TextureLoader tTextureLoader)
            : base(game)
        {
            elementVar = eElementVar;

            masterState = mMasterState;

            textureLoader = tTextureLoader;
        }

        public override void Update(GameTime gameTime)
        {
            if (masterState.masterState == (byte)masterstate.INGAME) {

                if (alive == true) {

                    time += gameTime.ElapsedGameTime.Milliseconds;

                    // Fade starts at 255 and drops 5 per update, so the particle lasts 52 updates:
                    // after 51 it is exactly 0, which is not below 0, and the 52nd takes it to -5.
                    fade -= 5;

                    if (fade < 0) {

                        alive = false;

                        // Only fade and time are restored here, and the rest of this update still
                        // runs, so the particle moves once more on its final frame.
                        fade = 255;
   
                        time = 0;
                    }

                    // Dividing by 1.1 each update slows the particle geometrically; an X speed of
                    // 16 becomes about 14.55, then 13.22.
                    velocity.X = velocity.X / 1.1f;

                    velocity.Y = velocity.Y / 1.1f;

                    rotation += MathHelper.ToRadians(1);

                    position.Y += velocity.Y;

                    position.X += velocity.X;
                }
            }
        }

        public void Draw(SpriteBatch spriteBatch, Camera cam) {

            if (masterState.masterState == (byte)masterstate.INGAME) {

                if (alive == true) {

                    // Fade sets all four color channels, so the sprite darkens and turns
                    // transparent together. The 128-pixel source cell turns about its center and
                    // is drawn at half scale.
                    spriteBatch.Draw(textureLoader.fireballParticle, new Vector2(position.X + cam.drawOffset.X, position.Y + cam.drawOffset.Y), new Rectangle((int)drawOffset.X, (int)drawOffset.Y, 128 + (int)drawOffset.X, 128 + (int)drawOffset.Y), new Color((byte)fade, (byte)fade, (byte)fade, (byte)fade), rotation, orgin, .5f, SpriteEffects.None, .9f);
                }
            }
        }
    }
} 
