using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using Microsoft.Xna.Framework;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace rpaint.Tests
{
    // A game controller made by SDL2, the copy that MonoGame loaded. MonoGame sees the first as
    // PlayerIndex.One and the second as PlayerIndex.Two.
    class VirtualPad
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

        public static VirtualPad One, Two;
        private readonly IntPtr joystick;

        private VirtualPad()
        {
            joystick = SDL_JoystickOpen(SDL_JoystickAttachVirtual(1, 6, 15, 0));
        }

        // Called once SDL is up, after the first Game1 is made. The pads are made in the copy of SDL2
        // that MonoGame loaded: a second copy would keep pads of its own.
        public static void Attach()
        {
            if (One == null)
            {
                IntPtr sdl = (IntPtr)typeof(Game).Assembly.GetType("Sdl").GetField("NativeLibrary", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).GetValue(null);
                NativeLibrary.SetDllImportResolver(typeof(VirtualPad).Assembly, (name, assembly, path) => sdl);
                One = new VirtualPad();
                Two = new VirtualPad();
            }
        }

        public void Hold(int button) { SDL_JoystickSetVirtualButton(joystick, button, 1); }
        public void Release(int button) { SDL_JoystickSetVirtualButton(joystick, button, 0); }
        public void Tilt(int axis, short value) { SDL_JoystickSetVirtualAxis(joystick, axis, value); }

        public void ReleaseAll()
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

        // Holds a button for some frames and lets it go: a script step.
        public IEnumerable Press(int button, int frames = 3)
        {
            Hold(button);
            yield return frames;
            Release(button);
            yield return 3;
        }
    }

    // Starts Game1 as Program does and plays a script in it, one step a frame: a number the script
    // yields is how many frames to wait, a sequence is a script of its own. The game exits when the
    // script ends.
    class Script : GameComponent
    {
        public static readonly string SaveRoot = Directory.CreateTempSubdirectory("rpaint").FullName;
        public static readonly string SaveFile = Path.Combine(SaveRoot, "SavedGames", "RpaintsSAVE", "savegame.gz");
        // A second Game1 crashes once an earlier one is disposed or finalized, so none is let go.
        private static readonly List<Game1> games = new List<Game1>();
        private readonly Stack<IEnumerator> steps = new Stack<IEnumerator>();
        private int wait;
        private Exception failure;

        static Script()
        {
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", SaveRoot);
        }

        private Script(Game1 game)
            : base(game)
        {
        }

        public bool Ended { get; private set; }

        public static Script Play(Func<Script, IEnumerable> script)
        {
            Game1 game = new Game1();
            // Game1 counts frames, not time: one Update a frame, each after SDL's events are pumped and
            // followed by a Draw, however slow a frame is (a fixed step would catch up without them).
            game.IsFixedTimeStep = false;
            games.Add(game);
            VirtualPad.Attach();
            VirtualPad.One.ReleaseAll();
            VirtualPad.Two.ReleaseAll();
            Script player = new Script(game);
            player.steps.Push(script(player).GetEnumerator());
            game.Components.Add(player);
            game.Run();
            VirtualPad.One.ReleaseAll();
            VirtualPad.Two.ReleaseAll();
            if (player.failure != null)
            {
                throw new Exception("The script failed", player.failure);
            }
            return player;
        }

        public Game1 Paint
        {
            get { return (Game1)Game; }
        }

        public GameObject[] Strokes
        {
            get { return Paint.bluecannonBalls.Where(ball => ball.alive).ToArray(); }
        }

        // What the last frame showed, read after it was presented.
        public Color Pixel(int x, int y)
        {
            Color[] pixel = new Color[1];
            Game.GraphicsDevice.GetBackBufferData(new Rectangle(x, y, 1, 1), pixel, 0, 1);
            return pixel[0];
        }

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
                while (steps.Count > 0)
                {
                    if (!steps.Peek().MoveNext())
                    {
                        steps.Pop();
                    }
                    else if (steps.Peek().Current is int frames)
                    {
                        wait = frames - 1;
                        return;
                    }
                    else
                    {
                        steps.Push(((IEnumerable)steps.Peek().Current).GetEnumerator());
                    }
                }
                Ended = true;
            }
            catch (Exception e)
            {
                failure = e;
            }
            Game.Exit();
        }
    }
}
