// Stand-in for the game pad: a virtual game controller made by SDL itself, which MonoGame then
// finds and reads as it would a real pad (pad One for the first, Two for the second).
using System;
using System.Runtime.InteropServices;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace BowDude.Pad
{
    public sealed class VirtualPad : IDisposable
    {
        // The same library MonoGame loads on Linux; dlopen hands back the instance already loaded.
        const string Sdl = "libSDL2-2.0.so.0";
        const int GameControllerType = 1; // SDL_JOYSTICK_TYPE_GAMECONTROLLER
        const int LeftX = 0, LeftY = 1, TriggerLeft = 4, TriggerRight = 5; // SDL_GameControllerAxis
        // MonoGame's default dead zone for the left stick (GamePadDeadZone.IndependentAxes), which
        // GamePad.GetState(PlayerIndex) takes off each axis and scales back to 0..1.
        const float DeadZone = 0.24f;

        [DllImport(Sdl)]
        static extern int SDL_JoystickAttachVirtual(int type, int naxes, int nbuttons, int nhats);
        [DllImport(Sdl)]
        static extern int SDL_JoystickDetachVirtual(int deviceIndex);
        [DllImport(Sdl)]
        static extern IntPtr SDL_JoystickOpen(int deviceIndex);
        [DllImport(Sdl)]
        static extern void SDL_JoystickClose(IntPtr joystick);
        [DllImport(Sdl)]
        static extern int SDL_JoystickInstanceID(IntPtr joystick);
        [DllImport(Sdl)]
        static extern int SDL_NumJoysticks();
        [DllImport(Sdl)]
        static extern int SDL_JoystickGetDeviceInstanceID(int deviceIndex);
        [DllImport(Sdl)]
        static extern int SDL_JoystickSetVirtualButton(IntPtr joystick, int button, byte value);
        [DllImport(Sdl)]
        static extern int SDL_JoystickSetVirtualAxis(IntPtr joystick, int axis, short value);

        readonly IntPtr joystick;
        readonly int instanceId;

        public VirtualPad()
        {
            // 6 axes and the 15 buttons of SDL 2.0's SDL_GameControllerButton, in SDL's order.
            int index = SDL_JoystickAttachVirtual(GameControllerType, 6, 15, 0);
            joystick = SDL_JoystickOpen(index);
            instanceId = SDL_JoystickInstanceID(joystick);
            // SDL reads a trigger's whole axis range as 0..1, so at rest it sits at the minimum.
            SDL_JoystickSetVirtualAxis(joystick, TriggerLeft, short.MinValue);
            SDL_JoystickSetVirtualAxis(joystick, TriggerRight, short.MinValue);
        }

        public void SetButton(Buttons button, bool down)
        {
            if (button == Buttons.LeftTrigger || button == Buttons.RightTrigger)
            {
                SDL_JoystickSetVirtualAxis(joystick, button == Buttons.LeftTrigger ? TriggerLeft : TriggerRight, down ? short.MaxValue : short.MinValue);
                return;
            }
            SDL_JoystickSetVirtualButton(joystick, SdlButton(button), (byte)(down ? 1 : 0));
        }

        public void SetLeftStick(Vector2 value)
        {
            SDL_JoystickSetVirtualAxis(joystick, LeftX, SdlAxis(value.X));
            SDL_JoystickSetVirtualAxis(joystick, LeftY, SdlAxis(-value.Y));
        }

        public void Dispose()
        {
            // Found by instance, as device indices shift; once SDL has shut down nothing is left to do.
            for (int i = 0; i < SDL_NumJoysticks(); i++)
            {
                if (SDL_JoystickGetDeviceInstanceID(i) == instanceId)
                {
                    SDL_JoystickDetachVirtual(i);
                    SDL_JoystickClose(joystick);
                    break;
                }
            }
        }

        static int SdlButton(Buttons button)
        {
            switch (button)
            {
                case Buttons.A: return 0;
                case Buttons.B: return 1;
                case Buttons.X: return 2;
                case Buttons.Y: return 3;
                case Buttons.Back: return 4;
                case Buttons.Start: return 6;
                case Buttons.LeftShoulder: return 9;
                case Buttons.RightShoulder: return 10;
                case Buttons.DPadUp: return 11;
                case Buttons.DPadDown: return 12;
                case Buttons.DPadLeft: return 13;
                case Buttons.DPadRight: return 14;
            }
            throw new ArgumentException("no such button on the virtual pad: " + button);
        }

        // Puts the value back outside the dead zone, so that GamePad.GetState reads it as given.
        static short SdlAxis(float value)
        {
            if (value == 0)
                return 0;
            float raw = Math.Sign(value) * (DeadZone + Math.Min(Math.Abs(value), 1) * (1 - DeadZone));
            return (short)Math.Round(raw * (raw < 0 ? 32768 : 32767));
        }
    }
}
