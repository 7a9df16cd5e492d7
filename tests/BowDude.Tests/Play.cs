using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using BowDude.Pad;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace BowDude.Tests
{
    /// <summary>
    /// Runs the real Game1 as Program does, with two virtual pads, through a script of steps: one
    /// step is tried each Draw (SDL takes new pad state once a frame) and the next waits until it
    /// holds. The game exits when the script ends, or fails the test past the frame limit.
    /// </summary>
    sealed class Play : IDisposable
    {
        public readonly Game1 Game;
        public readonly VirtualPad Pad1, Pad2;
        readonly Queue<Func<bool>> steps = new Queue<Func<bool>>();
        int frames;
        static readonly List<Game1> Finished = new List<Game1>();
        const int Limit = 4000;

        /// <summary>The user's data folder that holds the storage device's containers.</summary>
        public readonly string Home;

        /// <summary>
        /// level, multiplayerLevel: the progress of a save that LoadSave writes before the game starts.
        /// paid: the game is bought (not in trial mode) for this run.
        /// </summary>
        public Play(byte? level = null, byte multiplayerLevel = 1, string home = null, bool paid = false)
        {
            Guide.IsTrialMode = !paid;
            Home = home = home ?? Directory.CreateTempSubdirectory().FullName;
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", home);
            if (level != null)
                WriteSave(new MasterState { levelProgress = level.Value, MultiplayerLevelProgress = multiplayerLevel });
            Game = new Game1();
            Pad1 = new VirtualPad();
            Pad2 = new VirtualPad();
            Game.Components.Add(new Driver(this));
        }

        /// <summary>Saves the given state to the storage device, as the game does after a level.</summary>
        public static void WriteSave(MasterState state)
        {
            LoadSave writer = new LoadSave(null, state, new Level(), null, null, null, null, null);
            writer.LoadGame(PlayerIndex.One);
            writer.SaveGame();
            writer.Update(new GameTime());
        }

        public MasterState State => Get<MasterState>("masterState");

        public T Get<T>(string field) => Field<T>(Game, field);

        /// <summary>A private field of one of the game's objects.</summary>
        public static T Field<T>(object owner, string name) =>
            (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);

        public Play Do(Action action) => Then(() => { action(); return true; });

        public Play Then(Func<bool> step)
        {
            steps.Enqueue(step);
            return this;
        }

        public Play Until(Func<MasterState, bool> condition) => Then(() => condition(State));

        public Play Wait(int count)
        {
            for (int i = 0; i < count; i++)
                Then(() => true);
            return this;
        }

        /// <summary>Holds a button for a few frames, then lets it go for a few (most handlers act on release).</summary>
        public Play Press(Buttons button, VirtualPad pad = null)
        {
            pad = pad ?? Pad1;
            return Do(() => pad.SetButton(button, true)).Wait(4).Do(() => pad.SetButton(button, false)).Wait(4);
        }

        public Play Stick(Vector2 value, int count, VirtualPad pad = null)
        {
            pad = pad ?? Pad1;
            return Do(() => pad.SetLeftStick(value)).Wait(count).Do(() => pad.SetLeftStick(Vector2.Zero)).Wait(2);
        }

        /// <summary>From the title screen, pad one takes control and the main menu shows.</summary>
        public Play ToMenu() => Press(Buttons.Start).Until(s => s.masterState0 == (byte)masterstate0.STORY && !s.findControler);

        /// <summary>From level select, A into the selected level, then A to leave its intro.</summary>
        public Play ToLevel() => Press(Buttons.A).Until(s => s.masterState == (byte)masterstate.INGAME).Press(Buttons.A);

        public Arrows Arrow => Get<Arrows[]>("arrow")[State.currentArrow];

        /// <summary>Fires with A on the given pad and waits until the arrow has landed.</summary>
        public Play Fire(VirtualPad pad = null) => Press(Buttons.A, pad).Until(s => s.masterState1 == (byte)masterstate1.INGAMEARROWCAM && Arrow.dead);

        /// <summary>Presses and lets go of a key, as the level editor reads it.</summary>
        public Play Key(Keys key)
        {
            List<Keys> keys = (List<Keys>)typeof(Keyboard).GetField("_keys", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            return Do(() => keys.Add(key)).Wait(3).Do(() => keys.Remove(key)).Wait(3);
        }

        /// <summary>Runs the script to its end.</summary>
        public void Run()
        {
            Game.Run();
            Assert.True(steps.Count == 0, "the script stopped at a step that never held (" + steps.Count + " left after " + frames + " frames)");
        }

        /// <summary>Runs until the game quits by itself, before its script ends.</summary>
        public void RunToExit()
        {
            Game.Run();
            Assert.True(steps.Count > 0 && frames < Limit, "the game did not quit by itself");
        }

        /// <summary>
        /// The game is left undisposed: once a Game is disposed, MonoGame 3.8.3 can't start another
        /// in the same process (OpenAL and GLX stay shut down). It is kept referenced, as its
        /// finalizer would free X resources from another thread and crash the process.
        /// </summary>
        public void Dispose()
        {
            Pad1.Dispose();
            Pad2.Dispose();
            Finished.Add(Game);
            Guide.IsTrialMode = true;
        }

        sealed class Driver : DrawableGameComponent
        {
            readonly Play play;

            public Driver(Play play) : base(play.Game)
            {
                this.play = play;
            }

            public override void Draw(GameTime gameTime)
            {
                play.frames++;
                if (play.steps.Count > 0 && play.steps.Peek()())
                    play.steps.Dequeue();
                if (play.steps.Count == 0 || play.frames > Limit)
                    Game.Exit();
            }
        }
    }
}
