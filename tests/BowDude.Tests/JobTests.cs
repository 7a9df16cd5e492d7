/*
 * Each test builds a Play, which starts a new Game1 with two virtual pads and, when a level is
 * given, a save written beforehand. It queues a script of presses, stick holds, waits and state
 * checks, then runs the game until the script empties. Steps advance one per Draw, so Wait counts
 * are frames, and an Until holds the script until MasterState matches. A step that never holds
 * lets the game run to Play's frame limit, so Run fails even in tests with no assert. Values
 * written in Do steps change the running game between frames, and the final asserts read game
 * fields by reflection.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace BowDude.Tests
{
    /// <summary>One short test for each job in shared/JOBS.md, through the running game.</summary>
    public class JobTests
    {
        /// <summary>
        /// No button is pressed, so the game must still be on the intro screen after 35 frames, and
        /// the camera offset must have moved between frame 5 and frame 35.
        /// </summary>
        [Fact]
        public void StartShowsTheTitleWithMusicAndAPanningCamera()
        {
            using Play play = new Play();
            // firstOffset is filled in by the step itself, so it holds the offset at frame 5 of
            // the run, not at construction.
            float firstOffset = 0;
            play.Wait(5).Do(() => firstOffset = play.Get<Camera>("camera").drawOffset.X).Wait(30).Run();

            Assert.Equal((byte)masterstate0.FINTROSCREEN, play.State.masterState0);
            Assert.True(Play.Field<Cue>(play.Get<SoundEffects>("soundEffects"), "musicCue").IsPlaying);
            Assert.NotEqual(firstOffset, play.Get<Camera>("camera").drawOffset.X);
        }

        [Fact]
        public void StartOnAPadTakesControlAndLoadsTheSave()
        {
            using Play play = new Play(4, 2);
            play.ToMenu().Run();

            Assert.False(play.State.findControler);
            Assert.Equal(4, play.State.levelProgress);
            Assert.Equal(2, play.State.MultiplayerLevelProgress);
            Assert.False(play.Get<Cinematic>("cinematic").canbuy);
        }

        /// <summary>
        /// Three DPadDown presses move the menu to EXIT, and the Until confirms it before A. The
        /// trailing Wait(600) keeps steps queued: if the game quits by itself within those frames,
        /// RunToExit passes; if the wait runs out, the driver exits with an empty queue and the
        /// test fails.
        /// </summary>
        [Fact]
        public void ExitOnTheMainMenuQuits()
        {
            using Play play = new Play();
            play.ToMenu().Press(Buttons.DPadDown).Press(Buttons.DPadDown).Press(Buttons.DPadDown)
                .Until(s => s.masterState0 == (byte)masterstate0.EXIT).Press(Buttons.A).Wait(600);

            // The exit flag confirms that the quit came from the menu.
            play.RunToExit();
            Assert.True(play.Get<MenuControls>("menuControls").exit);
        }

        /// <summary>
        /// Two DPadDown presses reach CREDITS. The first A must set credits and the second must
        /// clear it, and Run fails if either never happens.
        /// </summary>
        [Fact]
        public void CreditsShowAndALeavesThem()
        {
            using Play play = new Play();
            play.ToMenu().Press(Buttons.DPadDown).Press(Buttons.DPadDown).Until(s => s.masterState0 == (byte)masterstate0.CREDITS)
                .Press(Buttons.A).Until(s => s.credits).Press(Buttons.A).Until(s => !s.credits).Run();
        }

        /// <summary>
        /// With progress 3, the three DPadRight presses trace 1 to 2 to 3, and then stay at 3, so
        /// furthest must be 3. B must then return to STORY and reset levelNumber to 1.
        /// </summary>
        [Fact]
        public void LevelSelectStaysWithinProgressAndBGoesBack()
        {
            using Play play = new Play(3);
            int furthest = 0;
            // A leads from the main menu to LOCALORMULTIPLAYER, where the level number is chosen.
            play.ToMenu().Press(Buttons.A).Until(s => s.masterState0 == (byte)masterstate0.LOCALORMULTIPLAYER)
                .Press(Buttons.DPadRight).Press(Buttons.DPadRight).Press(Buttons.DPadRight)
                .Do(() => furthest = play.State.levelNumber)
                .Press(Buttons.DPadLeft).Until(s => s.levelNumber == 2)
                .Press(Buttons.B).Until(s => s.masterState0 == (byte)masterstate0.STORY && s.levelNumber == 1).Run();

            Assert.Equal(3, furthest);
        }

        /// <summary>
        /// The stick is held left for 110 frames before the first A. That A must leave the state at
        /// INGAMEPLAYERSTURN, recorded in tipBlocked, and only the B that follows, and then Fire,
        /// shoot. The enemy's hp is read right after that arrow lands. The second shot adds only a
        /// DPadLeft press, and it must register a head shot on level one before A moves to level
        /// two's cinematic.
        /// </summary>
        [Fact]
        public void ALevelIsAimedFiredHitAndWon()
        {
            using Play play = new Play();
            EnemyPlayer enemy = play.Get<EnemyPlayer>("enemyPlayer");
            bool tipBlocked = false;
            int bodyHit = 0;
            play.ToMenu().Press(Buttons.A).ToLevel().Until(s => s.masterState1 == (byte)masterstate1.INGAMEPLAYERSTURN)
                .Stick(new Vector2(-1, 0), 110).Press(Buttons.A)
                .Do(() => tipBlocked = play.State.masterState1 == (byte)masterstate1.INGAMEPLAYERSTURN)
                .Press(Buttons.B).Fire().Do(() => bodyHit = enemy.hp)
                .Press(Buttons.A).Until(s => s.masterState1 == (byte)masterstate1.INGAMEPLAYERSTURN)
                .Press(Buttons.DPadLeft).Fire().Until(s => s.levelHeadShots[0])
                .Press(Buttons.A).Until(s => s.levelNumber == 2 && s.masterState1 == (byte)masterstate1.INGAMECINEMATIC).Run();

            Assert.True(tipBlocked);
            Assert.Equal(50, bodyHit);
            Assert.Equal(2, play.State.levelProgress);
            // Both arrows fired on level one are counted, so the count is 2.
            Assert.Equal(2, play.State.levelShots[0]);
        }

        /// <summary>
        /// The second run points at the same home and writes no save of its own. Level 1 progress,
        /// one shot and the head shot can therefore come only from the save that the first game
        /// made after winning with a single arrow.
        /// </summary>
        [Fact]
        public void ANewFurthestLevelIsSavedAndReadBackOnTheNextStart()
        {
            // home is declared outside the first using, so it outlives the first Play and feeds
            // the second.
            string home;
            using (Play first = new Play())
            {
                home = first.Home;
                first.ToMenu().Press(Buttons.A).ToLevel().Until(s => s.masterState1 == (byte)masterstate1.INGAMEPLAYERSTURN)
                    .Press(Buttons.B).Stick(new Vector2(-1, 0), 110).Press(Buttons.DPadLeft).Fire()
                    .Press(Buttons.A).Until(s => s.levelProgress == 2).Wait(5).Run();
            }
            using Play next = new Play(home: home);
            next.ToMenu().Run();

            Assert.Equal(2, next.State.levelProgress);
            Assert.Equal(1, next.State.levelShots[0]);
            Assert.True(next.State.levelHeadShots[0]);
        }

        /// <summary>
        /// Progress 30 and a paid run allow level 30. levelNumber is set directly once the menu is
        /// open. Once the arrow lands, the enemy's hp is overwritten with 100 before A moves on.
        /// The script waits on the raw masterState1 value 6, then returns to the menus, where the
        /// level must be back at 1.
        /// </summary>
        [Fact]
        public void WinningLevelThirtyShowsYouWinAndAGoesBackToTheTitle()
        {
            using Play play = new Play(30, paid: true);
            play.ToMenu().Press(Buttons.A).Do(() => play.State.levelNumber = 30).ToLevel()
                .Until(s => s.masterState1 == (byte)masterstate1.INGAMEPLAYERSTURN).Stick(new Vector2(-1, -1), 10).Fire()
                .Do(() => play.Get<EnemyPlayer>("enemyPlayer").hp = 100)
                .Press(Buttons.A).Until(s => s.masterState1 == 6).Press(Buttons.A).Until(s => s.masterState == (byte)masterstate.MENUS).Run();

            Assert.Equal(1, play.State.levelNumber);
            Assert.Equal((byte)masterstate0.STORY, play.State.masterState0);
        }

        /// <summary>
        /// Pad two's Start moves multiplayer from MAIN to STARTLEVEL. With a saved multiplayer
        /// progress of 5, four DPadRight presses go 1, 2, 3, 4, 5. Each player fires from his own
        /// pad, and the turn passes each way. The last shot sets angle and power directly, and the
        /// head's Y is read 10 frames after it lands.
        /// </summary>
        [Fact]
        public void TwoPlayersTakeTurnsOnTheirOwnPads()
        {
            using Play play = new Play(1, 5, paid: true);
            Player player = play.Get<Player>("player");
            EnemyPlayer enemy = play.Get<EnemyPlayer>("enemyPlayer");
            float headY = 0;
            play.ToMenu().Press(Buttons.DPadDown).Press(Buttons.A).Until(s => s.multiplayerState == (byte)multiplayerState.MAIN)
                .Press(Buttons.Start, play.Pad2).Until(s => s.multiplayerState == (byte)multiplayerState.STARTLEVEL)
                .Press(Buttons.DPadRight).Press(Buttons.DPadRight).Press(Buttons.DPadRight).Press(Buttons.DPadRight)
                .Until(s => s.MultiplayerLevel == 5).ToLevel().Until(s => s.masterState1 == (byte)masterstate1.INGAMEPLAYERSTURN)
                .Stick(new Vector2(-1, 1), 10).Fire().Press(Buttons.A).Until(s => s.whosTurn == 2 && s.masterState1 == (byte)masterstate1.INGAMEENEMYSTURN)
                // Player two holds his aim a while after his bow animation has ended.
                .Stick(new Vector2(-1, 1), 10, play.Pad2).Wait(150).Fire(play.Pad2)
                .Press(Buttons.A, play.Pad2).Until(s => s.whosTurn == 1 && s.masterState1 == (byte)masterstate1.INGAMEPLAYERSTURN)
                // Level 5's explosive arrow, over both walls into player two's body: his head is thrown up.
                .Do(() => { player.angle = -45; player.power = 17.8f; }).Fire().Wait(10).Do(() => headY = enemy.headPosition.Y)
                .Press(Buttons.A).Until(s => s.MultiplayerLevelProgress == 6).Run();

            // Y grows downward on screen, so a smaller headY means the head ended higher than the
            // mark 82 units above the enemy's position.
            Assert.True(headY < enemy.position.Y - 82, "the head fell from " + (enemy.position.Y - 82) + " to " + headY);
            Assert.Equal(6, play.State.MultiplayerLevel);
            // The multiplayer win moves only multiplayer values; levelProgress stays at the saved
            // 1.
            Assert.Equal(1, play.State.levelProgress);
        }

        /// <summary>
        /// The wind cue must be paused on the menu, and entering level 6 must unpause it; a nonzero
        /// wind value confirms that the level has wind.
        /// </summary>
        [Fact]
        public void WindPlaysItsCueOnlyWhenTheLevelIsWindy()
        {
            using Play play = new Play(6);
            SoundEffects sounds = play.Get<SoundEffects>("soundEffects");
            bool calm = false;
            play.ToMenu().Do(() => calm = Play.Field<Cue>(sounds, "windCue").IsPaused).Press(Buttons.A).Do(() => play.State.levelNumber = 6).ToLevel()
                .Until(s => !Play.Field<Cue>(sounds, "windCue").IsPaused).Run();

            Assert.True(calm);
            Assert.NotEqual(0, play.Get<ElementVar>("elementVar").wind);
        }

        /// <summary>
        /// Start pauses the game, and A resumes play on level 2. After a second Start and a
        /// DPadDown, A leaves the level. The script waits on raw values of masterState1 and
        /// masterState10, not on enum members, and the level must be back at 1 on the menus.
        /// </summary>
        [Fact]
        public void PauseResumesTheTurnAndExitGoesBackToLevelOne()
        {
            using Play play = new Play(3);
            play.ToMenu().Press(Buttons.A).Press(Buttons.DPadRight).Until(s => s.levelNumber == 2).ToLevel()
                .Press(Buttons.Start).Until(s => s.masterState1 == 4).Press(Buttons.A).Until(s => s.masterState1 == 1)
                .Press(Buttons.Start).Press(Buttons.DPadDown).Until(s => s.masterState10 == 1)
                .Press(Buttons.A).Until(s => s.masterState == (byte)masterstate.MENUS).Run();

            Assert.Equal(1, play.State.levelNumber);
        }

        /// <summary>
        /// The run is in trial mode, and level 8 is set directly after a detour into MULTIPLAYER
        /// and back. The level must open the purchase screen, in masterState1's CREDITS state.
        /// After X and B, the game must quit by itself within 600 frames, with multiplayer still
        /// false.
        /// </summary>
        [Fact]
        public void TrialGateShowsThePurchaseScreenAtLevelEight()
        {
            using Play play = new Play(8);
            play.ToMenu().Press(Buttons.DPadDown).Press(Buttons.A).Until(s => s.masterState0 == (byte)masterstate0.MULTIPLAYER)
                .Press(Buttons.DPadUp).Press(Buttons.A).Until(s => s.masterState0 == (byte)masterstate0.LOCALORMULTIPLAYER)
                .Do(() => play.State.levelNumber = 8).ToLevel().Until(s => s.masterState1 == (byte)masterstate1.CREDITS)
                .Press(Buttons.X).Until(s => play.Get<Cinematic>("cinematic").displaylocal).Press(Buttons.B).Wait(600);

            play.RunToExit();
            Assert.False(play.State.multiplayer);
        }

        /// <summary>
        /// Keys go through Play.Key into MonoGame's keyboard list, not the pads. The asserts tie
        /// keys to effects only in total. After K, D and B, wall 1 is selected, has moved 64 and
        /// has blockType 1. After Right in masterState 3, the enemy has moved 64.
        /// </summary>
        [Fact]
        public void LevelEditorKeysMoveWallsAndPlayers()
        {
            using Play play = new Play();
            Walls[] walls = play.Get<Walls[]>("wall");
            EnemyPlayer enemy = play.Get<EnemyPlayer>("enemyPlayer");
            float wallX = 0, enemyX = 0;
            play.Wait(5).Key(Keys.M).Key(Keys.M).Until(s => s.masterState == 2)
                .Key(Keys.K).Do(() => wallX = walls[1].position.X).Key(Keys.D).Key(Keys.B)
                .Key(Keys.M).Until(s => s.masterState == 3).Do(() => enemyX = enemy.position.X).Key(Keys.Right).Run();

            Assert.Equal(1, play.Get<LevelEditor>("levelEditor").wallID);
            Assert.Equal(wallX + 64, walls[1].position.X);
            Assert.Equal(1, walls[1].blockType);
            Assert.Equal(enemyX + 64, enemy.position.X);
        }
    }
}
