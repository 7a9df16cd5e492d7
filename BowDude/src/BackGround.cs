/*
 * Renders a layered side-view backdrop (sky, sun, two parallax rows of mountains, clouds, swaying
 * trees, a starfield above the sky, and ground tiles), plus a grass overlay strip and full-screen
 * tutorial images. Load must run first. It fetches every texture and writes starting X positions
 * into the caller's BackGroundProps and Clouds arrays, which this class holds by reference, so the
 * caller sees those writes. Draw then reads those positions each frame and adds the camera's
 * drawOffset, scaled by a per-layer factor, for parallax. It issues sprites back to front and
 * relies on call order for overlap, as every layer depth is 0. DrawGroundOverlay and DrawTips are
 * separate calls; the hint board and tips depend on MasterState's mode, multiplayer flag and level
 * number.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
namespace BowDude
{
    /// <summary>
    /// Derives from GameComponent but overrides nothing here; the owner calls Load, Draw,
    /// DrawGroundOverlay and DrawTips directly.
    /// </summary>
    public class BackGround : GameComponent
    {
        Texture2D backGround, ground, Moutain, Trees, CloudTexture, Stars, Tip1,Tip2,Tip3, TipBoard, Sun, groundOverlay;
        MasterState masterState;
        BackGroundProps[] backGroundProps;
        Clouds[] clouds;
        /// <summary>
        /// mountainOrgin is the origin handed to every mountain draw. treeOrgin is replaced in Load
        /// by the bottom centre of the tree texture, so the (256,70) value only lasts until then.
        /// drawOffset is the top-left of the source rectangle that most layers share.
        /// </summary>
        Vector2 mountainOrgin = new Vector2(620, 900), treeOrgin =new Vector2(256,70), drawOffset = Vector2.Zero;
        /// <summary>
        /// Current sway angle of each of the three drawn trees, in degrees; Draw converts it with
        /// MathHelper.ToRadians.
        /// </summary>
        float treeRotation1 = 0f, treeRotation2 = 0f, treeRotation3 = 0f;
        /// <summary>
        /// Per-frame step added to the matching angle; Draw flips its sign at the sway limits, and
        /// it keeps its last value while there is no wind.
        /// </summary>
        float treeMover1 = 0.1f, treeMover2 = 0.1f, treeMover3 = 0.1f;


        /// <summary>
        /// Stores the arrays themselves, not copies, so Load's writes land in the caller's arrays
        /// and later changes the caller makes to them show up in Draw.
        /// </summary>
        public BackGround(Game game, MasterState mMasterState, BackGroundProps[] bBackGroundProps, Clouds[] cClouds)
            : base(game)
        {
            masterState = mMasterState;
            backGroundProps = bBackGroundProps;
            clouds = cClouds;
        }

        /// <summary>
        /// Needs at least 7 entries in backGroundProps and 10 in clouds, or the index loops throw.
        /// Every texture field stays null until this runs, so it must precede any Draw call.
        /// </summary>
        public void Load(ContentManager content)
        {
            backGround = content.Load<Texture2D>("BackGrounds\\BowDudeSky");
            Moutain = content.Load<Texture2D>("BackGrounds\\mountain");
            Trees = content.Load<Texture2D>("BackGrounds\\Trees");
            CloudTexture = content.Load<Texture2D>("BackGrounds\\Clouds");
            ground = content.Load<Texture2D>("BackGrounds\\BowdudeGround");
            groundOverlay = content.Load<Texture2D>("BackGrounds\\DepthGrass");
            Stars = content.Load<Texture2D>("BackGrounds\\BowdudeOuterSpace");
            Sun = content.Load<Texture2D>("BackGrounds\\BowdudeSun");
            Tip2 = content.Load<Texture2D>("Tips\\BlockTutorial");
            Tip1 = content.Load<Texture2D>("Tips\\ControllerTutorial");
            Tip3 = content.Load<Texture2D>("Tips\\ControllerTutorial2");
            TipBoard = content.Load<Texture2D>("Tips\\PressB");

            // Puts the origin at the bottom middle of the tree image, so rotation in Draw pivots
            // each tree at its base instead of its top-left corner.
            treeOrgin =new Vector2(Trees.Width/2,Trees.Height);

            // Lays out 7 columns. Mountains start at -320 and trees at -220, each stepping 500
            // (mountains -320, 180, 680 … 2680). Ground tiles step by their own 1240 width from
            // -1240 so they abut (-1240, 0, 1240 … 6200). Both mountain rows get the same X; Draw
            // shifts the far row by 100 and gives it a different parallax.
            int xpos = -320; int treexpos = -220; int groundxpos = -1240;
            for (int j = 0; j < 7; j++)
            {
                backGroundProps[j].mountain1position.X = xpos;
                backGroundProps[j].mountain2position.X = xpos;
                backGroundProps[j].treeposition.X = treexpos;
                backGroundProps[j].groundposition.X = groundxpos;

                xpos += 500;
                treexpos += 500;
                groundxpos += 1240;
            }
            // Places ten clouds 500 apart starting at X -320, each 20 lower than the last (Y -300
            // to -120). X velocity rises by 0.05 from -1, so cloud 9 gets about -0.55, float
            // rounding aside. Velocity is only set here; nothing in this class moves the clouds.
            int yPos = -300; float xVector = -1;
            xpos = -320;
            for (int j = 0; j < 10; j++)
            {
                clouds[j].position.X = xpos;
                clouds[j].position.Y = yPos;
                clouds[j].velocity.X = xVector;

                xpos += 500;
                yPos += 20;
                xVector += 0.05f;
            }
            // A cloud's drawOffset is the top-left of the 256x256 cell it samples, so these picks
            // choose among cells at 0 or 256 on each axis. Clouds 2, 7 and 8 take (256,0), 4 and 9
            // take (0,256), and 3 and 6 take (256,256). Clouds 0, 1 and 5 keep whatever offset
            // they already hold.
            clouds[2].drawOffset.X = 256;
            clouds[4].drawOffset.Y = 256;
            clouds[3].drawOffset.Y = 256;
            clouds[3].drawOffset.X = 256;
            clouds[7].drawOffset.X = 256;
            clouds[9].drawOffset.Y = 256;
            clouds[6].drawOffset.Y = 256;
            clouds[6].drawOffset.X = 256;
            clouds[8].drawOffset.X = 256;
        }

        /// <summary>
        /// Call once per frame inside an open SpriteBatch, after Load. Each layer's screen X is its
        /// stored world X plus cam.drawOffset.X times a factor: 0 for the sky, 0.25 for the sun,
        /// 0.5 for the far mountains, 0.6 for clouds and near mountains, and 1 for trees, stars,
        /// hint board and ground. Lower factors scroll slower and read as farther away.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch, Camera cam, ElementVar elementVar)
        {
            if (elementVar.wind != 0)
            {
                // Angles bounce between just past 1 and just under -7 degrees. For example, tree 1
                // starting at 0 climbs 0.1 a frame and passes 1 around its 11th step (≈1.1), then
                // falls 0.08 a frame for about 102 frames until it drops below -7. The three trees
                // use slightly different steps so they drift out of sync, and sway speed follows
                // frame rate because the step runs once per Draw call.
                treeRotation1 += treeMover1;
                if (treeRotation1 > 1f) { treeMover1 = -0.08f; }
                else
                   if (treeRotation1 < -7f) { treeMover1 = 0.1f; }

                treeRotation2 += treeMover2;
                if (treeRotation2 > 1f) { treeMover2 = -0.07f; }
                else
                   if (treeRotation2 < -7f) { treeMover2 = 0.1f; }

                treeRotation3 += treeMover3;
                if (treeRotation3 > 1f) { treeMover3 = -0.08f; }
                else
                   if (treeRotation3 < -7f) { treeMover3 = 0.11f; }
            }
            else
            {
                // With no wind all three trees snap upright, but the steps keep their current
                // sign, so swaying resumes in whichever direction it was last going.
                treeRotation1 = 0f;
                treeRotation2 = 0f;
                treeRotation3 = 0f;
            }
            // The sky ignores camera X and only follows Y. Its 1240x1440 source is stretched to
            // 2480x3000, spanning screen X 0 to 2480 and world Y -2300 to 700.
            spriteBatch.Draw(backGround, new Rectangle(0, (int)(-2300 + cam.drawOffset.Y), 2480, 3000), new Rectangle((int)drawOffset.X, (int)drawOffset.Y, 1240, 1440), Color.White);

            // The sun moves at a quarter of the camera's X shift and 0.7 of its Y shift, so it
            // lags behind the rest of the scene.
            spriteBatch.Draw(Sun, new Rectangle((int)(256 + cam.drawOffset.X * 0.25f), (int)(0 + cam.drawOffset.Y * 0.7f), 256, 256), new Rectangle((int)drawOffset.X, (int)drawOffset.Y, 256, 256), Color.White, 0, Vector2.Zero, SpriteEffects.None, 0);


            // Draws the far mountain row before the clouds so clouds pass in front of it. It sits
            // 100 to the right of the near row and scrolls at half the camera X shift. All 7
            // columns are drawn whether on screen or not.
            float moveby = 0.5f;
            spriteBatch.Draw(Moutain, new Rectangle((int)(backGroundProps[0].mountain2position.X + 100 + cam.drawOffset.X * moveby), (int)(240 + cam.drawOffset.Y), 620, 930), new Rectangle((int)drawOffset.X, (int)drawOffset.Y, 1240, 1440), Color.White, 0, mountainOrgin, SpriteEffects.None, 0);
            spriteBatch.Draw(Moutain, new Rectangle((int)(backGroundProps[1].mountain2position.X + 100 + cam.drawOffset.X * moveby), (int)(240 + cam.drawOffset.Y), 620, 930), new Rectangle((int)drawOffset.X, (int)drawOffset.Y, 1240, 1440), Color.White, 0, mountainOrgin, SpriteEffects.None, 0);
            spriteBatch.Draw(Moutain, new Rectangle((int)(backGroundProps[2].mountain2position.X + 100 + cam.drawOffset.X * moveby), (int)(240 + cam.drawOffset.Y), 620, 930), new Rectangle((int)drawOffset.X, (int)drawOffset.Y, 1240, 1440), Color.White, 0, mountainOrgin, SpriteEffects.None, 0);
            spriteBatch.Draw(Moutain, new Rectangle((int)(backGroundProps[3].mountain2position.X + 100 + cam.drawOffset.X * moveby), (int)(240 + cam.drawOffset.Y), 620, 930), new Rectangle((int)drawOffset.X, (int)drawOffset.Y, 1240, 1440), Color.White, 0, mountainOrgin, SpriteEffects.None, 0);
            spriteBatch.Draw(Moutain, new Rectangle((int)(backGroundProps[4].mountain2position.X + 100 + cam.drawOffset.X * moveby), (int)(240 + cam.drawOffset.Y), 620, 930), new Rectangle((int)drawOffset.X, (int)drawOffset.Y, 1240, 1440), Color.White, 0, mountainOrgin, SpriteEffects.None, 0);
            spriteBatch.Draw(Moutain, new Rectangle((int)(backGroundProps[5].mountain2position.X + 100 + cam.drawOffset.X * moveby), (int)(240 + cam.drawOffset.Y), 620, 930), new Rectangle((int)drawOffset.X, (int)drawOffset.Y, 1240, 1440), Color.White, 0, mountainOrgin, SpriteEffects.None, 0);
            spriteBatch.Draw(Moutain, new Rectangle((int)(backGroundProps[6].mountain2position.X + 100 + cam.drawOffset.X * moveby), (int)(240 + cam.drawOffset.Y), 620, 930), new Rectangle((int)drawOffset.X, (int)drawOffset.Y, 1240, 1440), Color.White, 0, mountainOrgin, SpriteEffects.None, 0);

            foreach (Clouds cloud in clouds)
            {
                // Draws every element of the array, not just the 10 placed in Load. Each 256x256
                // cell is doubled to 512x512. The origin (256,0) is the source cell's top-right,
                // so cloud.position marks the sprite's top-right corner. X scrolls at 0.6 of the
                // camera and Y fully.
                spriteBatch.Draw(CloudTexture, new Rectangle((int)(cloud.position.X + cam.drawOffset.X*0.6), (int)(cloud.position.Y + cam.drawOffset.Y), 512, 512), new Rectangle((int)cloud.drawOffset.X, (int)cloud.drawOffset.Y, 256, 256), Color.White, 0, new Vector2(256, 0), SpriteEffects.None, 0);
            }

            // Draws the near mountain row after the clouds so it covers them, at 0.6 parallax with
            // no extra shift.
            moveby = 0.6f;
            spriteBatch.Draw(Moutain, new Rectangle((int)(backGroundProps[0].mountain1position.X + cam.drawOffset.X * moveby), (int)(240 + cam.drawOffset.Y), 620, 930), new Rectangle((int)drawOffset.X, (int)drawOffset.Y, 1240, 1440), Color.White, 0, mountainOrgin, SpriteEffects.None, 0);
            spriteBatch.Draw(Moutain, new Rectangle((int)(backGroundProps[1].mountain1position.X + cam.drawOffset.X * moveby), (int)(240 + cam.drawOffset.Y), 620, 930), new Rectangle((int)drawOffset.X, (int)drawOffset.Y, 1240, 1440), Color.White, 0, mountainOrgin, SpriteEffects.None, 0);
            spriteBatch.Draw(Moutain, new Rectangle((int)(backGroundProps[2].mountain1position.X + cam.drawOffset.X * moveby), (int)(240 + cam.drawOffset.Y), 620, 930), new Rectangle((int)drawOffset.X, (int)drawOffset.Y, 1240, 1440), Color.White, 0, mountainOrgin, SpriteEffects.None, 0);
            spriteBatch.Draw(Moutain, new Rectangle((int)(backGroundProps[3].mountain1position.X + cam.drawOffset.X * moveby), (int)(240 + cam.drawOffset.Y), 620, 930), new Rectangle((int)drawOffset.X, (int)drawOffset.Y, 1240, 1440), Color.White, 0, mountainOrgin, SpriteEffects.None, 0);
            spriteBatch.Draw(Moutain, new Rectangle((int)(backGroundProps[4].mountain1position.X + cam.drawOffset.X * moveby), (int)(240 + cam.drawOffset.Y), 620, 930), new Rectangle((int)drawOffset.X, (int)drawOffset.Y, 1240, 1440), Color.White, 0, mountainOrgin, SpriteEffects.None, 0);
            spriteBatch.Draw(Moutain, new Rectangle((int)(backGroundProps[5].mountain1position.X + cam.drawOffset.X * moveby), (int)(240 + cam.drawOffset.Y), 620, 930), new Rectangle((int)drawOffset.X, (int)drawOffset.Y, 1240, 1440), Color.White, 0, mountainOrgin, SpriteEffects.None, 0);
            spriteBatch.Draw(Moutain, new Rectangle((int)(backGroundProps[6].mountain1position.X + cam.drawOffset.X * moveby), (int)(240 + cam.drawOffset.Y), 620, 930), new Rectangle((int)drawOffset.X, (int)drawOffset.Y, 1240, 1440), Color.White, 0, mountainOrgin, SpriteEffects.None, 0);
            
            // Only columns 0, 2 and 4 get a tree, each with its own sway angle. Trees move fully
            // with the camera and, because of treeOrgin, stand with their base at world Y 700.
            spriteBatch.Draw(Trees, new Rectangle((int)(backGroundProps[0].treeposition.X + cam.drawOffset.X), (int)(700 + cam.drawOffset.Y), 512, 1024), new Rectangle((int)drawOffset.X, (int)drawOffset.Y, 512, 1024), Color.White, MathHelper.ToRadians(treeRotation1), treeOrgin, SpriteEffects.None, 0);
            spriteBatch.Draw(Trees, new Rectangle((int)(backGroundProps[2].treeposition.X + cam.drawOffset.X), (int)(700 + cam.drawOffset.Y), 512, 1024), new Rectangle((int)drawOffset.X, (int)drawOffset.Y, 512, 1024), Color.White, MathHelper.ToRadians(treeRotation2), treeOrgin, SpriteEffects.None, 0);
            spriteBatch.Draw(Trees, new Rectangle((int)(backGroundProps[4].treeposition.X + cam.drawOffset.X), (int)(700 + cam.drawOffset.Y), 512, 1024), new Rectangle((int)drawOffset.X, (int)drawOffset.Y, 512, 1024), Color.White, MathHelper.ToRadians(treeRotation3), treeOrgin, SpriteEffects.None, 0);
            
            // Builds the starfield as a 3x3 grid of 1240x1440 tiles, reusing the first three
            // ground columns (X -1240, 0, 1240). Rows sit at Y -3800, -5240 and -6680, each 1440
            // above the last, so the tiles meet edge to edge.
            spriteBatch.Draw(Stars, new Rectangle((int)(backGroundProps[0].groundposition.X + cam.drawOffset.X), (int)(-3800 + cam.drawOffset.Y), 1240, 1440), new Rectangle((int)drawOffset.X, (int)drawOffset.Y, 1240, 1440), Color.White, 0, Vector2.Zero, SpriteEffects.None, 0);
            spriteBatch.Draw(Stars, new Rectangle((int)(backGroundProps[1].groundposition.X + cam.drawOffset.X), (int)(-3800 + cam.drawOffset.Y), 1240, 1440), new Rectangle((int)drawOffset.X, (int)drawOffset.Y, 1240, 1440), Color.White, 0, Vector2.Zero, SpriteEffects.None, 0);
            spriteBatch.Draw(Stars, new Rectangle((int)(backGroundProps[2].groundposition.X + cam.drawOffset.X), (int)(-3800 + cam.drawOffset.Y), 1240, 1440), new Rectangle((int)drawOffset.X, (int)drawOffset.Y, 1240, 1440), Color.White, 0, Vector2.Zero, SpriteEffects.None, 0);

            spriteBatch.Draw(Stars, new Rectangle((int)(backGroundProps[0].groundposition.X + cam.drawOffset.X), (int)(-5240 + cam.drawOffset.Y), 1240, 1440), new Rectangle((int)drawOffset.X, (int)drawOffset.Y, 1240, 1440), Color.White, 0, Vector2.Zero, SpriteEffects.None, 0);
            spriteBatch.Draw(Stars, new Rectangle((int)(backGroundProps[1].groundposition.X + cam.drawOffset.X), (int)(-5240 + cam.drawOffset.Y), 1240, 1440), new Rectangle((int)drawOffset.X, (int)drawOffset.Y, 1240, 1440), Color.White, 0, Vector2.Zero, SpriteEffects.None, 0);
            spriteBatch.Draw(Stars, new Rectangle((int)(backGroundProps[2].groundposition.X + cam.drawOffset.X), (int)(-5240 + cam.drawOffset.Y), 1240, 1440), new Rectangle((int)drawOffset.X, (int)drawOffset.Y, 1240, 1440), Color.White, 0, Vector2.Zero, SpriteEffects.None, 0);

            spriteBatch.Draw(Stars, new Rectangle((int)(backGroundProps[0].groundposition.X + cam.drawOffset.X), (int)(-6680 + cam.drawOffset.Y), 1240, 1440), new Rectangle((int)drawOffset.X, (int)drawOffset.Y, 1240, 1440), Color.White, 0, Vector2.Zero, SpriteEffects.None, 0);
            spriteBatch.Draw(Stars, new Rectangle((int)(backGroundProps[1].groundposition.X + cam.drawOffset.X), (int)(-6680 + cam.drawOffset.Y), 1240, 1440), new Rectangle((int)drawOffset.X, (int)drawOffset.Y, 1240, 1440), Color.White, 0, Vector2.Zero, SpriteEffects.None, 0);
            spriteBatch.Draw(Stars, new Rectangle((int)(backGroundProps[2].groundposition.X + cam.drawOffset.X), (int)(-6680 + cam.drawOffset.Y), 1240, 1440), new Rectangle((int)drawOffset.X, (int)drawOffset.Y, 1240, 1440), Color.White, 0, Vector2.Zero, SpriteEffects.None, 0);
            


            // The hint board appears only in single-player on levels 1, 2 and 5, the same levels
            // that have a full-screen tip in DrawTips. It is drawn before the ground so the ground
            // tiles overlap it.
            if (masterState.masterState == (byte)masterstate.INGAME && !masterState.multiplayer)
            {
                if (masterState.levelNumber == 1 || masterState.levelNumber == 2 || masterState.levelNumber == 5)
                {
                    // The 512x512 board image is shrunk to 200x200 at world (1000,400) and scrolls
                    // fully with the camera.
                    spriteBatch.Draw(TipBoard, new Rectangle((int)(1000 + cam.drawOffset.X), (int)(400 + cam.drawOffset.Y), 200, 200), new Rectangle(0, 0, 512, 512), Color.White, 0, Vector2.Zero, SpriteEffects.None, 0);
                }
            }
            // Ground tiles reuse the same three columns at Y -620, so each covers world Y -620 to
            // 820. Drawn last, they sit over everything else in this method.
            spriteBatch.Draw(ground, new Rectangle((int)(backGroundProps[0].groundposition.X + cam.drawOffset.X), (int)(-620 + cam.drawOffset.Y), 1240, 1440), new Rectangle((int)drawOffset.X, (int)drawOffset.Y, 1240, 1440), Color.White, 0, Vector2.Zero, SpriteEffects.None, 0);
            spriteBatch.Draw(ground, new Rectangle((int)(backGroundProps[1].groundposition.X + cam.drawOffset.X), (int)(-620 + cam.drawOffset.Y), 1240, 1440), new Rectangle((int)drawOffset.X, (int)drawOffset.Y, 1240, 1440), Color.White, 0, Vector2.Zero, SpriteEffects.None, 0);
            spriteBatch.Draw(ground, new Rectangle((int)(backGroundProps[2].groundposition.X + cam.drawOffset.X), (int)(-620 + cam.drawOffset.Y), 1240, 1440), new Rectangle((int)drawOffset.X, (int)drawOffset.Y, 1240, 1440), Color.White, 0, Vector2.Zero, SpriteEffects.None, 0);
        }

        /// <summary>
        /// Stretches a 64x64 corner of the grass texture across a 2480x200 strip at world Y 600;
        /// like the sky, it ignores camera X. As a separate call, it layers according to where the
        /// caller invokes it relative to other sprites.
        /// </summary>
        public void DrawGroundOverlay(SpriteBatch spriteBatch, Camera cam)
        {
            spriteBatch.Draw(groundOverlay, new Rectangle(0, (int)(600 + cam.drawOffset.Y), 2480, 200), new Rectangle(0, 0, 64, 64), Color.White, 0, Vector2.Zero, SpriteEffects.None, 0);
        }

        /// <summary>
        /// Draws in screen space with no camera offset, so a tip stays put while the view scrolls.
        /// It shows at most one image, chosen by level number, and only in single-player play.
        /// </summary>
        public void DrawTips(SpriteBatch spriteBatch, Camera cam, TextureLoader textureLoader)
        {
            if (masterState.masterState == (byte)masterstate.INGAME)
            {
                if (!masterState.multiplayer)
                {
                    if (masterState.levelNumber == 1)
                    {
                        // Scaling the 1280x720 image by 0.9 gives 1152x648. Placing it at (64,36)
                        // leaves a 64 and 36 margin on each side, centring it in a 1280x720 area.
                        spriteBatch.Draw(Tip1, new Vector2(0 + 64, 0 + 36), new Rectangle(0, 0, 1280, 720), Color.White, 0, Vector2.Zero, 0.9f, SpriteEffects.None, 0);
                    }
                    if (masterState.levelNumber == 2)
                    {
                        spriteBatch.Draw(Tip2, new Vector2(0 + 64, 0 + 36), new Rectangle(0, 0, 1280, 720), Color.White, 0, Vector2.Zero, 0.9f, SpriteEffects.None, 0);
                    }
                    if (masterState.levelNumber == 5)
                    {
                        spriteBatch.Draw(Tip3, new Vector2(0 + 64, 0 + 36), new Rectangle(0, 0, 1280, 720), Color.White, 0, Vector2.Zero, 0.9f, SpriteEffects.None, 0);
                    }
                }
            }
        }
    }
}
