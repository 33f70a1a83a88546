/*
 * Runs a shop menu where the player buys stealth time in three tiers. The value of
 * player.maxStealthTime (2, 4 or 6) selects the tier everywhere on the screen. The constructor
 * builds the entry list from that value. The selection handler checks the tier's price (75, 225 or
 * 400) against player.money and opens a confirmation box. Its Accepted handler then changes the
 * shared Player directly. Draw reads the same fields every frame, so the stealth, money and price
 * labels follow each purchase straight away.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace GarlaRa
{
    class StealthUpgradeScreen : MenuScreen
    {
        #region Initialization

        /// <summary>
        /// Drawn only as a marker beside the selected entry, not as the background.
        /// </summary>
        Texture2D stealthTexture;
        /// <summary>
        /// One shared instance whose label stays "Stealth +2" for every tier; the price shown comes
        /// from Draw, not from this entry.
        /// </summary>
        MenuEntry stealthUpgrade1_MenuEntry;
        /// <summary>
        /// The caller's Player object; purchases change its fields in place, so the caller sees
        /// them after this screen closes.
        /// </summary>
        Player player;

        /// <summary>
        /// Constructor
        /// </summary>
        public StealthUpgradeScreen(Player player)
            : base("", true, false, false, true)
        {
            multipleColumns = false;

            this.player = player;
      
            stealthUpgrade1_MenuEntry = new MenuEntry("Stealth +2");

            stealthUpgrade1_MenuEntry.Selected += StealthUpgrade1_MenuEntrySelected;

          
            MenuEntry backMenuEntry = new MenuEntry("Back");

            // Back is handled by the base menu's cancel handler, with no purchase logic here.
            backMenuEntry.Selected += OnCancel;

            // The same entry object is added once for each tier still left, so its copies equal
            // the upgrades remaining: 3 at 2 seconds, 1 at 6 seconds. Back comes last. Exact float
            // comparison works here because this screen only changes the value in steps of 2 from
            // these starting points.
            if (player.maxStealthTime == 2f)
            {
                MenuEntries.Add(stealthUpgrade1_MenuEntry);
                MenuEntries.Add(stealthUpgrade1_MenuEntry);
                MenuEntries.Add(stealthUpgrade1_MenuEntry);
            }
            else if (player.maxStealthTime == 4f)
            {
                MenuEntries.Add(stealthUpgrade1_MenuEntry);
                MenuEntries.Add(stealthUpgrade1_MenuEntry);
            }
            else if (player.maxStealthTime == 6f)
            {
                MenuEntries.Add(stealthUpgrade1_MenuEntry);
            }
            // When maxStealthTime is none of 2, 4 or 6, for example 8 after the last tier, Back is
            // the only entry.
            MenuEntries.Add(backMenuEntry);
        }

        /// <summary>
        /// Load graphics content for the menu.
        /// </summary>
        public override void LoadContent()
        {
            // The base menu loads its own content before this screen loads its texture.
            base.LoadContent();

            ContentManager content = ScreenManager.Game.Content;

            stealthTexture = content.Load<Texture2D>("Large/Menu/stealth_powerup");
        }

        /// <summary>
        /// Asks for confirmation of the next stealth upgrade, if the player can afford it.
        /// </summary>
        void StealthUpgrade1_MenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            // The tier is read when the entry is chosen, not when the screen was built, so it
            // follows earlier purchases on this screen. Any other value, such as 8, does nothing.
            if (player.maxStealthTime == 2f)
            {
                // The check includes equality, so exactly 75 money is enough; the same holds for
                // 225 and 400 below.
                if (player.money >= 75)
                {
                    MessageBoxScreen confirmStealth1MessageBox = new MessageBoxScreen("Increase stealth by 2 seconds for 75 Money ?", false);

                    // Each selection creates a new box with its own subscription, so a purchase
                    // happens only when that box is accepted.
                    confirmStealth1MessageBox.Accepted += Stealth1Accepted;

                    ScreenManager.AddScreen(confirmStealth1MessageBox, ControllingPlayer);
                }
                else
                {
                    this.ScreenManager.AddScreen(new MessageBoxScreen("Not enough resources!"), ControllingPlayer);
                }
            }
            else if (player.maxStealthTime == 4f)
            {
                if (player.money >= 225)
                {
                    MessageBoxScreen confirmStealth2MessageBox = new MessageBoxScreen("Increase stealth by 2 seconds for 225 Money ?", false);

                    confirmStealth2MessageBox.Accepted += Stealth2Accepted;

                    ScreenManager.AddScreen(confirmStealth2MessageBox, ControllingPlayer);
                }
                else
                {
                    this.ScreenManager.AddScreen(new MessageBoxScreen("Not enough resources!"), ControllingPlayer);
                }
            }
            else if (player.maxStealthTime == 6f)
            {
                if (player.money >= 400)
                {
                    MessageBoxScreen confirmStealth3MessageBox = new MessageBoxScreen("Increase stealth by 2 seconds for 400 Money ?", false);

                    confirmStealth3MessageBox.Accepted += Stealth3Accepted;

                    ScreenManager.AddScreen(confirmStealth3MessageBox, ControllingPlayer);
                }
                else
                {
                    this.ScreenManager.AddScreen(new MessageBoxScreen("Not enough resources!"), ControllingPlayer);
                }
            }
        }

        /// <summary>
        /// Dropping one copy of the shared entry keeps its copies equal to the upgrades left,
        /// so the next selection reads the new tier. The amount charged must match both the price
        /// checked in the selection handler and the price label in Draw.
        /// </summary>
        void Stealth1Accepted(object sender, PlayerIndexEventArgs e)
        {
            MenuEntries.Remove(stealthUpgrade1_MenuEntry);
            player.maxStealthTime += 2f;
            // Example: stealth 2 and money 100 become stealth 4 and money 25. The menu then holds
            // two upgrade copies plus Back.
            player.money -= 75;
        }

        void Stealth2Accepted(object sender, PlayerIndexEventArgs e)
        {
            MenuEntries.Remove(stealthUpgrade1_MenuEntry);
            player.maxStealthTime += 2f;
            // Example: stealth 4 and money 300 become stealth 6 and money 75.
            player.money -= 225;
        }

        /// <summary>
        /// Last tier; after this purchase, maxStealthTime is 8 and only Back remains.
        /// </summary>
        void Stealth3Accepted(object sender, PlayerIndexEventArgs e)
        {
            MenuEntries.Remove(stealthUpgrade1_MenuEntry);
            player.maxStealthTime += 2f;
            player.money -= 400; 
        }

        /// <summary>
        /// Draws the menu.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {

            // The shop background is drawn first in this batch, so everything after it sits on top
            // of it.
            ScreenManager.SpriteBatch.Begin();

            ScreenManager.SpriteBatch.Draw(ScreenManager.ShopScreenTexture,
                        Vector2.Zero, Color.White);

                
                Viewport viewport = ScreenManager.Game.GraphicsDevice.Viewport;

                // The marker goes 100 pixels left of this point and 100 pixels lower for each
                // entry index. On a 1280x720 viewport this point is (860, 40).
                Vector2 position = new Vector2(viewport.Width / 2 + 220, ScreenManager.Game.GraphicsDevice.Viewport.Height / 2 - 320);

                //needed to prevent crash
                if (selectedEntry == MenuEntries.Count)
                {
                    // After a purchase shortens the list, this moves a selection that sits one
                    // past the end back onto the last entry.
                    selectedEntry--;
                }

                // For each list size this screen makes (1 to 4 entries), every branch below puts
                // the marker at Y + i*100. For example, with 3 entries and i = 2, the odd branch
                // gives Y + 200, which equals 2*100.
                int mod = MenuEntries.Count % 2;
                for (int i = 0; i < MenuEntries.Count; ++i)
                {
                    if (i == selectedEntry && i <= (MenuEntries.Count - 1) / 2)
                    {
                        ScreenManager.SpriteBatch.Draw(stealthTexture,
                                new Vector2(position.X - 100, position.Y + i * 100), Color.White);
                    }
                    else if (i == selectedEntry && i > (MenuEntries.Count - 1) / 2)
                    {
                        if (mod == 0)
                        {
                            ScreenManager.SpriteBatch.Draw(stealthTexture,
                                new Vector2(position.X - 100, position.Y + i * 100), Color.White);
                        }
                        else if (mod != 0)
                        {
                            ScreenManager.SpriteBatch.Draw(stealthTexture,
                                new Vector2(position.X - 100, position.Y + 200), Color.White);
                        }
                    }
                }
                // The stealth line sits 50 pixels above the money line; both start 20 pixels right
                // of the viewport center.
                ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, "Stealth: " + player.maxStealthTime.ToString() + " seconds", new Vector2(ScreenManager.Game.GraphicsDevice.Viewport.Width / 2 + 20, ScreenManager.Game.GraphicsDevice.Viewport.Height / 2 + 110), Color.Black);

                ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, "Money: " + player.money.ToString(), new Vector2(ScreenManager.Game.GraphicsDevice.Viewport.Width / 2 + 20, ScreenManager.Game.GraphicsDevice.Viewport.Height / 2 + 160), Color.Black);


                // This measures the money text with one extra space, so the price label that
                // follows starts just past the drawn money line on the same row.
                float moneyLength = ScreenManager.Font.MeasureString("Money:  " + player.money.ToString()).X;
                // The same three tiers as the handler choose the price label; at 8 or any other
                // value, no price is shown.
                if (player.maxStealthTime == 2f)
                {
                    ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, "Stealth +2 = 75 Money", new Vector2(ScreenManager.Game.GraphicsDevice.Viewport.Width / 2 + 20 + moneyLength, ScreenManager.Game.GraphicsDevice.Viewport.Height / 2 + 160), Color.Black);
                }
                else if (player.maxStealthTime == 4f)
                {
                    ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, "Stealth +2 = 225 Money", new Vector2(ScreenManager.Game.GraphicsDevice.Viewport.Width / 2 + 20 + moneyLength, ScreenManager.Game.GraphicsDevice.Viewport.Height / 2 + 160), Color.Black);
                }
                else if (player.maxStealthTime == 6f)
                {
                    ScreenManager.SpriteBatch.DrawString(ScreenManager.Font, "Stealth +2 = 400 Money", new Vector2(ScreenManager.Game.GraphicsDevice.Viewport.Width / 2 + 20 + moneyLength, ScreenManager.Game.GraphicsDevice.Viewport.Height / 2 + 160), Color.Black);
                }

            ScreenManager.SpriteBatch.End();

            // Called after this batch has ended, so the base menu's drawing comes after the
            // background and marker.
            base.Draw(gameTime);
        }
        #endregion
    }
}
