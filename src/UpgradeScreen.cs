/*
 * Runs an upgrade shop for the pistol and shotgun that spends the player's medals, steel, platinum
 * and money on a weapon's next level. LoadContent copies the four resource counts into a local
 * inventory and lays out the panels. HandleInput switches weapon, toggles help, and on select
 * opens a confirmation box whose Accepted handler raises the level and deducts the cost. Costs
 * come from a per-weapon table keyed by the current level. Each change of weapon or inventory
 * re-measures the "have/cost" strings so that Draw can right-align them.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;

namespace GarlaRa
{
    /// <summary>
    /// In every four-element array here, index 0 to 3 means medals, steel, platinum and money,
    /// matching the cost tables and the labels in Draw.
    /// </summary>
    class UpgradeScreen : GameScreen
    {
        /// <summary>
        /// The player whose levels and resources are read and changed; it is set only by the
        /// constructor that takes a Player.
        /// </summary>
        Player player;

        string message;

        Texture2D backgroundTexture;
        Texture2D lockedTexture;
        Texture2D unlockedTexture;
        Texture2D helpTexture;
        Texture2D pistolTexture;
        Texture2D shotgunTexture;
        /// <summary>
        /// Five level boxes, rebuilt on each Draw; box 0 is the base level and box n stands for
        /// weapon level n.
        /// </summary>
        Rectangle[] levelRects;
        Texture2D blankTexture;
        Texture2D arrowTexture;

        /// <summary>
        /// Top-left corner and measured size of each right-aligned "have/cost" string, recomputed
        /// whenever the weapon or the inventory changes.
        /// </summary>
        Vector2 [] positions;
        Vector2 [] textSize;

        /// <summary>
        /// Local copy of the player's resources, taken in LoadContent and kept equal to them by
        /// subtracting the same cost from both on each purchase.
        /// </summary>
        int[] invAmt;
        int[] upgradeMax;

        bool[] upgrade;

        /// <summary>
        /// Toggled by X; while true, Draw lays the help image over everything else.
        /// </summary>
        bool showHelp;

        XBox360TextGlyph x360TxtGlyphLB;
        XBox360TextGlyph x360TxtGlyphRB;
        XBox360TextGlyph textGlyphX;
        XBox360TextGlyph x360TxtGlyphA;
        XBox360TextGlyph x360TxtGlyphB;

        /// <summary>
        /// Row pitch of the resource panel, a quarter of its height, so the four rows stack down
        /// from its top.
        /// </summary>
        int height;
        Rectangle metalRect;
        Rectangle weaponRect;
        Rectangle levelRect;
        Rectangle descriptionRect;

        /// <summary>
        /// Keeps its last text when the level matches none of the cases in Draw.
        /// </summary>
        String descriptionText = "";

        CurrentWeapon currentWeapon;

        /// <summary>
        /// Raised on select or cancel before the screen acts on that input.
        /// </summary>
        public event EventHandler<PlayerIndexEventArgs> Accepted;
        public event EventHandler<PlayerIndexEventArgs> Cancelled;

        #region Constructors
        /// <summary>
        /// Shop constructor; it only stores the player, so LoadContent can later read its resources
        /// and levels.
        /// </summary>
        public UpgradeScreen(Player player)
        {
            this.player = player;
        }

        public UpgradeScreen(string message, bool includeUsageText)
        {
            // The usage hint goes on two extra lines after a newline; otherwise the message is
            // kept as given.
            if (includeUsageText)
            {
                this.message = message + "\n" + "A button, Space, Enter = ok" + "\n" +
                                        "B button, Esc = cancel";
            }
            else
            {
                this.message = message;
            }

            // Marks the screen as a popup with 0.2 second transitions on and off.
            IsPopup = true;

            TransitionOnTime = TimeSpan.FromSeconds(0.2);
            TransitionOffTime = TimeSpan.FromSeconds(0.2);
        }
        #endregion

        public override void LoadContent()
        {
            // Needs the ScreenManager to be assigned and the player to be set, since the layout
            // and the inventory copy read both below.
            ContentManager content = ScreenManager.Game.Content;

            backgroundTexture = content.Load<Texture2D>("Gui/Pause/upgradeBackground");
            lockedTexture = content.Load<Texture2D>("Gui/Pause/locked");
            unlockedTexture = content.Load<Texture2D>("Gui/Pause/unlocked");
            blankTexture = content.Load<Texture2D>("Gui/healthBar");
            arrowTexture = content.Load<Texture2D>("Gui/Pause/arrow");
            helpTexture = content.Load<Texture2D>("Large/Menu/Help/UpgradeHelp");
            pistolTexture = content.Load<Texture2D>("Gui/Pause/pistol");
            shotgunTexture = content.Load<Texture2D>("Gui/Pause/shotgun");


            //button text glyps for x360 controllers, this just says what button does what action
            x360TxtGlyphLB = new XBox360TextGlyph(ScreenManager.SpriteBatch, ScreenManager.Font, ScreenManager.Game.Content);
            x360TxtGlyphLB.LoadContent();
            x360TxtGlyphLB.Scale = Vector2.One;
            x360TxtGlyphLB.Text = "$XBOX360_LeftShoulder$ Previous Weapon";

            x360TxtGlyphRB = new XBox360TextGlyph(ScreenManager.SpriteBatch, ScreenManager.Font, ScreenManager.Game.Content);
            x360TxtGlyphRB.LoadContent();
            x360TxtGlyphRB.Scale = Vector2.One;
            x360TxtGlyphRB.Text = "Next Weapon $XBOX360_RightShoulder$";

            textGlyphX = new XBox360TextGlyph(ScreenManager.SpriteBatch, ScreenManager.Font, ScreenManager.Game.Content);
            textGlyphX.LoadContent();
            textGlyphX.Scale = Vector2.One;
            textGlyphX.Text = "$XBOX360_X$ Help";

            x360TxtGlyphA = new XBox360TextGlyph(ScreenManager.SpriteBatch, ScreenManager.Font, ScreenManager.Game.Content);
            x360TxtGlyphA.LoadContent();
            x360TxtGlyphA.Scale = Vector2.One;
            x360TxtGlyphA.Text = "$XBOX360_A$ Upgrade";

            x360TxtGlyphB = new XBox360TextGlyph(ScreenManager.SpriteBatch, ScreenManager.Font, ScreenManager.Game.Content);
            x360TxtGlyphB.LoadContent();
            x360TxtGlyphB.Scale = Vector2.One;
            x360TxtGlyphB.Text = "Cancel $XBOX360_B$";

            //Sizes are (x-position, y-position, width, height)
            weaponRect = new Rectangle(ScreenManager.TitleSafe.X + 50, ScreenManager.TitleSafe.Y + 80, ScreenManager.TitleSafe.Width / 2 - 50, ScreenManager.TitleSafe.Height / 2 - 70);
            // The resource panel starts a quarter of the weapon width past the weapon panel's
            // right edge; it is half as wide plus 50 and shares its top and height.
            metalRect = new Rectangle(weaponRect.X + weaponRect.Width + weaponRect.Width / 4, weaponRect.Y, weaponRect.Width/2+50, weaponRect.Height);
            // The level panel sits directly under the weapon panel and has the same size.
            levelRect = new Rectangle(weaponRect.X, weaponRect.Y + weaponRect.Height, weaponRect.Width, weaponRect.Height);
            // The description panel sits right of the level panel, 50 lower and 50 shorter, so
            // both bottoms line up.
            descriptionRect = new Rectangle(weaponRect.X + weaponRect.Width, levelRect.Y + 50, weaponRect.Width, weaponRect.Height - 50);
            levelRects = new Rectangle[5];
            // Four rows fill the resource panel.
            height = metalRect.Height / 4;
            

            upgradeMax = new int[4];
            invAmt = new int[4]; //current inventory

            textSize = new Vector2[4];
            positions = new Vector2[4];

            upgrade = new bool[4];

            currentWeapon = CurrentWeapon.Pistol; //starts in pistol menu

            //loads medals/platinium/steel/money on starting screen
            invAmt[0] = player.medals;
            invAmt[1] = player.steel;
            invAmt[2] = player.platinum;
            invAmt[3] = player.money;

            // Costs for the starting weapon supply the part after the slash; with 12 medals and a
            // cost of 20 the text "12/20" is measured so its right edge meets the panel's right
            // edge.
            int[] nextCost = CurrentUpgradeValues(currentWeapon);
            for (int i = 0; i < invAmt.Length; i++)
            {
                textSize[i] = ScreenManager.Font.MeasureString(invAmt[i].ToString() + "/" + nextCost[i]);

                positions[i].X = metalRect.X + metalRect.Width - textSize[i].X;
                // Row i sits height times i below the panel top.
                positions[i].Y = height * i + metalRect.Y;
            }
        }

        /// <summary>
        /// Each shoulder press re-lays out the resource text, because the costs and so the text
        /// widths depend on the weapon in view.
        /// </summary>
        public override void HandleInput(InputState input)
        {
            PlayerIndex playerIndex;
            //toggles the help screen for the help button
            if (input.IsNewButtonPress(Buttons.X, ControllingPlayer, out playerIndex))
            {
                // Flips the help overlay on each new X press.
                if (showHelp == true)
                {
                    showHelp = false;
                }
                else
                {
                    showHelp = true;
                }
            }

            if (input.IsNewButtonPress(Buttons.LeftShoulder, ControllingPlayer, out playerIndex))
            {
                // Stepping below the first weapon wraps to Shotgun; the cycle covers only the
                // numeric values 0 and 1.
                currentWeapon = (CurrentWeapon)currentWeapon - 1;

                if ((int)currentWeapon < 0)
                    currentWeapon = CurrentWeapon.Shotgun;

                int[] nextCost = CurrentUpgradeValues(currentWeapon);

                // Same layout as LoadContent, using the new weapon's costs.
                for (int i = 0; i < invAmt.Length; i++)
                {
                    textSize[i] = ScreenManager.Font.MeasureString(invAmt[i].ToString() + "/" + nextCost[i]);

                    positions[i].X = metalRect.X + metalRect.Width - textSize[i].X;
                    positions[i].Y = height * i + metalRect.Y;
                }
            }

            if (input.IsNewButtonPress(Buttons.RightShoulder, ControllingPlayer, out playerIndex))
            {
                currentWeapon = currentWeapon + 1;

                // Stepping past 1 wraps back to Pistol, so with two weapons both shoulders simply
                // switch between them.
                if ((int)currentWeapon > 1)
                    currentWeapon = CurrentWeapon.Pistol;

                int[] nextCost = CurrentUpgradeValues(currentWeapon);

                for (int i = 0; i < invAmt.Length; i++)
                {
                    textSize[i] = ScreenManager.Font.MeasureString(invAmt[i].ToString() + "/" + nextCost[i]);

                    positions[i].X = metalRect.X + metalRect.Width - textSize[i].X;
                    positions[i].Y = height * i + metalRect.Y;
                }
            }

            // Select raises Accepted and then starts the purchase flow for the weapon in view;
            // nothing is spent until the confirmation box is accepted.
            if (input.IsMenuSelect(ControllingPlayer, out playerIndex))
            {
                if (Accepted != null)
                {
                    Accepted(this, new PlayerIndexEventArgs(playerIndex));
                }

                if (currentWeapon == CurrentWeapon.Pistol)
                    UpgradePistolSelected();
                else if (currentWeapon == CurrentWeapon.Shotgun)
                    UpgradeShotgunSelected();
            }
            else if (input.IsMenuCancel(ControllingPlayer, out playerIndex))
            {
                if (Cancelled != null)
                {
                    Cancelled(this, new PlayerIndexEventArgs(playerIndex));
                }

                // Cancel raises Cancelled and then closes the shop.
                ExitScreen();
            }
        }

        #region Upgrade Selected
        //IF PISTOL ASK IF YOU WANT TO UPGRADE AND TAKE INVENTORY AWAY
        void UpgradePistolSelected()
        {
            // Level 4 is the cap, matching the five boxes for levels 0 to 4.
            if (player.pistolLevel < 4)
            {
                //if player has enough resources
                if (CanYouUpgrade(invAmt, CurrentUpgradeValues(CurrentWeapon.Pistol)))
                {
                    int pistolLevelToo = player.pistolLevel; ;  //so the computer buys the correct pistol with the message box so it isnt always +1 gun
                    pistolLevelToo++;

                    string message = "Upgrade to level " + pistolLevelToo + " pistol?";

                    MessageBoxScreen confirmUpgradeMessageBox = new MessageBoxScreen(message, false);

                    // State changes only in these handlers, so declining the box leaves levels and
                    // resources untouched.
                    confirmUpgradeMessageBox.Accepted += UpgradePistolAccepted;
                    confirmUpgradeMessageBox.Cancelled += UpgradePistolCancelled;

                    ScreenManager.AddScreen(confirmUpgradeMessageBox, ControllingPlayer);
                }
                else //dont have enough resources
                {
                    MessageBoxScreen insufficientResources = new MessageBoxScreen("Not enough resources!");
                    ScreenManager.AddScreen(insufficientResources, ControllingPlayer);
                }
            }
            //if not say they already did
            else
            {
                MessageBoxScreen allUpgradesPurchased = new MessageBoxScreen("All upgrades purchased!");
                ScreenManager.AddScreen(allUpgradesPurchased, ControllingPlayer);
            }
        }

        /// <summary>
        /// The cost is read before the level rises, because CurrentUpgradeValues keys on the
        /// current level; reading it afterwards would charge the next tier's price.
        /// </summary>
        void UpgradePistolAccepted(object sender, PlayerIndexEventArgs e)
        {
            int[] upgradeCost = CurrentUpgradeValues(CurrentWeapon.Pistol);

            player.pistolLevel++; //adds a level

            player.AwardUpgradeOnce = true;

            // These are the costs for the weapon in view, at its level after the increment, and
            // they supply the part after the slash.
            int[] nextCost = CurrentUpgradeValues(currentWeapon);

            //takes away player resoureces
            for (int i = 0; i < invAmt.Length; i++)
            {
                // Pistol level 0 with 25 medals pays 20, leaving 5; the medals row then reads
                // "5/50" from the level 1 row.
                invAmt[i] = invAmt[i] - upgradeCost[i];
                textSize[i] = ScreenManager.Font.MeasureString(invAmt[i].ToString() + "/" + nextCost[i]);

                positions[i].X = metalRect.X + metalRect.Width - textSize[i].X;
                positions[i].Y = height * i + metalRect.Y;
            }


            // The player's own counts get the same deduction, so they stay equal to the local
            // inventory.
            player.medals -= upgradeCost[0];
            player.steel -= upgradeCost[1];
            player.platinum -= upgradeCost[2];
            player.money -= upgradeCost[3];
        }

        /// <summary>
        /// Declining the confirmation needs no action.
        /// </summary>
        void UpgradePistolCancelled(object sender, PlayerIndexEventArgs e)
        {

        }

        /// <summary>
        /// Mirrors the pistol flow, using shotgunLevel and the shotgun cost table.
        /// </summary>
        void UpgradeShotgunSelected()
        {
            if (player.shotgunLevel < 4)
            {
                //if player has enough resources
                if (CanYouUpgrade(invAmt, CurrentUpgradeValues(CurrentWeapon.Shotgun)))
                {
                    // The level shown in the prompt is read when the box opens.
                    int shotgunLevelToo = player.shotgunLevel; ;  //so the computer buys the correct shotgun with the message box so it isnt always +1 gun
                    shotgunLevelToo++;

                    string message = "Upgrade to level " + shotgunLevelToo + " shotgun?";

                    MessageBoxScreen confirmUpgradeMessageBox = new MessageBoxScreen(message, false);

                    confirmUpgradeMessageBox.Accepted += UpgradeShotgunAccepted;
                    confirmUpgradeMessageBox.Cancelled += UpgradeShotgunCancelled;

                    ScreenManager.AddScreen(confirmUpgradeMessageBox, ControllingPlayer);
                }
                else //dont have enough resources
                {
                    MessageBoxScreen insufficientResources = new MessageBoxScreen("Not enough resources!");
                    ScreenManager.AddScreen(insufficientResources, ControllingPlayer);
                }
            }
            //if not say they already did
            else
            {
                MessageBoxScreen allUpgradesPurchased = new MessageBoxScreen("All upgrades purchased!");
                ScreenManager.AddScreen(allUpgradesPurchased, ControllingPlayer);
            }
        }

        /// <summary>
        /// Same order as the pistol: cost at the old level, then increment, then deduction; shotgun
        /// level 2 pays 250, 60, 15 and 600.
        /// </summary>
        void UpgradeShotgunAccepted(object sender, PlayerIndexEventArgs e)
        {
            int[] upgradeCost = CurrentUpgradeValues(CurrentWeapon.Shotgun);

            player.shotgunLevel++; //adds a level

            player.AwardUpgradeOnce = true;

            int[] nextCost = CurrentUpgradeValues(currentWeapon);

            //takes away player resoureces
            for (int i = 0; i < invAmt.Length; i++)
            {
                invAmt[i] = invAmt[i] - upgradeCost[i];
                textSize[i] = ScreenManager.Font.MeasureString(invAmt[i].ToString() + "/" + nextCost[i]);

                positions[i].X = metalRect.X + metalRect.Width - textSize[i].X;
                positions[i].Y = height * i + metalRect.Y;
            }

            player.medals -= upgradeCost[0];
            player.steel -= upgradeCost[1];
            player.platinum -= upgradeCost[2];
            player.money -= upgradeCost[3];
        }

        /// <summary>
        /// Declining the confirmation needs no action.
        /// </summary>
        void UpgradeShotgunCancelled(object sender, PlayerIndexEventArgs e)
        {

        }
        #endregion

        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            SpriteFont font = ScreenManager.Font;

            int titleSafeX = ScreenManager.TitleSafe.X;
            int titleSafeY = ScreenManager.TitleSafe.Y;

            // Darkens the screens beneath to two thirds of the transition alpha before the panel
            // is drawn.
            ScreenManager.FadeBackBufferToBlack(TransitionAlpha * 2 / 3);

            Viewport viewPort = ScreenManager.GraphicsDevice.Viewport;
            Color backgroundColor = Color.White * (TransitionAlpha / 255f);

            spriteBatch.Begin();

            // The background is stretched over the whole title-safe area.
            spriteBatch.Draw(backgroundTexture, ScreenManager.TitleSafe, Color.White);

            string[] types = new string[4];
            types[0] = "Medals";
            types[1] = "Steel";
            types[2] = "Platinum";
            types[3] = "Money";

            // Costs are worked out again each frame from the current level; the stored positions
            // were measured from the same values.
            int[] nextCost = CurrentUpgradeValues(currentWeapon);

            //Draws Medal, Steel, Platinum, Money in top right
            for (int i = 0; i < invAmt.Length; i++)
            {
                spriteBatch.DrawString(font, invAmt[i] + "/" + nextCost[i].ToString(), positions[i], Color.Black);

                // Labels start 10 left of the resource panel and share each row's Y.
                spriteBatch.DrawString(font, types[i], new Vector2(metalRect.X - 10, positions[i].Y), Color.Black);
            }

            //description of the next upgrade for the weapon being viewed
            if (currentWeapon == CurrentWeapon.Pistol)    //or pistol
            {
                // Level n describes the upgrade bought next, and level 4 reports that all are
                // bought.
                if (player.pistolLevel == 0)
                    descriptionText = "Upgrade description:\nLevel 2 upgrade\nLaser sight \n(Increased player accuracy)";
                if (player.pistolLevel == 1)
                    descriptionText = "Upgrade description:\nLevel 3 upgrade\nModified barrel \n(Increases damage +1)";
                if (player.pistolLevel == 2)
                    descriptionText = "Upgrade description:\nLevel 4 upgrade\nModified magazine \n(20% chance bullet saved)";
                if (player.pistolLevel == 3)
                    descriptionText = "Upgrade description:\nLevel 5 upgrade\nSpecial ammo \n(25% chance to kill in 1 hit)";
                if (player.pistolLevel == 4)
                    descriptionText = "Upgrade description:\nAll upgrades bought!";

            }
            else if (currentWeapon == CurrentWeapon.Shotgun)
            {
                if (player.shotgunLevel == 0)
                    descriptionText = "Upgrade description:\nLevel 2 upgrade\nModified barrel \n(Reduces bullet spread)";
                if (player.shotgunLevel == 1)
                    descriptionText = "Upgrade description:\nLevel 3 upgrade\nExtra firepower \n(+1 bullet to each shot)";
                if (player.shotgunLevel == 2)
                    descriptionText = "Upgrade description:\nLevel 4 upgrade\nModified magazine \n(Shots take half as much ammo)";
                if (player.shotgunLevel == 3)
                    descriptionText = "Upgrade description:\nLevel 5 upgrade\nSpecial ammo (Double damage)";
                if (player.shotgunLevel == 4)
                    descriptionText = "Upgrade description:\nAll upgrades bought!";

            }

            // Drawn at the description panel's top-left; the newlines in the text stack its lines.
            spriteBatch.DrawString(font, descriptionText, new Vector2(descriptionRect.X, descriptionRect.Y), Color.Black);

            //weapon rectangle, can have things in it as well
            if (currentWeapon == CurrentWeapon.Pistol) //pistol
                spriteBatch.Draw(pistolTexture, new Rectangle(weaponRect.X + 75, weaponRect.Y + 50, weaponRect.Width - 150, weaponRect.Height - 100), Color.White);
            else if (currentWeapon == CurrentWeapon.Shotgun) //shotgun
                spriteBatch.Draw(shotgunTexture, new Rectangle(weaponRect.X + 75, weaponRect.Y + 50, weaponRect.Width - 150, weaponRect.Height - 100), Color.White);

            //current weapon size string
            Vector2 currentSize = font.MeasureString(currentWeapon.ToString()+" Upgrades");
            // The title is centred horizontally on the weapon panel's top edge.
            spriteBatch.DrawString(font, currentWeapon.ToString()+" Upgrades", new Vector2(weaponRect.X + weaponRect.Width / 2 - currentSize.X / 2, weaponRect.Y), Color.Black);

            // A 500-wide level panel gives 100 - 24 = 76, so the boxes start 76, 152, 228, 304 and
            // 380 from its left edge.
            int levelRectSpacing = levelRect.Width/5-24;

            if (currentWeapon == CurrentWeapon.Pistol) //pistol
            {
                for (int i = 0; i < levelRects.Length; i++)
                {
                    // All five boxes are rebuilt as 60 by 60 squares halfway down the panel and
                    // drawn locked first.
                    levelRects[i] = new Rectangle(levelRect.X + (levelRectSpacing*(i+1)), levelRect.Y + levelRect.Height / 2, 60, 60);
                    spriteBatch.Draw(lockedTexture, levelRects[i], Color.White);
                }

                // Box 0 is always shown unlocked; then boxes 1 to level are drawn over it, so
                // level 2 shows boxes 0, 1 and 2 unlocked.
                spriteBatch.Draw(unlockedTexture, levelRects[0], Color.White);

                for (int i = 0; i < player.pistolLevel; i++)
                {
                    spriteBatch.Draw(unlockedTexture, levelRects[i + 1], Color.White);  //this makes locked things appear unlocked
                }

                // The arrow sits 60 above the box at index level; the purchase cap of 4 keeps that
                // index within the five boxes.
                spriteBatch.Draw(arrowTexture, new Vector2(levelRects[player.pistolLevel].X, levelRects[player.pistolLevel].Y - 60), Color.White);
            }
            else
                if (currentWeapon == CurrentWeapon.Shotgun) //shotgun
                {
                    for (int i = 0; i < levelRects.Length; i++)
                    {
                        // Same box layout as the pistol branch.
                        levelRects[i] = new Rectangle(levelRect.X + (levelRectSpacing * (i + 1)), levelRect.Y + levelRect.Height / 2, 60, 60);
                        spriteBatch.Draw(lockedTexture, levelRects[i], Color.White);
                    }

                    spriteBatch.Draw(unlockedTexture, levelRects[0], Color.White);

                    for (int i = 0; i < player.shotgunLevel; i++)
                    {
                        spriteBatch.Draw(unlockedTexture, levelRects[i + 1], Color.White);  //this makes locked things appear unlocked
                    }
                    // The arrow marks the shotgun's current level the same way.
                    spriteBatch.Draw(arrowTexture, new Vector2(levelRects[player.shotgunLevel].X, levelRects[player.shotgunLevel].Y - 60), Color.White);
                }

            x360TxtGlyphLB.Position = new Vector2(titleSafeX + 50, titleSafeY + 30);
            x360TxtGlyphLB.Draw(Color.Black);

            Vector2 x360TxtGlyphRBSize = x360TxtGlyphRB.spriteFont.MeasureString("Next Weapon");
            // The RB label is placed from the safe area's right edge, minus 1.5 times the width of
            // its words alone, minus 50.
            x360TxtGlyphRB.Position = new Vector2(titleSafeX + ScreenManager.TitleSafe.Width - (x360TxtGlyphRBSize.X + x360TxtGlyphRBSize.X / 2) - 50, titleSafeY + 30);
            x360TxtGlyphRB.Draw(Color.Black);

            // The X glyph uses a fixed X of 450, not one tied to the title-safe area, and sits
            // just under the description panel.
            textGlyphX.Position = new Vector2(450, descriptionRect.Y + descriptionRect.Height);
            textGlyphX.Draw(Color.Blue);

            // The A glyph sits 20 in from the description panel's left, on the same baseline as
            // the X and B glyphs.
            x360TxtGlyphA.Position = new Vector2(descriptionRect.X + 20, descriptionRect.Y + descriptionRect.Height);
            x360TxtGlyphA.Draw(Color.Black);

            x360TxtGlyphB.Position = new Vector2(descriptionRect.X + descriptionRect.Width-200, descriptionRect.Y + descriptionRect.Height); //200 for size of "cancel x buttn"
            x360TxtGlyphB.Draw(Color.Black);

            // The label sits 20 in and 20 down from the level panel's corner.
            spriteBatch.DrawString(font, "Current Level", new Vector2(levelRect.X + 20, levelRect.Y + 20), Color.Black); //level text

            // Drawn last at the screen origin, so the help image covers everything drawn before
            // it.
            if (showHelp == true)
            {
                spriteBatch.Draw(helpTexture, Vector2.Zero, Color.White);
            }

            spriteBatch.End();
        }

        int CurrentLevel(CurrentWeapon weapon)
        {
            // Any weapon other than Pistol reads the shotgun level.
            if (weapon == CurrentWeapon.Pistol)   //pistol
                return player.pistolLevel;
            else
                return player.shotgunLevel;
        }

        /// <summary>
        /// The cost of upgrades 
        /// </summary>
        int[] CurrentUpgradeValues(CurrentWeapon weapon)
        {
            int[] upgradeValues;

            // Returns a new four-element array of medals, steel, platinum and money needed to buy
            // the level after the current one.
            int level = CurrentLevel(weapon);

            //tells cost for the next upgrade depending on what weapon
            if (weapon == CurrentWeapon.Pistol)   //pistol
            {
                if (level == 0)
                {
                    upgradeValues = new int[] { 20, 15, 0, 30 };
                }
                else if (level == 1)
                {
                    upgradeValues = new int[] { 50, 25, 4, 125 };
                }
                else if (level == 2)
                {
                    upgradeValues = new int[] { 120, 50, 10, 500 };
                }
                else //3 level to buy
                {
                    // Every level from 3 up lands here, so at the level 4 cap the resource rows
                    // still show this row as the target.
                    upgradeValues = new int[] { 350, 100, 25, 2000 };
                }
            }
            else //shotgun
            {
                if (level == 0)
                {
                    upgradeValues = new int[] { 25, 20, 0, 50 };
                }
                else if (level == 1)
                {
                    upgradeValues = new int[] { 75, 35, 6, 150 };
                }
                else if (level == 2)
                {
                    upgradeValues = new int[] { 250, 60, 15, 600 };
                }
                else
                {
                    // As with the pistol, every level from 3 up, including the cap, uses this last
                    // row.
                    upgradeValues = new int[] { 300, 75, 20, 1000 };
                }
            }

            return upgradeValues;
        }

        //returns true only if every upgradeCurrent[Index] >= upgradeMax[Index]
        bool CanYouUpgrade(int[] upgradeCurrent, int[] upgradeMax)
        {
            // Equal amounts pass because the test is >=; having 20, 15, 0 and 29 against a cost of
            // 20, 15, 0 and 30 fails on money alone.
            bool [] enough = new bool[4];
            bool canUpgrade = false;

            // The loop runs over the length of the first array and indexes both arrays by it.
            for (int i = 0; i < upgradeCurrent.Length; i++)
            {
                if (upgradeCurrent[i] >= upgradeMax[i])
                    enough[i] = true;
                else
                    enough[i] = false;
            }

            // All four flags must be true; a single short resource blocks the upgrade.
            if (enough[0] == true && enough[1] == true && enough[2] == true && enough[3] == true)
                canUpgrade = true;
            else
                canUpgrade = false;

            return canUpgrade;
        }
    }
}
