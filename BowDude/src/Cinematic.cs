/*
 * Draws the full-screen fade overlay, the letterbox bars and the on-screen prompts for the title,
 * level-title, level-end, headshot and end screens, and also drives the moves between those
 * screens. Draw both renders and changes state: each call it steps the fade value, reads and
 * writes the shared MasterState, and when a fade completes it switches states, loads or saves
 * levels and resets variables through the LoadSave and Reset objects passed in. Load must run
 * before Draw, because the texture and font fields it draws are only set there. The fade, fadeOn
 * and fadeColor fields carry over between calls and are shared by every branch, so a fade left
 * part way on one screen resumes from that value on the next.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace BowDude
{
    public class Cinematic : Microsoft.Xna.Framework.GameComponent
    {
        /// <summary>
        /// Stretched over the whole 1280x720 screen and tinted with fadeColor, so its alpha decides
        /// how much the screen is covered.
        /// </summary>
        Texture2D fadetexture;
        /// <summary>
        /// Drawn twice per screen as the top and bottom letterbox bars.
        /// </summary>
        Texture2D cinematic;
        Texture2D pressX;
        Texture2D aToStart;
        Texture2D HeadShot;
        Texture2D startButton;
        Texture2D player2StartButton;
        SpriteFont font;

        public int timer = 0;
        /// <summary>
        /// Public and set from outside; when canbuy is false and displaylocal is true, the purchase
        /// prompt also shows the local-account message.
        /// </summary>
        public bool canbuy = true;
        public bool displaylocal = false;
        /// <summary>
        /// Overlay alpha from 0 to 255, kept as a float so it can fall in 2.5 steps and rise in 5
        /// steps; copied into fadeColor.A through a truncating byte cast.
        /// </summary>
        public float fade = 0;
        /// <summary>
        /// Fade direction: true raises fade toward 255, false lowers it. The title and win branches
        /// clear it once fade hits 255, and that is what triggers their transitions.
        /// </summary>
        public bool fadeOn = false;
        /// <summary>
        /// Horizontal offsets of the headshot bars: they start 1240 px off to the left and right
        /// and slide in to 0.
        /// </summary>
        public int scrollplus = -1240;
        public int scrollneg = 1240;
        /// <summary>
        /// Starts fully transparent, so the overlay covers nothing until fade rises.
        /// </summary>
        public Color fadeColor = new Color(255, 255, 255, 0);
        MasterState masterState;

        /// <summary>
        /// Keeps the shared MasterState; every state check and change in Draw goes through this one
        /// object.
        /// </summary>
        public Cinematic(Game game,MasterState mMasterState)
            : base(game)
        {
            masterState = mMasterState;
        }
        /// <summary>
        /// Loads every texture and font field from content paths; Draw uses them unchecked, so this
        /// must run first.
        /// </summary>
        public void Load(ContentManager content)
        {
            fadetexture = content.Load<Texture2D>("Menus\\black");

            cinematic = content.Load<Texture2D>("Menus\\BowdudeBlackBar");
            font = content.Load<SpriteFont>("SpriteFont1");
            pressX = content.Load<Texture2D>("Menus\\PressX_ToPurchase");
            startButton = content.Load<Texture2D>("Icons\\BowDudeStartButton");
            player2StartButton = content.Load<Texture2D>("Icons\\BowDudePlayer2StartButton");
            HeadShot = content.Load<Texture2D>("Menus\\BowdudeHeadShot");
            aToStart = content.Load<Texture2D>("Icons\\aToStart");
        }
        /// <summary>
        /// Picks a branch by cinematicState, then by masterState and masterState1. Fade moves once
        /// per call, so its speed is tied to the frame rate: rising by 5 from 0 takes 51 calls,
        /// falling by 2.5 from 255 takes 102. cam is used only on the level title, aArrow and
        /// cCheckHit only on the headshot screen, and eEnemyPlayer, pPlayer and rReset only on win
        /// or loss.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch, Camera cam,Arrows[] aArrow,EnemyPlayer eEnemyPlayer,LoadSave lLoadSave,Reset rReset,CheckHit cCheckHit,Player pPlayer,TextureLoader tTextureLoader)
        {
            if (masterState.cinematicState == (byte)cinematicState.INTRO)
            {
                if (masterState.masterState == (byte)masterstate.MENUS)
                {
                    if (masterState.masterState1 == (byte)masterstate1.INGAMECINEMATIC) //Main Title
                    {
                        // Fade only rises here while fadeOn is true; at 255 fadeOn is cleared, and
                        // on the next call, with fade above 0 and fadeOn false, the level starts.
                        // Any positive fade with fadeOn false starts it at once, and the 2.5 step
                        // is overwritten by fade = 255 in that same call.
                        if (fadeOn == false)
                        {
                            if (fade > 0)
                            {
                                fade -= 2.5f;
                                fadeColor.A = (byte)fade;

                                // Both paths move to the in-game level title (cinematicState 1)
                                // with fade at 255, so that screen opens fully covered and fades
                                // out from there.
                                if (masterState.multiplayer == true)
                                {
                                    masterState.masterState = (byte)masterstate.INGAME;
                                    masterState.masterState1 = (byte)masterstate1.INGAMECINEMATIC;
                                    masterState.masterState0 = (byte)masterstate0.STORY;
                                    masterState.cinematicState = 1;
                                    fade = 255;
                                    // Runs after masterState1 is set to the level title, so past
                                    // level 10 it overrides that with 5 and wraps MultiplayerLevel
                                    // to 1 before LoadLevel.
                                    if (masterState.MultiplayerLevel > 10)
                                    {
                                        masterState.MultiplayerLevel = 1;
                                        masterState.masterState1 = 5; //end of level
                                    }
                                    lLoadSave.LoadLevel();
                                    fadeOn = false;
                                }
                                else
                                {
                                    masterState.masterState = (byte)masterstate.INGAME;
                                    masterState.masterState1 = (byte)masterstate1.INGAMECINEMATIC;
                                    masterState.masterState0 = (byte)masterstate0.STORY;
                                    masterState.cinematicState = 1;
                                    // Tips are on only for levels 1, 2 and 5 while levelProgress
                                    // has not passed them; the win branch raises levelProgress to
                                    // the new level, so after clearing level 1 (progress 2) a
                                    // replay of level 1 has no tips but level 2 still does.
                                    if (masterState.levelNumber == 1 && masterState.levelProgress <= 1)
                                    {
                                        masterState.tipState = true;
                                    }
                                    else if (masterState.levelNumber == 2 && masterState.levelProgress <= 2)
                                    {
                                        masterState.tipState = true;
                                    }
                                    else if (masterState.levelNumber == 5 && masterState.levelProgress <= 5)
                                    {
                                        masterState.tipState = true;
                                    }
                                     else
                                     {
                                        masterState.tipState = false;
                                     }
                                    fade = 255;
                                    // Same wrap for single player, past 30, again overriding
                                    // masterState1 with 5.
                                    if (masterState.levelNumber > 30)
                                    {
                                        masterState.levelNumber = 1;
                                        masterState.masterState1 = 5; //end of level
                                    }
                                    // Called after the level numbers are settled, so the wrapped
                                    // value is the one loaded.
                                    lLoadSave.LoadLevel();
                                    fadeOn =false ;
                                }
                            }
                        }
                        else
                        {
                            if (fade < 255)
                            {
                                fade += 5;
                                fadeColor.A = (byte)fade;
                            }
                            else
                            {
                                fadeOn = false;
                            }
                        }
                        // The bars are drawn after the overlay so they stay on top of it; the top
                        // bar spans y -50 to 100, the bottom one 630 to 780, and both reach from x
                        // -100 past the right edge.
                        spriteBatch.Draw(fadetexture, new Rectangle(0, 0, 1280, 720), fadeColor);
                        spriteBatch.Draw(cinematic, new Rectangle(-100, -50, 1440, 150), Color.White);
                        spriteBatch.Draw(cinematic, new Rectangle(-100, 630, 1440, 150), Color.White);
                        if (masterState.masterState0 == (byte)masterstate0.FINTROSCREEN)
                        {
                            spriteBatch.Draw(startButton, new Vector2(550, 620), Color.White);
                        }
                        if (masterState.multiplayerState == (byte)multiplayerState.MAIN)
                        {
                            spriteBatch.Draw(player2StartButton, new Rectangle(700,630,336,48), Color.White);
                        }
                        if (masterState.multiplayerState == (byte)multiplayerState.STARTLEVEL)
                        {
                            spriteBatch.Draw(aToStart, new Rectangle(650,630,396,48), Color.White);
                        }
                                
                        if (masterState.credits == true)
                        {
                            spriteBatch.Draw(tTextureLoader.aButton, new Rectangle(900, 560, 200, 200), Color.White);
                        }
                        
                        // && binds tighter than ||, so this is (trial mode and masterState0
                        // neither 9 nor 5) or credits; during credits the purchase prompt shows
                        // even outside trial mode.
                        if (Guide.IsTrialMode && masterState.masterState0 != 9 && masterState.masterState0 != 5 || masterState.credits == true)
                        {
                            if (canbuy == false )
                            {
                                if (displaylocal == true)
                                {
                                    spriteBatch.DrawString(tTextureLoader.HudFont, "Cant Purchase Game with Local Account", new Vector2(84, 46), Color.White);
                                }
                            }
                            spriteBatch.Draw(pressX, new Rectangle(50, 620, 512, 64), Color.White);
                        }

                        if (masterState.masterState0 == (byte)masterstate0.LOCALORMULTIPLAYER && masterState.multiplayer == false)
                        {
                            spriteBatch.Draw(aToStart, new Rectangle(650,630,396,48), Color.White);
                        }
                    }
                }
            }
            else
            {
                if (masterState.cinematicState == 1) //Master Title
                {
                    if (masterState.masterState == (byte)masterstate.INGAME)
                    {
                        if (masterState.masterState1 == (byte)masterstate1.INGAMECINEMATIC) //Level Title
                        {
                           // The camera's X offset drives this fade: at 200 or more the overlay
                           // rises, and once fade equals 255 cam.time is set to -2000 on every
                           // call while it stays there; below 200 it fades out by 2.5.
                           if (cam.drawOffset.X >= 200)
                            {
                                if (fade < 255)
                                {
                                    // Capped at 255, so a fade left at a half value by the 2.5
                                    // steps still lands on 255 below.
                                    fade = MathHelper.Min(fade + 5, 255);
                                    fadeColor.A = (byte)fade;
                                }
                                if(fade == 255)
                                {
                                    cam.time = -2000;
                                }
                            }
                            else
                            {
                                if (fade > 0)
                                {
                                    fade -= 2.5f;
                                    fadeColor.A = (byte)fade;
                                }
                            }
                             spriteBatch.Draw(fadetexture, new Rectangle(0, 0, 1280, 720), fadeColor);
                             spriteBatch.Draw(cinematic, new Rectangle(-100, -50, 1440, 150), Color.White);
                             spriteBatch.Draw(cinematic, new Rectangle(-100, 630, 1440, 150), Color.White);
                             spriteBatch.Draw(tTextureLoader.aButton, new Rectangle(900, 560, 200, 200), Color.White);
                            // The level number appears only in single player.
                            if (masterState.multiplayer == false)
                            {
                                spriteBatch.DrawString(font, " Level : " + masterState.levelNumber.ToString(), new Vector2(560, 30), Color.White);
                            }
                        }
                    }
                }
                else if (masterState.cinematicState == 2) // Win or Loss
                {
                    if (masterState.masterState == (byte)masterstate.INGAME) // Level State
                    {
                        if (masterState.masterState1 == (byte)masterstate1.INGAMEARROWCAM) //Outside Of level
                        {
                            // Skipped only while both hp values are below 100; if either one is
                            // 100 or more, the fade and bars run.
                            if (!(eEnemyPlayer.hp < 100 && pPlayer.hp < 100))
                            {
                                // With fadeOn false the overlay only fades out; fadeOn is set true
                                // from outside to start the fade-in that ends the level.
                                if (fadeOn == false)
                                {
                                    if (fade > 0)
                                    {
                                        fade -= 2.5f;
                                        fadeColor.A = (byte)fade;
                                    }
                                }
                                else
                                {
                                    if (fade < 255)
                                    {
                                        fade += 5;
                                        fadeColor.A = (byte)fade;
                                    }
                                    else
                                    {
                                        // Order matters here: levelShots is written at levelNumber
                                        // - 1 before the increment, so finishing level 3 stores
                                        // into levelShots[2] and then moves to level 4.
                                        fadeOn = false;
                                        masterState.rest = true;
                                        if (masterState.multiplayer == false)
                                        {
                                            masterState.levelShots[masterState.levelNumber - 1] = masterState.currentLevelShots;
                                            masterState.levelNumber++;
                                            // Past 30 the number wraps to 1 and masterState1
                                            // becomes 6 instead of the level title.
                                            if (masterState.levelNumber > 30)
                                            {
                                                masterState.levelNumber = 1;
                                                masterState.masterState1 = 6; //end of level
                                            }
                                            else
                                            {
                                                masterState.masterState1 = (byte)masterstate1.INGAMECINEMATIC;
                                            }
                                            // Progress only grows, and SaveGame runs only when it
                                            // does: with progress 4, finishing level 3 gives 4 and
                                            // no save, finishing 4 gives 5 and saves; a wrap to 1
                                            // never saves.
                                            if (masterState.levelNumber > masterState.levelProgress)
                                            {
                                                masterState.levelProgress = masterState.levelNumber;
                                                lLoadSave.SaveGame();
                                            }
                                        }
                                        else
                                        {
                                            // Multiplayer counterpart with a 10-level cycle and
                                            // its own progress value.
                                            masterState.MultiplayerLevel++;
                                            if (masterState.MultiplayerLevel > 10)
                                            {
                                                masterState.MultiplayerLevel = 1;
                                                masterState.masterState1 = 6; //end of level
                                            }
                                            else
                                            {
                                                masterState.masterState1 = (byte)masterstate1.INGAMECINEMATIC;
                                            }
                                            if (masterState.MultiplayerLevel > masterState.MultiplayerLevelProgress)
                                            {
                                                masterState.MultiplayerLevelProgress = masterState.MultiplayerLevel;
                                                lLoadSave.SaveGame();
                                            }

                                        }
                                        // Variables are reset before the next level loads, and
                                        // cinematicState 1 sends the next call to the level title
                                        // while fade is still 255.
                                        rReset.ResetVars();
                                        lLoadSave.LoadLevel();
                                        masterState.cinematicState = 1; //go to next title
                                    }
                                }
                                spriteBatch.Draw(fadetexture, new Rectangle(0, 0, 1280, 720), fadeColor);
                                spriteBatch.Draw(cinematic, new Rectangle(-100, -50, 1440, 150), Color.White);
                                spriteBatch.Draw(cinematic, new Rectangle(-100, 630, 1440, 150), Color.White);
                            }
                        }
                        // Checked apart from the arrow-camera test, so masterState1 5 shows only
                        // the A button.
                        if (masterState.masterState1 == 5)
                        {
                            spriteBatch.Draw(tTextureLoader.aButton, new Rectangle(900, 560, 200, 200), Color.White);
                        }
                    }
                }
                else if (masterState.cinematicState == 3) // Headshot
                {
                    if (masterState.masterState1 == (byte)masterstate1.INGAMEARROWCAM) //Outside Of level
                    {
                        // While the current arrow is alive the bars slide in by 100 px per call;
                        // currentArrow must be a valid index into aArrow. From 1240 away they
                        // reach 0 on the 13th call (-40 + 100 = 60, clamped to 0).
                        if (aArrow[masterState.currentArrow].dead == false)
                        {
                            scrollplus += 100;
                            // The clamps hold the bars at 0 once they arrive; this class never
                            // moves them back, so a later headshot screen starts with them already
                            // in place.
                            scrollplus = (int)MathHelper.Clamp(scrollplus, -1280f, 0f);

                            scrollneg -= 100;
                            scrollneg = (int)MathHelper.Clamp(scrollneg, 0, 1280);

                            spriteBatch.Draw(cinematic, new Rectangle(-100 + scrollplus, -50, 1440, 150), Color.White);
                            spriteBatch.Draw(cinematic, new Rectangle(-100 + scrollneg, 630, 1440, 150), Color.White);
                            spriteBatch.Draw(tTextureLoader.aButton, new Rectangle(900, 560, 200, 200), Color.White);

                        }
                        // A head hit kills the arrow in the same step, so the banner does not
                        // wait on dead.
                        if (cCheckHit.headShot == true) //headshot
                        {

                            spriteBatch.Draw(HeadShot, new Rectangle(492, 30, 256, 128), Color.White);
                        }
                    }
                }
                else if (masterState.cinematicState == (byte)cinematicState.ENDDISPLAY) // lost
                {
                    if (masterState.masterState == (byte)masterstate.INGAME)
                    {
                        if (masterState.masterState1 == (byte)masterstate1.INGAMECINEMATIC)
                        {
                            // The end screen only fades out, and unlike the level title it shows
                            // the level number in multiplayer too.
                            if (fade > 0)
                            {
                                fade -= 2.5f;
                                fadeColor.A = (byte)fade;
                            }
                            spriteBatch.Draw(fadetexture, new Rectangle(0, 0, 1280, 720), fadeColor);
                            spriteBatch.Draw(cinematic, new Rectangle(-100, -50, 1440, 150), Color.White);
                            spriteBatch.Draw(cinematic, new Rectangle(-100, 630, 1440, 150), Color.White);
                            spriteBatch.Draw(tTextureLoader.aButton, new Rectangle(900, 560, 200, 200), Color.White);
                            spriteBatch.DrawString(font, " Level : " + masterState.levelNumber.ToString(), new Vector2(560, 30), Color.White);
                        }
                    }
                }
            }
        }
    }
}
