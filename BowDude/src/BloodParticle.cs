/*
 * Simulates one falling particle, either a blood drop or a spinning piece of debris, under the
 * gravity and wind held in ElementVar, and draws it offset by the camera. Load copies a shared
 * texture out of TextureLoader, so TextureLoader.Load has to have run first. Update and Draw act
 * only while the game state is INGAME and alive is true, and this class never sets alive, so other
 * code starts the particle. Once it falls past Y 600 it is marked dead and stops moving but is
 * still drawn, a blood drop as a puddle.
 */
using System;

using System.Windows;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using BowDude;



namespace BowDude
{
    public class BloodParticle : Microsoft.Xna.Framework.GameComponent
    {
        public Texture2D bloodTexture;

        /// <summary>
        /// alive gates both updating and drawing; dead means the particle has landed, which freezes
        /// its movement but not its drawing.
        /// </summary>
        public bool alive = false;
        public bool dead = false;

        public float size = 1.0f;

        public Vector2 velocity = Vector2.Zero;
        public float rotation = 0.0f;
        public Vector2 position = Vector2.Zero;
        public float time = 0.0f;


        public Vector2 orgin = new Vector2(64.0f, 64.0f); //64


        private ElementVar elementVar;
        private MasterState masterState;
        private TextureLoader textureLoader;
        /// <summary>
        /// True makes the particle face its direction of travel and turn into a puddle on landing;
        /// false makes it spin and keep its texture.
        /// </summary>
        public bool blood = true;

        public BloodParticle(Game game, ElementVar eElementVar, MasterState mMasterState, TextureLoader tTextureLoader) : base(game)
        {
            this.elementVar = eElementVar;
            this.masterState = mMasterState;
            textureLoader = tTextureLoader;
        }
        public void Load(ContentManager content)
        {
            bloodTexture = textureLoader.bloodParticle;
        }


        public override void Update(GameTime gameTime)
        {
            if (masterState.masterState == (byte)masterstate.INGAME)
            {
                if (alive == true)
                {
                    if (dead != true)
                    {
                        // time is the total milliseconds since launch, not this frame's delta, so
                        // the velocity gain grows every frame: at 16 ms frames it adds gravity×16,
                        // then gravity×32, then gravity×48.
                        time += gameTime.ElapsedGameTime.Milliseconds;
                        velocity.Y = velocity.Y + elementVar.gravity * time;
                        velocity.X = velocity.X + elementVar.wind * time;


                        float distanceCovered = 0.5f * elementVar.gravity * (time * time);//Distance covered by the meat

                        velocity.Y = MathHelper.Clamp(velocity.Y, -64.0f, 64.0f);//  Update the velocity of the meat by calculating
                        velocity.X = MathHelper.Clamp(velocity.X, -64.0f, 64.0f);// the effect of gravitational acceleration for the
                        distanceCovered = MathHelper.Clamp(distanceCovered, -64.0f, 64.0f);//time from the previous frame using equation of motion.

                        Vector2 prev = position;

                        // The Y step adds both clamped terms, so it can be at most 128 units in
                        // one update.
                        position.Y = position.Y + (velocity.Y + distanceCovered);
                        position.X += (velocity.X);

                        if (blood)
                        {
                            // Atan2 gives the angle of this frame's movement; subtracting 90°
                            // makes a straight-down fall (90°) come out as rotation 0.
                            rotation = (float)System.Math.Atan2(position.Y - prev.Y, position.X - prev.X) + MathHelper.ToRadians(-90.0f);
                        }
                        else
                        {
                            rotation += 0.1f;
                        }

                        if (position.Y > 600)
                        {
                            if (blood)
                            {
                                bloodTexture = textureLoader.bloodpudle;
                                // Centres the origin on the puddle texture, with the halves
                                // truncated to whole pixels, so a width of 101 gives 50.
                                orgin = new Vector2( (int)(bloodTexture.Width/2.0f), (int)(bloodTexture.Height/2.0f) );
                                rotation = 0.0f;
                            }
                            time = 0.0f;
                            dead = true;
                            // Pinning Y to 600 keeps the resting particle on that line.
                            position.Y = 600.0f;
                        }
                    }
                }
            }
        }
        public void Draw(SpriteBatch spriteBatch, Camera cam)
        {
            if (masterState.masterState == (byte)masterstate.INGAME)
            {
                if (alive == true)
                {
                    // Drawn at its world position plus the camera offset, scaled by size, at layer
                    // depth 0.9.
                    spriteBatch.Draw(bloodTexture, new Vector2(position.X + cam.drawOffset.X, position.Y + cam.drawOffset.Y), null, Color.White, rotation, orgin, size, SpriteEffects.None, 0.9f);
                }
            }
        }
    }
}
