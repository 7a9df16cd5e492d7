/*
 * Draws the on-screen overlay over the game, using the state object, wind values, player and enemy
 * given to the constructor. When the game is paused and the sub-state is 6, it draws an end
 * screen: a black backdrop, a win image and a button prompt. When the main state is above paused,
 * it draws the HUD image and a column of status text. That text includes the level editor's
 * currently selected wall. Load must run before Draw, and the caller must have begun the sprite
 * batch.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Media;

namespace BowDude
{
    public class Hud : GameComponent
    {
        /// <summary>
        /// Textures and fonts stay null until Load runs, so Draw before Load has nothing to draw
        /// with.
        /// </summary>
        Texture2D Huds;
        Texture2D GameOver;
        SpriteFont font;
        SpriteFont editorFont;

        /// <summary>
        /// Shared game objects whose live values are read each frame; they are held by reference,
        /// so Draw always shows the current state.
        /// </summary>
        ElementVar elementVar;
        MasterState masterState;
        Player player;
        EnemyPlayer enemyPlayer;

        public Hud(Game game, MasterState mMasterState,
            ElementVar eElementVar, Player pPlayer, EnemyPlayer eEnemyPlayer)
            : base(game)
        {
            elementVar = eElementVar;
            masterState = mMasterState;
            player = pPlayer;
            enemyPlayer = eEnemyPlayer;
        }
        public void Load(ContentManager content)
        {
            // The asset names are content pipeline paths relative to the ContentManager root.
            Huds = content.Load<Texture2D>("Menus\\BowdudeHUD");
            font = content.Load<SpriteFont>("SpriteFont1");
            editorFont = content.Load<SpriteFont>("SpriteFont2");
            GameOver = content.Load<Texture2D>("Menus\\YOU_WIN");
        }
        /// <summary>
        /// Only some arguments are read: the enemy position comes from the enemy passed to the
        /// constructor, not from the eEnemyPlayer argument.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch, Camera cam, Arrows[] aArrow, EnemyPlayer eEnemyPlayer, LevelEditor lLevelEditor, Walls[] wWall, TextureLoader tTextureLoader)
        {
            if (masterState.masterState == (int)MasterStateSTATE.PAUSED)
            {
                // The sub-state only matters while paused; value 6 selects the end screen.
                if (masterState.masterState1 > 0)
                {
                    if (masterState.masterState1 == 6)
                    {
                        // The backdrop covers a 1280x720 area so the game scene behind the end
                        // screen is hidden.
                        spriteBatch.Draw(tTextureLoader.blackBackGround, new Rectangle(0, 0, 1280, 720), Color.White);
                        spriteBatch.Draw(GameOver, new Rectangle(328, 10, 584 , 700), Color.White);
                        spriteBatch.Draw(tTextureLoader.aButton, new Rectangle(900, 560, 200, 200), Color.White);
                    }

                }
            }

            if (masterState.masterState > (int)MasterStateSTATE.PAUSED)
            {
                // The negative offset pushes part of the 400x400 HUD image off the top-left
                // corner, so only its lower-right part shows.
                spriteBatch.Draw(Huds, new Rectangle(-100, -160, 400, 400), Color.White);
                
                // Each text line sits 15 pixels below the previous one, starting at y = 30 and
                // ending at y = 210.
                spriteBatch.DrawString(editorFont, " MasterState : " + masterState.masterState.ToString(), new Vector2(30, 30), Color.White);
                spriteBatch.DrawString(editorFont, " Level : " + masterState.levelNumber.ToString(), new Vector2(30, 45), Color.White);
                spriteBatch.DrawString(editorFont, " Wind : " + elementVar.wind.ToString(), new Vector2(30, 60), Color.White);
                spriteBatch.DrawString(editorFont, " Grid Size : " + lLevelEditor.Snap.ToString(), new Vector2(30, 75), Color.White);
                spriteBatch.DrawString(editorFont, " Wall Number : " + lLevelEditor.wallID.ToString(), new Vector2(30, 90), Color.White);
                // wallID indexes straight into the wall array, so it must stay between 0 and the
                // array length minus one, or this line throws.
                spriteBatch.DrawString(editorFont, " Block Type : " + wWall[lLevelEditor.wallID].blockType.ToString(), new Vector2(30, 105), Color.White);
                spriteBatch.DrawString(editorFont, " Wall Position : " + wWall[lLevelEditor.wallID].position.ToString(), new Vector2(30, 120), Color.White);
                spriteBatch.DrawString(editorFont, " Wall Rotation rad: " + wWall[lLevelEditor.wallID].rotation.ToString(), new Vector2(30, 135), Color.White);
                spriteBatch.DrawString(editorFont, " Wall Speed : " + wWall[lLevelEditor.wallID].speed.ToString(), new Vector2(30, 150), Color.White);
                spriteBatch.DrawString(editorFont, " Wall Move Distance : " + wWall[lLevelEditor.wallID].moveDistance.ToString(), new Vector2(30, 165), Color.White);
                spriteBatch.DrawString(editorFont, " Enemy Position : " + enemyPlayer.position.ToString(), new Vector2(30, 180), Color.White);
                spriteBatch.DrawString(editorFont, " Player Position : " + player.position.ToString(), new Vector2(30, 195), Color.White);
                spriteBatch.DrawString(editorFont, " Expo Arrows : " + elementVar.expArrows.ToString(), new Vector2(30, 210), Color.White);
            }
        }

    }
}
