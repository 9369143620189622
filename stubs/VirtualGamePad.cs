// Stand-in for an Xbox 360 controller on machines that have none. It attaches one SDL2 virtual
// game controller in the game's own process and sets its buttons from the keyboard every frame, so
// Game1 reads it through MonoGame's own GamePad.GetState as it reads a real pad.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace OneNightTwoCrazies
{
    public class VirtualGamePad : GameComponent
    {
        [DllImport("libSDL2-2.0.so.0")]
        static extern int SDL_JoystickAttachVirtual(int type, int naxes, int nbuttons, int nhats);
        [DllImport("libSDL2-2.0.so.0")]
        static extern IntPtr SDL_JoystickOpen(int device_index);
        [DllImport("libSDL2-2.0.so.0")]
        static extern int SDL_JoystickSetVirtualButton(IntPtr joystick, int button, byte value);

        // The keys, the buttons Game1 reads, and SDL's game controller number for each button.
        static readonly (Keys key, Buttons button, int sdl)[] map =
        {
            (Keys.A, Buttons.A, 0), (Keys.B, Buttons.B, 1), (Keys.Escape, Buttons.Back, 4),
            (Keys.L, Buttons.LeftShoulder, 9), (Keys.R, Buttons.RightShoulder, 10),
            (Keys.Up, Buttons.DPadUp, 11), (Keys.Down, Buttons.DPadDown, 12),
            (Keys.Left, Buttons.DPadLeft, 13), (Keys.Right, Buttons.DPadRight, 14),
        };

        readonly IntPtr joystick;
        readonly HashSet<Buttons> held = new HashSet<Buttons>();

        public VirtualGamePad(Game game) : base(game)
        {
            // 1 is SDL_JOYSTICK_TYPE_GAMECONTROLLER: 6 axes and 15 buttons in SDL's controller order.
            joystick = SDL_JoystickOpen(SDL_JoystickAttachVirtual(1, 6, 15, 0));
        }

        /// <summary>
        /// Holds a button down, or lets it go, from code. The keyboard only adds to it, so a held
        /// button stays down until it is let go here.
        /// </summary>
        public void Set(Buttons button, bool down)
        {
            if (down)
                held.Add(button);
            else
                held.Remove(button);
            Update(null);
        }

        public override void Update(GameTime gameTime)
        {
            KeyboardState keyboard = Keyboard.GetState();
            foreach (var (key, button, sdl) in map)
                SDL_JoystickSetVirtualButton(joystick, sdl, (byte)(keyboard.IsKeyDown(key) || held.Contains(button) ? 1 : 0));
        }
    }
}
