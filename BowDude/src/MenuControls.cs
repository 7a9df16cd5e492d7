/*
 * Turns menu input into changes of the shared MasterState: moving through the main menu entries
 * held in masterState0, choosing a level, starting the intro cinematic, showing credits, resetting
 * progress and raising the public exit flag. Update does nothing, so the game must call
 * updateMenuControlsPC or updateMenuControlsXbox each frame. Presses are edge-detected against the
 * input state saved at the end of the previous call, so a held key or button acts once. Starting a
 * level sets camera.time to -2000, turns on cinematic.fadeOn, and switches masterState1 to
 * INGAMECINEMATIC with cinematicState INTRO.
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
    public class MenuControls : Microsoft.Xna.Framework.GameComponent
    {
        MasterState masterState; Cinematic cinematic;
        Camera camera;
        LoadSave loadSave;
        /// <summary>
        /// Pad1 is this call's state of the controlling pad and OldPad1 the one saved at the end of
        /// the last call; a button acts when it is pressed in Pad1 and released in OldPad1.
        /// </summary>
        GamePadState Pad1, OldPad1, Pad2, OldPad2;
        /// <summary>
        /// Read when the component is built, so a key already held then is not taken as a fresh
        /// press on the first call.
        /// </summary>
        KeyboardState previousKeyboardState = Keyboard.GetState();
        /// <summary>
        /// Only ever set to true in this class.
        /// </summary>
        public bool exit = false;
        /// <summary>
        /// Cleared when B leaves level select for the main menu. The main menu's B handler, reached
        /// later in the same call, then does not also treat that press as a progress reset. It is
        /// set back to true at the end of every Xbox call.
        /// </summary>
        bool buttonReady = true;
        /// <summary>
        /// Milliseconds since the last thumbstick step; a stick step needs more than 256 and resets
        /// it to 0, which gives repeated steps while the stick is held.
        /// </summary>
        int time = 0;

        public MenuControls(Microsoft.Xna.Framework.Game game, MasterState mMasterState, Cinematic cCinematic, LoadSave lLoadSave, Camera cCamera)
            : base(game)
        {
            masterState = mMasterState;
            cinematic = cCinematic;
            loadSave = lLoadSave;
            camera = cCamera;
        }

        /// <summary>
        /// Input is handled only by the two update methods below.
        /// </summary>
        public override void Update(GameTime gameTime)
        {

        }

        /// <summary>
        /// Keyboard version of the menu: Enter, B and the arrow keys, each acting on the frame the
        /// key goes down.
        /// </summary>
        public void updateMenuControlsPC()
        {
        
            KeyboardState currentKeyboardState = Keyboard.GetState();
            GamePadState currentPad1 = GamePad.GetState(PlayerIndex.One);
            if (masterState.masterState == (byte)masterstate.MENUS)
            {
                if(masterState.masterState0 == (byte)masterstate0.LOCALORMULTIPLAYER)
                {
                    // Starts the chosen level's intro; masterState0 stays on LOCALORMULTIPLAYER.
                    if (currentKeyboardState.IsKeyDown(Keys.Enter) && previousKeyboardState.IsKeyUp(Keys.Enter) == true)//Resume
                    {
                        camera.time = -2000;
                        cinematic.fadeOn = true;
                        masterState.masterState1 = (byte)masterstate1.INGAMECINEMATIC;
                        masterState.cinematicState = (byte)cinematicState.INTRO;
                    }
                    if (currentKeyboardState.IsKeyDown(Keys.B) && previousKeyboardState.IsKeyUp(Keys.B) == true)//Main menu
                    {
                        masterState.masterState0 = (byte)masterstate0.STORY;
                    }
                    if (currentKeyboardState.IsKeyDown(Keys.Left) && previousKeyboardState.IsKeyUp(Keys.Left) == true)//arrow left
                    {
                        // Keeps levelNumber at 1 or more. The right arrow raises it only while it
                        // is below levelProgress and below 30, so with levelProgress 5 it stops at
                        // 5.
                        if (masterState.levelNumber > 1)
                            masterState.levelNumber--;
                    }
                    if (currentKeyboardState.IsKeyDown(Keys.Right) && previousKeyboardState.IsKeyUp(Keys.Right) == true)//arrow right
                    {
                        if (masterState.levelProgress > masterState.levelNumber)
                        {
                            if (masterState.levelNumber < 30)
                                masterState.levelNumber++;
                        }
                    }
                }
                // A separate if rather than else: after B switches to STORY above, these keys are
                // checked in the same call.
                if (masterState.masterState0 != (byte)masterstate0.LOCALORMULTIPLAYER)
                {
                    if (currentKeyboardState.IsKeyDown(Keys.Down) && previousKeyboardState.IsKeyUp(Keys.Down) == true)//arrow down
                    {
                        // Keeps masterState0 within 0 to 3 while moving through the main menu
                        // entries.
                        if (masterState.masterState0 < 3)
                            masterState.masterState0++;
                    }
                    if (currentKeyboardState.IsKeyDown(Keys.Up) && previousKeyboardState.IsKeyUp(Keys.Up) == true)//arrow up
                    {
                        if (masterState.masterState0 > 0)
                            masterState.masterState0--;
                    }
                    // STORY and MULTIPLAYER both go to level select and differ only in the
                    // multiplayer flag; CREDITS and EXIT only set flags.
                    if (currentKeyboardState.IsKeyDown(Keys.Enter) && previousKeyboardState.IsKeyUp(Keys.Enter) == true)//accept
                    {
                        if (masterState.masterState0 == (byte)masterstate0.STORY)
                        {
                            masterState.multiplayer = false;
                            masterState.masterState0 = (byte)masterstate0.LOCALORMULTIPLAYER;
                        }
                        else if (masterState.masterState0 == (byte)masterstate0.MULTIPLAYER)
                        {
                            masterState.multiplayer = true;
                            masterState.masterState0 = (byte)masterstate0.LOCALORMULTIPLAYER;
                        }
                        else if (masterState.masterState0 == (byte)masterstate0.CREDITS)
                        {
                            masterState.credits = true;
                        }
                        else if (masterState.masterState0 == (byte)masterstate0.EXIT)
                        {
                            exit = true;
                        }
                    }
                }
            }
            // Saved last so the next call can tell new presses from held keys.
            previousKeyboardState = currentKeyboardState;
        }

        /// <summary>
        /// Gamepad version of the menu for the controlling player's pad. It handles stick repeat,
        /// level selection for story and multiplayer, credits, progress reset, the marketplace and
        /// the in-game credits screen.
        /// </summary>
        public void updateMenuControlsXbox(GameTime gGameTime, PlayerIndex cControllingPlayer, Microsoft.Xna.Framework.GamerServices.SignedInGamer gGamer)
        {

            Pad1 = GamePad.GetState(cControllingPlayer);
            if (masterState.masterState == (byte)masterstate.MENUS)
            {
                // While credits are shown, only A, which closes them, is handled.
                if (!masterState.credits)
                {
                    // Stops adding once time reaches 280, so an idle menu cannot grow it without
                    // bound; any value over 256 already allows a stick step.
                    if (time < 280)
                    {
                        time += gGameTime.ElapsedGameTime.Milliseconds;
                    }
                    if (masterState.masterState0 == (byte)masterstate0.LOCALORMULTIPLAYER && masterState.masterState0 != (byte)masterstate0.FINTROSCREEN)
                    {
                        // In multiplayer, A starts the level only when multiplayerState is
                        // STARTLEVEL.
                        if (Pad1.Buttons.A == ButtonState.Pressed && OldPad1.Buttons.A == ButtonState.Released)
                        {
                            if (!masterState.multiplayer)
                            {
                                camera.time = -2000;
                                cinematic.fadeOn = true;
                                masterState.masterState1 = (byte)masterstate1.INGAMECINEMATIC;

                                masterState.cinematicState = (byte)cinematicState.INTRO;


                            }
                            else
                            {
                                if (masterState.multiplayerState == (byte)multiplayerState.STARTLEVEL)
                                {
                                    camera.time = -2000;
                                    cinematic.fadeOn = true;
                                    masterState.masterState1 = (byte)masterstate1.INGAMECINEMATIC;
                                    masterState.cinematicState = (byte)cinematicState.INTRO;


                                }
                            }
                        }
                        // B back to the main menu also resets both level numbers to 1 and
                        // multiplayerState to NONE.
                        if (Pad1.Buttons.B == ButtonState.Pressed && OldPad1.Buttons.B == ButtonState.Released)//Main menu
                        {

                            masterState.masterState0 = (byte)masterstate0.STORY;
                            buttonReady = false;
                            masterState.levelNumber = 1;
                            masterState.MultiplayerLevel = 1;
                            masterState.multiplayerState = (byte)multiplayerState.NONE;
                        }
                        if (!masterState.multiplayer)
                        {
                            // At 16 ms per frame, the 17th frame after a step (272 ms) allows the
                            // next one while the stick is held past half deflection.
                            if (time > 256)
                            {
                                if (Pad1.ThumbSticks.Left.X <= -.5)
                                {
                                    if (masterState.levelNumber > 1)
                                        masterState.levelNumber -= 1;
                                    time = 0;
                                }
                                // Right resets time only when the step is allowed, so at the last
                                // unlocked level the delay keeps counting up to the cap.
                                if (Pad1.ThumbSticks.Left.X >= .5)
                                {
                                    if (masterState.levelProgress > masterState.levelNumber)
                                    {
                                        if (masterState.levelNumber < 30)
                                            masterState.levelNumber += 1;
                                        time = 0;
                                    }
                                }
                            }
                            // D-pad steps are edge-triggered and ignore the stick delay.
                            if (Pad1.DPad.Left == ButtonState.Pressed && OldPad1.DPad.Left == ButtonState.Released)//arrow left
                            {
                                if (masterState.levelNumber > 1)
                                    masterState.levelNumber -= 1;
                            }
                            if (Pad1.DPad.Right == ButtonState.Pressed && OldPad1.DPad.Right == ButtonState.Released)//arrow right
                            {
                                if (masterState.levelProgress > masterState.levelNumber)
                                {
                                    if (masterState.levelNumber < 30)
                                        masterState.levelNumber += 1;
                                }
                            }
                        }
                        else//multiplayer menus
                        {
                            // Same scheme for multiplayer levels, limited to 1 to 10 and to
                            // MultiplayerLevelProgress.
                            if (time > 256)
                            {
                                if (Pad1.ThumbSticks.Left.X <= -.5)
                                {
                                    if (masterState.MultiplayerLevel > 1)
                                        masterState.MultiplayerLevel -= 1;
                                    time = 0;
                                }
                                if (Pad1.ThumbSticks.Left.X >= .5)
                                {
                                    if (masterState.MultiplayerLevelProgress > masterState.MultiplayerLevel)
                                    {
                                        if (masterState.MultiplayerLevel < 10)
                                            masterState.MultiplayerLevel += 1;
                                        time = 0;
                                    }
                                }
                            }
                            if (Pad1.DPad.Left == ButtonState.Pressed && OldPad1.DPad.Left == ButtonState.Released)//arrow left
                            {
                                if (masterState.MultiplayerLevel > 1)
                                    masterState.MultiplayerLevel -= 1;
                            }
                            if (Pad1.DPad.Right == ButtonState.Pressed && OldPad1.DPad.Right == ButtonState.Released)//arrow right
                            {
                                if (masterState.MultiplayerLevelProgress > masterState.MultiplayerLevel)
                                {
                                    if (masterState.MultiplayerLevel < 10)
                                        masterState.MultiplayerLevel += 1;
                                }
                            }
                        }
                    }
                    // Main menu entries: stick up (Y positive) moves toward entry 0 and stick down
                    // toward 3, with the same 256 ms repeat.
                    if (masterState.masterState0 != (byte)masterstate0.LOCALORMULTIPLAYER && masterState.masterState0 != (byte)masterstate0.FINTROSCREEN)
                    {
                        if (time > 256)
                        {
                            if (Pad1.ThumbSticks.Left.Y >= .5)
                            {
                                if (masterState.masterState0 > 0)
                                    masterState.masterState0 -= 1;
                                time = 0;
                            }
                            if (Pad1.ThumbSticks.Left.Y <= -.5)
                            {
                                if (masterState.masterState0 < 3)
                                    masterState.masterState0 += 1;
                                time = 0;
                            }
                        }
                        if (Pad1.DPad.Up == ButtonState.Pressed && OldPad1.DPad.Up == ButtonState.Released)//arrow up
                        {
                            if (masterState.masterState0 > 0)
                                masterState.masterState0 -= 1;
                        }
                        if (Pad1.DPad.Down == ButtonState.Pressed && OldPad1.DPad.Down == ButtonState.Released)//arrow down
                        {
                            if (masterState.masterState0 < 3)
                                masterState.masterState0 += 1;
                        }
                        if (Pad1.Buttons.B == ButtonState.Pressed && OldPad1.Buttons.B == ButtonState.Released)//B
                        {
                            // Skipped on the call where the level-select B handler above cleared
                            // buttonReady. Otherwise it sets all three progress values to 1, sets
                            // findControler and shows FINTROSCREEN.
                            if (buttonReady) //delete save
                            {
                                masterState.masterState0 = (byte)masterstate0.FINTROSCREEN;
                                masterState.levelNumber = 1;
                                masterState.levelProgress = 1;
                                masterState.MultiplayerLevelProgress = 1;
                                masterState.findControler = true;

                            }
                        }
                        // When canbuy is false, X shows the local message with its timer at 0. In
                        // trial mode it also opens the marketplace for the controlling player if
                        // that player can buy the game.
                        if (Pad1.Buttons.X == ButtonState.Pressed && OldPad1.Buttons.X == ButtonState.Released)
                        {
                            if (!cinematic.canbuy)
                            {
                                cinematic.displaylocal = true;
                                cinematic.timer = 0;
                            }
                            if (Guide.IsTrialMode)
                            {
                                //trialmode
                                if (cControllingPlayer.CanBuyGame())
                                {
                                    Guide.ShowMarketplace(cControllingPlayer);
                                }
                            }
                        }
                        if (Pad1.Buttons.A == ButtonState.Pressed && OldPad1.Buttons.A == ButtonState.Released)
                        {

                            // Story and multiplayer both give the first turn to the player;
                            // multiplayer is refused in trial mode.
                            if (masterState.masterState0 == (byte)masterstate0.STORY)
                            {
                                masterState.whosTurn = (byte)whoseTurn.PLAYER;
                                masterState.masterState0 = (byte)masterstate0.LOCALORMULTIPLAYER;
                                masterState.multiplayer = false;
                            }
                            else if (masterState.masterState0 == (byte)masterstate0.MULTIPLAYER)
                            {
                                if (Guide.IsTrialMode == false)
                                {
                                    masterState.whosTurn = (byte)whoseTurn.PLAYER;
                                    masterState.multiplayer = true;
                                    masterState.multiplayerState = (byte)multiplayerState.MAIN;
                                    masterState.masterState0 = (byte)masterstate0.LOCALORMULTIPLAYER;

                                }
                            }
                            else if (masterState.masterState0 == (byte)masterstate0.CREDITS)
                            {
                                masterState.credits = true;
                            }
                            else if (masterState.masterState0 == (byte)masterstate0.EXIT)
                            {
                                exit = true;
                            }
                        }
                    }
                    // On FINTROSCREEN only Start acts: it loads the save for the controlling
                    // player and returns to the STORY entry.
                    if (masterState.masterState0 == (byte)masterstate0.FINTROSCREEN)
                    {
                        if (Pad1.Buttons.Start == ButtonState.Pressed && OldPad1.Buttons.Start == ButtonState.Released)
                        {
                            loadSave.LoadGame(cControllingPlayer);
                            masterState.masterState0 = (byte)masterstate0.STORY;
                        }
                    }
                }
                else
                {
                    if (Pad1.Buttons.A == ButtonState.Pressed && OldPad1.Buttons.A == ButtonState.Released)//Back
                    {
                        masterState.credits = false;
                    }
                }
            }
            if (masterState.masterState == (byte)masterstate.INGAME)
            {
                // These checks fire when the button is let go (released now, pressed last call),
                // unlike the menu handlers above.
                if (masterState.masterState1 == (byte)masterstate1.CREDITS)
                {
                    if (Pad1.Buttons.B == ButtonState.Released && OldPad1.Buttons.B == ButtonState.Pressed)//Back
                    {
                        exit = true;
                    }
                    if (Pad1.Buttons.X == ButtonState.Released && OldPad1.Buttons.X == ButtonState.Pressed)
                    {
                        if (!cinematic.canbuy)
                        {
                            cinematic.displaylocal = true;
                            cinematic.timer = 0;
                        }

                        if (cControllingPlayer.CanBuyGame())
                        {
                            Guide.ShowMarketplace(cControllingPlayer);
                        }
                    }
                    // Outside trial mode, this state moves on to INGAMECINEMATIC in the same call
                    // it is seen.
                    if (!Guide.IsTrialMode)
                    {
                        masterState.masterState1 = (byte)masterstate1.INGAMECINEMATIC;

                    }
                }
            }
            // Saved last for the next call's edge tests; buttonReady is restored here so it blocks
            // B for one call at most.
            OldPad1 = Pad1;
            OldPad2 = Pad2;
            buttonReady = true;
        }
    }
}
