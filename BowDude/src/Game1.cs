/*
 * Builds the whole game: one shared MasterState and ElementVar, fixed pools of arrows, walls,
 * scenery, clouds and particles, and the controllers that receive those same arrays, all
 * registered as GameComponents. Construction order matters because later objects take earlier ones
 * as constructor arguments. Each Update applies the trial limit, steps and hit-tests the current
 * arrow in ten sub-steps, handles exit and reset requests, and picks which gamepads drive players
 * one and two before base.Update runs the components. Draw renders the world back to front in one
 * camera-scaled immediate batch, then the HUD, menus, tips and cinematic in a second unscaled
 * batch.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace BowDude
{
    public class Game1 : Microsoft.Xna.Framework.Game
    {
        GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;
        SpriteFont font;
        Texture2D windTexture;
        TextureLoader textureLoader;
        PlayerControls playerControls;
        MenuControls menuControls;
        /// <summary>
        /// Pool of 30 arrows. Update steps only the entry at masterState.currentArrow, while Draw
        /// visits all of them.
        /// </summary>
        Arrows[] arrow;
        ElementVar elementVar;
        Hud hud;
        Cinematic cinematic;
        MasterState masterState;
        MainMenus mainMenus;
        Player player;
        EnemyPlayer enemyPlayer;
        BackGround backGround;
        BackGroundProps[] backGroundProps;
        Clouds[] clouds;
        Camera camera;
        CheckHit checkHit;
        LoadSave loadSave;
        Level level;
        Walls[] wall;
        LevelEditor levelEditor;
        ParticleEmitter[] particleEmitter;
        BloodParticle[] bloodParticle;
        SmokeParticle[] smokeParticle;
        FireBallParticle[] fireBallParticle;
        Wind wind;
        SoundEffects soundEffects;
        Reset reset;
        /// <summary>
        /// Pads for player one and player two. controllingPlayer is set when the controller search
        /// sees Start. controllingPlayer2 is set when a different pad presses Start in the
        /// multiplayer main state.
        /// </summary>
        PlayerIndex controllingPlayer;
        PlayerIndex controllingPlayer2;
        SignedInGamer gamer;
        bool findControler = true;

        public Game1()
        {
            graphics = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";
            // 1280x720 matches the size of each wind tile drawn in Draw.
            graphics.PreferredBackBufferWidth = 1280;
            graphics.PreferredBackBufferHeight = 720;
            graphics.ApplyChanges();
            masterState = new MasterState();
            // Clears the first 30 entries of levelShots and levelHeadShots, so those arrays need
            // at least 30 slots.
            for(int i = 0; i < 30; i++)
            {
                masterState.levelShots[i] = 0;
                masterState.levelHeadShots[i] = false;
            }
            elementVar = new ElementVar();
            mainMenus = new MainMenus(this, masterState);

            textureLoader = new TextureLoader();
            soundEffects = new SoundEffects(this, masterState, elementVar);
            player = new Player(this, masterState, elementVar);
            enemyPlayer = new EnemyPlayer(this, masterState, elementVar);
            arrow = new Arrows[30];
            for (int i = 0; i < 30; i++)
            {
                arrow[i] = new Arrows(this, elementVar, masterState);
            }
            wall = new Walls[20];
            for (int i = 0; i < 20; i++)
            {
                wall[i] = new Walls(this, masterState);
            }
            // Camera receives the player, the arrow pool and the enemy, so those must exist before
            // this line. backGroundProps and clouds are built after it because they take the
            // camera.
            camera = new Camera(this, masterState, player, arrow, enemyPlayer, graphics);
            backGroundProps = new BackGroundProps[7];
            for (int i = 0; i < 7; i++)
            {
                backGroundProps[i] = new BackGroundProps(this, masterState, camera);
            }
            clouds = new Clouds[10];
            for (int i = 0; i < 10; i++)
            {
                clouds[i] = new Clouds(this, masterState, camera);
            }
            backGround = new BackGround(this, masterState, backGroundProps, clouds);
            hud = new Hud(this, masterState, elementVar, player, enemyPlayer);
            bloodParticle = new BloodParticle[600];
            for (int i = 0; i < 600; i++)
            {
                bloodParticle[i] = new BloodParticle(this, elementVar, masterState, textureLoader);
            }
            smokeParticle = new SmokeParticle[100];
            for (int i = 0; i < 100; i++)
            {
                smokeParticle[i] = new SmokeParticle(this, elementVar, masterState, textureLoader);
            }
            fireBallParticle = new FireBallParticle[64];
            for (int i = 0; i < 64; i++)
            {
                fireBallParticle[i] = new FireBallParticle(this, elementVar, masterState, textureLoader);
            }
            particleEmitter = new ParticleEmitter[4];
            for (int i = 0; i < 4; i++)
            {
                particleEmitter[i] = new ParticleEmitter(this, masterState, bloodParticle, smokeParticle, fireBallParticle, textureLoader);
            }
            level = new Level();
            loadSave = new LoadSave(this, masterState, level, enemyPlayer, player, wall, elementVar, camera);
            // CheckHit, LevelEditor and Reset get the same arrow and wall arrays. Changes one of
            // them makes to a pooled object are seen by the others and by Draw.
            checkHit = new CheckHit(this, masterState, arrow, enemyPlayer, wall, soundEffects, particleEmitter, player);
            levelEditor = new LevelEditor(this, masterState, wall, camera, loadSave, enemyPlayer, elementVar, player);
            reset = new Reset(this, masterState, player, arrow, enemyPlayer, bloodParticle, camera, textureLoader, wall, particleEmitter, checkHit, elementVar);
      
            cinematic = new Cinematic(this, masterState);
            menuControls = new MenuControls(this, masterState, cinematic, loadSave, camera);
            playerControls = new PlayerControls(this, masterState, player, arrow, soundEffects, enemyPlayer, cinematic, loadSave, reset, camera, textureLoader, elementVar);
            wind = new Wind(this, masterState, camera, elementVar);

         
            // Each pooled object is registered here. Arrow flight does not run through
            // registration; it runs through the explicit ArrowUpdate calls in Update.
            Components.Add(mainMenus);
            Components.Add(soundEffects);
            Components.Add(player);
            Components.Add(enemyPlayer);
            for(int i = 0; i < 30; i++)
            { 
                Components.Add(arrow[i]);
            }
            for (int i = 0; i < 20; i++)
            {
                Components.Add(wall[i]);
            }
            Components.Add(camera);
            for (int i = 0; i < 7; i++)
            {
                Components.Add(backGroundProps[i]);
            }
            for (int i = 0; i < 10; i++)
            {
                Components.Add(clouds[i]);
            }
            Components.Add(backGround);
            Components.Add(hud);
            Components.Add(cinematic);
            for (int i = 0; i < 600; i++)
            {
                Components.Add(bloodParticle[i]);
            }
            for (int i = 0; i < 100; i++)
            {
                Components.Add(smokeParticle[i]);
            }
            for (int i = 0; i < 64; i++)
            {
                Components.Add(fireBallParticle[i]);
            }
            for (int i = 0; i < 4; i++)
            {
                Components.Add(particleEmitter[i]);
            }
            Components.Add(checkHit);
            Components.Add(levelEditor);
            Components.Add(loadSave);
            Components.Add(wind);
            // GamerServicesComponent is what the Guide and Gamer.SignedInGamers calls in Update
            // rely on.
            Components.Add(new GamerServicesComponent(this));
        }

        protected override void Initialize()
        {
            base.Initialize();
        }

        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice);
            masterState.masterState0 = (byte)masterstate0.FINTROSCREEN;
            mainMenus.Load(Content);
            // textureLoader must load before player, enemy and arrow Load, because Arrows.Load
            // copies the loader's texture references at that moment.
            textureLoader.Load(Content);
            soundEffects.Load(Content);
            hud.Load(Content);
            cinematic.Load(Content);
            player.Load(Content, textureLoader);
           enemyPlayer.Load(Content, textureLoader);
            for (int i = 0; i < 30; i++)
            {
                arrow[i].Load(Content, textureLoader);
            }
                backGround.Load(Content);
            for(int i = 0; i < 600; i++)
            {
                bloodParticle[i].Load(Content);
            }
            loadSave.Load(Content);
            font = Content.Load<SpriteFont>("SpriteFont1");
            windTexture = Content.Load<Texture2D>("BackGrounds\\Wind");
        }

        protected override void UnloadContent()
        {
     
        }

        protected override void Update(GameTime gameTime)
        {
            // In trial mode, masterState1 is moved from 1 to 5 once levelNumber reaches 8 while
            // masterState is 1. A levelNumber of 7 leaves it unchanged.
            if (Guide.IsTrialMode)
            {
                if (masterState.levelNumber >= 8)
                {
                    if (masterState.masterState == 1)
                    {
                        if (masterState.masterState1 == 1)
                        {
                            masterState.masterState1 = 5;
                        }
                    }
                }
            }

            // Tips are cleared every frame in multiplayer, so any earlier setting is overridden.
            if (masterState.multiplayer)
            {
                masterState.tipState = false;
            }

            // The current arrow is stepped ten times per frame, and a hit check follows each step,
            // so every intermediate position is tested. With a 16 ms frame each ArrowUpdate adds
            // 16/12 = 1 to the arrow's time, so its time grows by 10 per frame.
            for (int i = 0; i < 10; i++)
            {
                arrow[masterState.currentArrow].ArrowUpdate(gameTime);
                checkHit.CheckhitUpdate(gameTime);

            }
                if (menuControls.exit == true) 
                    Exit();

                // ResetVars runs on every frame where rest is set.
                if (masterState.rest == true)
                {
                 reset.ResetVars();
                }


                // In the multiplayer main state, player two defaults to pad Two each frame. The
                // first pad from One to Four that presses Start and is not player one's replaces
                // it, which also moves the state to STARTLEVEL and ends the scan.
                if (masterState.multiplayerState == (byte)multiplayerState.MAIN)
                {
                    controllingPlayer2 = PlayerIndex.Two;

                    for (PlayerIndex id = PlayerIndex.One; id <= PlayerIndex.Four; id++)
                    {


                        if (GamePad.GetState(id).Buttons.Start == ButtonState.Pressed)
                        {
                            if (controllingPlayer != id)
                            {
                                controllingPlayer2 = id;
                                gamer = Gamer.SignedInGamers[controllingPlayer];
                                masterState.multiplayerState = (byte)multiplayerState.STARTLEVEL;
                                break;

                            }
                        }
                    }
                }

                // Controller search resets both pads to One and Two each frame until some pad
                // presses Start. The lowest-numbered such pad becomes player one.
                if (masterState.findControler)
                {
                    controllingPlayer = PlayerIndex.One;
                    controllingPlayer2 = PlayerIndex.Two;

                    for (PlayerIndex id = PlayerIndex.One; id <= PlayerIndex.Four; id++)
                    {


                        if (GamePad.GetState(id).Buttons.Start == ButtonState.Pressed)
                        {
                            id.CanBuyGame();
                            controllingPlayer = id;
                            SignedInGamer signedInGamer = Gamer.SignedInGamers[controllingPlayer];
                            // If no profile is signed in on that pad, the sign-in guide opens for
                            // one pane without requiring online profiles. The search ends either
                            // way.
                            if (signedInGamer == null)
                            {
                                Guide.ShowSignIn(1, false);

                            }

                            // Clearing findControler switches later frames to the else branch,
                            // which routes menu and player input to the chosen pads.
                            cinematic.canbuy = controllingPlayer.CanBuyGame();
                            masterState.findControler = false;
                            break;

                        }
                    }
                }
                else
                {
                    // gamer is set only when player two joins in the main multiplayer state, so
                    // before that the menus receive null.
                    menuControls.updateMenuControlsXbox(gameTime, controllingPlayer, gamer);
                    playerControls.updatePlayer1ControlsXbox(gameTime, controllingPlayer);
                    playerControls.updatePlayer2ControlsXbox(gameTime, controllingPlayer2);
                }

            if (cinematic.displaylocal)
            {
                // Counts elapsed milliseconds while displaylocal is set. Past 1600 ms the display
                // is hidden and the timer restarts at 0; for example, 100 frames of 16 ms reach
                // 1600 and the next one hides it.
                cinematic.timer =  cinematic.timer + gameTime.ElapsedGameTime.Milliseconds;
                if (cinematic.timer > 1600)
                {
                    cinematic.displaylocal = false;
                    cinematic.timer = 0;

                }
            }

                // base.Update runs every registered component after the input and arrow work
                // above.
                base.Update(gameTime);
            
        }



        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.Black);
            
            // Immediate sort mode renders each call in order, so the calls below go back to front.
            // camera.SpriteScale is the batch transform and scales the whole world layer.
            spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend, SamplerState.LinearClamp, DepthStencilState.None, RasterizerState.CullCounterClockwise, null, camera.SpriteScale);
       
            backGround.Draw(spriteBatch, camera, elementVar);

            for (int i = 0; i < 30; i++)
            {
                arrow[i].Draw(spriteBatch, camera);
            }
            // The ground overlay is drawn after the arrows, so it covers any part of an arrow
            // beneath it.
            backGround.DrawGroundOverlay(spriteBatch, camera);
            for (int i = 0; i < 600; i++)
            {
                bloodParticle[i].Draw(spriteBatch, camera);
            }
    
            for (int i = 0; i < 20; i++)
            {
                // Draws the black texture 12 px wider and taller than each wall, with the wall's
                // rotation and origin, behind the wall drawn in the next loop.
                spriteBatch.Draw(textureLoader.blackBackGround, new Rectangle((int)(wall[i].position.X + camera.drawOffset.X), (int)(wall[i].position.Y + camera.drawOffset.Y), wall[i].width + 12, wall[i].height + 12), new Rectangle(0, 0, wall[i].width, wall[i].height), Color.White, wall[i].rotation, new Vector2(wall[i].orgin.X,wall[i].orgin.Y), SpriteEffects.None, 0f);

            }
            

            for (int i = 0; i < 20; i++)
            {
                wall[i].Draw(spriteBatch,camera,textureLoader);
            }

            // Players are drawn only when masterState is above 0.
            if (masterState.masterState > 0)
            {
                player.Draw(spriteBatch, camera, textureLoader);
                enemyPlayer.Draw(spriteBatch, camera, textureLoader);
            }

            // Smoke and fireballs are drawn from last index to first, so lower-index particles end
            // up on top.
            for (int i = 99; i >= 0; i--)
            {
                smokeParticle[i].Draw(spriteBatch, camera);
            }
            for (int i = 63; i >= 0; i--)
            {
                fireBallParticle[i].Draw(spriteBatch, camera);
            }


            // Five wind strips are drawn at the Wind positions, with camera X scaled by 0.6 so
            // they scroll slower than the world. A copy of each sits 720 px higher, stacking two
            // screens of tiles vertically.
            if (elementVar.wind != 0)
            {
                spriteBatch.Draw(windTexture, new Rectangle((int)(wind.position1.X + (camera.drawOffset.X * 0.6)), (int)(wind.position1.Y + camera.drawOffset.Y), 1280, 720), new Rectangle(0, 0, 1280, 720), Color.White, 0, new Vector2(0, 0), SpriteEffects.None, 0f);
                spriteBatch.Draw(windTexture, new Rectangle((int)(wind.position2.X + (camera.drawOffset.X * 0.6)), (int)(wind.position2.Y + camera.drawOffset.Y), 1280, 720), new Rectangle(0, 0, 1280, 720), Color.White, 0, new Vector2(0, 0), SpriteEffects.None, 0f);
                spriteBatch.Draw(windTexture, new Rectangle((int)(wind.position3.X + (camera.drawOffset.X * 0.6)), (int)(wind.position3.Y + camera.drawOffset.Y), 1280, 720), new Rectangle(0, 0, 1280, 720), Color.White, 0, new Vector2(0, 0), SpriteEffects.None, 0f);
                spriteBatch.Draw(windTexture, new Rectangle((int)(wind.position4.X + (camera.drawOffset.X * 0.6)), (int)(wind.position4.Y + camera.drawOffset.Y), 1280, 720), new Rectangle(0, 0, 1280, 720), Color.White, 0, new Vector2(0, 0), SpriteEffects.None, 0f);
                spriteBatch.Draw(windTexture, new Rectangle((int)(wind.position5.X + (camera.drawOffset.X * 0.6)), (int)(wind.position5.Y + camera.drawOffset.Y), 1280, 720), new Rectangle(0, 0, 1280, 720), Color.White, 0, new Vector2(0, 0), SpriteEffects.None, 0f);

                spriteBatch.Draw(windTexture, new Rectangle((int)(wind.position1.X + (camera.drawOffset.X * 0.6)), (int)(wind.position1.Y - 720 + camera.drawOffset.Y), 1280, 720), new Rectangle(0, 0, 1280, 720), Color.White, 0, new Vector2(0, 0), SpriteEffects.None, 0f);
                spriteBatch.Draw(windTexture, new Rectangle((int)(wind.position2.X + (camera.drawOffset.X * 0.6)), (int)(wind.position2.Y - 720 + camera.drawOffset.Y), 1280, 720), new Rectangle(0, 0, 1280, 720), Color.White, 0, new Vector2(0, 0), SpriteEffects.None, 0f);
                spriteBatch.Draw(windTexture, new Rectangle((int)(wind.position3.X + (camera.drawOffset.X * 0.6)), (int)(wind.position3.Y - 720 + camera.drawOffset.Y), 1280, 720), new Rectangle(0, 0, 1280, 720), Color.White, 0, new Vector2(0, 0), SpriteEffects.None, 0f);
                spriteBatch.Draw(windTexture, new Rectangle((int)(wind.position4.X + (camera.drawOffset.X * 0.6)), (int)(wind.position4.Y - 720 + camera.drawOffset.Y), 1280, 720), new Rectangle(0, 0, 1280, 720), Color.White, 0, new Vector2(0, 0), SpriteEffects.None, 0f);
                spriteBatch.Draw(windTexture, new Rectangle((int)(wind.position5.X + (camera.drawOffset.X * 0.6)), (int)(wind.position5.Y - 720 + camera.drawOffset.Y), 1280, 720), new Rectangle(0, 0, 1280, 720), Color.White, 0, new Vector2(0, 0), SpriteEffects.None, 0f);
            }

            spriteBatch.End();
            // The second batch uses default settings with no camera transform, so the HUD, menus,
            // tips and cinematic stay in screen space over the world.
            spriteBatch.Begin();
            hud.Draw(spriteBatch,camera,arrow,enemyPlayer,levelEditor, wall, textureLoader);
            mainMenus.Draw(spriteBatch, font, textureLoader, cinematic);
            // Tips appear only while tipState is set and masterState1 is in the players' turn
            // state.
            if (masterState.tipState)
            { 
            if (masterState.masterState1 == (byte)masterstate1.INGAMEPLAYERSTURN)
            {
                backGround.DrawTips(spriteBatch, camera, textureLoader);
            }
            }
            cinematic.Draw(spriteBatch, camera, arrow, enemyPlayer, loadSave, reset, checkHit, player, textureLoader);
            spriteBatch.End();
            base.Draw(gameTime);
        }
    }
}
