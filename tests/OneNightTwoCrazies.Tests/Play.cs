using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace OneNightTwoCrazies.Tests
{
    /// <summary>
    /// Runs the real Game1 as Program starts it, with the controller stand-in, on the display in
    /// DISPLAY. A script steps once a frame, after Game1 has updated and drawn it: each value it
    /// yields ends a frame, and a yielded IEnumerable runs in its place. All games run on one
    /// thread, since MonoGame ties its graphics to the first thread that uses them, and none is
    /// disposed: a game made after another was disposed crashed in Mesa's GLX.
    /// </summary>
    public static class Play
    {
        static readonly BlockingCollection<Action> work = new BlockingCollection<Action>();
        // One stand-in pad serves every game: MonoGame keeps each pad it has seen for the whole
        // process, and Game1 looks at the first four only.
        static VirtualGamePad pad;

        static Play()
        {
            new Thread(() => { foreach (var job in work.GetConsumingEnumerable()) job(); }) { IsBackground = true }.Start();
        }

        /// <summary>Runs a game until the script ends, or the game exits first; says whether the script ended.</summary>
        public static bool Run(Func<Game1, VirtualGamePad, IEnumerable> script, int seed = 1)
        {
            bool finished = false;
            Exception error = null;
            var done = new ManualResetEventSlim();
            work.Add(() =>
            {
                try
                {
                    var game = new Game1();
                    pad = pad ?? new VirtualGamePad(game);
                    foreach (Buttons button in Enum.GetValues<Buttons>())
                        pad.Set(button, false);
                    game.Components.Add(pad);
                    game.IsFixedTimeStep = false;
                    game.r = new Random(seed);
                    var steps = new Stack<IEnumerator>();
                    steps.Push(script(game, pad).GetEnumerator());
                    int frames = 0;
                    game.Components.Add(new Step(game, () =>
                    {
                        if (++frames > 12000)
                            throw new TimeoutException("the script ran past 12000 frames");
                        while (steps.Count > 0)
                        {
                            if (!steps.Peek().MoveNext())
                                steps.Pop();
                            else if (steps.Peek().Current is IEnumerable inner)
                                steps.Push(inner.GetEnumerator());
                            else
                                return;
                        }
                        finished = true;
                        game.Exit();
                    }));
                    game.Run();
                }
                catch (Exception e)
                {
                    error = e;
                }
                done.Set();
            });
            done.Wait();
            if (error != null)
                ExceptionDispatchInfo.Capture(error).Throw();
            return finished;
        }

        /// <summary>n frames.</summary>
        public static IEnumerable Frames(int n)
        {
            for (int i = 0; i < n; i++)
                yield return null;
        }

        /// <summary>Frames until the condition holds, at most limit of them.</summary>
        public static IEnumerable Until(Func<bool> done, int limit = 10000)
        {
            for (int i = 0; i < limit && !done(); i++)
                yield return null;
        }

        /// <summary>Holds a button for one frame and lets it go for the next.</summary>
        public static IEnumerable Tap(VirtualGamePad pad, Buttons button)
        {
            pad.Set(button, true);
            yield return null;
            pad.Set(button, false);
            yield return null;
        }

        /// <summary>Claims the game with A, which starts the current night at the desk.</summary>
        public static IEnumerable Claim(VirtualGamePad pad) => Tap(pad, Buttons.A);

        /// <summary>Turns from the desk to the hallway and waits until it is fully in view.</summary>
        public static IEnumerable Turn(VirtualGamePad pad)
        {
            yield return Tap(pad, Buttons.RightShoulder);
            yield return Frames(30);
        }

        /// <summary>Reads a private field of Game1.</summary>
        public static T Get<T>(Game1 game, string field) =>
            (T)typeof(Game1).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(game);

        /// <summary>The frame Game1 has just drawn, row by row.</summary>
        public static Color[] Screen(Game1 game)
        {
            var pixels = new Color[game.GraphicsDevice.PresentationParameters.BackBufferWidth * game.GraphicsDevice.PresentationParameters.BackBufferHeight];
            game.GraphicsDevice.GetBackBufferData(pixels);
            return pixels;
        }

        class Step : DrawableGameComponent
        {
            readonly Action step;
            public Step(Game game, Action step) : base(game) { this.step = step; }
            public override void Draw(GameTime gameTime) { step(); }
        }
    }
}
