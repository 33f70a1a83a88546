/*
 * Runs the shop menu. The constructor builds the entries and wires each to a handler, but lists
 * them only when menu is true. Most handlers push an upgrade screen that receives the same Player
 * object. The underwear entry opens a confirmation box, and accepting it costs 5 money.
 * LoadContent loads the icons and sounds and plays the greeting. Draw plays a random shopkeeper
 * line about every 15 seconds. It then draws the item icons, with sold-out art once a cap is
 * reached, the player's money and an optional help overlay, and finally chains to the base draw.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;

namespace GarlaRa
{
    /// <summary>
    /// The shop screen, where the player spends money on upgrades and items.
    /// </summary>
    class ShopScreen : MenuScreen
    {
        Player player;
        /// <summary>
        /// When false, no entries are added, so MenuEntries stays empty and nothing can be
        /// selected, including Back.
        /// </summary>
        bool menu;
        Texture2D healthTexture;
        Texture2D stealthTexture;
        Texture2D livesTexture;
        Texture2D treasureTexture;
        Texture2D ammoTexture;
        Texture2D conversionTexture;
        Texture2D underwearTexture;
        Texture2D helpTexture;
        Texture2D soldoutTexture;

        MenuEntry healthUpgrades_MenuEntry;
        MenuEntry stealthUpgrades_MenuEntry;
        MenuEntry livesUpgrades_MenuEntry;
        MenuEntry treasureMaps_MenuEntry;
        MenuEntry ammo_MenuEntry;
        MenuEntry itemConversions_MenuEntry;
        MenuEntry changeUnderwear_MenuEntry;

        SoundEffect sound_Welcome;
        SoundEffect sound_Random1;
        SoundEffect sound_Random2;

        /// <summary>
        /// Seconds since the last random shopkeeper sound; Draw keeps it between 0 and 15.
        /// </summary>
        float timer;

        /// <summary>
        /// Constructor.
        /// </summary>
        public ShopScreen(bool menu, Player player)
            : base("", true, false, true, false)
        {
            this.menu = menu;
            this.player = player;

            // Every signed-in gamer's presence is set to WaitingForPlayers while this screen is
            // built.
            foreach (SignedInGamer gamer in Gamer.SignedInGamers)
            {
                gamer.Presence.PresenceMode = GamerPresenceMode.WaitingForPlayers;
            }
            // Create our menu entries.
            healthUpgrades_MenuEntry = new MenuEntry("Health");
            stealthUpgrades_MenuEntry = new MenuEntry("Stealth");
            livesUpgrades_MenuEntry = new MenuEntry("Lives");
            treasureMaps_MenuEntry = new MenuEntry("Treasure Maps");
            ammo_MenuEntry = new MenuEntry("Ammo");
            itemConversions_MenuEntry = new MenuEntry("Conversions");
            changeUnderwear_MenuEntry = new MenuEntry("Change Underwear");

            // Back is a local entry wired to OnCancel rather than to a shop handler.
            var backMenuEntry = new MenuEntry("Back");

            // Hook up menu event handlers.
            healthUpgrades_MenuEntry.Selected += HealthUpgrades_MenuEntrySelected;
            stealthUpgrades_MenuEntry.Selected += StealthUpgrades_MenuEntrySelected;
            livesUpgrades_MenuEntry.Selected += LivesUpgrades_MenuEntrySelected;
            treasureMaps_MenuEntry.Selected += TreasureMaps_MenuEntrySelected;
            ammo_MenuEntry.Selected += Ammo_MenuEntrySelected;
            itemConversions_MenuEntry.Selected += ItemConversions_MenuEntrySelected;
            changeUnderwear_MenuEntry.Selected += ChangeUnderwear_MenuEntrySelected;
            backMenuEntry.Selected += OnCancel;

            // Add entries to the menu.
            if (menu)
            {
                // The order of these Add calls, not the order the fields are declared, sets the
                // order the entries are listed.
                MenuEntries.Add(healthUpgrades_MenuEntry);
                MenuEntries.Add(stealthUpgrades_MenuEntry);
                MenuEntries.Add(livesUpgrades_MenuEntry);
                MenuEntries.Add(changeUnderwear_MenuEntry);
                MenuEntries.Add(ammo_MenuEntry);
                MenuEntries.Add(treasureMaps_MenuEntry);
                MenuEntries.Add(itemConversions_MenuEntry);
                MenuEntries.Add(backMenuEntry);
            }

            isPauseMenu = false;
        }

        public override void LoadContent()
        {
            healthTexture = ScreenManager.Game.Content.Load<Texture2D>("Large/Menu/health");
            stealthTexture = ScreenManager.Game.Content.Load<Texture2D>("Large/Menu/stealth_powerup");
            livesTexture = ScreenManager.Game.Content.Load<Texture2D>("Large/Menu/1up");
            treasureTexture = ScreenManager.Game.Content.Load<Texture2D>("Large/Menu/treasure_map");
            ammoTexture = ScreenManager.Game.Content.Load<Texture2D>("Large/Menu/ammo_crate");
            conversionTexture = ScreenManager.Game.Content.Load<Texture2D>("Large/Menu/conversion");
            underwearTexture = ScreenManager.Game.Content.Load<Texture2D>("Large/Menu/underwear");
            soldoutTexture = ScreenManager.Game.Content.Load<Texture2D>("Large/Menu/soldout");
            helpTexture = ScreenManager.Game.Content.Load<Texture2D>("Large/Menu/Help/ShopHelp");
            sound_Welcome = ScreenManager.Game.Content.Load<SoundEffect>("Sounds/pappyWelcome");
            // The greeting plays each time content is loaded, so it sounds once per shop visit.
            sound_Welcome.Play();

            // These two are only loaded here; Draw chooses and plays them.
            sound_Random1 = ScreenManager.Game.Content.Load<SoundEffect>("Sounds/pappyRandom1");
            sound_Random2 = ScreenManager.Game.Content.Load<SoundEffect>("Sounds/pappyRandom2");

            base.LoadContent();
        }

        /// <summary>
        /// Event handlers for the shop menu entries.
        /// </summary>
        void HealthUpgrades_MenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            // Each upgrade screen gets this same Player reference, so a purchase made there
            // changes the values this screen's Draw reads.
            ScreenManager.AddScreen(new HealthUpgradeScreen(player), e.PlayerIndex);
        }
        void StealthUpgrades_MenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            ScreenManager.AddScreen(new StealthUpgradeScreen(player), e.PlayerIndex);
        }
        void LivesUpgrades_MenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            ScreenManager.AddScreen(new LivesUpgradeScreen(player), e.PlayerIndex);
        }
        void TreasureMaps_MenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            ScreenManager.AddScreen(new TreasureUpgradeScreen(player), e.PlayerIndex);
        }
        void Ammo_MenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            ScreenManager.AddScreen(new AmmoUpgradeScreen(player), e.PlayerIndex);
        }
        void ItemConversions_MenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            ScreenManager.AddScreen(new ConversionUpgradeScreen(player), e.PlayerIndex);
        }
        void ChangeUnderwear_MenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            // At exactly 5 money the confirmation box is offered, and accepting leaves the player
            // with 0.
            if (player.money >= 5)
            {
                MessageBoxScreen confirmChangeUnderwearMessageBox = new MessageBoxScreen("Would you like to change\nyour underwear for $5 ?", false);

                confirmChangeUnderwearMessageBox.Accepted += ChangeUnderwearAccepted;

                // This handler passes ControllingPlayer, unlike the others, which pass
                // e.PlayerIndex.
                ScreenManager.AddScreen(confirmChangeUnderwearMessageBox, ControllingPlayer);
            }
            else
            {
                ScreenManager.AddScreen(new MessageBoxScreen("Not enough resources!"), ControllingPlayer);
            }
        }
        /// <summary>
        /// Event handler for when the user accepts the underwear change;
        /// charges the player $5.
        /// </summary>
        void ChangeUnderwearAccepted(object sender, PlayerIndexEventArgs e)
        {
            // The balance was checked when the box was opened; this handler subtracts 5 as the
            // charge.
            player.money -= 5;
        }
        
        /// <summary>
        /// Draws the shop screen with the item icons and the player's money,
        /// occasionally playing a random shopkeeper sound, and then chains
        /// to the base MenuScreen.Draw.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            // Time only advances while Draw runs, so the 15-second cycle counts drawing time.
            timer += (float)gameTime.ElapsedGameTime.TotalSeconds;
            if (timer >= 15)
            {
                // Next(2) returns 0 or 1, so each of the two sounds is picked about half the time.
                Random ra = new Random();
                int rand = ra.Next(2);
                if (rand == 0)
                {
                    sound_Random1.Play();
                }
                else
                    sound_Random2.Play();
            }
            // Example: a timer of 14.99 plus a 0.02-second frame gives 15.01, so a sound plays and
            // the modulo leaves 0.01. The leftover fraction is kept, so the next sound is due
            // about 15 seconds later.
            timer %= 15;

            ScreenManager.SpriteBatch.Begin();
            ScreenManager.SpriteBatch.Draw(ScreenManager.ShopScreenTexture, Vector2.Zero, Color.White);
            Viewport viewport = ScreenManager.Game.GraphicsDevice.Viewport;
            // Anchor point for the icon grid: the horizontal center, 250 pixels above the vertical
            // center. Icons sit in two columns at x offsets of +10 and +245 and in rows 100 pixels
            // apart.
            Vector2 textPosition = new Vector2(viewport.Width / 2, ScreenManager.Game.GraphicsDevice.Viewport.Height / 2 - 250);
            // Health shows sold out once MaxHealth reaches 6. Stealth shows sold out at a
            // maxStealthTime of 8, and ammo at a maxAmmo of 30.
            if (player.MaxHealth < 6)
                ScreenManager.SpriteBatch.Draw(healthTexture, new Vector2(textPosition.X + 10, textPosition.Y), Color.White);
            else
                ScreenManager.SpriteBatch.Draw(soldoutTexture, new Vector2(textPosition.X + 10, textPosition.Y), Color.White);

            if (player.maxStealthTime < 8)
                ScreenManager.SpriteBatch.Draw(stealthTexture, new Vector2(textPosition.X + 10, textPosition.Y + 100), Color.White);
            else
                ScreenManager.SpriteBatch.Draw(soldoutTexture, new Vector2(textPosition.X + 10, textPosition.Y + 100), Color.White);

            // The lives, underwear and conversion icons are always drawn and have no sold-out
            // state.
            ScreenManager.SpriteBatch.Draw(livesTexture, new Vector2(textPosition.X + 10, textPosition.Y + 200), Color.White);

            ScreenManager.SpriteBatch.Draw(underwearTexture, new Vector2(textPosition.X + 10, textPosition.Y + 300), Color.White);

            if (player.maxAmmo < 30)
                ScreenManager.SpriteBatch.Draw(ammoTexture, new Vector2(textPosition.X + 245, textPosition.Y), Color.White);
            else
                ScreenManager.SpriteBatch.Draw(soldoutTexture, new Vector2(textPosition.X + 245, textPosition.Y), Color.White);

            // Treasure maps show sold out only when all eight map flags are set; any unbought map
            // keeps the normal icon.
            if (player.industrialMapPurchased && player.frostbiteMapPurchased && player.blackashMapPurchased && player.tropicalvillageMapPurchased && player.highpassMapPurchased && player.seafloorMapPurchased && player.skyMapPurchased && player.shadowMapPurchased)
                ScreenManager.SpriteBatch.Draw(soldoutTexture, new Vector2(textPosition.X + 245, textPosition.Y + 100), Color.White);
            else
                ScreenManager.SpriteBatch.Draw(treasureTexture, new Vector2(textPosition.X + 245, textPosition.Y + 100), Color.White);

            ScreenManager.SpriteBatch.Draw(conversionTexture, new Vector2(textPosition.X + 245, textPosition.Y + 200), Color.White);

            // The money line is placed 160 pixels below the viewport's vertical center,
            // independent of the icon grid's rows.
            ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, "Money: " + player.money.ToString(),
                                                  new Vector2(textPosition.X + 20, ScreenManager.Game.GraphicsDevice.Viewport.Height / 2 + 160),
                                                  Color.Black);

            textGlyphX.Draw(Color.Blue);

            // The help overlay is drawn last in this batch, so it covers everything drawn before
            // it here.
            if (showHelp == true)
            {
                ScreenManager.SpriteBatch.Draw(helpTexture, Vector2.Zero, Color.White);
            }

            // The batch is closed before base.Draw, so everything the base class draws comes after
            // this artwork.
            ScreenManager.SpriteBatch.End();
            // Draw the base screen.
            base.Draw(gameTime);
        }
    }
}
