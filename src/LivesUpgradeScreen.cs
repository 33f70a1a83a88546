/*
 * A shop menu where the player spends money on extra lives in bundles of 1, 3 or 5. Each buy entry
 * checks money and a life cap, then pushes a confirmation box whose Accepted handler changes the
 * stored player's lives and money. The Back entry cancels the screen. Draw paints the shop
 * backdrop, a 1up marker beside the selected row, the current lives and money, and the price of
 * the highlighted bundle.
 */
#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

#endregion

namespace GarlaRa
{
    class LivesUpgradeScreen : MenuScreen
    {
        #region Initialization

        Texture2D livesTexture;
        Player player;
        MenuEntry livesUpgrade1_MenuEntry;
        MenuEntry livesUpgrade3_MenuEntry;
        MenuEntry livesUpgrade5_MenuEntry;

        public LivesUpgradeScreen(Player player)
            : base("", true, false, false, true)
        {
            this.player = player;
            multipleColumns = false;
            // Entries are added in this order, so their indexes 0 to 3 are the values of
            // selectedEntry that Draw tests for the price text.
            livesUpgrade1_MenuEntry = new MenuEntry("Lives +1");
            livesUpgrade3_MenuEntry = new MenuEntry("Lives +3");
            livesUpgrade5_MenuEntry = new MenuEntry("Lives +5");
            MenuEntry backMenuEntry = new MenuEntry("Back");

            livesUpgrade1_MenuEntry.Selected += LivesUpgrade1_MenuEntrySelected;
            livesUpgrade3_MenuEntry.Selected += LivesUpgrade3_MenuEntrySelected;
            livesUpgrade5_MenuEntry.Selected += LivesUpgrade5_MenuEntrySelected;
            backMenuEntry.Selected += OnCancel;
            MenuEntries.Add(livesUpgrade1_MenuEntry);
            MenuEntries.Add(livesUpgrade3_MenuEntry);
            MenuEntries.Add(livesUpgrade5_MenuEntry);
            MenuEntries.Add(backMenuEntry);
        }

        public override void LoadContent()
        {
            base.LoadContent();
            // This texture is used only as the selection marker drawn beside the highlighted
            // entry.
            livesTexture = ScreenManager.Game.Content.Load<Texture2D>("Large/Menu/1up");
        }

        #endregion

        #region Handle Input

        void LivesUpgrade1_MenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            // The cap keeps lives at 10 or below after buying: lives 9 plus 1 gives 10. With too
            // little money and lives under the cap, neither branch runs and nothing is shown.
            if (player.money >= 100 && player.currentLives <= 9)
            {
                MessageBoxScreen confirmLivesMessageBox = new MessageBoxScreen("Buy 1 life for 100 Money ?", false);
                confirmLivesMessageBox.Accepted += Lives1Accepted;
                ScreenManager.AddScreen(confirmLivesMessageBox, ControllingPlayer);
            }
            else if (player.currentLives > 9)
            {
                ScreenManager.AddScreen(new MessageBoxScreen("Lives maxed out!"), ControllingPlayer);
            }
           
        }

        void Lives1Accepted(object sender, PlayerIndexEventArgs e)
        {
            // The change is applied without checking again; money and the cap were tested when the
            // entry was selected.
            player.currentLives++;
            player.money -= 100;
        }

