/*
 * Runs a shop menu that sells up to three +6 upgrades to the player's maximum ammo, priced at 150,
 * 375 and 700 money in turn. Every price and the number of upgrade rows follow from player.maxAmmo
 * alone, so 12, 18 and 24 select the three tiers. Selecting an upgrade row checks the player's
 * money and opens a confirm box. The matching Accepted handler then removes one upgrade row,
 * raises maxAmmo by 6 and deducts the price. Draw shows the shop background, a crate beside the
 * selected row, the current ammo and money, and the next price.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace GarlaRa
{
    class AmmoUpgradeScreen : MenuScreen
    {
        /// <summary>
        /// The purchase handlers write maxAmmo and money on this object directly, and every price
        /// check and tier choice reads them back.
        /// </summary>
        Player player;
        private Texture2D ammoTexture;

        #region Initialization
        /// <summary>
        /// One entry object that can appear in MenuEntries up to three times, once for each upgrade
        /// still for sale.
        /// </summary>
        MenuEntry ammoUpgrade1_MenuEntry;

        public AmmoUpgradeScreen(Player player)
            : base("", true, false, false, true)
        {
            this.player = player;
            multipleColumns = false;

            ammoUpgrade1_MenuEntry = new MenuEntry("Ammo +6");
            MenuEntry backMenuEntry = new MenuEntry("Back");

            ammoUpgrade1_MenuEntry.Selected += AmmoUpgrade1_MenuEntrySelected;
            // Back goes to the base screen's OnCancel, so it behaves like the cancel input.
            backMenuEntry.Selected += OnCancel;

            // One menu entry is added per remaining upgrade, all the same object, so its copies
            // show how many upgrades are left; at 30 or any other value the list holds only Back,
            // which comes last.
            if (player.maxAmmo == 12)
            {
                MenuEntries.Add(ammoUpgrade1_MenuEntry);
                MenuEntries.Add(ammoUpgrade1_MenuEntry);
                MenuEntries.Add(ammoUpgrade1_MenuEntry);
            }
            else if(player.maxAmmo == 18)
            {
                MenuEntries.Add(ammoUpgrade1_MenuEntry);
                MenuEntries.Add(ammoUpgrade1_MenuEntry);
            }
            else if(player.maxAmmo == 24)
            {
                MenuEntries.Add(ammoUpgrade1_MenuEntry);
            }
            MenuEntries.Add(backMenuEntry);
        }
        #endregion

        #region Handle Input
        public override void LoadContent()
        {
            base.LoadContent();

            ammoTexture = this.ScreenManager.Game.Content.Load<Texture2D>("Large/Menu/ammo_crate");
        }
        /// <summary>
        /// Chooses the tier from maxAmmo at the moment of selection. For example, 18 with 400 money
        /// passes the 375 check and opens a box wired to Ammo2Accepted. At 30, or any value outside
        /// 12, 18 and 24, nothing happens.
        /// </summary>
        void AmmoUpgrade1_MenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            if (player.maxAmmo == 12)
            {
                if (player.money >= 150)
                {
                    MessageBoxScreen confirmUpgradeMessageBox = new MessageBoxScreen("Increase max ammo by 6 for 150 Money ?", false);

                    // A new box is created on each selection, so each handler is attached only
                    // once and fires only if that box is accepted.
                    confirmUpgradeMessageBox.Accepted += Ammo1Accepted;

                    ScreenManager.AddScreen(confirmUpgradeMessageBox, ControllingPlayer);
                }
                else
                {
                    // Shortfall path: only a message is shown, and maxAmmo and money stay as they
                    // were.
                    ScreenManager.AddScreen(new MessageBoxScreen("Not enough resources!"), ControllingPlayer);
                }
            }
            else if (player.maxAmmo == 18)
            {
                if (player.money >= 375)
                {
                    MessageBoxScreen confirmUpgradeMessageBox = new MessageBoxScreen("Increase max ammo by 6 for 375 Money ?", false);

                    confirmUpgradeMessageBox.Accepted += Ammo2Accepted;

                    ScreenManager.AddScreen(confirmUpgradeMessageBox, ControllingPlayer);
                }
                else
                {
                    ScreenManager.AddScreen(new MessageBoxScreen("Not enough resources!"), ControllingPlayer);
                }
            }
            else if (player.maxAmmo == 24)
            {
                if (player.money >= 700)
                {
                    MessageBoxScreen confirmUpgradeMessageBox = new MessageBoxScreen("Increase max ammo by 6 for 700 Money ?", false);

                    confirmUpgradeMessageBox.Accepted += Ammo3Accepted;

                    ScreenManager.AddScreen(confirmUpgradeMessageBox, ControllingPlayer);
                }
                else
                {
                    ScreenManager.AddScreen(new MessageBoxScreen("Not enough resources!"), ControllingPlayer);
                }
            }
        }
        void Ammo1Accepted(object sender, PlayerIndexEventArgs e)
        {
            // Remove drops one of the duplicate entries, keeping their count equal to the
            // upgrades left.
            MenuEntries.Remove(ammoUpgrade1_MenuEntry);
            // Example: 12 ammo and 200 money become 18 ammo and 50 money. The next selection then
            // falls into the 375 tier.
            player.maxAmmo += 6;
            player.money -= 150;
        }
        /// <summary>
        /// Same steps as Ammo1Accepted for the 18 to 24 tier.
        /// </summary>
        void Ammo2Accepted(object sender, PlayerIndexEventArgs e)
        {
            MenuEntries.Remove(ammoUpgrade1_MenuEntry);
            player.maxAmmo += 6;
            player.money -= 375;
        }
        /// <summary>
        /// Last tier: 24 becomes 30, and that value matches no branch, so only Back is left to act
        /// on.
        /// </summary>
        void Ammo3Accepted(object sender, PlayerIndexEventArgs e)
        {
            MenuEntries.Remove(ammoUpgrade1_MenuEntry);
            player.maxAmmo += 6;
            player.money -= 700;
        }
        #endregion
        
        #region Draw
        public override void Draw(GameTime gameTime)
        {
            ScreenManager.SpriteBatch.Begin();
            this.ScreenManager.SpriteBatch.Draw(this.ScreenManager.ShopScreenTexture, Vector2.Zero, Color.White);

            Viewport viewport = ScreenManager.Game.GraphicsDevice.Viewport;
            // Anchors the crate column at 220 pixels right of the screen centre and 320 pixels
            // above it.
            Vector2 menuPosition = new Vector2(viewport.Width / 2 + 220, ScreenManager.Game.GraphicsDevice.Viewport.Height / 2 -320);

            // After a purchase removes a row, the selection can sit one past the end. For example,
            // with four rows and Back selected at index 3, the list shrinks to three rows and the
            // index drops to 2, which is still Back.
            if(selectedEntry == MenuEntries.Count)
            {
                selectedEntry--;
            }

            // Splits the rows into halves and tells even counts from odd ones. For the 1 to 4 rows
            // this screen builds, both branches put the crate at row i * 100. For example, with 3
            // rows and i = 2, the odd branch uses +200, which equals 2 * 100.
            int modulo = MenuEntries.Count % 2;
            for (int i = 0; i < MenuEntries.Count; i++)
            {
                // The crate is drawn beside any selected row, Back included.
                if (i == selectedEntry && i <= (MenuEntries.Count - 1) / 2)
                {
                    this.ScreenManager.SpriteBatch.Draw(ammoTexture, new Vector2(menuPosition.X - 100, menuPosition.Y + i * 100), Color.White);
                }
                else if (i == selectedEntry && i > (MenuEntries.Count - 1) / 2)
                {
                    if (modulo == 0)
                    {
                        this.ScreenManager.SpriteBatch.Draw(ammoTexture, new Vector2(menuPosition.X - 100, menuPosition.Y + i * 100), Color.White);
                    }
                    else
                    {
                        this.ScreenManager.SpriteBatch.Draw(ammoTexture, new Vector2(menuPosition.X - 100, menuPosition.Y + 200), Color.White);
                    }
                }
            }
            this.ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, "Max Ammo: " + player.maxAmmo.ToString(), new Vector2(ScreenManager.Game.GraphicsDevice.Viewport.Width / 2 + 20, ScreenManager.Game.GraphicsDevice.Viewport.Height / 2 + 110), Color.Black);
            this.ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, "Money: " + player.money.ToString(), new Vector2(ScreenManager.Game.GraphicsDevice.Viewport.Width / 2 + 20, ScreenManager.Game.GraphicsDevice.Viewport.Height / 2 + 160), Color.Black);
            // Measured with two spaces after the colon, so the price text starts one space-width
            // past the end of the money text on the same row.
            float offset = ScreenManager.Font.MeasureString("Money:  " + player.money.ToString()).X;
            // The price hint follows the same 12/18/24 tiers as the purchase handler, so no hint
            // shows at 30.
            if (player.maxAmmo == 12)
            {
                this.ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, "Ammo +6 = 150 Money", new Vector2(ScreenManager.Game.GraphicsDevice.Viewport.Width / 2 + 20 + offset, ScreenManager.Game.GraphicsDevice.Viewport.Height / 2 + 160), Color.Black);
            }
            else if (player.maxAmmo == 18)
            {
                this.ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, "Ammo +6 = 375 Money", new Vector2(ScreenManager.Game.GraphicsDevice.Viewport.Width / 2 + 20 + offset, ScreenManager.Game.GraphicsDevice.Viewport.Height / 2 + 160), Color.Black);
            }
            else if (player.maxAmmo == 24)
            {
                this.ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, "Ammo +6 = 700 Money", new Vector2(ScreenManager.Game.GraphicsDevice.Viewport.Width / 2 + 20 + offset, ScreenManager.Game.GraphicsDevice.Viewport.Height / 2 + 160), Color.Black);
            }

            ScreenManager.SpriteBatch.End();
            // Called after End, so this screen's sprite batch is closed before the base draw runs.
            base.Draw(gameTime);
        }
        #endregion
    }
}
