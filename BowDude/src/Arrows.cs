/*
 * Moves one projectile under the shared gravity and wind values from ElementVar, turns it to face
 * its direction of travel, starts a looping three-frame flame once its fall term gets large, and
 * draws it offset by the camera. Game1 keeps a pool of these. It calls ArrowUpdate directly on the
 * current arrow ten times per frame and calls Draw on every arrow. Both methods do nothing unless
 * the shared MasterState is in game and alive is set. Load must run after TextureLoader has
 * loaded, because it only copies that loader's texture references.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace BowDude
{
    /// <summary>
    /// This is a game component that draws an arrow
    /// </summary>
    public class Arrows : Microsoft.Xna.Framework.GameComponent
    {
        private ElementVar elementVar;
        // Texture2D for the Arrow
        public Texture2D arrowTexture;

        public Texture2D arrowFireTexture;

        public float oldPostionX;
        public float oldPostionY;

        MasterState masterState;

        /// <summary>
        /// Starting velocity in pixels per update. The first ArrowUpdate clamps each axis to ±10,
        /// so an X of 16 is cut to 10 unless wind pulls it lower.
        /// </summary>
        public Vector2 velocity = new Vector2(16, -15);
        public float rotation = 0;
        public Vector2 position = new Vector2(620, 500);
        public float time = 0;
        public Vector2 orgin = new Vector2(128, 128);
        public bool alive = false;   
        public bool dead = false;
        public bool invisible = false;
        public bool fire = false;
        /// <summary>
        /// Row offset into the flame sheet. It steps 0, 170, 340 and then wraps, which matches the
        /// 170-pixel-high source rectangle used in Draw.
        /// </summary>
        int fireAnimationOffset = 0;
        int animationTime = 0;
        public float radius = 8;
        public Vector2 sloop = Vector2.Zero;

   

        public Arrows(Game game, ElementVar eElementVar, MasterState mMasterState)
            : base(game)
        {
            elementVar = eElementVar;
            masterState = mMasterState;

        }

        public byte arrowType = 1;

       

        public void Load(ContentManager content, TextureLoader tTextureLoader)
        {
            arrowTexture = tTextureLoader.arrowTexture;
            arrowFireTexture = tTextureLoader.arrowFireTexture;
        }

        /// <summary>
        /// Called when arrow needs to be updated
        /// </summary>
        /// <param name="gameTime">Time passed since the last call to Update</param>
        public void ArrowUpdate(GameTime gameTime)
        {
                if (masterState.masterState == (byte)masterstate.INGAME)
                {
                if (alive)
                {
                if (!dead)
                {
                    // Milliseconds / 12 is integer division before the result reaches the float,
                    // so a 16 ms frame adds 1 and a frame under 12 ms adds 0. Because time keeps
                    // growing during flight, gravity and wind push harder on every call.
                    time += gameTime.ElapsedGameTime.Milliseconds / 12;

            velocity.Y += elementVar.gravity * time;
            velocity.X += elementVar.wind * time;

            // Extra fall term 0.5·g·t², added to the position on top of velocity. It is capped at
            // 100, and once it passes 80 fire is set, which nothing in this class clears.
            float pos = 0.5f * elementVar.gravity * (time * time);

            velocity.Y = MathHelper.Clamp(velocity.Y, -10, 10);
            velocity.X = MathHelper.Clamp(velocity.X, -10, 10);

            pos= MathHelper.Clamp(pos, -64, 100);
            if (pos > 80)
            { // start fire effect, show the arrow begin to light on fire
                fire = true;
                
            }

            oldPostionX = position.X;
            oldPostionY = position.Y;

            position.Y += velocity.Y + pos;
            position.X += velocity.X;


            
            // Displacement of this step. Its angle becomes rotation, so the sprite points along
            // its path.
            sloop.X = position.X - oldPostionX;
            sloop.Y = position.Y - oldPostionY;

            rotation = (float)Math.Atan2(sloop.Y, sloop.X);

                        if (fire)
                        {
                            // Moves to the next flame frame once more than 16 ms have built up.
                            // Any leftover time is dropped rather than carried over.
                            animationTime += gameTime.ElapsedGameTime.Milliseconds;
                            if (animationTime > 16)
                            {
                                animationTime = 0;
                                fireAnimationOffset += 170;
                                if (fireAnimationOffset >= 510)
                                {
                                    fireAnimationOffset = 0;
                                }

                            }

                        }
                }
                }
                }
        }

        /// <summary>
        /// Called when the arrow should be drawn on the screen
        /// </summary>
        /// <param name="spriteBatch">SpriteBatch to draw on</param>
        public void Draw(SpriteBatch spriteBatch, Camera cam)
        {
                if (masterState.masterState == (byte)masterstate.INGAME)
                {
                if (alive)
                {
                if (!invisible)
                {
                    if (fire)
                    {

                        // The flame is drawn before the arrow, so under Game1's immediate sprite
                        // mode the arrow appears on top of it.
                        spriteBatch.Draw(arrowFireTexture, new Rectangle((int)(this.position.X + cam.drawOffset.X), (int)(this.position.Y + cam.drawOffset.Y), 256, 170), new Rectangle(0, fireAnimationOffset, 256, 170), Color.White, this.rotation, new Vector2(168, 85), SpriteEffects.None, 0f);
                    }
                    spriteBatch.Draw(arrowTexture, new Vector2(position.X + cam.drawOffset.X, position.Y + cam.drawOffset.Y), null, Color.White, rotation, orgin, 0.5f, SpriteEffects.None, 0.9f);
                }
                }
                }
        }
    }
}