        void LivesUpgrade3_MenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            // Lives 7 plus 3 reaches exactly 10, so 7 is the highest count that may buy this
            // bundle.
            if (player.money >= 250 && player.currentLives <= 7)
            {
                MessageBoxScreen confirmLivesMessageBox = new MessageBoxScreen("Buy 3 lives for 250 Money ?", false);
                confirmLivesMessageBox.Accepted += Lives3Accepted;
                ScreenManager.AddScreen(confirmLivesMessageBox, ControllingPlayer);
            }
            else if (player.currentLives > 7)
            {
                ScreenManager.AddScreen(new MessageBoxScreen("Not enough space!"), ControllingPlayer);
            }
        }

        void Lives3Accepted(object sender, PlayerIndexEventArgs e)
        {
            player.currentLives += 3;
            player.money -= 250;
        }

        void LivesUpgrade5_MenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            // Lives 5 plus 5 reaches 10, the same ceiling as the smaller bundles.
            if (player.money >= 400 && player.currentLives <= 5)
            {
                MessageBoxScreen confirmLivesMessageBox = new MessageBoxScreen("Buy 5 lives for 400 Money ?", false);
                confirmLivesMessageBox.Accepted += Lives5Accepted;
                ScreenManager.AddScreen(confirmLivesMessageBox, ControllingPlayer);
            }
            else if (player.currentLives > 5)
            {
                ScreenManager.AddScreen(new MessageBoxScreen("Not enough space!"), ControllingPlayer);
            }
        }

        void Lives5Accepted(object sender, PlayerIndexEventArgs e)
        {
            player.currentLives += 5;
            player.money -= 400;
        }
        #endregion

        #region Draw

        public override void Draw(GameTime gameTime)
        {
            ScreenManager.SpriteBatch.Begin();
            ScreenManager.SpriteBatch.Draw(ScreenManager.ShopScreenTexture, Vector2.Zero, Color.White);
            Viewport viewport = ScreenManager.Game.GraphicsDevice.Viewport;
            // The anchor sits 220 pixels right of centre and 320 above it. The marker is drawn 100
            // pixels left of it, and each row is 100 pixels lower.
            Vector2 position = new Vector2(viewport.Width /2+220, ScreenManager.Game.GraphicsDevice.Viewport.Height/2-320);

                       
            // If the selection is one past the last entry, it is pulled back to the last index.
            // With four entries, 4 becomes 3, the Back entry.
            if (selectedEntry == MenuEntries.Count)
            {
                selectedEntry--;
            }
            
            // Entries are split into two halves; with an even count the second half's highlight
            // stays on row i as well.
            int odd = MenuEntries.Count % 2;
            for (int i = 0; i < MenuEntries.Count; i++)
            {
                // With four entries (Count - 1) / 2 = 1, so entries 0 and 1 sit in the first half
                // at rows 0 and 100 pixels down.
                if (i == selectedEntry && i <= ((MenuEntries.Count - 1) / 2))
                {
                    ScreenManager.SpriteBatch.Draw(livesTexture, new Vector2(position.X - 100, position.Y + (i * 100)), Color.White);
                }
                else if (i == selectedEntry && i > ((MenuEntries.Count - 1) / 2))
                {
                    if (odd == 0)
                    {
                        // With four entries the count is even, so this branch runs for rows 2 and
                        // 3, placing the marker 200 and 300 pixels below the anchor.
                        ScreenManager.SpriteBatch.Draw(livesTexture, new Vector2(position.X - 100, position.Y + (i * 100)), Color.White);
                    }
                    else
                    {
                        // Only an odd entry count reaches this branch, which pins the marker to a
                        // fixed 200 pixel row.
                        ScreenManager.SpriteBatch.Draw(livesTexture, new Vector2(position.X - 100, position.Y + (200)), Color.White);
                    }

                }
            }

            // Lives and money are drawn 110 and 160 pixels below centre. The price text reuses the
            // money row's height.
            ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, "Lives: " + player.currentLives.ToString(), new Vector2(ScreenManager.Game.GraphicsDevice.Viewport.Width / 2 + 20, ScreenManager.Game.GraphicsDevice.Viewport.Height / 2+110), Color.Black);
            ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, "Money: " + player.money.ToString(), new Vector2(ScreenManager.Game.GraphicsDevice.Viewport.Width / 2+20, ScreenManager.Game.GraphicsDevice.Viewport.Height / 2 + 160), Color.Black);

            //Money offset
            float offset = ScreenManager.Font.MeasureString("Money:  " + player.money.ToString()).X;

            //Draw the corresponding Upgrade descriptions
            if (selectedEntry == 0)
            {
                // The price is placed right after the money text. The measured string has two
                // spaces, which leaves a gap. Selecting Back (index 3) shows no price.
                ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, "Lives +1 = 100 Money", new Vector2(ScreenManager.Game.GraphicsDevice.Viewport.Width / 2 + 20 + offset, ScreenManager.Game.GraphicsDevice.Viewport.Height / 2 + 160), Color.Black);
            }

            else if (selectedEntry == 1)
            {
                ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, "Lives +3 = 250 Money", new Vector2(ScreenManager.Game.GraphicsDevice.Viewport.Width / 2 + 20 + offset, ScreenManager.Game.GraphicsDevice.Viewport.Height / 2 + 160), Color.Black);
            }

            else if (selectedEntry == 2)
            {
                ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, "Lives +5 = 400 Money", new Vector2(ScreenManager.Game.GraphicsDevice.Viewport.Width / 2 + 20 + offset, ScreenManager.Game.GraphicsDevice.Viewport.Height / 2 + 160), Color.Black);
            }

            
            
            ScreenManager.SpriteBatch.End();
            // The base draw runs after this batch ends, so the menu entries are drawn over the
            // backdrop and marker.
            base.Draw(gameTime);
        }
        #endregion
    }
}
