/*
 * Shop screen that sells up to three max-health increases, priced at 150, 300 and 500 money for a
 * player at max health 3, 4 and 5. The constructor lists one copy of a shared Health +1 entry for
 * each remaining upgrade, followed by Back. Selecting the entry checks the player's money against
 * the current tier's price. It then opens either a confirmation box or a not-enough message, and
 * only the box's Accepted handler changes health and money. Draw paints the shop background, a
 * health icon beside the selected row, and the player's stats with the next price.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;

namespace GarlaRa
{
    class HealthUpgradeScreen : MenuScreen
    {
        private Texture2D healthTexture;

        private MenuEntry healthUpgrade1_MenuEntry;

        /// <summary>
        /// Player whose MaxHealth and money decide the listed entries and the prices, and which
        /// each purchase changes.
        /// </summary>
        private Player player;

        public HealthUpgradeScreen(Player player)
            : base("", true, false, false, true)
        {
            this.player = player;
            healthUpgrade1_MenuEntry = new MenuEntry("Health +1");
            // Every copy in the list is this one object, so one handler serves every row. The tier
            // comes from MaxHealth at selection time, not from which row was picked.
            healthUpgrade1_MenuEntry.Selected += HealthUpgrade1_MenuEntrySelected;

            MenuEntry cancelMenuEntry = new MenuEntry("Back");
            cancelMenuEntry.Selected += OnCancel;

            // One entry per remaining upgrade, all the same instance: three at max health 3, two
            // at 4, one at 5. Any other value lists none. Back comes last.
            if (player.MaxHealth == 3)
            {
                MenuEntries.Add(healthUpgrade1_MenuEntry);
                MenuEntries.Add(healthUpgrade1_MenuEntry);
                MenuEntries.Add(healthUpgrade1_MenuEntry);
            }
            else if (player.MaxHealth == 4)
            {
                MenuEntries.Add(healthUpgrade1_MenuEntry);
                MenuEntries.Add(healthUpgrade1_MenuEntry);
            }
            else if (player.MaxHealth == 5)
            {
                MenuEntries.Add(healthUpgrade1_MenuEntry);
            }
            MenuEntries.Add(cancelMenuEntry);
        }

        public override void LoadContent()
        {
            base.LoadContent();
            healthTexture = ScreenManager.Game.Content.Load<Texture2D>("Large/Menu/health");

        }

        private void HealthUpgrade1_MenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            // The price tier follows the current MaxHealth; at 6 or more no branch matches and
            // selecting does nothing.
            if (player.MaxHealth == 3)
            {
                // The comparison is >=, so exactly 150 money is enough: after accepting, money
                // drops to 0 and MaxHealth rises to 4.
                if (player.money >= 150)
                {
                    MessageBoxScreen confirmUpgradeMessageBox = new MessageBoxScreen("Increase max health by 1 for 150 Money ?", false);
                    confirmUpgradeMessageBox.Accepted += Health1Accepted;
                    this.ScreenManager.AddScreen(confirmUpgradeMessageBox, ControllingPlayer);
                }
                else
                {
                    this.ScreenManager.AddScreen(new MessageBoxScreen("Not enough resources!"), ControllingPlayer);
                }
            }
            else if (player.MaxHealth == 4)
            {
                if (player.money >= 300)
                {
                    MessageBoxScreen confirmUpgradeMessageBox = new MessageBoxScreen("Increase max health by 1 for 300 Money ?", false);
                    confirmUpgradeMessageBox.Accepted += Health2Accepted;
                    this.ScreenManager.AddScreen(confirmUpgradeMessageBox, ControllingPlayer);
                }
                else
                {
                    this.ScreenManager.AddScreen(new MessageBoxScreen("Not enough resources!"), ControllingPlayer);
                }
            }
            else if (player.MaxHealth == 5)
            {
                if (player.money >= 500)
                {
                    MessageBoxScreen confirmUpgradeMessageBox = new MessageBoxScreen("Increase max health by 1 for 500 Money ?", false);
                    confirmUpgradeMessageBox.Accepted += Health3Accepted;
                    this.ScreenManager.AddScreen(confirmUpgradeMessageBox, ControllingPlayer);
                }
                else
                {
                    this.ScreenManager.AddScreen(new MessageBoxScreen("Not enough resources!"), ControllingPlayer);
                }
            }
        }

        /// <summary>
        /// Health and money change only after confirmation. Each purchase removes one copy of the
        /// shared entry, so its copies keep matching the upgrades left.
        /// </summary>
        private void Health1Accepted(object sender, PlayerIndexEventArgs e)
        {
            MenuEntries.Remove(healthUpgrade1_MenuEntry);
            player.MaxHealth += 1;
            player.money -= 150;
        }

        /// <summary>
        /// Second tier: raises MaxHealth from 4 to 5 for 300 money. The balance was checked when
        /// the box was opened.
        /// </summary>
        private void Health2Accepted(object sender, PlayerIndexEventArgs e)
        {
            MenuEntries.Remove(healthUpgrade1_MenuEntry);
            player.MaxHealth += 1;
            player.money -= 300;
        }

        /// <summary>
        /// Third tier: raises MaxHealth from 5 to 6 for 500 money. After this, no tier branch in
        /// selection or Draw matches.
        /// </summary>
        private void Health3Accepted(object sender, PlayerIndexEventArgs e)
        {
            MenuEntries.Remove(healthUpgrade1_MenuEntry);
            player.MaxHealth += 1;
            player.money -= 500;
        }

        public override void Draw(GameTime gameTime)
        {
            ScreenManager.SpriteBatch.Begin();
            ScreenManager.SpriteBatch.Draw(ScreenManager.ShopScreenTexture, Vector2.Zero, Color.White);

            Viewport viewport = ScreenManager.Game.GraphicsDevice.Viewport;
            // Anchor at (860, 40) for a 1280x720 viewport; the icon is placed relative to it.
            Vector2 position = new Vector2(viewport.Width / 2 + 220, ScreenManager.Game.GraphicsDevice.Viewport.Height / 2 - 320);

            // After a purchase removes an entry, the old selection can point one past the end;
            // stepping back keeps it on the last remaining entry.
            if (selectedEntry == MenuEntries.Count)
            {
                selectedEntry--;
            }

            // Entries split into two halves. Indices up to (Count - 1) / 2 use row i, and so do
            // later ones when the count is even. With 3 entries, indices 0 and 1 use rows 0 and
            // 1, and index 2 is pinned to row 2. Rows are 100 px apart; at 1280x720 the icon
            // starts at (760, 40).
            int extra = MenuEntries.Count % 2;
            for (int i = 0; i < MenuEntries.Count; i++)
            {
                if (i == selectedEntry && i <= (MenuEntries.Count - 1) / 2)
                {
                    ScreenManager.SpriteBatch.Draw(healthTexture, new Vector2(position.X - 100, position.Y + i * 100), Color.White);
                }
                else if (i == selectedEntry && i > (MenuEntries.Count - 1) / 2)
                {
                    if (extra == 0)
                    {
                        ScreenManager.SpriteBatch.Draw(healthTexture, new Vector2(position.X - 100, position.Y + i * 100), Color.White);
                    }
                    else
                    {
                        ScreenManager.SpriteBatch.Draw(healthTexture, new Vector2(position.X - 100, position.Y + (2) * 100), Color.White);
                    }
                }
            }

            // For a 1280x720 viewport, the stats sit at x 660, at y 470 and 520.
            ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, "Max Health: " + player.MaxHealth, new Vector2(ScreenManager.Game.GraphicsDevice.Viewport.Width / 2 + 20, ScreenManager.Game.GraphicsDevice.Viewport.Height / 2 + 110), Color.Black);
            ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, "Money: " + player.money, new Vector2(ScreenManager.Game.GraphicsDevice.Viewport.Width / 2 + 20, ScreenManager.Game.GraphicsDevice.Viewport.Height / 2 + 160), Color.Black);
            // Width of the money label with one more space than the drawn text. It is used as an x
            // offset so the price starts just after the label on the same line.
            var moneyLength = ScreenManager.Font.MeasureString("Money:  " + player.money).X;

            // Shows the price of the next upgrade for the current tier; nothing is shown once
            // MaxHealth is past 5.
            if (player.MaxHealth == 3)
            {
                ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, "Health +1 = 150 Money", new Vector2(ScreenManager.Game.GraphicsDevice.Viewport.Width / 2 + 20 + moneyLength, ScreenManager.Game.GraphicsDevice.Viewport.Height / 2 + 160), Color.Black);
            }
            else if (player.MaxHealth == 4)
            {
                ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, "Health +1 = 300 Money", new Vector2(ScreenManager.Game.GraphicsDevice.Viewport.Width / 2 + 20 + moneyLength, ScreenManager.Game.GraphicsDevice.Viewport.Height / 2 + 160), Color.Black);
            }
            else if (player.MaxHealth == 5)
            {
                ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, "Health +1 = 500 Money", new Vector2(ScreenManager.Game.GraphicsDevice.Viewport.Width / 2 + 20 + moneyLength, ScreenManager.Game.GraphicsDevice.Viewport.Height / 2 + 160), Color.Black);
            }
            ScreenManager.SpriteBatch.End();

            base.Draw(gameTime);
        }
    }
}
