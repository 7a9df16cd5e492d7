/*
 * Turns keyboard input into in-game level editing. Each Update reads the keyboard once, compares
 * it with the state kept from the previous call, and writes changes straight into the shared
 * MasterState, Camera, ElementVar, Walls array, Player and EnemyPlayer objects.
 * MasterState.masterState decides what the keys do: any value above 1 enables the camera, grid,
 * wind and level keys; 2 adds wall editing for wall[wallID]; and 3 moves the player and enemy and
 * changes expArrows.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using System.IO.IsolatedStorage;
using System.Xml.Serialization;

namespace BowDude
{
    public class LevelEditor : GameComponent
    {
        MasterState masterState;
        Walls[] wall;
        Camera camera;
        LoadSave loadSave;
        EnemyPlayer enemyPlayer;
        Player player;
        ElementVar elementVar;
        /// <summary>
        /// Set at construction and replaced at the end of every Update. The release checks below
        /// compare against it, so a key acts once when it goes from down to up.
        /// </summary>
        KeyboardState previousKeyboardState = Keyboard.GetState();
        /// <summary>
        /// Index of the wall that the mode 2 keys change; the J and K handlers keep it in 0..19.
        /// </summary>
        public int wallID = 0;
        /// <summary>
        /// Step in world units for moving walls, the player and the enemy, and for changing
        /// moveDistance; Z and X change it by 16 with no bound.
        /// </summary>
        public int Snap = 64;

        public LevelEditor(Game game, MasterState mMasterState, Walls[] wWall, Camera cCamera, LoadSave lLoadSave, EnemyPlayer eEnemyPlayer, ElementVar eElementVar, Player pPlayer) : base(game)
        {
            this.masterState = mMasterState;
            this.wall = wWall;
            this.camera = cCamera;
            this.loadSave = lLoadSave;
            this.enemyPlayer = eEnemyPlayer;
            this.elementVar = eElementVar;
            this.player = pPlayer;
        }

        public override void Update(GameTime gameTime)
        {
            KeyboardState keyboardState = Keyboard.GetState();

            #region editor
            // N and M step the mode down or up with no clamp. Example: from 3, pressing M gives 4,
            // where neither the mode 2 nor the mode 3 block runs but the block for values above 1
            // still does.
            if (keyboardState.IsKeyUp(Keys.N) && previousKeyboardState.IsKeyDown(Keys.N))
            {
                masterState.masterState--;
            }
            if (keyboardState.IsKeyUp(Keys.M) && previousKeyboardState.IsKeyDown(Keys.M))
            {
                masterState.masterState++;
            }

            // Settings shared by every editing mode; each acts on release, so holding a key
            // changes its value only once.
            if (masterState.masterState > 1)
            {
                //camera controls
                if (keyboardState.IsKeyUp(Keys.NumPad8) && previousKeyboardState.IsKeyDown(Keys.NumPad8)) { camera.drawOffset.Y += 64; }
                if (keyboardState.IsKeyUp(Keys.NumPad2) && previousKeyboardState.IsKeyDown(Keys.NumPad2)) { camera.drawOffset.Y -= 64; }
                if (keyboardState.IsKeyUp(Keys.NumPad4) && previousKeyboardState.IsKeyDown(Keys.NumPad4)) { camera.drawOffset.X += 64; }
                if (keyboardState.IsKeyUp(Keys.NumPad6) && previousKeyboardState.IsKeyDown(Keys.NumPad6)) { camera.drawOffset.X -= 64; }
                //camera grid Size

                if (keyboardState.IsKeyUp(Keys.Z) && previousKeyboardState.IsKeyDown(Keys.Z)) { Snap -= 16; }
                if (keyboardState.IsKeyUp(Keys.X) && previousKeyboardState.IsKeyDown(Keys.X)) { Snap += 16; }
                //wind gravity
                if (keyboardState.IsKeyUp(Keys.Add) && previousKeyboardState.IsKeyDown(Keys.Add)) { elementVar.wind += 0.00001f; }
                if (keyboardState.IsKeyUp(Keys.Subtract) && previousKeyboardState.IsKeyDown(Keys.Subtract)) { elementVar.wind -= 0.00001f; }
                //level selct
                if (keyboardState.IsKeyUp(Keys.Divide) && previousKeyboardState.IsKeyDown(Keys.Divide)) { masterState.levelNumber--; }
                // levelNumber is changed here with no bound check.
                if (keyboardState.IsKeyUp(Keys.Multiply) && previousKeyboardState.IsKeyDown(Keys.Multiply)) { masterState.levelNumber++; }
            }

            // Wall editing: every change goes to wall[wallID], and the V, B, W, A, S, D and arrow
            // keys mean something different here than in mode 3.
            if (masterState.masterState == 2)
            {
                //wall selct
                if (keyboardState.IsKeyUp(Keys.J) && previousKeyboardState.IsKeyDown(Keys.J)) { wallID--; wallID = (int)MathHelper.Clamp(wallID, 0, 19);}
                // Clamping after the step means that pressing K at 19 leaves wallID at 19.
                if (keyboardState.IsKeyUp(Keys.K) && previousKeyboardState.IsKeyDown(Keys.K)) { wallID++;wallID = (int)MathHelper.Clamp(wallID, 0, 19);}
                //wall creation/wall type
                if (keyboardState.IsKeyUp(Keys.V) && previousKeyboardState.IsKeyDown(Keys.V)) { wall[wallID].blockType--; }
                if (keyboardState.IsKeyUp(Keys.B) && previousKeyboardState.IsKeyDown(Keys.B)) { wall[wallID].blockType++; }
                //rotation
                if (keyboardState.IsKeyDown(Keys.E)) { wall[wallID].rotation -= 0.01f; }
                if (keyboardState.IsKeyDown(Keys.Q)) { wall[wallID].rotation += 0.01f; }
                //rotation speed
                if (keyboardState.IsKeyUp(Keys.NumPad1) && previousKeyboardState.IsKeyDown(Keys.NumPad1)) { wall[wallID].speed -= 0.01f; }
                if (keyboardState.IsKeyUp(Keys.NumPad3) && previousKeyboardState.IsKeyDown(Keys.NumPad3)) { wall[wallID].speed += 0.01f; }
                //move Distance
                if (keyboardState.IsKeyUp(Keys.NumPad7) && previousKeyboardState.IsKeyDown(Keys.NumPad7)) { wall[wallID].position = wall[wallID].startPosition; wall[wallID].moveDistance -= Snap; wall[wallID].distanceTraveled = 0;}
                if (keyboardState.IsKeyUp(Keys.NumPad9) && previousKeyboardState.IsKeyDown(Keys.NumPad9)) { wall[wallID].position = wall[wallID].startPosition; wall[wallID].moveDistance += Snap; wall[wallID].distanceTraveled = 0; }
                //orgin calculation
                foreach (Walls walls in wall)
                {
                    // Recomputed for every wall on each update, before the size keys below run, so
                    // a width or height change shows in the origin on the next update.
                    walls.orgin = new Vector2(walls.width / 2, walls.height / 2);
                }
                //position for wall
                if (keyboardState.IsKeyUp(Keys.A) && previousKeyboardState.IsKeyDown(Keys.A)) { wall[wallID].position.X -= Snap; wall[wallID].startPosition = wall[wallID].position; }
                if (keyboardState.IsKeyUp(Keys.D) && previousKeyboardState.IsKeyDown(Keys.D)) { wall[wallID].position.X += Snap; wall[wallID].startPosition = wall[wallID].position; }
                if (keyboardState.IsKeyUp(Keys.W) && previousKeyboardState.IsKeyDown(Keys.W)) { wall[wallID].position.Y -= Snap; wall[wallID].startPosition = wall[wallID].position; }
                if (keyboardState.IsKeyUp(Keys.S) && previousKeyboardState.IsKeyDown(Keys.S)) { wall[wallID].position.Y += Snap; wall[wallID].startPosition = wall[wallID].position; }
                //height
                if (keyboardState.IsKeyUp(Keys.Up) && previousKeyboardState.IsKeyDown(Keys.Up)) { wall[wallID].height -= 64; }
                if (keyboardState.IsKeyUp(Keys.Down) && previousKeyboardState.IsKeyDown(Keys.Down)) { wall[wallID].height += 64; }
                if (keyboardState.IsKeyUp(Keys.Left) && previousKeyboardState.IsKeyDown(Keys.Left)) { wall[wallID].width -= 64; }
                if (keyboardState.IsKeyUp(Keys.Right) && previousKeyboardState.IsKeyDown(Keys.Right)) { wall[wallID].width += 64; }
            }

            // Mode 3: the arrow keys move the enemy and W, A, S, D move the player, each by Snap.
            if (masterState.masterState == 3)
            {
                //enemy player
                if (keyboardState.IsKeyUp(Keys.Up) && previousKeyboardState.IsKeyDown(Keys.Up)) { enemyPlayer.position.Y -= Snap; }
                if (keyboardState.IsKeyUp(Keys.Down) && previousKeyboardState.IsKeyDown(Keys.Down)) { enemyPlayer.position.Y += Snap; }
                if (keyboardState.IsKeyUp(Keys.Left) && previousKeyboardState.IsKeyDown(Keys.Left)) { enemyPlayer.position.X -= Snap; }
                if (keyboardState.IsKeyUp(Keys.Right) && previousKeyboardState.IsKeyDown(Keys.Right)) { enemyPlayer.position.X += Snap; }
                //player
                if (keyboardState.IsKeyUp(Keys.W) && previousKeyboardState.IsKeyDown(Keys.W)) { player.position.Y -= Snap; }
                if (keyboardState.IsKeyUp(Keys.S) && previousKeyboardState.IsKeyDown(Keys.S)) { player.position.Y += Snap; }
                if (keyboardState.IsKeyUp(Keys.A) && previousKeyboardState.IsKeyDown(Keys.A)) { player.position.X -= Snap; }
                if (keyboardState.IsKeyUp(Keys.D) && previousKeyboardState.IsKeyDown(Keys.D)) { player.position.X += Snap; }
                //ArrowSelct
                if (keyboardState.IsKeyUp(Keys.V) && previousKeyboardState.IsKeyDown(Keys.V)) { elementVar.expArrows++; }
                if (keyboardState.IsKeyUp(Keys.B) && previousKeyboardState.IsKeyDown(Keys.B)) { elementVar.expArrows--;}
            }
            #endregion editor

            // Stored last so the next Update sees this frame's keys as the previous state; without
            // it, every release check would compare against the state taken at construction.
            previousKeyboardState = keyboardState;
        }
    }
}
