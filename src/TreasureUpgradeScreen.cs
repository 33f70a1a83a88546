/*
 * Presents a shop menu of eight treasure maps plus a Back entry, listing only maps the player has
 * not bought. Choosing a map the player can afford takes its price from player.money, sets the
 * matching purchase flag and removes the entry so it cannot be bought twice; with too little money
 * nothing happens. Draw paints the shop background, a map marker beside the selected entry in a
 * two-column layout, the money total and a price overlay, then lets the base menu draw.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections.Generic;
using System.Linq;

namespace GarlaRa {
    class TreasureUpgradeScreen : MenuScreen {
        Texture2D treasureTexture;
        Texture2D pricesTexture;
        MenuEntry treasureUpgrade1_MenuEntry;
        MenuEntry treasureUpgrade2_MenuEntry;
        MenuEntry treasureUpgrade3_MenuEntry;
        MenuEntry treasureUpgrade4_MenuEntry;
        MenuEntry treasureUpgrade5_MenuEntry;
        MenuEntry treasureUpgrade6_MenuEntry;
        MenuEntry treasureUpgrade7_MenuEntry;
        MenuEntry treasureUpgrade8_MenuEntry;
        /// <summary>
        /// Purchases change this Player instance's money and flags directly.
        /// </summary>
        Player player;

        public TreasureUpgradeScreen(Player player)
            : base("", true, false, true, true) {
            this.player = player;

            treasureUpgrade1_MenuEntry = new MenuEntry("Industrial");
            treasureUpgrade2_MenuEntry = new MenuEntry("Frostbite");
            treasureUpgrade3_MenuEntry = new MenuEntry("Black Ash");
            treasureUpgrade4_MenuEntry = new MenuEntry("Tropical");
            treasureUpgrade5_MenuEntry = new MenuEntry("High Pass");
            treasureUpgrade6_MenuEntry = new MenuEntry("Sea Floor");
            treasureUpgrade7_MenuEntry = new MenuEntry("Sky City");
            treasureUpgrade8_MenuEntry = new MenuEntry("Shadow");
            MenuEntry cancelMenuEntry = new MenuEntry("Back");

            treasureUpgrade1_MenuEntry.Selected += TreasureUpgrade1_MenuEntrySelected;
            treasureUpgrade2_MenuEntry.Selected += TreasureUpgrade2_MenuEntrySelected;
            treasureUpgrade3_MenuEntry.Selected += TreasureUpgrade3_MenuEntrySelected;
            treasureUpgrade4_MenuEntry.Selected += TreasureUpgrade4_MenuEntrySelected;
            treasureUpgrade5_MenuEntry.Selected += TreasureUpgrade5_MenuEntrySelected;
            treasureUpgrade6_MenuEntry.Selected += TreasureUpgrade6_MenuEntrySelected;
            treasureUpgrade7_MenuEntry.Selected += TreasureUpgrade7_MenuEntrySelected;
            treasureUpgrade8_MenuEntry.Selected += TreasureUpgrade8_MenuEntrySelected;
            cancelMenuEntry.Selected += OnCancel;
            // Entries are added in a fixed order with Back last, and a map already bought is never
            // listed again.
            if (!player.industrialMapPurchased)
                MenuEntries.Add(treasureUpgrade1_MenuEntry);
            if (!player.frostbiteMapPurchased)
                MenuEntries.Add(treasureUpgrade2_MenuEntry);
            if (!player.blackashMapPurchased)
                MenuEntries.Add(treasureUpgrade3_MenuEntry);
            if (!player.tropicalvillageMapPurchased)
                MenuEntries.Add(treasureUpgrade4_MenuEntry);
            if (!player.highpassMapPurchased)
                MenuEntries.Add(treasureUpgrade5_MenuEntry);
            if (!player.seafloorMapPurchased)
                MenuEntries.Add(treasureUpgrade6_MenuEntry);
            if (!player.skyMapPurchased)
                MenuEntries.Add(treasureUpgrade7_MenuEntry);
            if (!player.shadowMapPurchased)
                MenuEntries.Add(treasureUpgrade8_MenuEntry);
            MenuEntries.Add(cancelMenuEntry);
        }

        public override void LoadContent() {
            base.LoadContent();
            treasureTexture = ScreenManager.Game.Content.Load<Texture2D>("Large/Menu/treasure_map");
            pricesTexture = ScreenManager.Game.Content.Load<Texture2D>("Large/Menu/Help/TreasurePrices");
        }

        /// <summary>
        /// Every handler follows the same rule: with at least the price in money, the entry is
        /// removed and the price paid; with less, the selection is ignored without any message.
        /// This map costs 10.
        /// </summary>
        private void TreasureUpgrade1_MenuEntrySelected(object sender, PlayerIndexEventArgs e) {
            if (player.money >= 10) {
                MenuEntries.Remove(treasureUpgrade1_MenuEntry);
                player.money -= 10;
                player.industrialMapPurchased = true;
            }
        }

        private void TreasureUpgrade2_MenuEntrySelected(object sender, PlayerIndexEventArgs e) {
            if (player.money >= 15) {
                MenuEntries.Remove(treasureUpgrade2_MenuEntry);
                player.money -= 15;
                player.frostbiteMapPurchased = true;
            }
        }

        private void TreasureUpgrade3_MenuEntrySelected(object sender, PlayerIndexEventArgs e) {
            if (player.money >= 25) {
                MenuEntries.Remove(treasureUpgrade3_MenuEntry);
                player.money -= 25;
                player.blackashMapPurchased = true;
            }
        }

        private void TreasureUpgrade4_MenuEntrySelected(object sender, PlayerIndexEventArgs e) {
            if (player.money >= 45) {
                MenuEntries.Remove(treasureUpgrade4_MenuEntry);
                player.money -= 45;
                player.tropicalvillageMapPurchased = true;
            }
        }

        private void TreasureUpgrade5_MenuEntrySelected(object sender, PlayerIndexEventArgs e) {
            if (player.money >= 125) {
                MenuEntries.Remove(treasureUpgrade5_MenuEntry);
                player.money -= 125;
                player.highpassMapPurchased = true;
            }
        }

        private void TreasureUpgrade6_MenuEntrySelected(object sender, PlayerIndexEventArgs e) {
            if (player.money >= 150) {
                MenuEntries.Remove(treasureUpgrade6_MenuEntry);
                player.money -= 150;
                player.seafloorMapPurchased = true;
            }
        }

        private void TreasureUpgrade7_MenuEntrySelected(object sender, PlayerIndexEventArgs e) {
            if (player.money >= 175) {
                MenuEntries.Remove(treasureUpgrade7_MenuEntry);
                player.money -= 175;
                player.skyMapPurchased = true;
            }
        }

        /// <summary>
        /// Prices rise from 10 for the first map to 200 for this last one; a player with exactly
        /// 200 can buy it and is left with 0.
        /// </summary>
        private void TreasureUpgrade8_MenuEntrySelected(object sender, PlayerIndexEventArgs e) {
            if (player.money >= 200) {
                MenuEntries.Remove(treasureUpgrade8_MenuEntry);
                player.money -= 200;
                player.shadowMapPurchased = true;
            }
        }

        public override void Draw(GameTime gameTime) {

            ScreenManager.SpriteBatch.Begin();

            ScreenManager.SpriteBatch.Draw(ScreenManager.ShopScreenTexture, Vector2.Zero, Color.White);
            Viewport Viewport = ScreenManager.Game.GraphicsDevice.Viewport;
            Vector2 position = new Vector2(Viewport.Width / 2 + 20, (ScreenManager.Game.GraphicsDevice.Viewport.Height / 2 - 260));

            // Buying removes an entry, which can leave selectedEntry one past the end; this pulls
            // it back to the last entry before anything is drawn.
            if (selectedEntry == MenuEntries.Count) {
                selectedEntry--;
            }
            // Entries are split into two columns: indices up to (Count - 1) / 2 go left, the rest
            // go right and 240 pixels over, with rows 100 pixels apart. With all 9 entries,
            // indices 0 to 4 are on the left and index 5 starts the right column at row 5 - 4 - 1
            // = 0; with 8 entries, indices 0 to 3 are on the left and index 4 is row 4 - 4 = 0.
            int odd = MenuEntries.Count % 2;
            for (int i = 0; i < MenuEntries.Count; i++) {
                if (i == selectedEntry && i <= (MenuEntries.Count - 1) / 2) {
                    // treasureTexture is drawn only beside the selected entry, so it serves as the
                    // selection marker.
                    ScreenManager.SpriteBatch.Draw(treasureTexture, new Vector2(position.X, position.Y + (i * 100)), Color.White);
                } else if (i == selectedEntry && i > (MenuEntries.Count - 1) / 2) {
                    if (odd == 0) {
                        ScreenManager.SpriteBatch.Draw(treasureTexture, new Vector2(position.X + 240, position.Y + ((i - MenuEntries.Count / 2) * 100)), Color.White);
                    } else {
                        ScreenManager.SpriteBatch.Draw(treasureTexture, new Vector2(position.X + 240, position.Y + ((i - (MenuEntries.Count / 2) - 1) * 100)), Color.White);
                    }
                }
            }
            // Money is drawn in black 160 pixels below the screen centre.
            ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, "Money: " + player.money.ToString(), new Vector2(ScreenManager.Game.GraphicsDevice.Viewport.Width / 2 + 20, ScreenManager.Game.GraphicsDevice.Viewport.Height / 2 + 160), Color.Black);
            float moneyLength = ScreenManager.Font.MeasureString("Money:  " + player.money.ToString()).X;

            // The prices image is drawn last at the origin, over the background and the marker.
            ScreenManager.SpriteBatch.Draw(pricesTexture, Vector2.Zero, Color.White);
            ScreenManager.SpriteBatch.End();
            // base.Draw runs after this batch has ended, so whatever it draws sits above
            // everything drawn here.
            base.Draw(gameTime);
        }
    }

}
