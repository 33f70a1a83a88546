/*
 * Lets a player trade money for medals, steel or platinum through a four-entry menu drawn over the
 * shop background. Choosing an entry checks the player's money and opens either a confirmation box
 * or a "Not enough resources!" box. Only the confirmation's Accepted handler changes the Player
 * fields, so nothing is spent until the player confirms. Draw reads selectedEntry to show the rate
 * and the current count for the highlighted resource, so the order of entries in the constructor
 * must match the indices 0 to 3 used there.
 */
using System.IO.IsolatedStorage;
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace GarlaRa
{
    class ConversionUpgradeScreen : MenuScreen
    {
        MenuEntry medals_MenuEntry,
                  steel_MenuEntry,
                  platinum_MenuEntry;

        private Texture2D medalsTexture,
                          steelTexture,
                          platinumTexture;

        Player player;
        
        /// <summary>
        /// Keeps a reference to the player, and the accept handlers change its money and resource
        /// fields directly.
        /// </summary>
        public ConversionUpgradeScreen(Player player)
            : base("", true, false, false, true)
        {
            this.player = player;

            medals_MenuEntry = new MenuEntry("Medals");
            steel_MenuEntry = new MenuEntry("Steel");
            platinum_MenuEntry = new MenuEntry("Platinum");
            // Back is local because nothing else refers to it. Its Selected event goes straight to
            // OnCancel.
            MenuEntry back_MenuEntry = new MenuEntry("Back");

            // Hook up menu event handlers.
            medals_MenuEntry.Selected += Medals_MenuEntrySelected;
            steel_MenuEntry.Selected += Steel_MenuEntrySelected;
            platinum_MenuEntry.Selected += Platinum_MenuEntrySelected;
            back_MenuEntry.Selected += OnCancel;

            // Add entries to the menu.
            MenuEntries.Add(medals_MenuEntry);
            MenuEntries.Add(steel_MenuEntry);
            MenuEntries.Add(platinum_MenuEntry);
            MenuEntries.Add(back_MenuEntry);
        }

        public override void LoadContent()
        {
            base.LoadContent();
            medalsTexture = ScreenManager.Game.Content.Load<Texture2D>("Large/Menu/" + "medal");
            steelTexture = ScreenManager.Game.Content.Load<Texture2D>("Large/Menu/" + "steel");
            // The platinum icon is loaded from the "gold" asset.
            platinumTexture = ScreenManager.Game.Content.Load<Texture2D>("Large/Menu/" + "gold");
        }
        
        void Medals_MenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            // Exactly 5 money is enough, and 4 or less shows the not-enough box instead.
            if (player.money >= 5) 
            {
                MessageBoxScreen confirmMedalsConversionMessageBox = new MessageBoxScreen("Convert 5 money \ninto 1 medal ?", false);
                // A new box is built on every selection, so each box has this handler attached
                // once and triggers one trade when accepted.
                confirmMedalsConversionMessageBox.Accepted += MedalsAccepted;

                ScreenManager.AddScreen(confirmMedalsConversionMessageBox, ControllingPlayer);
            }
            else
            {
                ScreenManager.AddScreen(new MessageBoxScreen("Not enough resources!"), ControllingPlayer);
            }
        }
        
        void MedalsAccepted(object sender, PlayerIndexEventArgs e)
        {
            // The balance is not checked again here, only when the box was opened. Each accept
            // trades 5 money for 1 medal.
            player.money -= 5;
            player.medals += 1;
        }

        void Steel_MenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            if (player.money >= 20)
            {
                MessageBoxScreen confirmSteelConversionMessageBox = new MessageBoxScreen("Convert 20 money \ninto 1 steel ?", false);
                confirmSteelConversionMessageBox.Accepted += SteelAccepted;

                ScreenManager.AddScreen(confirmSteelConversionMessageBox, ControllingPlayer);
            }
            else
            {
                ScreenManager.AddScreen(new MessageBoxScreen("Not enough resources!"), ControllingPlayer);
            }
        }
        
        void SteelAccepted(object sender, PlayerIndexEventArgs e)
        {
            // Each accept trades 20 money for 1 steel, which matches the 20 checked in
            // Steel_MenuEntrySelected.
            player.money -= 20;
            player.steel += 1;
        }

        void Platinum_MenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            if (player.money >= 75)
            {
                MessageBoxScreen confirmPlatinumConversionMessageBox = new MessageBoxScreen("Convert 75 money \ninto 1 platinum ?", false);
                confirmPlatinumConversionMessageBox.Accepted += PlatinumAccepted;

                ScreenManager.AddScreen(confirmPlatinumConversionMessageBox, ControllingPlayer);
            }
            else
            {
                ScreenManager.AddScreen(new MessageBoxScreen("Not enough resources!"), ControllingPlayer);
            }
        }
        
        void PlatinumAccepted(object sender, PlayerIndexEventArgs e)
        {
            // Each accept trades 75 money for 1 platinum, which matches the 75 checked in
            // Platinum_MenuEntrySelected.
            player.money -= 75;
            player.platinum += 1;
        }
        public override void Draw(GameTime gameTime)
        {
            ScreenManager.SpriteBatch.Begin();

            // The shop background is drawn first at the origin, so the icons and text below are
            // drawn over it.
            ScreenManager.SpriteBatch.Draw(ScreenManager.ShopScreenTexture, Vector2.Zero, Color.White);

            string upgradeConversionInfo = "";
            // Picks the rate text for the highlighted entry. Back, and any other index, leaves it
            // empty.
            if (selectedEntry == 0)
                upgradeConversionInfo = "1 Medal = 5 Money";
            if (selectedEntry == 1)
                upgradeConversionInfo = "1 Steel = 20 Money";
            if (selectedEntry == 2)
                upgradeConversionInfo = "1 Platinum = 75 Money";
            if (selectedEntry == 3)
                upgradeConversionInfo = "";

            Viewport viewport1 = ScreenManager.Game.GraphicsDevice.Viewport;
            // On a 1280 by 720 viewport this is (860, 60). Only its X is used below.
            Vector2 infoPosition = new Vector2(viewport1.Width / 2 + 220, ScreenManager.Game.GraphicsDevice.Viewport.Height / 2 - 300);

            string infoMessage = "";
            // Shows how much of the highlighted resource the player already holds.
            if (selectedEntry == 0)
                infoMessage = "Medals: " + player.medals;
            if (selectedEntry == 1)
                infoMessage = "Steel: " + player.steel;
            if (selectedEntry == 2)
                infoMessage = "Platinum: " + player.platinum;
            if (selectedEntry == 3)
                infoMessage = "";

            Viewport viewport = ScreenManager.Game.GraphicsDevice.Viewport;
            // On a 1280 by 720 viewport this is (760, 40), which stacks the three icons at y 40,
            // 140 and 240.
            Vector2 iconPosition = new Vector2(viewport.Width / 2 + 120, ScreenManager.Game.GraphicsDevice.Viewport.Height / 2 - 320);

       
            ScreenManager.SpriteBatch.Draw(medalsTexture, new Vector2(iconPosition.X, iconPosition.Y + 0 ), Color.White);
            ScreenManager.SpriteBatch.Draw(steelTexture, new Vector2(iconPosition.X, iconPosition.Y + 100), Color.White);
            ScreenManager.SpriteBatch.Draw(platinumTexture, new Vector2(iconPosition.X, iconPosition.Y + 200), Color.White);
            
            // On 1280 by 720 the money line is at (660, 520), the rate text at (760, 470) and the
            // held count at (960, 520).
            ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, "Money: " + player.money.ToString(), new Vector2(viewport.Width / 2 + 20, ScreenManager.Game.GraphicsDevice.Viewport.Height / 2 + 160), Color.Black);
            ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, upgradeConversionInfo, new Vector2(infoPosition.X - 100, ScreenManager.Game.GraphicsDevice.Viewport.Height / 2 + 110), Color.Black);
            ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, infoMessage, new Vector2(infoPosition.X + 100, ScreenManager.Game.GraphicsDevice.Viewport.Height / 2 + 160), Color.Black);
            ScreenManager.SpriteBatch.End();

            // The base menu is drawn after this batch ends, so the menu entries appear over the
            // background and the icons.
            base.Draw(gameTime);
        }

    }
}
