using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using Microsoft.Xna.Framework;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace rpaint.Tests
{
    // A game controller made by SDL2, the copy that MonoGame loaded; MonoGame sees it as PlayerIndex.One.
    static class VirtualPad
    {
        public const int A = 0, B = 1, X = 2, Y = 3, Back = 4, Start = 6, LeftShoulder = 9, RightShoulder = 10, Up = 11, Down = 12, Left = 13, Right = 14;
        public const int LeftX = 0, LeftY = 1, RightX = 2, RightY = 3, LeftTrigger = 4, RightTrigger = 5;

        [DllImport("libSDL2-2.0.so.0")]
        private static extern int SDL_JoystickAttachVirtual(int type, int naxes, int nbuttons, int nhats);
        [DllImport("libSDL2-2.0.so.0")]
        private static extern IntPtr SDL_JoystickOpen(int deviceIndex);
        [DllImport("libSDL2-2.0.so.0")]
        private static extern int SDL_JoystickSetVirtualButton(IntPtr joystick, int button, byte value);
        [DllImport("libSDL2-2.0.so.0")]
        private static extern int SDL_JoystickSetVirtualAxis(IntPtr joystick, int axis, short value);

        private static IntPtr joystick;

        // Called once SDL is up, after the first Game1 is made.
        public static void Attach()
        {
            if (joystick == IntPtr.Zero)
            {
                joystick = SDL_JoystickOpen(SDL_JoystickAttachVirtual(1, 6, 15, 0));
            }
        }

        public static void Hold(int button) { SDL_JoystickSetVirtualButton(joystick, button, 1); }
        public static void Release(int button) { SDL_JoystickSetVirtualButton(joystick, button, 0); }
        public static void Tilt(int axis, short value) { SDL_JoystickSetVirtualAxis(joystick, axis, value); }

        public static void ReleaseAll()
        {
            for (int button = 0; button < 15; button++)
            {
                Release(button);
            }
            for (int axis = 0; axis < 6; axis++)
            {
                Tilt(axis, axis >= LeftTrigger ? short.MinValue : (short)0);
            }
        }
    }

    // Starts Game1 as Program does and plays a script in it: each number the script yields is how many
    // frames to wait before its next step. The game exits when the script ends.
    class Script : GameComponent
    {
        public static readonly string SaveRoot = Directory.CreateTempSubdirectory("rpaint").FullName;
        // A second Game1 crashes once an earlier one is disposed or finalized, so none is let go.
        private static readonly List<Game1> games = new List<Game1>();
        private readonly IEnumerator<int> steps;
        private int wait;
        private Exception failure;

        static Script()
        {
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", SaveRoot);
        }

        private Script(Game1 game, Func<Game1, Script, IEnumerable<int>> script)
            : base(game)
        {
            steps = script(game, this).GetEnumerator();
        }

        public static Game1 Play(Func<Game1, Script, IEnumerable<int>> script)
        {
            Game1 game = new Game1();
            games.Add(game);
            VirtualPad.Attach();
            VirtualPad.ReleaseAll();
            Script player = new Script(game, script);
            game.Components.Add(player);
            game.Run();
            VirtualPad.ReleaseAll();
            if (player.failure != null)
            {
                throw new Exception("The script failed", player.failure);
            }
            return game;
        }

        // Presses a button for a few frames and lets it go.
        public IEnumerable<int> Press(int button)
        {
            VirtualPad.Hold(button);
            yield return 3;
            VirtualPad.Release(button);
            yield return 3;
        }

        // What the last frame drew, as its colours row by row.
        public Color[] Screen()
        {
            Color[] pixels = new Color[Game.GraphicsDevice.PresentationParameters.BackBufferWidth * Game.GraphicsDevice.PresentationParameters.BackBufferHeight];
            Game.GraphicsDevice.GetBackBufferData(pixels);
            return pixels;
        }

        public override void Update(GameTime gameTime)
        {
            if (wait > 0)
            {
                wait--;
                return;
            }
            try
            {
                if (steps.MoveNext())
                {
                    wait = steps.Current - 1;
                    return;
                }
            }
            catch (Exception e)
            {
                failure = e;
            }
            Game.Exit();
        }
    }
}
