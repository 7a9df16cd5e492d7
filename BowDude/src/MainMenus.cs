/*
 * Loads the menu art and fonts, then draws whichever menu screens the shared MasterState selects.
 * Load must run before Draw, because Draw uses every loaded texture and font. Draw checks each
 * screen on its own: the main menu, the single-player and multiplayer level selectors, the in-game
 * menu, the purchase screen and the credits. More than one screen can draw in the same call if
 * their conditions overlap. Apart from the slide-in position and the sprite-sheet offset it works
 * out for the level selector, the class keeps no state. All selection and progress values are read
 * from MasterState.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace BowDude {
    public class MainMenus : DrawableGameComponent {

        Texture2D Title;

        Texture2D SinglePlayer;

        Texture2D TwoPlayer;

        Texture2D Credits;

        Texture2D Exit;

        Texture2D IngameMenu;

        Texture2D resume;

        Texture2D selectLevel;

        Texture2D purchaseScreen;

        Texture2D lostLevels;

        Texture2D headShotMedal;

        Texture2D scoreBoard;
        
        /// <summary>
        /// Starts 300 pixels above the screen. Each main-menu draw moves it down one pixel, so the
        /// banner slides in over 300 draw calls and then stays at 0.
        /// </summary>
        float lostLevelsY = -300;

        Texture2D level1to30;

        Texture2D level31to40;

        SpriteFont LevelFont;

        SpriteFont ScoreFont;

        Texture2D actualCredits;

        Texture2D notAvaiable;

        MasterState masterState;

        Color iconColor = Color.WhiteSmoke;

        Color selectColor = Color.Yellow;

        /// <summary>
        /// Top-left corner of the 496 by 288 cell to show from the level sheet. It is recomputed on
        /// each level-select draw.
        /// </summary>
        Vector2 levelOffset = Vector2.Zero;

        public MainMenus(Game game, MasterState mMasterState) : base(game)
        {
            masterState = mMasterState;
        }

        public void Load(ContentManager content) {

            Title = content.Load<Texture2D>("MainMenu\\BowDudeTilteTest");

            SinglePlayer = content.Load<Texture2D>("MainMenu\\SinglePlayer");

            TwoPlayer = content.Load<Texture2D>("MainMenu\\TwoPlayer");

            Credits = content.Load<Texture2D>("MainMenu\\Credits");

            Exit = content.Load<Texture2D>("MainMenu\\Exit");

            IngameMenu = content.Load<Texture2D>("Menus\\BowDudeHUD");

            resume = content.Load<Texture2D>("MainMenu\\Resume");

            selectLevel = content.Load<Texture2D>("MainMenu\\BowDudeSelectLevelButton");

            purchaseScreen = content.Load<Texture2D>("Menus\\PurchaseART");

            LevelFont = content.Load<SpriteFont>("LevelFont");

            ScoreFont = content.Load<SpriteFont>("SpriteFont3");

            actualCredits = content.Load<Texture2D>("MainMenu\\ActualCredits");

            level1to30 = content.Load<Texture2D>("Menus\\LevelS");

            level31to40 = content.Load<Texture2D>("Menus\\LevelS2");

            notAvaiable = content.Load<Texture2D>("Icons\\NotAvailable");

            lostLevels = content.Load<Texture2D>("MainMenu\\LostLevels");

            scoreBoard = content.Load<Texture2D>("Menus\\LevelStatBoard");

            headShotMedal = content.Load<Texture2D>("Menus\\HeadShotMedal");

        }

        /// <summary>
        /// The caller must supply a TextureLoader with blackBackGround and HudFont loaded, and a
        /// Cinematic whose displaylocal flag decides whether the local-account message shows on the
        /// purchase screen.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch, SpriteFont font, TextureLoader tTextureLoader, Cinematic cinematic) {

            // Draw the main menu options.

            if (masterState.masterState == (byte)masterstate.MENUS && masterState.masterState0 != (byte)masterstate0.LOCALORMULTIPLAYER) {

                // The banner moves in Draw, not Update, so how fast it slides depends on how often
                // Draw is called.
                if (lostLevelsY < 0) {
                    lostLevelsY++;
                }

                spriteBatch.Draw(lostLevels, new Rectangle(780, (int)lostLevelsY, 512, 512), Color.WhiteSmoke);

                spriteBatch.Draw(Title, new Rectangle(50, 115, 768, 192), Color.WhiteSmoke);

                if (masterState.masterState0 != (byte)masterstate0.FINTROSCREEN) {
                        // The four buttons share one destination rectangle and are drawn over each
                        // other in the base color. The selected one is then drawn again below,
                        // tinted yellow.
                        spriteBatch.Draw(SinglePlayer, new Rectangle(200, 320, 468, 303), iconColor);

                        spriteBatch.Draw(TwoPlayer, new Rectangle(200, 320, 468, 303), iconColor);

                        spriteBatch.Draw(Credits, new Rectangle(200, 320, 468, 303), iconColor);

                        spriteBatch.Draw(Exit, new Rectangle(200, 320, 468, 303), iconColor);


                    // Draw higlighted item if selected.

                    if (masterState.masterState0 == (byte)masterstate0.STORY) {

                        spriteBatch.Draw(SinglePlayer, new Rectangle(200, 320, 468, 303), selectColor);
                    }

                    if (masterState.masterState0 == (byte)masterstate0.MULTIPLAYER) {

                        spriteBatch.Draw(TwoPlayer, new Rectangle(200, 320, 468, 303), selectColor);

                        // In trial mode the multiplayer choice also shows a not-available badge
                        // over the highlighted button.
                        if (Guide.IsTrialMode) {
                            spriteBatch.Draw(notAvaiable, new Rectangle(550, 500, 312, 128), selectColor);
                        }
                    }

                    if (masterState.masterState0 == (byte)masterstate0.CREDITS) {

                        spriteBatch.Draw(Credits, new Rectangle(200, 320, 468, 303), selectColor);
                    }

                    if (masterState.masterState0 == (byte)masterstate0.EXIT) {

                        spriteBatch.Draw(Exit, new Rectangle(200, 320, 468, 303), selectColor);
                    }
                    
                }

            }

            // Draw level select screen.

            if (masterState.masterState0 == (byte)masterstate0.LOCALORMULTIPLAYER && masterState.multiplayer == false) {

                // Levels map onto a sheet five cells wide: the column is (level - 1) mod 5 times
                // 496, and the row is (level - 1) / 5 times 288. For example, level 7 gives X =
                // 496 * (7 - 6) = 496 and Y = 288, the second cell of the second row. No branch
                // matches above 30, so levelOffset keeps its last value.
                if (masterState.levelNumber <= 5) {

                    levelOffset.X = 496 * (masterState.levelNumber - 1);
                    levelOffset.Y = 0;

                } else if (masterState.levelNumber <= 10) {

                    levelOffset.X = 496 * (masterState.levelNumber - 6);
                    levelOffset.Y = 288;

                } else if (masterState.levelNumber <= 15) {

                    levelOffset.X = 496 * (masterState.levelNumber - 11);
                    levelOffset.Y = 576;

                } else if (masterState.levelNumber <= 20) {

                    levelOffset.X = 496 * (masterState.levelNumber - 16);
                    levelOffset.Y = 864;

                }else if (masterState.levelNumber <= 25) {

                    levelOffset.X = 496 * (masterState.levelNumber - 21);
                    levelOffset.Y = 1152;

                }else if (masterState.levelNumber <= 30) {

                    levelOffset.X = 496 * (masterState.levelNumber - 26);
                    levelOffset.Y = 1440;

                }

                // A 32 by 32 corner of the black texture is stretched behind the level preview and
                // the number strip.
                spriteBatch.Draw(tTextureLoader.blackBackGround, new Rectangle(365, 230, 516, 368), new Rectangle(0, 0, 32, 32), Color.White);

                spriteBatch.Draw(level1to30, new Rectangle(375, 300, 496, 288), new Rectangle((int)levelOffset.X, (int)levelOffset.Y, 496, 288), Color.White);

                spriteBatch.Draw(selectLevel, new Rectangle(365, 130, 512, 128), Color.White);

                // The number strip shows up to two earlier levels in white, the current one in
                // yellow brackets, and up to two later ones. The lower bounds stop it from showing
                // a level below 1.
                if (masterState.levelNumber > 2) {

                    spriteBatch.DrawString(LevelFont, (masterState.levelNumber - 2).ToString(), new Vector2(460, 230), Color.White);

                }

                if (masterState.levelNumber > 1) {

                    spriteBatch.DrawString(LevelFont, (masterState.levelNumber - 1).ToString(), new Vector2(520, 230), Color.White);
                }

                spriteBatch.DrawString(LevelFont, " <" + masterState.levelNumber + "> ", new Vector2(570, 230), Color.Yellow);

                // A later level is white only if levelProgress has reached it, otherwise gray. The
                // bound of 30 keeps the strip from showing a level past the last one; for level 29
                // only 30 shows.
                if (masterState.levelNumber < 30) {

                    if (masterState.levelProgress >= masterState.levelNumber + 1) {

                        spriteBatch.DrawString(LevelFont, (masterState.levelNumber + 1).ToString(), new Vector2(680, 230), Color.White);

                    } else {

                        spriteBatch.DrawString(LevelFont, (masterState.levelNumber + 1).ToString(), new Vector2(680, 230), Color.Gray);
                    }

                }

                if (masterState.levelNumber < 29) {

                    if (masterState.levelProgress >= masterState.levelNumber + 2) {

                        spriteBatch.DrawString(LevelFont, (masterState.levelNumber + 2).ToString(), new Vector2(750, 230), Color.White);

                    } else {
                        spriteBatch.DrawString(LevelFont, (masterState.levelNumber + 2).ToString(), new Vector2(750, 230), Color.Gray);
                    }

                }

                if (masterState.multiplayer == false) {
                    // A 384 by 512 source region is scaled down to 288 by 384 on screen.
                    spriteBatch.Draw(scoreBoard, new Rectangle(930, 220, 288, 384), new Rectangle(0, 0, 384, 512), Color.White);

                    // Per-level arrays are indexed with levelNumber - 1, so levelNumber must be
                    // 1-based and within the array length.
                    if (masterState.levelHeadShots[masterState.levelNumber - 1]) {

                        spriteBatch.Draw(headShotMedal, new Rectangle(1030, 475, 96, 96), new Rectangle(0, 0, 128, 128), Color.White);
                    }

                    spriteBatch.DrawString(ScoreFont, masterState.levelNumber.ToString(), new Vector2(1115, 260), Color.Black);

                    // A shot count of 0 is treated as no recorded result and shows N/A, drawn
                    // further left.
                    if (masterState.levelShots[masterState.levelNumber - 1] > 0) {

                        spriteBatch.DrawString(ScoreFont, masterState.levelShots[masterState.levelNumber - 1].ToString(), new Vector2(1050, 390), Color.Black, 0, new Vector2(0, 0), 1, SpriteEffects.None, 1);

                    } else {
                        spriteBatch.DrawString(ScoreFont, "N/A", new Vector2(1010, 390), Color.Black, 0, new Vector2(0, 0), 1, SpriteEffects.None, 1);
                    }
                }
            }

            // This is the same layout as the single-player selector but uses the second sheet and
            // MultiplayerLevel. Levels 1 to 10 fill two rows, and the current level is shown in
            // red. Above 10 the offset keeps its last value.
            if (masterState.masterState0 == (byte)masterstate0.LOCALORMULTIPLAYER && masterState.multiplayer == true) {

                if (masterState.MultiplayerLevel <= 5) {

                    levelOffset.X = 496 * (masterState.MultiplayerLevel - 1);
                    levelOffset.Y = 0;

                } else if (masterState.MultiplayerLevel <= 10) {

                    levelOffset.X = 496 * (masterState.MultiplayerLevel - 6);
                    levelOffset.Y = 288;

                } 

                spriteBatch.Draw(tTextureLoader.blackBackGround, new Rectangle(365, 230, 516, 368), new Rectangle(0, 0, 32, 32), Color.White);

                spriteBatch.Draw(level31to40, new Rectangle(375, 300, 496, 288), new Rectangle((int)levelOffset.X, (int)levelOffset.Y, 496, 288), Color.White);

                spriteBatch.Draw(selectLevel, new Rectangle(365, 130, 512, 128), Color.White);

                if (masterState.MultiplayerLevel > 2) {

                    spriteBatch.DrawString(LevelFont, (masterState.MultiplayerLevel - 2).ToString(), new Vector2(460, 230), Color.White);

                }

                if (masterState.MultiplayerLevel > 1) {

                    spriteBatch.DrawString(LevelFont, (masterState.MultiplayerLevel - 1).ToString(), new Vector2(520, 230), Color.White);
                }

                spriteBatch.DrawString(LevelFont, " <" + masterState.MultiplayerLevel + "> ", new Vector2(570, 230), Color.Red);

                // The bounds of 10 and 9 limit the strip to 10 multiplayer levels. Locked levels
                // are grayed by comparing them with MultiplayerLevelProgress.
                if (masterState.MultiplayerLevel < 10) {

                    if (masterState.MultiplayerLevelProgress >= masterState.MultiplayerLevel + 1) {

                        spriteBatch.DrawString(LevelFont, (masterState.MultiplayerLevel + 1).ToString(), new Vector2(680, 230), Color.White);

                    } else {
                        spriteBatch.DrawString(LevelFont, (masterState.MultiplayerLevel + 1).ToString(), new Vector2(680, 230), Color.Gray);
                    }

                }

                if (masterState.MultiplayerLevel < 9) {

                    if (masterState.MultiplayerLevelProgress >= masterState.MultiplayerLevel + 2) {

                        spriteBatch.DrawString(LevelFont, (masterState.MultiplayerLevel + 2).ToString(), new Vector2(750, 230), Color.White);

                    } else {
                        spriteBatch.DrawString(LevelFont, (masterState.MultiplayerLevel + 2).ToString(), new Vector2(750, 230), Color.Gray);
                    }

                }

            }

            // Draw ingame menu.

            if (masterState.masterState == (byte)masterstate.INGAME && masterState.masterState1 == 4) {

                spriteBatch.Draw(IngameMenu, new Rectangle(400, 120, 424, 304), iconColor);

                spriteBatch.Draw(resume, new Rectangle(410, -100, 624, 404), iconColor);

                spriteBatch.Draw(Exit, new Rectangle(480, 20, 624, 404), iconColor);

                // masterState10 selects the highlighted entry: 0 re-tints Resume and 1 re-tints
                // Exit. Any other value leaves both unhighlighted.
                if (masterState.masterState10 == 0) {

                    spriteBatch.Draw(resume, new Rectangle(410, -100, 624, 404), selectColor);

                } else if (masterState.masterState10 == 1) {

                    spriteBatch.Draw(Exit, new Rectangle(480, 20, 624, 404), selectColor);
                }

            }

            // Draw purchase menu.

            if (masterState.masterState == 1 && masterState.masterState1 == 5) {

                // The full 1280 by 720 black backdrop covers whatever was drawn earlier in this
                // call before the purchase art.
                spriteBatch.Draw(tTextureLoader.blackBackGround, new Rectangle(0, 0, 1280, 720), Color.White);

                spriteBatch.Draw(purchaseScreen, new Rectangle(155, 90, 930, 540), Color.White);

                if (cinematic.displaylocal) {
                    spriteBatch.DrawString(tTextureLoader.HudFont, "Cant Purchase Game with Local Account", new Vector2(84, 46), Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0f);
                }

            }

            // Credits are checked separately from every other screen, so they draw whenever the
            // flag is set, on a full black backdrop. The tall image is placed partly off-screen,
            // starting at y = -128.
            if (masterState.credits) {

                spriteBatch.Draw(tTextureLoader.blackBackGround, new Rectangle(0, 0, 1280, 720), Color.White);

                spriteBatch.Draw(actualCredits, new Rectangle(364, -128, 512, 1024), Color.White);
            }

        }

    }

}
