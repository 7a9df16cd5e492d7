/*
 * Positions the 2D view each frame. Update rebuilds SpriteScale from the viewport width over
 * scaleAmount, then sets drawOffset according to the MasterState sub-state: in the cinematic it
 * pans between the players, on either turn it centres their midpoint, and in arrow view it follows
 * the current arrow. Drawing code adds drawOffset to world positions, as Player.Draw does.
 * MenuControls sets time to -2000 before each cinematic.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace BowDude
{
    public class Camera : Microsoft.Xna.Framework.GameComponent
    {
        public Matrix SpriteScale;

        public Vector2 drawOffset = Vector2.Zero, drawOffsetVelocity = Vector2.Zero;

        /// <summary>
        /// Milliseconds into the cinematic pan. With players 1500 apart, the pan offset is -1800 at
        /// -2000, -1500 at 0 and 0 at 10000.
        /// </summary>
        public int time = -2000;

        MasterState masterState;

        Player player;
        Arrows[] arrow;
        EnemyPlayer enemyPlayer;

        GraphicsDeviceManager graphics;

        public float scaleAmount = 1840;
        float offsetY = 0;

        public Camera(Microsoft.Xna.Framework.Game game, MasterState mMasterState, Player pPlayer, Arrows[] aArrow, EnemyPlayer eEnemyPlayer, GraphicsDeviceManager gGraphics)
            : base(game)
        {
            masterState = mMasterState;
            player = pPlayer;
            arrow = aArrow;
            enemyPlayer = eEnemyPlayer;
            graphics = gGraphics;
            float scale = graphics.GraphicsDevice.Viewport.Width / scaleAmount;
            SpriteScale = Matrix.CreateScale(scale, scale, 1);
           
        }

        public override void Update(GameTime gameTime)
        {
            UpdateZoom(scaleAmount);
            if (masterState.masterState == (byte)masterstate.MENUS || masterState.masterState == (byte)masterstate.INGAME)
            {
                if (masterState.masterState1 == (byte)masterstate1.INGAMECINEMATIC)
                {
                    time += gameTime.ElapsedGameTime.Milliseconds;
                    // Only a gap above 500 units is panned; closer players are centred and the
                    // display ends at once.
                    if (Math.Abs(enemyPlayer.position.X - player.position.X) > 500)
                    {
                        // The pan moves at 1/10000 of the gap between players per millisecond.
                        // Cinematic fades to black once the offset reaches 200 and sets time back
                        // to -2000, so the pan repeats until A starts the turn.
                        drawOffsetVelocity.X = (enemyPlayer.position.X - player.position.X) / 10000;
                        drawOffset.X = player.position.X - enemyPlayer.position.X + (drawOffsetVelocity.X * time);
                    }
                    else
                    {
                        // Centres the midpoint: players at 614 and 2000 with scaleAmount 1840 give
                        // -(1307 - 920) = -387.
                        drawOffset.X = ((player.position.X + enemyPlayer.position.X) * .5f - scaleAmount * .5f) * -1;
                        masterState.cinematicState = (byte)cinematicState.ENDDISPLAY;
                    }
                    // At scaleAmount 1840 this is 348.4, about 58 more than the 290.3 used on
                    // turns, because 1240 replaces 1340.
                    drawOffset.Y = .58064f * (scaleAmount - 1240);
                }
                else if (masterState.masterState1 == (byte)masterstate1.INGAMEPLAYERSTURN)
                {
                    drawOffset.X = ((player.position.X + enemyPlayer.position.X) * .5f - scaleAmount * .5f) * -1;
                    drawOffset.Y = .58064f * (scaleAmount - 1340);
                    offsetY = drawOffset.Y;
                }
                else if (masterState.masterState1 == (byte)masterstate1.INGAMEENEMYSTURN)
                {
                    drawOffset.X = ((player.position.X + enemyPlayer.position.X) * .5f - scaleAmount * .5f) * -1;
                    drawOffset.Y = .58064f * (scaleAmount - 1340);
                    offsetY = drawOffset.Y;
                }
                else if (masterState.masterState1 == (byte)masterstate1.INGAMEARROWCAM)
                {
                    if(!arrow[masterState.currentArrow].invisible)
                    {
                    
                      // Puts the arrow at the horizontal centre: arrow X 1000 with scaleAmount
                      // 1840 gives 920 - 1000 = -80.
                      drawOffset.X = (scaleAmount * .5f - arrow[masterState.currentArrow].position.X);

                      // Follows vertically only once the arrow rises above 534.2 - offsetY, where
                      // 534.2 is half of 1840 × .58064. With offsetY 290.3 the limit is 243.9, and
                      // there the new offset also equals 290.3, so the switch does not jump. Below
                      // that limit the turn's offset stays.
                      if (arrow[masterState.currentArrow].position.Y < scaleAmount * .58064f * .5f - offsetY)
                        {
                            drawOffset.Y = scaleAmount * .58064f * .5f - arrow[masterState.currentArrow].position.Y;
                        }
                    }
                }
            }
        }
      public void UpdateZoom(float zoomAmount)
        {
            float scale = graphics.GraphicsDevice.Viewport.Width / zoomAmount;
            SpriteScale = Matrix.CreateScale(scale, scale, 1);
            // Stores the value so the next Update, which passes scaleAmount back in, keeps this
            // zoom.
            scaleAmount = zoomAmount;
        }
    }
}
