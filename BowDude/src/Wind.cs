/*
 * Scrolls five horizontal positions leftwards by 12 units each Update and wraps each of them so
 * that, measured against 0.6 of the camera's draw offset, it stays within −2560 to 2560. They
 * start 1280 apart across the 5120-unit span they wrap in, all at Y −100. Update does not check
 * the game state, so they keep moving outside the game as well.
 */
using System.Windows;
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
    public class Wind : Microsoft.Xna.Framework.GameComponent
    {
        private MasterState masterState;
        private Camera camera;
        private  ElementVar elementVar;


        /// <summary>
        /// Only the first three positions have their own velocity; positions 4 and 5 are moved by
        /// velocity3.
        /// </summary>
        public Vector2 position1 = new Vector2(2560.0f, -100.0f);
        public Vector2 velocity1 = new Vector2(-12.0f, 0.0f);

        public Vector2 position2 = new Vector2(1280.0f, -100.0f);
        public Vector2 velocity2 = new Vector2(-12.0f, 0.0f);

        public Vector2 position3 = new Vector2(0.0f, -100.0f);
        public Vector2 velocity3 = new Vector2(-12.0f, 0.0f);

        public Vector2 position4 = new Vector2(-1280.0f, -100.0f);
        public Vector2 position5 = new Vector2(-2560.0f, -100.0f);

        public Vector2 drawOffset = new Vector2(0.0f, 0.0f);



        public Wind(Game game, MasterState mMasterState, Camera cCamera, ElementVar eElementVar)
            : base(game)
        {
            this.masterState = mMasterState;
            this.camera=cCamera;
            this.elementVar = eElementVar;
        }
        public override void Update(GameTime gameTime)
        {

            position1 += velocity1;
            // Wrapping shifts by the full 5120 span in one step: with a zero camera offset, X
            // −2548 moves to −2560 (not wrapped), then to −2572, which is below −2560 and becomes
            // 2548.
            if (position1.X + (camera.drawOffset.X * 0.6f) < -2560)
            {
                position1.X += 5120;
            }
            // The upper check catches the camera offset pushing a position past 2560, since
            // velocity alone only drives X down.
            if (position1.X + (camera.drawOffset.X * 0.6f) > 2560)
            {
                position1.X -= 5120;
            }

            position2 += velocity2;
            if (position2.X + (camera.drawOffset.X * 0.6f) < -2560)
            {
                position2.X += 5120;
            }
            if (position2.X + (camera.drawOffset.X * 0.6f) > 2560)
            {
                position2.X -= 5120;
            }


            position3 += velocity3;
            if (position3.X + (camera.drawOffset.X * 0.6f) < -2560)
            {
                position3.X += 5120;
            }
            if (position3.X + (camera.drawOffset.X * 0.6f) > 2560)
            {
                position3.X -= 5120;
            }

    
            // Uses velocity3, so changing velocity3 also changes how positions 4 and 5 move.
            position4 += velocity3;
            if (position4.X + (camera.drawOffset.X*0.6f) < -2560)
            {
                position4.X += 5120;
            }
            if (position4.X + (camera.drawOffset.X*0.6f) > 2560)
            {
                position4.X -= 5120;
            }


            position5 += velocity3;
            if (position5.X + (camera.drawOffset.X*0.6f) < -2560)
            {
                position5.X += 5120;
            }
            if (position5.X + (camera.drawOffset.X * 0.6f) > 2560)
            {
                position5.X -= 5120;
            }



            

        }


     



    }
}
