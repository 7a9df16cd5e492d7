// Stand-in for the game pad: runs the game as BowDude's Program does, with two virtual pads
// driven from the keyboard, so that a person can play without a pad. Left Shift moves the keys to
// pad two.
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace BowDude.Pad
{
    static class Program
    {
        static void Main(string[] args)
        {
            using (Game1 game = new Game1())
            using (VirtualPad pad1 = new VirtualPad())
            using (VirtualPad pad2 = new VirtualPad())
            {
                game.Components.Add(new KeyboardPads(game, pad1, pad2));
                game.Run();
            }
        }
    }

    /// <summary>
    /// Each Update sets both pads from the keyboard: Enter = Start, A, B, X, the arrow keys = the
    /// left stick, I/K/J/L = the D-pad; with Left Shift held they drive pad two and pad one is let go.
    /// </summary>
    sealed class KeyboardPads : GameComponent
    {
        static readonly Keys[] keys = { Keys.Enter, Keys.A, Keys.B, Keys.X, Keys.I, Keys.K, Keys.J, Keys.L };
        static readonly Buttons[] buttons = { Buttons.Start, Buttons.A, Buttons.B, Buttons.X, Buttons.DPadUp, Buttons.DPadDown, Buttons.DPadLeft, Buttons.DPadRight };
        readonly VirtualPad pad1, pad2;

        public KeyboardPads(Game game, VirtualPad pad1, VirtualPad pad2) : base(game)
        {
            this.pad1 = pad1;
            this.pad2 = pad2;
        }

        public override void Update(GameTime gameTime)
        {
            KeyboardState keyboard = Keyboard.GetState();
            bool two = keyboard.IsKeyDown(Keys.LeftShift);
            Set(two ? pad2 : pad1, keyboard);
            Set(two ? pad1 : pad2, new KeyboardState());
        }

        static void Set(VirtualPad pad, KeyboardState keyboard)
        {
            for (int i = 0; i < keys.Length; i++)
            {
                pad.SetButton(buttons[i], keyboard.IsKeyDown(keys[i]));
            }
            Vector2 stick = Vector2.Zero;
            if (keyboard.IsKeyDown(Keys.Left))
                stick.X -= 1;
            if (keyboard.IsKeyDown(Keys.Right))
                stick.X += 1;
            if (keyboard.IsKeyDown(Keys.Up))
                stick.Y += 1;
            if (keyboard.IsKeyDown(Keys.Down))
                stick.Y -= 1;
            pad.SetLeftStick(stick);
        }
    }
}
