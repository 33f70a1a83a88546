/*
 * Builds a menu with the tutorial, twelve levels in four groups of three, and a Back entry. The
 * third level of each group is labelled as a boss. Each level entry has its own Selected handler,
 * which builds a GameplayScreen with a fixed level number and hands it to LoadingScreen.Load. Back
 * is wired to the inherited OnCancel. The numbers run from 0 for the tutorial up to 12 for 4-3, in
 * the same order the entries are added to the menu.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
namespace GarlaRa
{
    /// <summary>
    /// The entry fields are assigned once in the constructor and are not read anywhere else in this
    /// class.
    /// </summary>
    class LevelSelectScreen : MenuScreen
    {
        MenuEntry tutorialMenuEntry;
        MenuEntry level11MenuEntry;
        MenuEntry level12MenuEntry;
        MenuEntry level13MenuEntry;

        MenuEntry level21MenuEntry;
        MenuEntry level22MenuEntry;
        MenuEntry level23MenuEntry;

        MenuEntry level31MenuEntry;
        MenuEntry level32MenuEntry;
        MenuEntry level33MenuEntry;

        MenuEntry level41MenuEntry;
        MenuEntry level42MenuEntry;
        MenuEntry level43MenuEntry;


        /// <summary>
        /// The constructor creates the entries, wires their handlers and then adds them, in that
        /// order. The order of the Add calls sets the order in which entries appear in MenuEntries.
        /// </summary>
        public LevelSelectScreen()
            : base("", true, false, true, false)
        {
            tutorialMenuEntry = new MenuEntry("Tutorial");
            level11MenuEntry = new MenuEntry("1-1");
            level12MenuEntry = new MenuEntry("1-2");
            // The "(BOSS)" suffix is only display text. The number passed to GameplayScreen in the
            // handler is what picks the level.
            level13MenuEntry = new MenuEntry("1-3 (BOSS)");
            level21MenuEntry = new MenuEntry("2-1");
            level22MenuEntry = new MenuEntry("2-2");
            level23MenuEntry = new MenuEntry("2-3 (BOSS)");
            level31MenuEntry = new MenuEntry("3-1");
            level32MenuEntry = new MenuEntry("3-2");
            level33MenuEntry = new MenuEntry("3-3 (BOSS)");
            level41MenuEntry = new MenuEntry("4-1");
            level42MenuEntry = new MenuEntry("4-2");
            level43MenuEntry = new MenuEntry("4-3 (BOSS)");

            // Back needs no field, because it is only wired and added inside this constructor.
            MenuEntry backMenuEntry = new MenuEntry("Back");

            // Hook up menu event handlers.
            tutorialMenuEntry.Selected += TutorialMenuEntrySelected;
            level11MenuEntry.Selected += Level11MenuEntrySelected;
            level12MenuEntry.Selected += Level12MenuEntrySelected;
            level13MenuEntry.Selected += Level13MenuEntrySelected;
            level21MenuEntry.Selected += Level21MenuEntrySelected;
            level22MenuEntry.Selected += Level22MenuEntrySelected;
            level23MenuEntry.Selected += Level23MenuEntrySelected;
            level31MenuEntry.Selected += Level31MenuEntrySelected;
            level32MenuEntry.Selected += Level32MenuEntrySelected;
            level33MenuEntry.Selected += Level33MenuEntrySelected;
            level41MenuEntry.Selected += Level41MenuEntrySelected;
            level42MenuEntry.Selected += Level42MenuEntrySelected;
            level43MenuEntry.Selected += Level43MenuEntrySelected;
            // Back reuses the inherited OnCancel handler rather than having a handler of its own.
            backMenuEntry.Selected += OnCancel;

            // Add entries to the menu.
            MenuEntries.Add(tutorialMenuEntry);
            MenuEntries.Add(level11MenuEntry);
            MenuEntries.Add(level12MenuEntry);
            MenuEntries.Add(level13MenuEntry);
            MenuEntries.Add(level21MenuEntry);
            MenuEntries.Add(level22MenuEntry);
            MenuEntries.Add(level23MenuEntry);
            MenuEntries.Add(level31MenuEntry);
            MenuEntries.Add(level32MenuEntry);
            MenuEntries.Add(level33MenuEntry);
            MenuEntries.Add(level41MenuEntry);
            MenuEntries.Add(level42MenuEntry);
            MenuEntries.Add(level43MenuEntry);
            // Back is added last, after all twelve level entries.
            MenuEntries.Add(backMenuEntry);
        }

        /// <summary>
        /// The tutorial loads as level number 0. The true flag and e.PlayerIndex go to
        /// LoadingScreen.Load unchanged. The null first argument to GameplayScreen is the same in
        /// every handler; only the number differs.
        /// </summary>
        void TutorialMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            LoadingScreen.Load(ScreenManager, true, e.PlayerIndex,
                               new GameplayScreen(null, 0));
        }
        /// <summary>
        /// Level numbers count up across groups: group g, stage s maps to 3*(g-1)+s. So 1-1 is 1
        /// and 1-3 is 3.
        /// </summary>
        void Level11MenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            LoadingScreen.Load(ScreenManager, true, e.PlayerIndex,
                               new GameplayScreen(null, 1));
        }
        void Level12MenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            LoadingScreen.Load(ScreenManager, true, e.PlayerIndex,
                               new GameplayScreen(null, 2));
        }
        void Level13MenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            LoadingScreen.Load(ScreenManager, true, e.PlayerIndex,
                               new GameplayScreen(null, 3));
        }
        /// <summary>
        /// The group 2 entries continue the sequence: 2-1 gives 3*(2-1)+1 = 4.
        /// </summary>
        void Level21MenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            LoadingScreen.Load(ScreenManager, true, e.PlayerIndex,
                               new GameplayScreen(null, 4));
        }
        void Level22MenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            LoadingScreen.Load(ScreenManager, true, e.PlayerIndex,
                               new GameplayScreen(null, 5));
        }
        void Level23MenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            LoadingScreen.Load(ScreenManager, true, e.PlayerIndex,
                               new GameplayScreen(null, 6));
        }
        void Level31MenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            LoadingScreen.Load(ScreenManager, true, e.PlayerIndex,
                               new GameplayScreen(null, 7));
        }
        void Level32MenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            LoadingScreen.Load(ScreenManager, true, e.PlayerIndex,
                   new GameplayScreen(null, 8));
        }
        /// <summary>
        /// 3-3 gives 3*2+3 = 9.
        /// </summary>
        void Level33MenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            LoadingScreen.Load(ScreenManager, true, e.PlayerIndex,
                               new GameplayScreen(null, 9));
        }
        void Level41MenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            LoadingScreen.Load(ScreenManager, true, e.PlayerIndex,
                              new GameplayScreen(null, 10));
        }
        void Level42MenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            LoadingScreen.Load(ScreenManager, true, e.PlayerIndex,
                              new GameplayScreen(null, 11));
        }
        /// <summary>
        /// 4-3 has the highest number, 12. Adding a level needs a new entry, a handler with its
        /// number, a Selected hookup and an Add call in the constructor.
        /// </summary>
        void Level43MenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            LoadingScreen.Load(ScreenManager, true, e.PlayerIndex,
                               new GameplayScreen(null, 12));
        }
       
    }
}
