/*
 * Updates and draws the opponent, a human second player or the CPU, in a turn-based archery duel.
 * Update runs only in the INGAME state: it steps a sprite-sheet animation, moves a knocked-off
 * head under gravity and wind from the shared ElementVar, and picks the sprite flip from the aim
 * angle. Draw reads that state and the camera offset. It renders a player or CPU icon, the arms,
 * the body and the head, which is attached or free-flying. On the enemy's turn it also draws an
 * aim guide and power and angle readouts. Load must run before Draw, which uses the textures it
 * fetches.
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





namespace BowDude
{
    public class EnemyPlayer : GameComponent
    {
        Texture2D playerTexture;
        Texture2D playerArmTexture;
        Texture2D cpuArms;
        Texture2D player2Icon;
        Texture2D CPUIcon;
        ElementVar elementVar;
        MasterState masterState;

        public Vector2 position = new Vector2(2294, 515);
        public Vector2 headPosition = new Vector2(2294, 433);
        public Vector2 aimPosition = Vector2.Zero;
        public float power = 0;
        public float angle = 0;
        public float rotation = 0;
        /// <summary>
        /// Body rotation origin inside the 136-pixel-wide body frame; ArmOrgin is the pivot inside
        /// the 168x232 arm frame.
        /// </summary>
        public Vector2 orgin = new Vector2(68, 103);
        public Vector2 ArmOrgin = new Vector2(84, 98);
        public bool playAnimation = false;
        public int animationKey = 0;
        public bool decap = false;
        public bool invisible = false;
        public bool invisibleHead = false; 
        public Vector2 decapVelocity = Vector2.Zero;
        public int time = 0;
        private Vector2 drawOffset = Vector2.Zero;
        public Vector2 animationOffset = new Vector2(0 , 0);
        public Vector2 animationArmOffset = new Vector2(0, 0);
        private float angleoffset = 0;
        /// <summary>
        /// Animation only advances while animationKey is below 7. Each step moves the source
        /// rectangles one frame right on the sheets, so after seven steps the body frame starts at
        /// X 952 (7 × 136) and the arm frame at X 1176 (7 × 168).
        /// </summary>
        public byte hp = 0;
        SpriteEffects flip = SpriteEffects.FlipHorizontally;
        public EnemyPlayer(Game game , MasterState mMasterState , ElementVar eElementVar )
            : base(game)
        {
            elementVar = eElementVar;
            masterState = mMasterState;
        }

        public void Load( ContentManager content ,TextureLoader tTextureLoader ){
            playerTexture = tTextureLoader.playerTexture;
            playerArmTexture = tTextureLoader.playerArmTexture;
            player2Icon = content.Load<Texture2D>("Menus\\SecondPlayer");
            CPUIcon = content.Load<Texture2D>("Menus\\CPUCursor");
            cpuArms = content.Load<Texture2D>("Character\\CPUArms");
        }

        public override void Update(GameTime gameTime)
        {
            if (masterState.masterState == (byte)masterstate.INGAME)
            {
                if (playAnimation && animationKey != 7)
                {
                    // time is shared with the head physics below. It stops at 0 once animationKey
                    // reaches 7, so a head knocked off later starts its flight from 0.
                    time += gameTime.ElapsedGameTime.Milliseconds;
                    // One frame per 100 ms or more of accumulated time. Leftover milliseconds are
                    // dropped when time resets to 0.
                    if (time > 100)
                    {
                        time = 0;
                        animationOffset.X += 136;
                        animationArmOffset.X += 168;
                        animationKey += 1;
                    }

                }
                if (decap)
                {
                    // time keeps growing during flight and is not reset each frame. Velocity gains
                    // gravity × time per frame, and a further 0.5·g·t² is added to Y, so the fall
                    // speeds up quickly until the head hits the ground.
                    time += gameTime.ElapsedGameTime.Milliseconds;
                    decapVelocity.Y +=  elementVar.gravity * time;
                    decapVelocity.X += elementVar.wind * time;
                    float y = 0.5f * elementVar.gravity * (time * time);
                    headPosition.Y += decapVelocity.Y + y;
                    headPosition.X += decapVelocity.X;
                    // Y 600 acts as the floor. The head bounces with half its vertical speed
                    // reversed and a quarter of its horizontal speed. time is reset so the next
                    // arc starts slowly again.
                    if (headPosition.Y > 600)
                    {
                        headPosition.Y = 600;
                        decapVelocity.Y *= -0.5f;
                        decapVelocity.X *= .25f;
                        time = 0;
                    }
                }

                // Aim angles between 90 and 270 degrees point left. The sprite is mirrored and 180
                // degrees is added to the drawn rotation so the mirrored arm still lines up. For
                // example, an angle of 200 draws at 380, which is the same as 20, flipped.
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


        }

        public void Draw(SpriteBatch spriteBatch , Camera cam , TextureLoader tTextureLoader)
        {
            // The icon sits 120 pixels above the feet. Its origin (128, 256) at half scale anchors
            // the icon's bottom-centre there.
            if (masterState.multiplayer)
            {
                spriteBatch.Draw(player2Icon, new Vector2(position.X + cam.drawOffset.X , position.Y-120 + cam.drawOffset.Y), null, Color.White ,0f , new Vector2(128f , 256f) , .5f, SpriteEffects.None , 0.9f);
            }
            else
            {
                spriteBatch.Draw(CPUIcon, new Vector2(position.X + cam.drawOffset.X, position.Y-120 + cam.drawOffset.Y), null, Color.White, 0f, new Vector2(128f, 256f), .5f, SpriteEffects.None, 0.9f);
            }
            if (!invisible)
            {
                if (masterState.multiplayer)
                {
                    spriteBatch.Draw(playerArmTexture, new Rectangle((int)(position.X - 2 + cam.drawOffset.X), (int)(position.Y - 49 + cam.drawOffset.Y), 168, 232), new Rectangle((int)animationArmOffset.X, (int)animationArmOffset.Y, 168, 232), Color.White, MathHelper.ToRadians(angle + angleoffset), ArmOrgin, flip, 0f);
                }
                else
                {
                    spriteBatch.Draw(cpuArms, new Rectangle((int)(position.X - 2 + cam.drawOffset.X), (int)(position.Y - 49 + cam.drawOffset.Y), 168, 232), new Rectangle((int)animationArmOffset.X, (int)animationArmOffset.Y, 168, 232), Color.White, MathHelper.ToRadians(angle + angleoffset), ArmOrgin, flip, 0f);
                }

                // The body uses the frame's rows below the top 42 and is drawn 42 pixels lower.
                // The top 42 rows are the head, drawn separately below, which lets the head come
                // off.
                spriteBatch.Draw(playerTexture, new Rectangle((int)(position.X + cam.drawOffset.X), (int)(position.Y + 42 + cam.drawOffset.Y), 136, 148), new Rectangle((int)animationOffset.X, (int)animationOffset.Y + 42, 136, 148), Color.White, 0f, orgin, flip, 0f);
            }
            if (!invisibleHead)
            {
                if (!decap)
                {
                    spriteBatch.Draw(playerTexture, new Rectangle((int)(position.X + cam.drawOffset.X), (int)(position.Y - 82 + cam.drawOffset.Y), 136, 42), new Rectangle((int)animationOffset.X, (int)animationOffset.Y, 136, 42), Color.White, 0f, new Vector2(68, 21), flip, 0f);
                    // While the head is attached, headPosition follows the drawn head spot. When
                    // decap turns on, the flight in Update starts from where the head was last
                    // shown.
                    headPosition = new Vector2(position.X, position.Y - 82);
                }
                else
                {
                
                    spriteBatch.Draw(playerTexture, new Rectangle((int)(headPosition.X + cam.drawOffset.X), (int)(headPosition.Y + cam.drawOffset.Y), 136, 42), new Rectangle((int)animationOffset.X, (int)animationOffset.Y, 136, 42), Color.White, 0f, new Vector2(68, 21), flip, 0f);
                }
            }
            if (masterState.masterState1 == (byte)masterstate1.INGAMEENEMYSTURN)
            {
                // Aim guide: dots along aimPosition from the arm pivot (position offset by -2,
                // -49). They are placed at -1.5, -1 and -0.5 times the vector and grow in scale,
                // then at 1 and 1.5 times at a fixed scale. The angle marker sits at 2 times,
                // rotated to the aim angle.
                spriteBatch.Draw(tTextureLoader.Aimmer, new Vector2((int)(aimPosition.X * -1.5f + position.X - 2 + cam.drawOffset.X), (int)(aimPosition.Y * -1.5f - 49 + position.Y + cam.drawOffset.Y)), null, Color.White, 0, new Vector2(32f, 32f), .1f, SpriteEffects.None, 0);
                spriteBatch.Draw(tTextureLoader.Aimmer, new Vector2((int)(aimPosition.X * -1.0f + position.X - 2 + cam.drawOffset.X), (int)(aimPosition.Y * -1.0f - 49 + position.Y + cam.drawOffset.Y)), null, Color.White, 0, new Vector2(32f, 32f), .2f, SpriteEffects.None, 0);
                spriteBatch.Draw(tTextureLoader.Aimmer, new Vector2((int)(aimPosition.X * -.50f + position.X - 2 + cam.drawOffset.X), (int)(aimPosition.Y * -.50f - 49 + position.Y + cam.drawOffset.Y)), null, Color.White, 0, new Vector2(32f, 32f), .3f, SpriteEffects.None, 0);
                spriteBatch.Draw(tTextureLoader.Aimmer, new Vector2((int)(aimPosition.X * 1.00f + position.X - 2 + cam.drawOffset.X), (int)(aimPosition.Y * 1.00f - 49 + position.Y + cam.drawOffset.Y)), null, Color.White, 0, new Vector2(32f, 32f), .3f, SpriteEffects.None, 0);
                spriteBatch.Draw(tTextureLoader.Aimmer, new Vector2((int)(aimPosition.X * 1.50f + position.X - 2 + cam.drawOffset.X), (int)(aimPosition.Y * 1.50f - 49 + position.Y + cam.drawOffset.Y)), null, Color.White, 0, new Vector2(32f, 32f), .3f, SpriteEffects.None, 0);

                spriteBatch.Draw(tTextureLoader.AngleHud, new Vector2((int)(aimPosition.X * 2.00f + position.X - 2 + cam.drawOffset.X), (int)(aimPosition.Y * 2.00f - 49 + position.Y + cam.drawOffset.Y)), null, Color.White, MathHelper.ToRadians(angle), new Vector2(32f, 32f), 1f, SpriteEffects.None, 0);      


                // Each readout is drawn twice. The black copy sits 5 pixels right and 5 down from
                // the white one as a drop shadow. Power is placed at -2 times aimPosition,
                // opposite the angle marker.
                spriteBatch.DrawString(tTextureLoader.HudFont, Math.Round(power,1).ToString(), new Vector2(aimPosition.X * -2 + position.X + cam.drawOffset.X +5, aimPosition.Y * -2 + position.Y + cam.drawOffset.Y - 65), Color.Black, 0f, Vector2.Zero, 2f, SpriteEffects.None, 0);
                spriteBatch.DrawString(tTextureLoader.HudFont, Math.Round(power,1).ToString(), new Vector2(aimPosition.X * -2 + position.X + cam.drawOffset.X  , aimPosition.Y * -2 + position.Y + cam.drawOffset.Y - 70), Color.White, 0f, Vector2.Zero, 2f, SpriteEffects.None, 0);

                // Shows angle plus 180, rounded down. For example, an angle of 45.7 shows as 225.
                spriteBatch.DrawString(tTextureLoader.HudFont, Math.Floor(angle + 180).ToString(), new Vector2(position.X + cam.drawOffset.X +5, position.Y -165 + cam.drawOffset.Y), Color.Black, 0f, Vector2.Zero, 2f, SpriteEffects.None, 0);
                spriteBatch.DrawString(tTextureLoader.HudFont, Math.Floor(angle + 180).ToString(), new Vector2(position.X + cam.drawOffset.X, position.Y -170 + cam.drawOffset.Y), Color.White, 0f, Vector2.Zero, 2f, SpriteEffects.None, 0);
            }
        }
    }
}
