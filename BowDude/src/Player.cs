/*
 * Holds the player archer's state and draws it. Update advances the bow animation by shifting
 * source offsets on the body and arm sheets, moves a knocked-off head under elementVar gravity and
 * wind with a bounce at y 600, and picks the mirror state from angle. Draw places the icon, arm,
 * body and head at world position plus the camera's drawOffset. On the player's turn it also draws
 * aim dots, an angle marker and shadowed power and angle text. Fields such as angle, power,
 * aimPosition, playAnimation and decap are public and are not set in this class.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;


using System.Xml.Serialization;
using Microsoft.Xna.Framework.Storage;

namespace BowDude
{
    public class Player : Microsoft.Xna.Framework.GameComponent
    {
        MasterState masterState;

        Texture2D


            playerTexture,
            player1Icon,
            playerArmTexture;

        /// <summary>
        /// World position of the body; Draw adds the camera's drawOffset to it.
        /// </summary>
        public Vector2 position = new Vector2(614, 515);
        public Vector2 aimPosition = Vector2.Zero;
        /// <summary>
        /// While the head is attached, Draw resets this to 82 above position each frame, so a
        /// decapitation starts from there.
        /// </summary>
        public Vector2 headPosition = new Vector2(614, 515);

        public float power = 0;
        public float angle = 0;
        public float rotation = 0;

        /// <summary>
        /// Pivot of the body frame, 68 being half its 136-pixel width; ArmOrgin is the arm's pivot
        /// in its 168 by 232 frame.
        /// </summary>
        public Vector2 orgin = new Vector2(68, 103);
        public Vector2 ArmOrgin = new Vector2(84, 98);

        public bool playAnimation = false, decap = false, invisible = false, invisibleHead = false;

        public Vector2 decapVelocity = Vector2.Zero;

        /// <summary>
        /// animationKey counts bow frames up to 7.
        /// </summary>
        public int animationKey = 0, time = 0;
        /// <summary>
        /// Source offsets into the sheets: each frame adds 136 for the body and 168 for the arm, so
        /// frame 7 reads from x 952 and 1176.
        /// </summary>
        public Vector2 animationOffset = new Vector2(0, 0);
        public Vector2 animationArmOffset = new Vector2(0, 0);

        public byte hp = 0;

        SpriteEffects flip = SpriteEffects.None;

        /// <summary>
        /// Extra arm rotation in degrees, 180 while the sprites are mirrored.
        /// </summary>
        float angleoffset = 0;

        ElementVar elementVar;

        public Player(Microsoft.Xna.Framework.Game game, MasterState mMasterState, ElementVar eElementVar)
            : base(game)
        {
            elementVar = eElementVar;
            masterState = mMasterState;
        }

        public void Load(ContentManager content, TextureLoader tTextureLoader)
        {
            playerTexture = tTextureLoader.playerTexture;
            playerArmTexture = tTextureLoader.playerArmTexture;
            // Load must run before Draw: the icon comes from content, and the body and arm sheets
            // come from the TextureLoader.
            player1Icon = content.Load<Texture2D>("Menus\\FirstPlayer");

        }

        public override void Update(GameTime gameTime)
        {
            // Animation and head physics run only in game; the flip below is updated in any state.
            if(masterState.masterState == (byte)masterstate.INGAME)
            {



                if (playAnimation == true && animationKey != 7)
                {
                    // Time only resets when a frame advances, so the frame steps once every 100 ms
                    // or more and halts on frame 7, where time stops at 0.
                    time += gameTime.ElapsedGameTime.Milliseconds;
                    if (time > 100)
                    {
                        time = 0;
                        animationOffset.X += 136;
                        animationArmOffset.X += 168;
                        animationKey++;
                    }

                }
                // This shares time with the bow animation, which stops adding to it on frame 7,
                // so a head knocked off later starts its flight from 0.
                if (decap == true)
                {
                    time += gameTime.ElapsedGameTime.Milliseconds;

                    // time keeps growing between bounces, so both the velocity added here and the
                    // .5·gravity·time² term below get larger each frame.
                    decapVelocity.Y += elementVar.gravity * time;
                    decapVelocity.X += elementVar.wind * time;

                    float y = .5f * elementVar.gravity * ((float)time * time);
                    headPosition.Y += decapVelocity.Y + y;
                    headPosition.X += decapVelocity.X;

                    // Floor at y 600: the head is clamped, its vertical speed is reversed and
                    // halved (10 becomes -5), its sideways speed is quartered, and time is reset
                    // so the growing terms restart.
                    if (headPosition.Y > 600)
                    {
                        headPosition.Y = 600;
                        decapVelocity.Y *= -.5f;
                        decapVelocity.X *= .25f;
                        time = 0;
                    }

                }
            }
            // Strictly between 90 and 270 degrees the sprites are mirrored; 90 and 270 themselves
            // are not.
            if (angle > 90 && angle < 270)
            {
                flip = SpriteEffects.FlipHorizontally;
                angleoffset = 180;
            }
            else
            {
                flip = SpriteEffects.None;
                angleoffset = 0;
            }

        }

        public void Draw(SpriteBatch spriteBatch, Camera cam, TextureLoader tTextureLoader)
        {
            // Player marker drawn 120 above position at half scale.
            spriteBatch.Draw(player1Icon, new Vector2(position.X + cam.drawOffset.X, position.Y - 120 + cam.drawOffset.Y), null, Color.White, 0f, new Vector2(128, 256), .5f, SpriteEffects.None, .9f);

            if(!invisible)
            {
                spriteBatch.Draw(playerArmTexture, new Rectangle((int)(position.X - 2 + cam.drawOffset.X), (int)(position.Y - 49 + cam.drawOffset.Y), 168, 232),
                    new Rectangle((int)animationArmOffset.X, (int)animationArmOffset.Y, 168, 232), Color.White, MathHelper.ToRadians(angle + angleoffset), ArmOrgin, flip, 0);

                // The sheet is split: the body uses the 148 rows below y 42 and the head the top
                // 42 rows, so the head can be drawn apart from the body.
                spriteBatch.Draw(playerTexture, new Rectangle((int)(position.X + cam.drawOffset.X), (int)(position.Y + 42 + cam.drawOffset.Y), 136, 148),
                    new Rectangle((int)animationOffset.X, (int)animationOffset.Y + 42, 136, 148), Color.White, 0, orgin, flip, 0);
            }

            if (!invisibleHead)
            {
                if (!decap)
                {
                    spriteBatch.Draw(playerTexture, new Rectangle((int)(position.X + cam.drawOffset.X), (int)(position.Y - 82 + cam.drawOffset.Y), 136, 42),
                 new Rectangle((int)animationOffset.X, (int)animationOffset.Y, 136, 42), Color.White, 0, new Vector2(68, 21), flip, 0);
                    // Draw writes state here, keeping the head's start point current until decap
                    // is set.
                    headPosition = new Vector2(position.X, position.Y - 82);
                }
                else
                {

                    spriteBatch.Draw(playerTexture, new Rectangle((int)(headPosition.X + cam.drawOffset.X), (int)(headPosition.Y + cam.drawOffset.Y), 136, 42),
                new Rectangle((int)animationOffset.X, (int)animationOffset.Y, 136, 42), Color.White, 0, new Vector2(68, 21), flip, 0);
                }
            }
        
            if (masterState.masterState1 == (byte)masterstate1.INGAMEPLAYERSTURN)
            {
                // On the player's turn, dots are drawn at -1.5, -1, -.5, 1 and 1.5 times
                // aimPosition around the arm pivot (2 left of and 49 above position). The angle
                // marker follows at twice aimPosition, rotated by angle.
                spriteBatch.Draw(tTextureLoader.Aimmer, new Vector2((int)(aimPosition.X * -1.5f + position.X - 2 + cam.drawOffset.X), (int)(aimPosition.Y * -1.5f - 49 + position.Y + cam.drawOffset.Y)), null, Color.White, 0, new Vector2(32, 32), .1f, 0, 0);
                spriteBatch.Draw(tTextureLoader.Aimmer, new Vector2((int)(aimPosition.X * -1f + position.X - 2 + cam.drawOffset.X), (int)(aimPosition.Y * -1f - 49 + position.Y + cam.drawOffset.Y)), null, Color.White, 0, new Vector2(32, 32), .2f, 0, 0);
                spriteBatch.Draw(tTextureLoader.Aimmer, new Vector2((int)(aimPosition.X * -.5f + position.X - 2 + cam.drawOffset.X), (int)(aimPosition.Y * -.5f - 49 + position.Y + cam.drawOffset.Y)), null, Color.White, 0, new Vector2(32, 32), .3f, 0, 0);
                spriteBatch.Draw(tTextureLoader.Aimmer, new Vector2((int)(aimPosition.X * 1f + position.X - 2 + cam.drawOffset.X), (int)(aimPosition.Y * 1f - 49 + position.Y + cam.drawOffset.Y)), null, Color.White, 0, new Vector2(32, 32), .3f, 0, 0);
                spriteBatch.Draw(tTextureLoader.Aimmer, new Vector2((int)(aimPosition.X * 1.5f + position.X - 2 + cam.drawOffset.X), (int)(aimPosition.Y * 1.5f - 49 + position.Y + cam.drawOffset.Y)), null, Color.White, 0, new Vector2(32, 32), .3f, 0, 0);
                spriteBatch.Draw(tTextureLoader.AngleHud, new Vector2((int)(aimPosition.X * 2f + position.X - 2 + cam.drawOffset.X), (int)(aimPosition.Y * 2f - 49 + position.Y + cam.drawOffset.Y)), null, Color.White, MathHelper.ToRadians(angle), new Vector2(32, 32), 1, 0, 0);
                // Power rounded to one decimal at minus twice aimPosition; a black copy 5 pixels
                // right and down under a white one gives a shadow.
                spriteBatch.DrawString(tTextureLoader.HudFont, "" + Math.Round(power, 1), new Vector2(aimPosition.X * (-1) * 2f + position.X + cam.drawOffset.X + 5, aimPosition.Y * (-1) * 2f + position.Y + cam.drawOffset.Y - 65), Color.Black, 0, Vector2.Zero, 2, SpriteEffects.None, 0f);
                spriteBatch.DrawString(tTextureLoader.HudFont, "" + Math.Round(power, 1), new Vector2(aimPosition.X * (-1) * 2f + position.X + cam.drawOffset.X, aimPosition.Y * (-1) * 2f + position.Y + cam.drawOffset.Y - 70), Color.White, 0, Vector2.Zero, 2, SpriteEffects.None, 0f);
                // Angle shown as floor(angle + 180), so an angle of 10.6 reads 190, with the same
                // shadow.
                spriteBatch.DrawString(tTextureLoader.HudFont, "" + Math.Floor(angle + 180), new Vector2(position.X + cam.drawOffset.X + 5, position.Y - 165 + cam.drawOffset.Y), Color.Black, 0, Vector2.Zero, 2, SpriteEffects.None, 0f);
                spriteBatch.DrawString(tTextureLoader.HudFont, "" + Math.Floor(angle + 180), new Vector2(position.X + cam.drawOffset.X, position.Y - 170 + cam.drawOffset.Y), Color.White, 0, Vector2.Zero, 2, SpriteEffects.None, 0f);
            }
        }
    }
}
