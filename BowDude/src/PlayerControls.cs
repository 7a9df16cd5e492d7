/*
 * Turns keyboard and gamepad input into changes to the shared game state while the game is in its
 * INGAME phase. Each public handler serves one input scheme: aiming, firing an arrow from a reused
 * slot pool, ending the arrow replay, the pause menu, and the return to the menus. Every handler
 * reads the current input, compares it with input stored from its previous call to detect presses
 * and releases, and branches on masterState.masterState1. Firing fills the slot at arrowId,
 * records it in masterState.currentArrow and switches to the arrow camera. The replay blocks then
 * wait for that slot's dead flag before handing over the next turn.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace BowDude
{
    /// <summary>
    /// The update handlers are public methods that the owner calls directly each frame. It passes
    /// the GameTime and, for the pad schemes, which PlayerIndex to read. All handlers write into
    /// the same MasterState, Player, EnemyPlayer and arrow slots.
    /// </summary>
    public class PlayerControls : GameComponent
    {
        #region Declarations

        /// <summary>
        /// Holds the phase values every handler branches on: masterState for the top level,
        /// masterState1 for the in-game sub-state, and masterState10 for the pause-menu highlight.
        /// It also holds the turn, level, tip and cinematic flags.
        /// </summary>
        MasterState masterState;
        ElementVar elementVar;
        Player player;
        /// <summary>
        /// Arrow slots indexed by arrowId. Firing overwrites a slot in place, and
        /// masterState.currentArrow names the slot the replay blocks watch.
        /// </summary>
        Arrows[] arrow;
        Cinematic cinematic;
        EnemyPlayer enemyPlayer;
        Reset reset;
        Camera camera;
        TextureLoader textureLoader;
        SoundEffects soundEffects;
        LoadSave loadSave;

        /// <summary>
        /// Pad1 and Oldpad1 are scratch slots reused by every pad handler. Each call fills Oldpad1
        /// from its own history field (Oldpad3 for player one, Oldpad2 for player two) and writes
        /// Pad1 back there at the end. This keeps the two controllers' edge detection separate even
        /// though they share Pad1.
        /// </summary>
        GamePadState Pad1, Oldpad1, Pad2, Oldpad2, Oldpad3;
        /// <summary>
        /// Next slot to fill, shared by all handlers. It is advanced after each shot and reset to 0
        /// once it passes 29, so slots 0 through 29 are used in rotation and the 31st shot writes
        /// slot 0 again.
        /// </summary>
        public byte arrowId = 0;
        /// <summary>
        /// Charge for the trigger scheme in updatePlayer22ControlsXbox, counted in milliseconds
        /// weighted by trigger depth. It is zeroed when the arrow is released.
        /// </summary>
        float powerTime = 0f;
        /// <summary>
        /// draw is raised while a character is actively aiming. updatePlayer22ControlsXbox turns
        /// the enemy toward the player automatically only while draw is false, and firing clears
        /// it.
        /// </summary>
        bool draw = false, AimState = true;
        /// <summary>
        /// Unit vector of the current aim angle. updatePlayer1backupControlsXbox uses it to project
        /// the right stick onto the aim line.
        /// </summary>
        Vector2 ratioXY = Vector2.Zero;
        /// <summary>
        /// Origins for the accumulating thumbstick aim. Power is the distance from aimPosition1
        /// (player one) or aimPosition2 (player two) to the character's aim point, and angle is the
        /// direction of that offset.
        /// </summary>
        public Vector2 aimPosition1 = Vector2.Zero, aimPosition2 = Vector2.Zero;
        #endregion

        /// <summary>
        /// Filled when the component is built, so the first keyboard frame compares against real
        /// state rather than a default. It is replaced at the end of every updatePlayerControlsPC
        /// call.
        /// </summary>
        KeyboardState previousKeyboardState = Keyboard.GetState();
        /// <summary>
        /// Converts power (0 to 100) to launch speed in every scheme except
        /// updatePlayer22ControlsXbox, which uses 0.32. At full power this gives a speed of 15,
        /// against 32 in that scheme.
        /// </summary>
        float speed = 0.15f;

        /// <summary>
        /// Nothing is read or checked here, and every update method dereferences these
        /// collaborators. So each must be non-null before the first update call.
        /// </summary>
        public PlayerControls(Game game, MasterState mMasterState, Player pPlayer, Arrows[] aArrow, SoundEffects sSoundEffects,
            EnemyPlayer eEnemyPlayer, Cinematic cCinematic, LoadSave lLoadSave, Reset rReset, Camera cCamera, TextureLoader tTextureLoader, ElementVar eElementVar)
            : base(game)
        {
            // Only references are kept; later changes to these objects made elsewhere are seen by
            // the handlers on their next call.
            masterState = mMasterState;
            player = pPlayer;
            arrow = aArrow;
            enemyPlayer = eEnemyPlayer;
            soundEffects = sSoundEffects;
            cinematic = cCinematic;
            loadSave = lLoadSave;
            reset = rReset;
            camera = cCamera;
            textureLoader = tTextureLoader;
            elementVar = eElementVar;
        }

        #region Player1

        /// <summary>
        /// Allows the game to run logic.
        /// </summary>
        public void updatePlayerControlsPC(GameTime gGametime)
        {
            // Shortcut keys act on release: the key must be up now and down in
            // previousKeyboardState. A held key therefore triggers once, when it is let go.
            KeyboardState keyboardState = Keyboard.GetState();
            GamePadState currentGamePadState = GamePad.GetState(PlayerIndex.One);

            // Every block below runs only while the top level is INGAME. Outside it the method
            // just records the keyboard state at the end.
            if (masterState.masterState == (byte)masterstate.INGAME)
            {
                #region Difficulty Selection
                // During the intro cinematic, holding B hands control to the player. This block
                // runs before the turn block, so aiming input is already processed in the same
                // frame.
                if (masterState.masterState1 == (byte)masterstate1.INGAMECINEMATIC)
                {
                    if (keyboardState.IsKeyDown(Keys.B))
                    {
                        masterState.masterState1 = (byte)masterstate1.INGAMEPLAYERSTURN;
                    }
                }
                #endregion

                #region User Controls
                if (masterState.masterState1 == (byte)masterstate1.INGAMEPLAYERSTURN)
                {
                    // Releasing R flips expArrows between 0 and 1, and the next arrow fired takes
                    // that value as its arrowType. Any other stored value is turned into 0 by the
                    // first release.
                    if (keyboardState.IsKeyUp(Keys.R) && previousKeyboardState.IsKeyDown(Keys.R))
                    {
                        if (elementVar.expArrows == 0)
                        {
                            elementVar.expArrows = 1;
                        }
                        else { elementVar.expArrows = 0; }
                    }
                    // Up and Down are polled every frame rather than edge-detected. Holding Up
                    // raises camera.scaleAmount by 3 per frame while it is below 2480.
                    if (keyboardState.IsKeyDown(Keys.Up))
                    {
                        if (camera.scaleAmount < 2480)
                            camera.scaleAmount += 3;
                    }
                    // Holding Down lowers scaleAmount by 3 per frame only while player.position.X
                    // + camera.drawOffset.X − 200 is positive. For example, with the player at X
                    // 150 and drawOffset.X 40 the sum is −10, so nothing changes.
                    if (keyboardState.IsKeyDown(Keys.Down))
                    {
                        if (player.position.X + camera.drawOffset.X - 200 > 0)
                            camera.scaleAmount -= 3;
                    }
                    // A and D are held controls. Each frame turns the aim by half a degree, so 60
                    // held frames turn it 30 degrees. Either key also starts the aim animation.
                    if (keyboardState.IsKeyDown(Keys.A))
                    {
                        player.angle -= 0.5f;
                        draw = true;
                        player.playAnimation = true;
                    }
                    if (keyboardState.IsKeyDown(Keys.D))
                    {
                        player.angle += 0.5f;
                        draw = true;
                        player.playAnimation = true;
                    }
                    // W and S change power by 0.4 per held frame; 60 frames of W add 24. The clamp
                    // below keeps the result within 0 to 100.
                    if (keyboardState.IsKeyDown(Keys.W))
                    {
                        player.power += 0.4f;
                    }
                    if (keyboardState.IsKeyDown(Keys.S))
                    {
                        player.power -= 0.4f;
                    }

                    // Power is clamped before aimPosition is rebuilt in polar form. For example,
                    // angle 0 with power 50 gives (50, 0), and angle 90 gives about (0, 50).
                    player.power = MathHelper.Clamp(player.power, 0, 100);
                    player.aimPosition = new Vector2((float)Math.Cos(MathHelper.ToRadians(player.angle)), (float)Math.Sin(MathHelper.ToRadians(player.angle))) * player.power;

                    // Releasing L only raises masterState.rest. This method never reads that flag
                    // back.
                    if (keyboardState.IsKeyUp(Keys.L) && previousKeyboardState.IsKeyDown(Keys.L))
                    {
                        masterState.rest = true;
                    }
                    // Releasing Space fires. The sub-state switches to the arrow camera here, but
                    // the replay block further down checks the slot's dead flag, which is set
                    // false below. So the new shot is not ended in the same frame.
                    if (keyboardState.IsKeyUp(Keys.Space) && previousKeyboardState.IsKeyDown(Keys.Space))
                    {
                        masterState.masterState1 = (byte)masterstate1.INGAMEARROWCAM;
                        masterState.cinematicState = 3;
                        powerTime = 0;

                        // The whole slot is set up again, because the slot may hold an earlier
                        // arrow after arrowId wraps. The arrow starts at the player's X, with a Y
                        // 32 less than the player's.
                        arrow[arrowId].arrowType = elementVar.expArrows;
                        arrow[arrowId].position.X = player.position.X;
                        arrow[arrowId].position.Y = player.position.Y - 32;
                        arrow[arrowId].time = 0;
                        // Velocity is the unit aim direction times power times speed. Angle 0 with
                        // power 50 gives (7.5, 0); angle 180 with power 100 gives about (−15, 0).
                        arrow[arrowId].velocity = new Vector2(
                            (float)Math.Cos(MathHelper.ToRadians(player.angle)),
                            (float)Math.Sin(MathHelper.ToRadians(player.angle))) *
                             player.power * speed;
                        // Only types 0 and 1 pick a texture. Any other arrowType leaves the
                        // texture the slot already had.
                        if (arrow[arrowId].arrowType == 0)
                        {
                            arrow[arrowId].arrowTexture = textureLoader.arrowTexture;
                        }
                        else if (arrow[arrowId].arrowType == 1)
                        {
                            arrow[arrowId].arrowTexture = textureLoader.explosiveArrowTexture;
                        }
                        // In the keyboard scheme the fire flag is raised above power 50; the pad
                        // schemes require more than 80. So power 60 sets fire here but not on a
                        // pad.
                        if (player.power > 50)
                        { arrow[arrowId].fire = true; }
                        arrow[arrowId].alive = true;
                        arrow[arrowId].dead = false;

                        soundEffects.Arrow01();

                        // currentArrow is recorded before arrowId advances, so replay watches the
                        // arrow just launched rather than the next free slot.
                        masterState.currentArrow = arrowId;
                        arrowId++;
                        // The byte is incremented first and then tested. A value of 29 becomes 30
                        // and is reset to 0 in the same step, so 30 is never used as an index.
                        if (arrowId > 29)
                            arrowId = 0;
                    }

                    // Releasing G sets sub-state 4, the pause state. The Pause block later in this
                    // same call then starts reading menu input.
                    if (keyboardState.IsKeyUp(Keys.G) && previousKeyboardState.IsKeyDown(Keys.G))
                    {
                        masterState.masterState1 = 4;
                    }
                }
                #endregion

                #region Replay
                // After a shot, control returns only once the watched arrow's dead flag is set and
                // no cinematic is running.
                if (masterState.masterState1 == (byte)masterstate1.INGAMEARROWCAM)
                {
                    if (arrow[masterState.currentArrow].dead)
                    {
                        // B is polled rather than edge-detected. One frame is enough, because
                        // masterState1 changes at once and this block stops matching.
                        if (keyboardState.IsKeyDown(Keys.B) && !masterState.cinematicOn)
                        {
                            masterState.masterState1 = (byte)masterstate1.INGAMEPLAYERSTURN;

                            // The scroll values and the player's animation are rewound, so the
                            // next turn starts from the first animation frame.
                            cinematic.scrollneg = 1240;
                            cinematic.scrollplus = -1240;
                            player.animationKey = 0;
                            player.animationOffset.X = 0;
                            player.animationArmOffset.X = 0;
                            player.playAnimation = false;

                            // When enemyPlayer.hp has reached 100 or more, the turn handoff just
                            // made is overridden. The sub-state returns to the arrow camera with
                            // cinematicOn set and cinematicState 2, and a fade starts from 0. This
                            // keyboard path checks only the enemy's hp.
                            if (enemyPlayer.hp >= 100)
                            {
                                masterState.cinematicOn = true;
                                masterState.cinematicState = 2;
                                masterState.masterState1 = (byte)masterstate1.INGAMEARROWCAM;
                                cinematic.fadeOn = true;
                                cinematic.fade = 0;
                            }
                        }
                    }
                }
                #endregion

                #region Pause
                // Pause menu. masterState10 is the highlighted entry, moved only on a fresh key
                // press and kept within 0 to 1. Entry 0 resumes and entry 1 quits.
                if (masterState.masterState1 == 4)
                {
                    if (keyboardState.IsKeyDown(Keys.Down) && previousKeyboardState.IsKeyUp(Keys.Down))
                    {
                        if (masterState.masterState10 < 1) masterState.masterState10++;
                    }
                    if (keyboardState.IsKeyDown(Keys.Up) && previousKeyboardState.IsKeyUp(Keys.Up))
                    {
                        if (masterState.masterState10 > 0) masterState.masterState10--;
                    }
                    // Enter acts on press, not release. Entry 0 returns to the player's turn;
                    // entry 1 resets, loads level 1 and leaves for the menus.
                    if (keyboardState.IsKeyDown(Keys.Enter) && previousKeyboardState.IsKeyUp(Keys.Enter))
                    {
                        if (masterState.masterState10 == 0)
                        {
                            masterState.masterState1 = (byte)masterstate1.INGAMEPLAYERSTURN;
                        }
                        if (masterState.masterState10 == 1)
                        {
                            // ResetVars runs before levelNumber is set and LoadLevel is called. So
                            // the load uses level 1, and the facing test below reads the positions
                            // it leaves.
                            reset.ResetVars();
                            masterState.levelNumber = 1;
                            loadSave.LoadLevel();

                            // Each character is turned toward the other. If the enemy's X is
                            // greater, the player's angle is 0, otherwise 180, and the enemy
                            // follows the mirror rule. With equal X both get 180.
                            if (enemyPlayer.position.X > player.position.X)
                            {
                                player.angle = 0;
                            }
                            else
                            {
                                player.angle = 180;
                            }
                            if (player.position.X > enemyPlayer.position.X)
                            {
                                enemyPlayer.angle = 0;
                            }
                            else
                            {
                                enemyPlayer.angle = 180;
                            }

                            // Leaving for the menus also rewinds the sub-state and cinematic to
                            // the intro and clears the fade. The next game therefore opens with
                            // its cinematic.
                            masterState.masterState = (byte)masterstate.MENUS;
                            masterState.masterState1 = (byte)masterstate1.INGAMECINEMATIC;
                            masterState.cinematicState = (byte)cinematicState.INTRO;
                            cinematic.fadeColor.A = 0;
                            cinematic.fade = 0;
                            cinematic.fadeOn = false;
                        }
                    }
                }
                #endregion
            }

            // Saved after every block and in every state. A key released while outside INGAME
            // therefore does not count as a release later.
            previousKeyboardState = keyboardState;
        }

        /// <summary>
        /// Allows the game to run logic.
        /// </summary>
        public void updatePlayer1ControlsXbox(GameTime gGametime, PlayerIndex cControllingPlayer)
        {
            #region Declarations
            // Oldpad1 takes player one's history before the new state is read. Oldpad3 is
            // rewritten at the end of the call, so releases compare against this handler's last
            // call.
            Oldpad1 = Oldpad3;
            Pad1 = GamePad.GetState(cControllingPlayer);
            Vector2 aimOffset;
            #endregion

            // All pad handling runs only while the top level is INGAME. Oldpad3 is still updated
            // when it is not.
            if (masterState.masterState == (byte)masterstate.INGAME)
            {
            #region Round Statistics
                // Aiming, firing and pause entry for player one run only on the player's turn.
                if (masterState.masterState1 == (byte)masterstate1.INGAMEPLAYERSTURN)
                {
                    #region Tips
                    // In single player, releasing B toggles the tip display, but only on levels 1,
                    // 2 and 5. While tipState is true the shoot block below is skipped.
                    if (!masterState.multiplayer)
                    if (Pad1.Buttons.B == ButtonState.Released && Oldpad1.Buttons.B == ButtonState.Pressed)
                    {
                        if (masterState.levelNumber == 1 || masterState.levelNumber == 2 || masterState.levelNumber == 5)
                        {
                            masterState.tipState = !masterState.tipState;
                        }
                    }
                    #endregion

                    #region Analog
                    // Dead zone: the stick counts once any axis passes ±0.1. The stick moves the
                    // aim point with X mirrored, then power and angle are recomputed as the length
                    // and direction of the offset from aimPosition1.
                    if (Pad1.ThumbSticks.Left.Y > 0.1 || Pad1.ThumbSticks.Left.Y < -0.1 || Pad1.ThumbSticks.Left.X > 0.1 || Pad1.ThumbSticks.Left.X < -0.1)
                    {
                        // Example: with aimPosition1 at zero and the aim point at (30, 40), a
                        // stick X of −0.5 moves the point to (30.5, 40). That gives a power of
                        // about 50.3 and an angle of about 52.7 degrees.
                        player.aimPosition += new Vector2(
                            -Pad1.ThumbSticks.Left.X,
                            Pad1.ThumbSticks.Left.Y);

                        aimOffset = new Vector2(player.aimPosition.X - aimPosition1.X, player.aimPosition.Y - aimPosition1.Y);
                        player.power = (float)Math.Sqrt(aimOffset.X * aimOffset.X + aimOffset.Y * aimOffset.Y);
                        player.angle = MathHelper.ToDegrees((float)Math.Atan2(player.aimPosition.Y - aimPosition1.Y, player.aimPosition.X - aimPosition1.X));

                        draw = true;
                        player.playAnimation = true;
                    }

                    // D-pad fine-tuning acts on release. Each release changes power by 0.1 or the
                    // angle by 1 degree, so holding a direction gives one step, not a stream.
                    if (Pad1.DPad.Up == ButtonState.Released && Oldpad1.DPad.Up == ButtonState.Pressed)
                    {
                        player.power += 0.1f;
                        draw = true;
                    }
                    if (Pad1.DPad.Down == ButtonState.Released && Oldpad1.DPad.Down == ButtonState.Pressed)
                    {
                        player.power -= 0.1f;
                        draw = true;
                    }
                    if (Pad1.DPad.Left == ButtonState.Released && Oldpad1.DPad.Left == ButtonState.Pressed)
                    {
                        player.angle -= 1;
                        draw = true;
                    }
                    if (Pad1.DPad.Right == ButtonState.Released && Oldpad1.DPad.Right == ButtonState.Pressed)
                    {
                        player.angle += 1;
                        draw = true;
                    }

                    // After clamping, aimPosition is rebuilt as the angle's unit vector times
                    // power. The stick's accumulated point is replaced every frame; with
                    // aimPosition1 at zero, a point 120 units out is brought back to 100.
                    player.power = MathHelper.Clamp(player.power, 0, 100);
                    player.aimPosition = new Vector2((float)Math.Cos(MathHelper.ToRadians(player.angle)), (float)Math.Sin(MathHelper.ToRadians(player.angle))) * player.power;
                    #endregion

                    // Firing is blocked while a tip is shown. The B toggle above is the only way
                    // to clear it here.
                    if (!masterState.tipState)
                    {
                        #region Shoot Arrow
                        // Releasing A fires. This is the only handler that adds to
                        // masterState.currentLevelShots.
                        if (Pad1.Buttons.A == ButtonState.Released && Oldpad1.Buttons.A == ButtonState.Pressed)
                        {
                            AimState = true;
                            draw = false;
                            masterState.masterState1 = (byte)masterstate1.INGAMEARROWCAM;
                            masterState.cinematicState = 3;
                            masterState.currentLevelShots++;
                            
                            arrow[arrowId].arrowType = elementVar.expArrows;
                            arrow[arrowId].position.X = player.position.X;
                            arrow[arrowId].position.Y = player.position.Y - 32;
                            arrow[arrowId].time = 0;
                            // Same launch formula as the keyboard: power 80 at angle 0 gives a
                            // velocity of (12, 0).
                            arrow[arrowId].velocity = new Vector2(
                                (float)Math.Cos(MathHelper.ToRadians(player.angle)),
                                (float)Math.Sin(MathHelper.ToRadians(player.angle))) *
                                (player.power * speed);
                            if (arrow[arrowId].arrowType == 0)
                            {
                                arrow[arrowId].arrowTexture = textureLoader.arrowTexture;
                            }
                            else if (arrow[arrowId].arrowType == 1)
                            {
                                arrow[arrowId].arrowTexture = textureLoader.explosiveArrowTexture;
                            }
                            // Power 80 exactly does not set fire; the value must be strictly above
                            // 80.
                            if (player.power > 80)
                            { arrow[arrowId].fire = true; }
                            arrow[arrowId].alive = true;
                            arrow[arrowId].dead = false;

                            soundEffects.Arrow01();

                            masterState.currentArrow = arrowId;
                            arrowId++;
                            if (arrowId > 29)
                                arrowId = 0;
                        }
                        #endregion
                    }

                    #region Pause
                    // Start is tested as held, not as a release. Once masterState1 is 4 this turn
                    // block no longer runs, so holding Start does nothing more.
                    if (Pad1.IsButtonDown(Buttons.Start))
                    {
                        masterState.masterState1 = 4;
                        AimState = true;
                    }
                    #endregion
                }
                #endregion

            #region Difficulty Selection

                // During the intro cinematic, releasing A gives the turn to player one. This block
                // comes after the turn block, so the same release cannot also fire.
                if (masterState.masterState1 == (byte)masterstate1.INGAMECINEMATIC)
                {
                    if (Pad1.Buttons.A == ButtonState.Released && Oldpad1.Buttons.A == ButtonState.Pressed)
                    {
                            masterState.masterState1 = (byte)masterstate1.INGAMEPLAYERSTURN;
                    }
                }
                #endregion

            #region Replay
                // Once the watched arrow is dead, releasing A ends the replay. The turn block has
                // already run in this call, so that release is not taken as a shot as well.
                if (masterState.masterState1 == (byte)masterstate1.INGAMEARROWCAM)
                {
                    if (arrow[masterState.currentArrow].dead)
                    {
                        if (Pad1.Buttons.A == ButtonState.Released && Oldpad1.Buttons.A == ButtonState.Pressed)
                        {
                            if (!masterState.cinematicOn)
                            {
                                // Single player always returns to player one. In multiplayer the
                                // turn alternates: PLAYER hands over to the enemy's turn with
                                // whosTurn set to 2, and any other value hands back to the player.
                                if (!masterState.multiplayer)
                                {
                                    masterState.masterState1 = (byte)masterstate1.INGAMEPLAYERSTURN;
                                }
                                else
                                {
                                    if (masterState.whosTurn == (byte)whoseTurn.PLAYER)
                                    { masterState.masterState1 = (byte)masterstate1.INGAMEENEMYSTURN; masterState.whosTurn = 2; }
                                    else { masterState.masterState1 = (byte)masterstate1.INGAMEPLAYERSTURN; masterState.whosTurn = (byte)whoseTurn.PLAYER; }
                                }

                                // Both characters' animations are rewound, since either of them
                                // may have fired the arrow just watched.
                                cinematic.scrollneg = 1240;
                                cinematic.scrollplus = -1240;
                                enemyPlayer.animationKey = 0;
                                enemyPlayer.animationOffset.X = 0;
                                enemyPlayer.animationArmOffset.X = 0;
                                enemyPlayer.playAnimation = false;

                                player.animationKey = 0;
                                player.animationOffset.X = 0;
                                player.animationArmOffset.X = 0;
                                player.playAnimation = false;

                                // A character whose hp is 100 or more gets the end cinematic
                                // instead of a next turn. The sub-state goes back to the arrow
                                // camera, cinematicOn is set, cinematicState is 2 and the fade
                                // restarts. The player is checked first; the enemy branch runs
                                // only when the player's hp is below 100.
                                if (player.hp >= 100)
                                {
                                    masterState.cinematicOn = true;
                                    masterState.cinematicState = 2;
                                    masterState.masterState1 = (byte)masterstate1.INGAMEARROWCAM;
                                    cinematic.fadeOn = true;
                                    cinematic.fade = 0;
                                }
                                else if (enemyPlayer.hp >= 100)
                                {
                                    masterState.cinematicOn = true;
                                    masterState.cinematicState = 2;
                                    masterState.masterState1 = (byte)masterstate1.INGAMEARROWCAM;
                                    cinematic.fadeOn = true;
                                    cinematic.fade = 0;
                                }
                            }
                        }
                    }
                }
                #endregion

            #region Pause
                if (masterState.masterState1 == 4)
                {
                    // Stick Y is level-triggered: every frame past ±0.5 moves the highlight one
                    // step. The 0 to 1 bounds make holding harmless. The D-pad moves it only on a
                    // fresh press.
                    if (Pad1.ThumbSticks.Left.Y <= -0.5)
                    {
                        if (masterState.masterState10 < 1) masterState.masterState10 += 1;
                    }
                    if (Pad1.ThumbSticks.Left.Y >= 0.5)
                    {
                        if (masterState.masterState10 > 0) masterState.masterState10 -= 1;
                    }

                    if (Pad1.DPad.Up == ButtonState.Pressed && Oldpad1.DPad.Up == ButtonState.Released)
                    {
                        if (masterState.masterState10 > 0) masterState.masterState10 -= 1;
                    }
                    if (Pad1.DPad.Down == ButtonState.Pressed && Oldpad1.DPad.Down == ButtonState.Released)
                    {
                        if (masterState.masterState10 < 1) masterState.masterState10 += 1;
                    }


                    // Releasing A confirms. Entry 0 copies whosTurn straight into masterState1, so
                    // resuming depends on the whosTurn values matching the numbers of the turn
                    // sub-states.
                    if (Pad1.Buttons.A == ButtonState.Released && Oldpad1.Buttons.A == ButtonState.Pressed)
                    {
                        if (masterState.masterState10 == 0)
                        {
                            masterState.masterState1 = masterState.whosTurn;
                        }
                        if (masterState.masterState10 == 1)
                        {
                            // Quitting clears multiplayer and sets both the single-player and the
                            // multiplayer level counters to 1 before LoadLevel runs.
                            masterState.multiplayer = false;
                            reset.ResetVars();
                            masterState.levelNumber = 1;
                            masterState.MultiplayerLevel = 1;
                            loadSave.LoadLevel();
                            // Same facing rule as the keyboard quit: whoever has the smaller X
                            // faces 0 degrees, toward the other.
                            if (enemyPlayer.position.X > player.position.X)
                            {
                                player.angle = 0;
                            }
                            else
                            {
                                player.angle = 180;
                            }
                            if (player.position.X > enemyPlayer.position.X)
                            {
                                enemyPlayer.angle = 0;
                            }
                            else
                            {
                                enemyPlayer.angle = 180;
                            }


                            // multiplayerState goes back to NONE, so the menus start with no
                            // multiplayer mode selected.
                            masterState.multiplayerState = (byte)multiplayerState.NONE;

                            masterState.masterState = (byte)masterstate.MENUS;
                            masterState.masterState1 = (byte)masterstate1.INGAMECINEMATIC;
                            masterState.cinematicState = (byte)cinematicState.INTRO;

                            cinematic.fadeOn = false;
                            cinematic.fade = 0;
                            cinematic.fadeColor.A = 0;
                        }
                    }
                }
                #endregion

            #region Game Over
                // Sub-state 6 is the game-over state in this handler. Releasing A resets to level
                // 1 and returns to the menus like the pause quit. It does not set either
                // character's angle or MultiplayerLevel.
                if (masterState.masterState1 == 6)
                {
                    if (Pad1.Buttons.A == ButtonState.Released && Oldpad1.Buttons.A == ButtonState.Pressed)
                    {
                        masterState.multiplayer = false;
                        reset.ResetVars();
                        masterState.levelNumber = 1;
                        loadSave.LoadLevel();
                        
                        masterState.multiplayerState = (byte)multiplayerState.NONE;

                        masterState.masterState = (byte)masterstate.MENUS;
                        masterState.masterState1 = (byte)masterstate1.INGAMECINEMATIC;
                        masterState.cinematicState = (byte)cinematicState.INTRO;

                        cinematic.fadeOn = false;
                        cinematic.fade = 0;
                        cinematic.fadeColor.A = 0;
                    }
                }
                #endregion
            }
            // Stored as player one's history for the next call of either player-one pad handler.
            Oldpad3 = Pad1;
        }
        #endregion

        #region Player1 (Option 2)
        /// <summary>
        /// Allows the game to run logic.
        /// </summary>
        public void updatePlayer1backupControlsXbox(GameTime gGametime, PlayerIndex cControllingPlayer)
        {
            #region Declarations
            // Shares Oldpad3 with updatePlayer1ControlsXbox. If both run in one frame, the second
            // sees identical old and new states and detects no releases.
            Oldpad1 = Oldpad3;
            Pad1 = GamePad.GetState(cControllingPlayer);
            #endregion

            if (masterState.masterState == (byte)masterstate.INGAME)
            {
                #region Round Statistics
                if (masterState.masterState1 == (byte)masterstate1.INGAMEPLAYERSTURN)
                {
                    #region Analog
                    // The left stick sets the angle directly from its direction, with X mirrored.
                    // Full left (−1, 0) gives 0 degrees, full right gives 180 and straight up (0,
                    // 1) gives 90.
                    if (Pad1.ThumbSticks.Left.Y > 0.1 || Pad1.ThumbSticks.Left.Y < -0.1 || Pad1.ThumbSticks.Left.X > 0.1 || Pad1.ThumbSticks.Left.X < -0.1)
                    {
                        player.angle = MathHelper.ToDegrees((float)Math.Atan2(Pad1.ThumbSticks.Left.Y, -Pad1.ThumbSticks.Left.X));


                        draw = true;
                        player.playAnimation = true;
                    }
                    // The right stick changes power along the aim line. Per frame, power rises by
                    // stickY·sinθ − stickX·cosθ. At angle 0, pushing fully left adds 1 per frame;
                    // at 90 degrees, pushing fully up adds 1.
                    if (Pad1.ThumbSticks.Right.Y > 0.1 || Pad1.ThumbSticks.Right.Y < -0.1 || Pad1.ThumbSticks.Right.X > 0.1 || Pad1.ThumbSticks.Right.X < -0.1)
                    {
                        ratioXY = new Vector2((float)Math.Cos(MathHelper.ToRadians(player.angle)), (float)Math.Sin(MathHelper.ToRadians(player.angle)));
                        player.power -= Pad1.ThumbSticks.Right.Y * -ratioXY.Y + Pad1.ThumbSticks.Right.X * ratioXY.X;
                    }

                    // The clamp keeps the right stick from driving power below 0 or above 100.
                    // aimPosition is then rebuilt from angle and power as in the other schemes.
                    player.power = MathHelper.Clamp(player.power, 0, 100);
                    player.aimPosition = new Vector2((float)Math.Cos(MathHelper.ToRadians(player.angle)), (float)Math.Sin(MathHelper.ToRadians(player.angle))) * player.power;
                    #endregion

                        #region Shoot Arrow
                        // This scheme has no tipState check and does not count shots; otherwise
                        // the shot matches updatePlayer1ControlsXbox.
                        if (Pad1.Buttons.A == ButtonState.Released && Oldpad1.Buttons.A == ButtonState.Pressed)
                        {
                            AimState = true;
                            draw = false;
                            masterState.masterState1 = (byte)masterstate1.INGAMEARROWCAM;
                            masterState.cinematicState = 3;
                            // aimPosition is zeroed at the shot. It is rebuilt from angle and
                            // power the next time this turn block runs.
                            player.aimPosition = Vector2.Zero;

                            arrow[arrowId].arrowType = elementVar.expArrows;
                            arrow[arrowId].position.X = player.position.X;
                            arrow[arrowId].position.Y = player.position.Y - 32;
                            arrow[arrowId].time = 0;
                            arrow[arrowId].velocity = new Vector2(
                                (float)Math.Cos(MathHelper.ToRadians(player.angle)),
                                (float)Math.Sin(MathHelper.ToRadians(player.angle))) *
                                (player.power * speed);
                            if (arrow[arrowId].arrowType == 0)
                            {
                                arrow[arrowId].arrowTexture = textureLoader.arrowTexture;
                            }
                            else if (arrow[arrowId].arrowType == 1)
                            {
                                arrow[arrowId].arrowTexture = textureLoader.explosiveArrowTexture;
                            }
                            // As in the other pad schemes, only power strictly above 80 sets fire.
                            if (player.power > 80)
                            { arrow[arrowId].fire = true; }
                            arrow[arrowId].alive = true;
                            arrow[arrowId].dead = false;

                            soundEffects.Arrow01();

                            masterState.currentArrow = arrowId;
                            arrowId++;
                            if (arrowId > 29)
                                arrowId = 0;
                        }
                        #endregion

                    #region Pause
                        // Start is tested as held and enters sub-state 4; the Pause block below
                        // reads the menu in this same call.
                        if (Pad1.IsButtonDown(Buttons.Start))
                    {
                        masterState.masterState1 = 4;
                        AimState = true;
                    }
                    #endregion
                }
                #endregion

            #region Difficulty Selection

                // A release during the intro cinematic gives player one the turn.
                if (masterState.masterState1 == (byte)masterstate1.INGAMECINEMATIC)
                {
                    if (Pad1.Buttons.A == ButtonState.Released && Oldpad1.Buttons.A == ButtonState.Pressed)
                    {
                        masterState.masterState1 = (byte)masterstate1.INGAMEPLAYERSTURN;
                    }
                }
                #endregion

            #region Replay
                // Replay ends on an A release once the watched arrow is dead and no cinematic is
                // running. Turn handoff and the hp checks match the other pad handlers.
                if (masterState.masterState1 == (byte)masterstate1.INGAMEARROWCAM)
                {
                    if (arrow[masterState.currentArrow].dead)
                    {
                        if (Pad1.Buttons.A == ButtonState.Released && Oldpad1.Buttons.A == ButtonState.Pressed)
                        {
                            if (!masterState.cinematicOn)
                            {

                                if (!masterState.multiplayer)
                                {
                                    masterState.masterState1 = (byte)masterstate1.INGAMEPLAYERSTURN;
                                }
                                else
                                {
                                    if (masterState.whosTurn == (byte)whoseTurn.PLAYER)
                                    { masterState.masterState1 = (byte)masterstate1.INGAMEENEMYSTURN; masterState.whosTurn = 2; }
                                    else { masterState.masterState1 = (byte)masterstate1.INGAMEPLAYERSTURN; masterState.whosTurn = (byte)whoseTurn.PLAYER; }
                                }

                                cinematic.scrollneg = 1240;
                                cinematic.scrollplus = -1240;
                                // Unlike updatePlayer1ControlsXbox, ending the replay here also
                                // sets both characters' angles to 0.
                                enemyPlayer.angle = 0;
                                enemyPlayer.animationKey = 0;
                                enemyPlayer.animationOffset.X = 0;
                                enemyPlayer.animationArmOffset.X = 0;
                                enemyPlayer.playAnimation = false;

                                player.angle = 0;
                                player.animationKey = 0;
                                player.animationOffset.X = 0;
                                player.animationArmOffset.X = 0;
                                player.playAnimation = false;

                                // The player's hp is tested before the enemy's. Only one of these
                                // two branches can start the end cinematic.
                                if (player.hp >= 100)
                                {
                                    masterState.cinematicOn = true;
                                    masterState.cinematicState = 2;
                                    masterState.masterState1 = (byte)masterstate1.INGAMEARROWCAM;
                                    cinematic.fadeOn = true;
                                    cinematic.fade = 0;
                                }
                                else if (enemyPlayer.hp >= 100)
                                {
                                    masterState.cinematicOn = true;
                                    masterState.cinematicState = 2;
                                    masterState.masterState1 = (byte)masterstate1.INGAMEARROWCAM;
                                    cinematic.fadeOn = true;
                                    cinematic.fade = 0;
                                }
                            }
                        }
                    }
                }
                #endregion

            #region Pause
                // Same pause menu as the other pad handlers: stick Y past ±0.5 moves the highlight
                // every frame, and the D-pad moves it on press, within 0 to 1.
                if (masterState.masterState1 == 4)
                {
                    if (Pad1.ThumbSticks.Left.Y <= -0.5)
                    {
                        if (masterState.masterState10 < 1) masterState.masterState10 += 1;
                    }
                    if (Pad1.ThumbSticks.Left.Y >= 0.5)
                    {
                        if (masterState.masterState10 > 0) masterState.masterState10 -= 1;
                    }

                    if (Pad1.DPad.Up == ButtonState.Pressed && Oldpad1.DPad.Up == ButtonState.Released)
                    {
                        if (masterState.masterState10 > 0) masterState.masterState10 -= 1;
                    }
                    if (Pad1.DPad.Down == ButtonState.Pressed && Oldpad1.DPad.Down == ButtonState.Released)
                    {
                        if (masterState.masterState10 < 1) masterState.masterState10 += 1;
                    }


                    // Entry 0 resumes by copying whosTurn into masterState1; entry 1 quits to the
                    // menus with both level counters at 1.
                    if (Pad1.Buttons.A == ButtonState.Released && Oldpad1.Buttons.A == ButtonState.Pressed)
                    {
                        if (masterState.masterState10 == 0)
                        {
                            masterState.masterState1 = masterState.whosTurn;
                        }
                        if (masterState.masterState10 == 1)
                        {
                            masterState.multiplayer = false;
                            reset.ResetVars();
                            masterState.levelNumber = 1;
                            masterState.MultiplayerLevel = 1;
                            loadSave.LoadLevel();
                            if (enemyPlayer.position.X > player.position.X)
                            {
                                player.angle = 0;
                            }
                            else
                            {
                                player.angle = 180;
                            }
                            if (player.position.X > enemyPlayer.position.X)
                            {
                                enemyPlayer.angle = 0;
                            }
                            else
                            {
                                enemyPlayer.angle = 180;
                            }


                            masterState.multiplayerState = (byte)multiplayerState.NONE;

                            masterState.masterState = (byte)masterstate.MENUS;
                            masterState.masterState1 = (byte)masterstate1.INGAMECINEMATIC;
                            masterState.cinematicState = (byte)cinematicState.INTRO;

                            cinematic.fadeOn = false;
                            cinematic.fade = 0;
                            cinematic.fadeColor.A = 0;
                        }
                    }
                }
                #endregion

            #region Game Over
                // Game-over sub-state 6: releasing A resets to level 1 and returns to the menus
                // without setting either character's angle.
                if (masterState.masterState1 == 6)
                {
                    if (Pad1.Buttons.A == ButtonState.Released && Oldpad1.Buttons.A == ButtonState.Pressed)
                    {
                        masterState.multiplayer = false;
                        reset.ResetVars();
                        masterState.levelNumber = 1;
                        loadSave.LoadLevel();

                        masterState.multiplayerState = (byte)multiplayerState.NONE;

                        masterState.masterState = (byte)masterstate.MENUS;
                        masterState.masterState1 = (byte)masterstate1.INGAMECINEMATIC;
                        masterState.cinematicState = (byte)cinematicState.INTRO;

                        cinematic.fadeOn = false;
                        cinematic.fade = 0;
                        cinematic.fadeColor.A = 0;
                    }
                }
                #endregion
            }
            // Player one's history, shared with updatePlayer1ControlsXbox.
            Oldpad3 = Pad1;
        }
        #endregion

        #region Player2
        /// <summary>
        /// Allows the game to run logic.
        /// </summary>
        public void updatePlayer2ControlsXbox(GameTime gGametime, PlayerIndex cControllingPlayer2)
        {
            #region Declarations
            // Reads player two's pad into the shared Pad1 and uses Oldpad2 as its history, so
            // player one's Oldpad3 is left alone.
            Pad1 = GamePad.GetState(cControllingPlayer2);
            Oldpad1 = Oldpad2;
            Vector2 aimOffset;
            #endregion

            if (masterState.masterState == (byte)masterstate.INGAME)
            {
                #region Round Statistics
                // Runs on the enemy's turn and drives enemyPlayer. It uses the same accumulating
                // stick aim as player one, with aimPosition2 as the origin.
                if (masterState.masterState1 == (byte)masterstate1.INGAMEENEMYSTURN)
                {
                    #region Analog
                    // Same ±0.1 dead zone and mirrored X as player one. Power is the offset's
                    // length from aimPosition2, and the angle is its direction in degrees.
                    if (Pad1.ThumbSticks.Left.Y > 0.1 || Pad1.ThumbSticks.Left.Y < -0.1 || Pad1.ThumbSticks.Left.X > 0.1 || Pad1.ThumbSticks.Left.X < -0.1)
                    {
                        enemyPlayer.aimPosition += new Vector2(
                            -Pad1.ThumbSticks.Left.X,
                            Pad1.ThumbSticks.Left.Y);

                        aimOffset = new Vector2(enemyPlayer.aimPosition.X - aimPosition2.X, enemyPlayer.aimPosition.Y - aimPosition2.Y);
                        enemyPlayer.power = (float)Math.Sqrt(aimOffset.X * aimOffset.X + aimOffset.Y * aimOffset.Y);
                        enemyPlayer.angle = MathHelper.ToDegrees((float)Math.Atan2(enemyPlayer.aimPosition.Y - aimPosition2.Y, enemyPlayer.aimPosition.X - aimPosition2.X));

                        draw = true;
                        enemyPlayer.playAnimation = true;
                    }
                    // D-pad releases change power by 0.1 or the angle by 1 degree, as for player
                    // one.
                    if (Pad1.DPad.Up == ButtonState.Released && Oldpad1.DPad.Up == ButtonState.Pressed)
                    {
                        enemyPlayer.power += 0.1f;
                        draw = true;
                    }
                    if (Pad1.DPad.Down == ButtonState.Released && Oldpad1.DPad.Down == ButtonState.Pressed)
                    {
                        enemyPlayer.power -= 0.1f;
                        draw = true;
                    }
                    if (Pad1.DPad.Left == ButtonState.Released && Oldpad1.DPad.Left == ButtonState.Pressed)
                    {
                        enemyPlayer.angle -= 1;
                        draw = true;
                    }
                    if (Pad1.DPad.Right == ButtonState.Released && Oldpad1.DPad.Right == ButtonState.Pressed)
                    {
                        enemyPlayer.angle += 1;
                        draw = true;
                    }

                    // Clamping and rebuilding aimPosition each frame keeps the enemy's aim point
                    // within 100 units of zero.
                    enemyPlayer.power = MathHelper.Clamp(enemyPlayer.power, 0, 100);
                    enemyPlayer.aimPosition = new Vector2((float)Math.Cos(MathHelper.ToRadians(enemyPlayer.angle)), (float)Math.Sin(MathHelper.ToRadians(enemyPlayer.angle))) * enemyPlayer.power;
                    #endregion

                    #region Shoot Arrow
                    // Releasing A fires from enemyPlayer's position, 32 less in Y. Shots here are
                    // not counted and tipState is not checked.
                    if (Pad1.Buttons.A == ButtonState.Released && Oldpad1.Buttons.A == ButtonState.Pressed)
                    {
                        AimState = true;
                        draw = false;
                        masterState.masterState1 = (byte)masterstate1.INGAMEARROWCAM;
                        masterState.cinematicState = 3;
                        arrow[arrowId].arrowType = elementVar.expArrows;
                        arrow[arrowId].position.X = enemyPlayer.position.X;
                        arrow[arrowId].position.Y = enemyPlayer.position.Y - 32;

                        arrow[arrowId].time = 0;
                        // Power 100 at angle 180 gives a velocity of about (−15, 0).
                        arrow[arrowId].velocity = new Vector2(
                            (float)Math.Cos(MathHelper.ToRadians(enemyPlayer.angle)),
                            (float)Math.Sin(MathHelper.ToRadians(enemyPlayer.angle))) *
                            (enemyPlayer.power * speed);
                        if (arrow[arrowId].arrowType == 0)
                        {
                            arrow[arrowId].arrowTexture = textureLoader.arrowTexture;
                        }
                        else if (arrow[arrowId].arrowType == 1)
                        {
                            arrow[arrowId].arrowTexture = textureLoader.explosiveArrowTexture;
                        }
                        if (enemyPlayer.power > 80)
                        { arrow[arrowId].fire = true; }
                        arrow[arrowId].alive = true;
                        arrow[arrowId].dead = false;

                        // Power is zeroed after the velocity and fire flag have used it, so player
                        // two's next turn starts at 0.
                        enemyPlayer.power = 0;
                        soundEffects.Arrow01();

                        masterState.currentArrow = arrowId;
                        arrowId++;
                        if (arrowId > 29)
                            arrowId = 0;
                    }
                    #endregion

                    #region Pause
                    if (Pad1.IsButtonDown(Buttons.Start))
                    {
                        masterState.masterState1 = 4;
                        AimState = true;
                    }
                    #endregion
                }
                #endregion

                #region Difficulty Selection

                // A release during the intro cinematic gives the turn to player one, not to player
                // two.
                if (masterState.masterState1 == (byte)masterstate1.INGAMECINEMATIC)
                {
                    if (Pad1.Buttons.A == ButtonState.Released && Oldpad1.Buttons.A == ButtonState.Pressed)
                    {
                        masterState.masterState1 = (byte)masterstate1.INGAMEPLAYERSTURN;
                    }
                }
                #endregion

                #region Replay
                // Ending the replay from player two's pad follows the same rules as player one's,
                // including the turn alternation and the end-cinematic checks.
                if (masterState.masterState1 == (byte)masterstate1.INGAMEARROWCAM)
                {
                    if (arrow[masterState.currentArrow].dead)
                    {
                        if (Pad1.Buttons.A == ButtonState.Released && Oldpad1.Buttons.A == ButtonState.Pressed)
                        {
                            if (!masterState.cinematicOn)
                            {

                                if (!masterState.multiplayer)
                                {
                                    masterState.masterState1 = (byte)masterstate1.INGAMEPLAYERSTURN;
                                }
                                else
                                {
                                    if (masterState.whosTurn == (byte)whoseTurn.PLAYER)
                                    { masterState.masterState1 = (byte)masterstate1.INGAMEENEMYSTURN; masterState.whosTurn = 2; }
                                    else { masterState.masterState1 = (byte)masterstate1.INGAMEPLAYERSTURN; masterState.whosTurn = (byte)whoseTurn.PLAYER; }
                                }

                                cinematic.scrollneg = 1240;
                                cinematic.scrollplus = -1240;
                                enemyPlayer.animationKey = 0;
                                enemyPlayer.animationOffset.X = 0;
                                enemyPlayer.animationArmOffset.X = 0;
                                enemyPlayer.playAnimation = false;

                                player.animationKey = 0;
                                player.animationOffset.X = 0;
                                player.animationArmOffset.X = 0;
                                player.playAnimation = false;

                                // The player's hp is checked before the enemy's, as in the
                                // player-one handlers.
                                if (player.hp >= 100)
                                {
                                    masterState.cinematicOn = true;
                                    masterState.cinematicState = 2;
                                    masterState.masterState1 = (byte)masterstate1.INGAMEARROWCAM;
                                    cinematic.fadeOn = true;
                                    cinematic.fade = 0;
                                }
                                else if (enemyPlayer.hp >= 100)
                                {
                                    masterState.cinematicOn = true;
                                    masterState.cinematicState = 2;
                                    masterState.masterState1 = (byte)masterstate1.INGAMEARROWCAM;
                                    cinematic.fadeOn = true;
                                    cinematic.fade = 0;
                                }
                            }
                        }
                    }
                }
                #endregion

                #region Pause
                // Player two can move the pause highlight with the stick or D-pad, and confirm it,
                // exactly as player one can.
                if (masterState.masterState1 == 4)
                {
                    if (Pad1.ThumbSticks.Left.Y <= -0.5)
                    {
                        if (masterState.masterState10 < 1) masterState.masterState10 += 1;
                    }
                    if (Pad1.ThumbSticks.Left.Y >= 0.5)
                    {
                        if (masterState.masterState10 > 0) masterState.masterState10 -= 1;
                    }

                    if (Pad1.DPad.Up == ButtonState.Pressed && Oldpad1.DPad.Up == ButtonState.Released)
                    {
                        if (masterState.masterState10 > 0) masterState.masterState10 -= 1;
                    }
                    if (Pad1.DPad.Down == ButtonState.Pressed && Oldpad1.DPad.Down == ButtonState.Released)
                    {
                        if (masterState.masterState10 < 1) masterState.masterState10 += 1;
                    }


                    // Entry 0 resumes to the sub-state numbered by whosTurn; entry 1 quits with
                    // multiplayer cleared and both level counters at 1.
                    if (Pad1.Buttons.A == ButtonState.Released && Oldpad1.Buttons.A == ButtonState.Pressed)
                    {
                        if (masterState.masterState10 == 0)
                        {
                            masterState.masterState1 = masterState.whosTurn;
                        }
                        if (masterState.masterState10 == 1)
                        {
                            masterState.multiplayer = false;
                            reset.ResetVars();
                            masterState.levelNumber = 1;
                            masterState.MultiplayerLevel = 1;
                            loadSave.LoadLevel();
                            if (enemyPlayer.position.X > player.position.X)
                            {
                                player.angle = 0;
                            }
                            else
                            {
                                player.angle = 180;
                            }
                            if (player.position.X > enemyPlayer.position.X)
                            {
                                enemyPlayer.angle = 0;
                            }
                            else
                            {
                                enemyPlayer.angle = 180;
                            }

                            masterState.multiplayerState = (byte)multiplayerState.NONE;

                            masterState.masterState = (byte)masterstate.MENUS;
                            masterState.masterState1 = (byte)masterstate1.INGAMECINEMATIC;
                            masterState.cinematicState = (byte)cinematicState.INTRO;

                            cinematic.fadeOn = false;
                            cinematic.fade = 0;
                            cinematic.fadeColor.A = 0;
                        }
                    }
                }
                #endregion

                #region Game Over
                // Game over (6) from player two's pad also turns the player toward the enemy, but
                // does not set the enemy's angle.
                if (masterState.masterState1 == 6)
                {
                    if (Pad1.Buttons.A == ButtonState.Released && Oldpad1.Buttons.A == ButtonState.Pressed)
                    {
                        masterState.multiplayer = false;
                        reset.ResetVars();
                        masterState.levelNumber = 1;
                        loadSave.LoadLevel();
                        if (enemyPlayer.position.X > player.position.X)
                        {
                            player.angle = 0;
                        }
                        else
                        {
                            player.angle = 180;
                        }

                        masterState.multiplayerState = (byte)multiplayerState.NONE;

                        masterState.masterState = (byte)masterstate.MENUS;
                        masterState.masterState1 = (byte)masterstate1.INGAMECINEMATIC;
                        masterState.cinematicState = (byte)cinematicState.INTRO;

                        cinematic.fadeOn = false;
                        cinematic.fade = 0;
                        cinematic.fadeColor.A = 0;
                    }
                }
                #endregion
            }
            // Player two's history for the next call of either player-two handler.
            Oldpad2 = Pad1;
        }
        #endregion

        #region Player2 (Option 2)
        /// <summary>
        /// Allows the game to run logic.
        /// </summary>
        public void updatePlayer22ControlsXbox(GameTime gGametime, PlayerIndex cControllingPlayer2)
        {
            #region Declarations
            // Shares Oldpad2 with updatePlayer2ControlsXbox. Calling both in one frame would leave
            // the second with no detectable changes.
            Pad1 = GamePad.GetState(cControllingPlayer2);
            Oldpad1 = Oldpad2;
            #endregion

            if (masterState.masterState == (byte)masterstate.INGAME)
            {
                #region Round Statistics
                // Trigger-charge scheme for the enemy's turn: the right stick moves the camera
                // value, the left stick aims while the trigger is held, and releasing the trigger
                // fires.
                if (masterState.masterState1 == (byte)masterstate1.INGAMEENEMYSTURN)
                {
                    #region Analog
                    // Right stick Y past −0.5 raises camera.scaleAmount by 3 per frame while it is
                    // below 2480. Past +0.5 it lowers it while player.position.X +
                    // camera.drawOffset.X − 200 is positive.
                    if (Pad1.ThumbSticks.Right.Y <= -0.5)
                    {
                        if (camera.scaleAmount < 2480)
                            camera.scaleAmount += 3;
                    }
                    if (Pad1.ThumbSticks.Right.Y >= 0.5)
                    {
                        if (player.position.X + camera.drawOffset.X - 200 > 0)
                            camera.scaleAmount -= 3;
                    }
                    // While the enemy is not aiming, it faces the player. An enemy with greater X
                    // gets 180, otherwise 0.
                    if (!draw)
                    {
                        if (enemyPlayer.position.X > player.position.X)
                        {
                            enemyPlayer.angle = 180;
                        }
                        else
                        {
                            enemyPlayer.angle = 0;
                        }
                    }
                    // Holding the right trigger both aims and charges, and it raises draw so the
                    // automatic facing above stops.
                    if (Pad1.IsButtonDown(Buttons.RightTrigger))
                    {
                        // The angle follows the stick only once an axis passes ±0.5. It is
                        // atan2(−Y, X) + 180, so full right (1, 0) gives 180 and full left gives
                        // 360, the same direction as 0.
                        if (Pad1.ThumbSticks.Left.Y > 0.5f || Pad1.ThumbSticks.Left.Y < -0.5f || Pad1.ThumbSticks.Left.X > 0.5f || Pad1.ThumbSticks.Left.X < -0.5f)
                        {
                            enemyPlayer.angle = MathHelper.ToDegrees((float)Math.Atan2(-Pad1.ThumbSticks.Left.Y, Pad1.ThumbSticks.Left.X)) + 180;                            
                        }

                        draw = true;
                        enemyPlayer.playAnimation = true;

                            // Charge grows by the frame's milliseconds times the trigger depth. A
                            // 16 ms frame at depth 0.5 adds 8. Power is 2% of the charge, capped
                            // at 100, so a fully pressed trigger reaches 100 after 5000 ms.
                            powerTime += gGametime.ElapsedGameTime.Milliseconds * Pad1.Triggers.Right;
                            
                            enemyPlayer.power = powerTime * 0.02f;
                            if (enemyPlayer.power > 100)
                                enemyPlayer.power = 100;
                    }
                    #endregion

                    // Fires on the frame the trigger reads exactly 0 after reading above 0. The
                    // shot uses enemyPlayer.power as it stands, even if the trigger never
                    // registered as held.
                    if (Pad1.Triggers.Right == 0 && Oldpad1.Triggers.Right > 0)

                    {
                        // draw is cleared so automatic facing resumes, and powerTime is zeroed so
                        // the next charge starts from nothing.
                        draw = false;
                        masterState.masterState1 = (byte)masterstate1.INGAMEARROWCAM;
                        masterState.cinematicState = 3;
                        powerTime = 0;

                        arrow[arrowId].arrowType = elementVar.expArrows;
                        arrow[arrowId].position.X = enemyPlayer.position.X;
                        arrow[arrowId].position.Y = enemyPlayer.position.Y - 32;
                        arrow[arrowId].time = 0;
                        // This scheme scales by 0.32 instead of speed. Power 100 at angle 180
                        // gives about (−32, 0), and power 50 at angle 0 gives (16, 0).
                        arrow[arrowId].velocity = new Vector2(
                            (float)Math.Cos(MathHelper.ToRadians(enemyPlayer.angle)),
                            (float)Math.Sin(MathHelper.ToRadians(enemyPlayer.angle))) *
                            (enemyPlayer.power * 0.32f);
                        if (arrow[arrowId].arrowType == 0)
                        {
                            arrow[arrowId].arrowTexture = textureLoader.arrowTexture;
                        }
                        else if (arrow[arrowId].arrowType == 1)
                        {
                            arrow[arrowId].arrowTexture = textureLoader.explosiveArrowTexture;
                        }
                        // fire is raised only when the charged power is above 80, which needs more
                        // than 4000 ms of full trigger.
                        if (enemyPlayer.power > 80)
                        { arrow[arrowId].fire = true; }
                        arrow[arrowId].alive = true;
                        arrow[arrowId].dead = false;

                        soundEffects.Arrow01();

                        masterState.currentArrow = arrowId;
                        arrowId++;
                        if (arrowId > 29)
                            arrowId = 0;
                    }

                    #region Pause
                    // Start is tested as held and sets the pause sub-state. Unlike the other
                    // handlers, AimState is left unchanged.
                    if (Pad1.IsButtonDown(Buttons.Start))
                    {
                        masterState.masterState1 = 4;
                    }
                    #endregion
                }
                #endregion

                #region Difficulty Selection

                // A release during the intro cinematic hands the turn to player one.
                if (masterState.masterState1 == (byte)masterstate1.INGAMECINEMATIC)
                {
                    if (Pad1.Buttons.A == ButtonState.Released && Oldpad1.Buttons.A == ButtonState.Pressed)
                    {
                        masterState.masterState1 = (byte)masterstate1.INGAMEPLAYERSTURN;
                    }
                }
                #endregion

                #region Replay
                // Replay ends as in the other pad handlers. Here, too, both characters' angles are
                // set to 0 on the handoff.
                if (masterState.masterState1 == (byte)masterstate1.INGAMEARROWCAM)
                {
                    if (arrow[masterState.currentArrow].dead)
                    {
                        if (Pad1.Buttons.A == ButtonState.Released && Oldpad1.Buttons.A == ButtonState.Pressed)
                        {
                            if (!masterState.cinematicOn)
                            {
                                if (!masterState.multiplayer)
                                {
                                    masterState.masterState1 = (byte)masterstate1.INGAMEPLAYERSTURN;
                                }
                                else
                                {
                                    if (masterState.whosTurn == (byte)whoseTurn.PLAYER)
                                    { masterState.masterState1 = (byte)masterstate1.INGAMEENEMYSTURN; masterState.whosTurn = 2; }
                                    else { masterState.masterState1 = (byte)masterstate1.INGAMEPLAYERSTURN; masterState.whosTurn = (byte)whoseTurn.PLAYER; }
                                }

                                cinematic.scrollneg = 1240;
                                cinematic.scrollplus = -1240;
                                enemyPlayer.angle = 0;
                                enemyPlayer.animationKey = 0;
                                enemyPlayer.animationOffset.X = 0;
                                enemyPlayer.animationArmOffset.X = 0;
                                enemyPlayer.playAnimation = false;

                                player.angle = 0;
                                player.animationKey = 0;
                                player.animationOffset.X = 0;
                                player.animationArmOffset.X = 0;
                                player.playAnimation = false;

                                // The player's hp is checked first. Either character at 100 or
                                // more starts the end cinematic in place of the next turn.
                                if (player.hp >= 100)
                                {
                                    masterState.cinematicOn = true;
                                    masterState.cinematicState = 2;
                                    masterState.masterState1 = (byte)masterstate1.INGAMEARROWCAM;
                                    cinematic.fadeOn = true;
                                    cinematic.fade = 0;
                                }
                                else if (enemyPlayer.hp >= 100)
                                {
                                    masterState.cinematicOn = true;
                                    masterState.cinematicState = 2;
                                    masterState.masterState1 = (byte)masterstate1.INGAMEARROWCAM;
                                    cinematic.fadeOn = true;
                                    cinematic.fade = 0;
                                }
                            }
                        }
                    }
                }
                #endregion

                #region Pause
                // Same two-entry pause menu, driven by player two's stick and D-pad.
                if (masterState.masterState1 == 4)
                {
                    if (Pad1.ThumbSticks.Left.Y <= -0.5)
                    {
                        if (masterState.masterState10 < 1) masterState.masterState10 += 1;
                    }
                    if (Pad1.ThumbSticks.Left.Y >= 0.5)
                    {
                        if (masterState.masterState10 > 0) masterState.masterState10 -= 1;
                    }

                    if (Pad1.DPad.Up == ButtonState.Pressed && Oldpad1.DPad.Up == ButtonState.Released)
                    {
                        if (masterState.masterState10 > 0) masterState.masterState10 -= 1;
                    }
                    if (Pad1.DPad.Down == ButtonState.Pressed && Oldpad1.DPad.Down == ButtonState.Released)
                    {
                        if (masterState.masterState10 < 1) masterState.masterState10 += 1;
                    }


                    if (Pad1.Buttons.A == ButtonState.Released && Oldpad1.Buttons.A == ButtonState.Pressed)
                    {
                        if (masterState.masterState10 == 0)
                        {
                            masterState.masterState1 = masterState.whosTurn;
                        }
                        // This quit sets levelNumber to 1 but leaves MultiplayerLevel unchanged.
                        // It turns only the player toward the enemy.
                        if (masterState.masterState10 == 1)
                        {
                            masterState.multiplayer = false;
                            reset.ResetVars();
                            masterState.levelNumber = 1;
                            loadSave.LoadLevel();
                            if (enemyPlayer.position.X > player.position.X)
                            {
                                player.angle = 0;
                            }
                            else
                            {
                                player.angle = 180;
                            }

                            masterState.masterState = (byte)masterstate.MENUS;
                            masterState.masterState1 = (byte)masterstate1.INGAMECINEMATIC;
                            masterState.cinematicState = (byte)cinematicState.INTRO;
                            masterState.multiplayerState = (byte)multiplayerState.NONE;

                            cinematic.fadeOn = false;
                            cinematic.fade = 0;
                            cinematic.fadeColor.A = 0;
                        }
                    }
                }
                #endregion

                #region Game Over
                // In this handler the game-over block watches sub-state 5 rather than 6. A release
                // there resets to level 1 and returns to the menus.
                if (masterState.masterState1 == 5)
                {
                    if (Pad1.Buttons.A == ButtonState.Released && Oldpad1.Buttons.A == ButtonState.Pressed)
                    {
                        masterState.multiplayer = false;
                        reset.ResetVars();
                        masterState.levelNumber = 1;
                        loadSave.LoadLevel();

                        masterState.multiplayerState = (byte)multiplayerState.NONE;

                        masterState.masterState = (byte)masterstate.MENUS;
                        masterState.masterState1 = (byte)masterstate1.INGAMECINEMATIC;
                        masterState.cinematicState = (byte)cinematicState.INTRO;

                        cinematic.fadeOn = false;
                        cinematic.fade = 0;
                        cinematic.fadeColor.A = 0;
                    }
                }
                #endregion
            }
            // Player two's history, shared with updatePlayer2ControlsXbox.
            Oldpad2 = Pad1;
        }
        #endregion
    }
}
