using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GarlaRa.Tests
{
    /// <summary>
    /// One real GarlaRaGame for the whole run (MonoGame allows one per process), owned by one
    /// thread, since the graphics device may only be used from the thread that made it. Tests
    /// hand their work to that thread with Do. Saves go to a temporary data folder.
    /// </summary>
    static class TestGame
    {
        static readonly BlockingCollection<Action> work = new BlockingCollection<Action>();
        static GarlaRaGame game;

        public static readonly string DataFolder = Path.Combine(Path.GetTempPath(), "GarlaRaTests" + Environment.ProcessId);

        static Thread thread;

        /// <summary>
        /// Starts the game's thread and the game, once.
        /// </summary>
        static void Start()
        {
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", DataFolder);
            thread = new Thread(() =>
            {
                foreach (Action action in work.GetConsumingEnumerable())
                    action();
            });
            thread.IsBackground = true;
            thread.Start();
            Run(() =>
            {
                // Runs from the output folder, as the start command does.
                Directory.SetCurrentDirectory(AppContext.BaseDirectory);
                game = new GarlaRaGame();
                game.RunOneFrame();
            });
        }

        public static GarlaRaGame Game
        {
            get { return game; }
        }

        public static ScreenManager ScreenManager
        {
            get { return game.Components.OfType<ScreenManager>().First(); }
        }

        /// <summary>
        /// Runs the action on the game's thread and waits for it.
        /// </summary>
        public static void Do(Action action)
        {
            lock (work)
            {
                if (thread == null)
                    Start();
            }
            Run(action);
        }

        static void Run(Action action)
        {
            ExceptionDispatchInfo error = null;
            using (ManualResetEventSlim done = new ManualResetEventSlim())
            {
                work.Add(() =>
                {
                    try { action(); }
                    catch (Exception e) { error = ExceptionDispatchInfo.Capture(e); }
                    done.Set();
                });
                done.Wait();
            }
            if (error != null)
                error.Throw();
        }

        /// <summary>
        /// Removes every screen, sets the trial answer, and starts with no save device or save.
        /// </summary>
        public static void Reset(bool trial = true)
        {
            Guide.IsTrialMode = trial;
            foreach (GameScreen screen in ScreenManager.GetScreens())
                ScreenManager.RemoveScreen(screen);
            if (Directory.Exists(DataFolder))
                Directory.Delete(DataFolder, true);
            EasyStorage.SharedSaveDevice saveDevice = new EasyStorage.SharedSaveDevice("Tests");
            saveDevice.PromptForDevice();
            Engine.SaveDevice = saveDevice;
            Engine.saveData = new SaveGameDataNew();
            Engine.loadData = new SaveGameDataNew();
        }

        /// <summary>
        /// Updates the screens for the given number of frames of 1/60 s, and draws them every
        /// frame unless told not to.
        /// </summary>
        public static void Frames(int count, bool draw = true)
        {
            for (int i = 0; i < count; i++)
            {
                total += TimeSpan.FromTicks(166667);
                GameTime gameTime = new GameTime(total, TimeSpan.FromTicks(166667));
                ScreenManager.Update(gameTime);
                if (draw)
                    ScreenManager.Draw(gameTime);
            }
        }

        static TimeSpan total;

        /// <summary>
        /// Input with the keys down now and nothing down the frame before.
        /// </summary>
        public static InputState Keys(params Keys[] keys)
        {
            InputState input = new InputState();
            for (int i = 0; i < 4; i++)
                input.CurrentKeyboardStates[i] = new KeyboardState(keys);
            return input;
        }

        /// <summary>
        /// Input with the buttons down on the first pad now and nothing the frame before.
        /// </summary>
        public static InputState Buttons(params Buttons[] buttons)
        {
            InputState input = new InputState();
            input.CurrentGamePadStates[0] = new GamePadState(Vector2.Zero, Vector2.Zero, 0, 0, buttons);
            return input;
        }

        public static GameScreen Top
        {
            get { return ScreenManager.GetScreens().Last(); }
        }

        /// <summary>
        /// The texts of a menu's entries, in order.
        /// </summary>
        public static string[] Entries(GameScreen menu)
        {
            FieldInfo field = typeof(MenuScreen).GetField("menuEntries", BindingFlags.NonPublic | BindingFlags.Instance);
            return ((System.Collections.Generic.List<MenuEntry>)field.GetValue(menu)).Select(e => e.Text).ToArray();
        }
    }
}
