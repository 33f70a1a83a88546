/*
 * Runs the level-select map: a boat sails between eight island sprites, and the player opens a
 * level choice for the island the boat has reached. LoadContent places the boat from the last
 * played level number and prepares the textures and button glyphs. HandleInput changes the travel
 * target, gated by the saved highest level, or opens a confirmation screen for it. Update turns
 * the target into a destination point, flags arrival and steps the boat toward it, and Draw tints
 * each island by lock and selection state. The travel field and destinationReached are the state
 * they share, and destinationReached is written only in Update.
 */
namespace GarlaRa
{
    using System;

    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Audio;
    using Microsoft.Xna.Framework.Content;
    using Microsoft.Xna.Framework.Graphics;
    using Microsoft.Xna.Framework.Input;

    /// <summary>
    /// The world map screen, where the player sails between islands to choose a level.
    /// </summary>
    internal class WorldMapScreen : GameScreen
    {
        /// <summary>
        /// Defines the travel.
        /// </summary>
        private enum Travel : int
        {
            /// <summary>
            /// Defines the Industrial.
            /// </summary>
            Industrial,

            /// <summary>
            /// Defines the Frostbite.
            /// </summary>
            Frostbite,

            /// <summary>
            /// Defines the BlackAsh.
            /// </summary>
            BlackAsh,

            /// <summary>
            /// Defines the TropicalVillage.
            /// </summary>
            TropicalVillage,

            /// <summary>
            /// Defines the HighPass.
            /// </summary>
            HighPass,

            /// <summary>
            /// Defines the SeaFloor.
            /// </summary>
            SeaFloor,

            /// <summary>
            /// Defines the Sky.
            /// </summary>
            Sky,

            /// <summary>
            /// Defines the Shadow.
            /// </summary>
            Shadow
        }

        /// <summary>
        /// Defines the travel.
        /// </summary>
        private Travel travel;

        /// <summary>
        /// Tracks if destination reached.
        /// </summary>
        private bool destinationReached;

        /// <summary>
        /// Tracks how long the boat has been at its destination.
        /// </summary>
        private int destReached;

        /// <summary>
        /// Determines if the help overlay is shown.
        /// </summary>
        private bool showHelp;

        /// <summary>
        /// Defines the worldMap texture.
        /// </summary>
        public Texture2D worldMap;

        /// <summary>
        /// Defines the ship texture.
        /// </summary>
        public Texture2D ship;

        /// <summary>
        /// Defines the helpTexture texture.
        /// </summary>
        public Texture2D helpTexture;

        /// <summary>
        /// Defines the industrialTexture texture.
        /// </summary>
        public Texture2D industrialTexture;

        /// <summary>
        /// Defines the frostbiteTexture texture.
        /// </summary>
        public Texture2D frostbiteTexture;

        /// <summary>
        /// Defines the blackashTexture texture.
        /// </summary>
        public Texture2D blackashTexture;

        /// <summary>
        /// Defines the tropicalvillageTexture texture.
        /// </summary>
        public Texture2D tropicalvillageTexture;

        /// <summary>
        /// Defines the highpassTexture texture.
        /// </summary>
        public Texture2D highpassTexture;

        /// <summary>
        /// Defines the skyislandTexture texture.
        /// </summary>
        public Texture2D skyislandTexture;

        /// <summary>
        /// Defines the seafloorTexture texture.
        /// </summary>
        public Texture2D seafloorTexture;

        /// <summary>
        /// Defines the shadowTexture texture.
        /// </summary>
        public Texture2D shadowTexture;

        /// <summary>
        /// Defines the x360TxtGlyphA.
        /// </summary>
        private XBox360TextGlyph x360TxtGlyphA;

        /// <summary>
        /// Defines the x360TxtGlyphLS.
        /// </summary>
        private XBox360TextGlyph x360TxtGlyphLS;

        /// <summary>
        /// Defines the x360TxtGlyphBack.
        /// </summary>
        private XBox360TextGlyph x360TxtGlyphBack;

        /// <summary>
        /// Defines the x360TxtGlyphRT.
        /// </summary>
        private XBox360TextGlyph x360TxtGlyphRT;

        /// <summary>
        /// Defines the x360TxtGlyphLT.
        /// </summary>
        private XBox360TextGlyph x360TxtGlyphLT;

        /// <summary>
        /// Defines the x360TxtGlyphX.
        /// </summary>
        private XBox360TextGlyph x360TxtGlyphX;

        /// <summary>
        /// Defines the shipPosition.
        /// </summary>
        private Vector2 shipPosition;

        /// <summary>
        /// Defines the shipVelocity.
        /// </summary>
        private Vector2 shipVelocity;

        /// <summary>
        /// Defines the shipDestination.
        /// </summary>
        private Vector2 shipDestination;

        /// <summary>
        /// Defines the positions.
        /// </summary>
        private Vector2[] positions;

        /// <summary>
        /// Initializes a new instance of the <see cref="WorldMapScreen"/> class.
        /// </summary>
        public WorldMapScreen()
        {
            // The entries are the top-left corners where the island sprites are drawn: 0
            // Industrial, 1 Frostbite, 2 Black Ash, 3 Tropical Village, 4 High Pass, 5 Sky, 6 Sea
            // Floor, 7 Shadow. Sky and Sea Floor sit in the opposite order from the Travel enum
            // (SeaFloor = 5, Sky = 6), so an island's slot cannot be found by casting travel to
            // int.
            this.positions = new Vector2[8];
            this.positions[0] = new Vector2(550, 125);
            this.positions[1] = new Vector2(850, 250);
            this.positions[2] = new Vector2(675, 425);
            this.positions[3] = new Vector2(225, 450);
            this.positions[4] = new Vector2(250, 250);
            this.positions[5] = new Vector2(975, 75);
            this.positions[6] = new Vector2(400, 350);
            this.positions[7] = new Vector2(550, 250);
        }

        /// <summary>
        /// Load graphics content for the game.
        /// </summary>
        public override void LoadContent()
        {
            // All loads go through the game's shared ContentManager, which caches assets by name,
            // so loading the same asset name again returns the already loaded texture.
            this.worldMap = this.ScreenManager.Game.Content.Load<Texture2D>("WorldMap/level_selectDEMO");
            this.ship = this.ScreenManager.Game.Content.Load<Texture2D>("WorldMap/boat");
            this.helpTexture = this.ScreenManager.Game.Content.Load<Texture2D>("Large/Menu/Help/WorldHelp");

            // Levels 1 to 15 come in runs of three per island, then 16 is Sea Floor, 17 Sky, and
            // 18 or 19 Shadow. For example, 8 fails the tests for 3 and 6 and matches the test for
            // 9, giving Black Ash. Zero and negative values fall into Industrial. Above 19 no
            // branch runs, so shipPosition stays at Vector2.Zero and travel keeps its default,
            // Industrial. The boat starts at the island's corner rather than its destination
            // point, so Update sails it that short way on the first frames.
            if (GameplayScreen.currentLevelNum <= 3)
            {
                this.shipPosition = this.positions[0];
                this.travel = Travel.Industrial;
            }
            else if (GameplayScreen.currentLevelNum <= 6)
            {
                this.shipPosition = this.positions[1];
                this.travel = Travel.Frostbite;
            }
            else if (GameplayScreen.currentLevelNum <= 9)
            {
                this.shipPosition = this.positions[2];
                this.travel = Travel.BlackAsh;
            }
            else if (GameplayScreen.currentLevelNum <= 12)
            {
                this.shipPosition = this.positions[3];
                this.travel = Travel.TropicalVillage;
            }
            else if (GameplayScreen.currentLevelNum <= 15)
            {
                this.shipPosition = this.positions[4];
                this.travel = Travel.HighPass;
            }
            else if (GameplayScreen.currentLevelNum == 16)
            {
                this.shipPosition = this.positions[6];
                this.travel = Travel.SeaFloor;
            }
            else if (GameplayScreen.currentLevelNum == 17)
            {
                this.shipPosition = this.positions[5];
                this.travel = Travel.Sky;
            }
            else if (GameplayScreen.currentLevelNum == 18 || GameplayScreen.currentLevelNum == 19)
            {
                this.shipPosition = this.positions[7];
                this.travel = Travel.Shadow;
            }

            // These loads must come before the trigger glyphs below, which read the
            // seafloorTexture and shadowTexture sizes to place themselves. Update also reads all
            // eight sizes on every call.
            this.industrialTexture = this.ScreenManager.Game.Content.Load<Texture2D>("WorldMap/Industrial");
            this.frostbiteTexture = this.ScreenManager.Game.Content.Load<Texture2D>("WorldMap/Frostbite");
            this.blackashTexture = this.ScreenManager.Game.Content.Load<Texture2D>("WorldMap/BlackAsh");
            this.tropicalvillageTexture = this.ScreenManager.Game.Content.Load<Texture2D>("WorldMap/TropicalVillage");
            this.highpassTexture = this.ScreenManager.Game.Content.Load<Texture2D>("WorldMap/HighPass");
            this.skyislandTexture = this.ScreenManager.Game.Content.Load<Texture2D>("WorldMap/SkyIsland");
            this.seafloorTexture = this.ScreenManager.Game.Content.Load<Texture2D>("WorldMap/SeaFloor");
            this.shadowTexture = this.ScreenManager.Game.Content.Load<Texture2D>("WorldMap/Shadow");

            // The four legend glyphs share x = viewport width - 300 and stack upward from the
            // bottom 50 pixels apart: Back at height - 100, Travel at - 150, Move at - 200 and
            // Help at - 250. On a 1280x720 viewport that puts them at x 980 and y 620, 570, 520
            // and 470. Each is built with the screen's SpriteBatch, font and content manager, and
            // its LoadContent runs before its properties are set.
            this.x360TxtGlyphA = new XBox360TextGlyph(
                        this.ScreenManager.SpriteBatch,
                        this.ScreenManager.Font, this.ScreenManager.Game.Content);
            this.x360TxtGlyphA.LoadContent();
            this.x360TxtGlyphA.Scale = Vector2.One;
            this.x360TxtGlyphA.Text = "$XBOX360_A$ Travel";
            this.x360TxtGlyphA.Position = new Vector2(
                    this.ScreenManager.GraphicsDevice.Viewport.Width - 300,
                    this.ScreenManager.GraphicsDevice.Viewport.Height - 150);

            this.x360TxtGlyphLS = new XBox360TextGlyph(
                this.ScreenManager.SpriteBatch,
                this.ScreenManager.Font, this.ScreenManager.Game.Content);
            this.x360TxtGlyphLS.LoadContent();
            this.x360TxtGlyphLS.Scale = Vector2.One;
            this.x360TxtGlyphLS.Text = "$XBOX360_LeftThumbStick$ Move";
            this.x360TxtGlyphLS.Position = new Vector2(
                    this.ScreenManager.GraphicsDevice.Viewport.Width - 300,
                    this.ScreenManager.GraphicsDevice.Viewport.Height - 200);

            this.x360TxtGlyphX = new XBox360TextGlyph(
                   this.ScreenManager.SpriteBatch,
                   this.ScreenManager.Font, this.ScreenManager.Game.Content);
            this.x360TxtGlyphX.LoadContent();
            this.x360TxtGlyphX.Scale = Vector2.One;
            this.x360TxtGlyphX.Text = "$XBOX360_X$ Help";
            this.x360TxtGlyphX.Position = new Vector2(
                this.ScreenManager.GraphicsDevice.Viewport.Width - 300,
                    this.ScreenManager.GraphicsDevice.Viewport.Height - 250);

            this.x360TxtGlyphBack = new XBox360TextGlyph(
                this.ScreenManager.SpriteBatch,
                this.ScreenManager.Font, this.ScreenManager.Game.Content);
            this.x360TxtGlyphBack.LoadContent();
            this.x360TxtGlyphBack.Position = new Vector2(
                        this.ScreenManager.GraphicsDevice.Viewport.Width - 300,
                        this.ScreenManager.GraphicsDevice.Viewport.Height - 100);
            this.x360TxtGlyphBack.Scale = Vector2.One;
            this.x360TxtGlyphBack.Text = "$XBOX360_B$ Back";

            this.x360TxtGlyphRT = new XBox360TextGlyph(
               this.ScreenManager.SpriteBatch,
               this.ScreenManager.Font, this.ScreenManager.Game.Content);
            this.x360TxtGlyphRT.LoadContent();
            // The right-trigger glyph sits on the Sea Floor island: the island's corner plus a
            // third of the texture width and half its height, less 15 pixels each way, drawn at
            // double scale. Width and Height are ints, so both divisions truncate before the float
            // offset is applied.
            this.x360TxtGlyphRT.Position = new Vector2(positions[6].X + seafloorTexture.Width / 3 - 15f, positions[6].Y + seafloorTexture.Height / 2 - 15f);
            this.x360TxtGlyphRT.Scale = new Vector2(2f, 2f);
            this.x360TxtGlyphRT.Text = "$XBOX360_RightTrigger$";


            this.x360TxtGlyphLT = new XBox360TextGlyph(
               this.ScreenManager.SpriteBatch,
               this.ScreenManager.Font, this.ScreenManager.Game.Content);
            this.x360TxtGlyphLT.LoadContent();
            // Same placement rule as the right-trigger glyph, measured against the Shadow island
            // and its texture.
            this.x360TxtGlyphLT.Position = new Vector2(positions[7].X + shadowTexture.Width / 3 - 15f, positions[7].Y + shadowTexture.Height / 2 - 15f);
            this.x360TxtGlyphLT.Scale = new Vector2(2f, 2f);
            this.x360TxtGlyphLT.Text = "$XBOX360_LeftTrigger$";
        }

        /// <summary>
        /// Describes how this screen should react to gameplay controls.
        /// </summary>
        /// <param name="input">The input state.</param>
        public override void HandleInput(InputState input)
        {
            DistanceBetween2Positions(this.shipPosition, this.shipDestination);
            PlayerIndex playerIndex;
            // Each new press of X inverts showHelp, so one button opens and closes the overlay
            // that Draw paints last.
            if (input.IsNewButtonPress(Buttons.X, this.ControllingPlayer, out playerIndex))
            {
                if (!showHelp)
                {
                    showHelp = true;
                }
                else
                {
                    showHelp = false;
                }
            }

            // ExitScreen does not return from this method, so the input checks below still run in
            // the same call.
            if (input.IsNewButtonPress(Buttons.B, this.ControllingPlayer, out playerIndex))
            {
                this.ExitScreen();
            }

            // The right trigger jumps to Sea Floor and the left trigger to Shadow, as the glyphs
            // beside those islands show.
            if (input.IsNewButtonPress(Buttons.RightTrigger, this.ControllingPlayer, out playerIndex))
            {
                // The trigger unlock tests match the tests Draw uses to grey out islands: Sea
                // Floor needs maxLevel above 15 and Shadow above 17. Unlike the stick moves, the
                // triggers do not wait for destinationReached, so they can redirect the boat
                // mid-voyage.
                if (Engine.loadData.maxLevel > 15)
                {
                    this.travel = Travel.SeaFloor;
                }
            }

            if (input.IsNewButtonPress(Buttons.LeftTrigger, this.ControllingPlayer, out playerIndex))
            {
                if (Engine.loadData.maxLevel > 17)
                {
                    this.travel = Travel.Shadow;
                }
            }

            // A dispatches on the current target, but each selection method does nothing unless
            // destinationReached is set. Update sets that flag only while the boat lies within 5
            // pixels of the target's destination point, so A has no effect while sailing.
            if (input.IsNewButtonPress(Buttons.A, this.ControllingPlayer, out playerIndex))
            {
                if (travel == Travel.Industrial)
                {
                    this.Level1Selected();
                }
                else if (travel == Travel.Frostbite)
                {
                    this.Level2Selected();
                }
                else if (travel == Travel.BlackAsh)
                {
                    this.Level3Selected();
                }
                else if (travel == Travel.TropicalVillage)
                {
                    this.Level4Selected();
                }
                else if (travel == Travel.HighPass)
                {
                    this.Level5Selected();
                }
                else if (travel == Travel.Sky)
                {
                    this.SkyCitySelected();
                }
                else if (travel == Travel.SeaFloor)
                {
                    this.SeaFloorSelected();
                }
                else if (travel == Travel.Shadow)
                {
                    this.ShadowSelected();
                }
            }

            // Stick moves follow a fixed graph of neighbours and count only while the boat is
            // docked. Left goes from Black Ash to Tropical Village if maxLevel > 9, from
            // Industrial to High Pass if maxLevel > 12, from Frostbite or Sky to Industrial, and
            // from Sea Floor or Shadow to High Pass. From Tropical Village or High Pass, left does
            // nothing.
            if (input.IsMenuLeft(this.ControllingPlayer) && destinationReached)
            {
                if (this.travel == Travel.BlackAsh)
                {
                    if (Engine.loadData.maxLevel > 9)
                    {
                        this.travel = Travel.TropicalVillage;
                    }
                }
                else if (this.travel == Travel.Industrial)
                {
                    if (Engine.loadData.maxLevel > 12)
                    {
                        this.travel = Travel.HighPass;
                    }
                }
                else if (this.travel == Travel.Frostbite)
                {
                    this.travel = Travel.Industrial;
                }
                else if (this.travel == Travel.Sky)
                {
                    this.travel = Travel.Industrial;
                }
                else if (this.travel == Travel.SeaFloor || this.travel == Travel.Shadow)
                {
                    this.travel = Travel.HighPass;
                }
            }

            // Right goes from Tropical Village to Black Ash, from Black Ash or Sea Floor or Shadow
            // to Frostbite, and from High Pass to Industrial. From Industrial the Sky test comes
            // first, so once maxLevel exceeds 16 right leads to Sky, and Frostbite is then reached
            // from Sky by pressing down. With maxLevel of 3 or lower, neither Industrial branch
            // matches and the target stays put.
            if (input.IsMenuRight(this.ControllingPlayer) && destinationReached)
            {
                if (this.travel == Travel.TropicalVillage)
                {
                    this.travel = Travel.BlackAsh;
                }
                else if (this.travel == Travel.Industrial && Engine.loadData.maxLevel > 16)
                {
                    this.travel = Travel.Sky;
                }
                else if (this.travel == Travel.Industrial && Engine.loadData.maxLevel > 3 && Engine.loadData.maxLevel <= 16)
                {
                    this.travel = Travel.Frostbite;
                }
                else if (this.travel == Travel.BlackAsh)
                {
                    this.travel = Travel.Frostbite;
                }
                else if (this.travel == Travel.HighPass)
                {
                    this.travel = Travel.Industrial;
                }
                else if (this.travel == Travel.SeaFloor || this.travel == Travel.Shadow)
                {
                    this.travel = Travel.Frostbite;
                }
            }

            // Up goes from Tropical Village to High Pass if maxLevel > 12, from Frostbite to Sky
            // if maxLevel > 16, from Black Ash to Frostbite, and from Sea Floor or Shadow to
            // Industrial. Other islands ignore up.
            if (input.IsMenuUp(this.ControllingPlayer) && destinationReached)
            {
                if (this.travel == Travel.TropicalVillage)
                {
                    if (Engine.loadData.maxLevel > 12)
                    {
                        this.travel = Travel.HighPass;
                    }
                }
                else if (this.travel == Travel.Frostbite)
                {
                    if (Engine.loadData.maxLevel > 16)
                    {
                        this.travel = Travel.Sky;
                    }
                }
                else if (this.travel == Travel.BlackAsh)
                {
                    this.travel = Travel.Frostbite;
                }
                else if (this.travel == Travel.SeaFloor || this.travel == Travel.Shadow)
                {
                    this.travel = Travel.Industrial;
                }
            }

            // Down goes from High Pass to Tropical Village, from Frostbite to Black Ash if
            // maxLevel > 6, from Sky to Frostbite, and from Sea Floor or Shadow to Black Ash.
            // Other islands ignore down.
            if (input.IsMenuDown(this.ControllingPlayer) && destinationReached)
            {
                if (this.travel == Travel.HighPass)
                {
                    this.travel = Travel.TropicalVillage;
                }
                else if (this.travel == Travel.Frostbite)
                {
                    if (Engine.loadData.maxLevel > 6)
                    {
                        this.travel = Travel.BlackAsh;
                    }
                }
                else if (this.travel == Travel.Sky)
                {
                    this.travel = Travel.Frostbite;
                }
                else if (this.travel == Travel.SeaFloor || this.travel == Travel.Shadow)
                {
                    this.travel = Travel.BlackAsh;
                }
            }
        }

        /// <summary>
        /// The level1 selected.
        /// </summary>
        private void Level1Selected()
        {
            if (destinationReached)
            {
                // In all eight selection methods, the first MessageBoxScreen argument is the
                // island's Travel value plus one: 1 here for Industrial (0), up to 8 for Shadow
                // (7). The three strings are the labels passed to that screen.
                MessageBoxScreen level1Confirm = new MessageBoxScreen(1, "Industrial 1:1", "Industrial 1:2", "Industrial 1:3");
                this.ScreenManager.AddScreen(level1Confirm, this.ControllingPlayer);
            }
        }

        /// <summary>
        /// The level2 selected.
        /// </summary>
        private void Level2Selected()
        {
            if (destinationReached)
            {
                MessageBoxScreen level2Confirm = new MessageBoxScreen(2, "Frostbite 2:1", "Frostbite 2:2", "Frostbite 2:3");
                this.ScreenManager.AddScreen(level2Confirm, this.ControllingPlayer);
            }
        }

        /// <summary>
        /// The level3 selected.
        /// </summary>
        private void Level3Selected()
        {
            if (destinationReached)
            {
                MessageBoxScreen level3Confirm = new MessageBoxScreen(3, "Black Ash 3:1", "Black Ash 3:2", "Black Ash 3:3");
                this.ScreenManager.AddScreen(level3Confirm, this.ControllingPlayer);
            }
        }

        /// <summary>
        /// The level4 selected.
        /// </summary>
        private void Level4Selected()
        {
            if (destinationReached)
            {
                MessageBoxScreen level4Confirm = new MessageBoxScreen(4, "Tropical 4:1", "Tropical 4:2", "Tropical 4:3");
                this.ScreenManager.AddScreen(level4Confirm, this.ControllingPlayer);
            }
        }

        /// <summary>
        /// The level5 selected.
        /// </summary>
        private void Level5Selected()
        {
            if (destinationReached)
            {
                MessageBoxScreen level5Confirm = new MessageBoxScreen(5, "High Pass 5:1", "High Pass 5:2", "High Pass 5:3");
                this.ScreenManager.AddScreen(level5Confirm, this.ControllingPlayer);
            }
        }

        /// <summary>
        /// The shadow selected.
        /// </summary>
        private void ShadowSelected()
        {
            if (destinationReached)
            {
                // Shadow passes an empty middle label, while Sea Floor and Sky each pass one label
                // and two empty strings.
                MessageBoxScreen shadowConfirm = new MessageBoxScreen(8, "Shadow 6:1", "", "Shadow 6:2");
                this.ScreenManager.AddScreen(shadowConfirm, this.ControllingPlayer);
            }
        }

        /// <summary>
        /// The sea floor selected.
        /// </summary>
        private void SeaFloorSelected()
        {
            if (destinationReached)
            {
                // Sea Floor's number is 6 and Sky's is 7, which are again their Travel values plus
                // one, even though their positions slots are swapped.
                MessageBoxScreen seaFloorConfirm = new MessageBoxScreen(6, "Sea Floor", "", "");
                this.ScreenManager.AddScreen(seaFloorConfirm, this.ControllingPlayer);
            }
        }

        /// <summary>
        /// The sky city selected.
        /// </summary>
        private void SkyCitySelected()
        {
            if (destinationReached)
            {
                MessageBoxScreen skyCityConfirm = new MessageBoxScreen(7, "Sky City", "", "");
                this.ScreenManager.AddScreen(skyCityConfirm, this.ControllingPlayer);
            }
        }

        /// <summary>
        /// Updates the world map screen.
        /// </summary>
        /// <param name="gameTime">The game time.</param>
        /// <param name="otherScreenHasFocus">Determines if other screens have focus.</param>
        /// <param name="coveredByOtherScreen">Determines if the world map is covered by another screen.</param>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            // Each branch sets the destination to the island's corner plus a third of its texture
            // width and height, using integer division. For example, a 300 by 240 Industrial
            // texture gives (550 + 100, 125 + 80) = (650, 205). Arrival means within 5 pixels.
            // destReached is then incremented and clamped to 0..1, so it reads 1 while docked and
            // 0 otherwise. The check runs before this call's movement step, so arrival is flagged
            // on the update after the boat comes close.
            if (this.travel == Travel.Industrial)
            {
                shipDestination = new Vector2(
                    this.positions[0].X + this.industrialTexture.Width / 3,
                    this.positions[0].Y + this.industrialTexture.Height / 3);
                if (DistanceBetween2Positions(this.shipPosition, this.shipDestination) < 5f)
                {
                    this.destinationReached = true;
                    this.destReached++;
                    this.destReached = MathHelper.Clamp(this.destReached, 0, 1);
                }
                else
                {
                    this.destinationReached = false;
                    this.destReached = 0;
                }
            }
            else if (this.travel == Travel.Frostbite)
            {
                this.shipDestination = new Vector2(
                    this.positions[1].X + this.frostbiteTexture.Width / 3,
                    this.positions[1].Y + this.frostbiteTexture.Height / 3);
                if (DistanceBetween2Positions(this.shipPosition, this.shipDestination) < 5f)
                {
                    this.destinationReached = true;
                    this.destReached++;
                    this.destReached = MathHelper.Clamp(this.destReached, 0, 1);
                }
                else
                {
                    this.destinationReached = false;
                    this.destReached = 0;
                }
            }
            else if (this.travel == Travel.BlackAsh)
            {
                // Black Ash is the only island whose destination point is pushed a further 50
                // pixels down.
                this.shipDestination = new Vector2(
                    this.positions[2].X + this.blackashTexture.Width / 3,
                    this.positions[2].Y + this.blackashTexture.Height / 3 + 50f);
                if (DistanceBetween2Positions(this.shipPosition, this.shipDestination) < 5f)
                {
                    this.destinationReached = true;
                    this.destReached++;
                    this.destReached = MathHelper.Clamp(this.destReached, 0, 1);
                }
                else
                {
                    this.destinationReached = false;
                    this.destReached = 0;
                }
            }
            else if (this.travel == Travel.TropicalVillage)
            {
                this.shipDestination = new Vector2(
                    this.positions[3].X + this.tropicalvillageTexture.Width / 3,
                    this.positions[3].Y + this.tropicalvillageTexture.Height / 3);
                if (DistanceBetween2Positions(this.shipPosition, this.shipDestination) < 5f)
                {
                    this.destinationReached = true;
                    this.destReached++;
                    this.destReached = MathHelper.Clamp(this.destReached, 0, 1);
                }
                else
                {
                    this.destinationReached = false;
                    this.destReached = 0;
                }
            }
            else if (this.travel == Travel.HighPass)
            {
                this.shipDestination = new Vector2(
                    this.positions[4].X + this.highpassTexture.Width / 3,
                    this.positions[4].Y + this.highpassTexture.Height / 3);
                if (DistanceBetween2Positions(this.shipPosition, this.shipDestination) < 5f)
                {
                    this.destinationReached = true;
                    this.destReached++;
                    this.destReached = MathHelper.Clamp(this.destReached, 0, 1);
                }
                else
                {
                    this.destinationReached = false;
                    this.destReached = 0;
                }
            }
            else if (this.travel == Travel.Sky)
            {
                this.shipDestination = new Vector2(
                    this.positions[5].X + this.skyislandTexture.Width / 3,
                    this.positions[5].Y + this.skyislandTexture.Height / 3);
                if (DistanceBetween2Positions(this.shipPosition, this.shipDestination) < 5f)
                {
                    this.destinationReached = true;
                    this.destReached++;
                    this.destReached = MathHelper.Clamp(this.destReached, 0, 1);
                }
                else
                {
                    this.destinationReached = false;
                    this.destReached = 0;
                }
            }
            else if (this.travel == Travel.SeaFloor)
            {
                this.shipDestination = new Vector2(
                    this.positions[6].X + this.seafloorTexture.Width / 3,
                    this.positions[6].Y + this.seafloorTexture.Height / 3);
                if (DistanceBetween2Positions(this.shipPosition, this.shipDestination) < 5f)
                {
                    this.destinationReached = true;
                    this.destReached++;
                    this.destReached = MathHelper.Clamp(this.destReached, 0, 1);
                }
                else
                {
                    this.destinationReached = false;
                    this.destReached = 0;
                }
            }
            else if (this.travel == Travel.Shadow)
            {
                this.shipDestination = new Vector2(
                    this.positions[7].X + this.shadowTexture.Width / 3,
                    this.positions[7].Y + this.shadowTexture.Height / 3);
                if (DistanceBetween2Positions(this.shipPosition, this.shipDestination) < 5f)
                {
                    this.destinationReached = true;
                    this.destReached++;
                    this.destReached = MathHelper.Clamp(this.destReached, 0, 1);
                }
                else
                {
                    this.destinationReached = false;
                    this.destReached = 0;
                }
            }

            // This turns the angle into a unit vector toward the destination. With θ = atan2(dx,
            // dy), sin θ = dx / r and cos θ = dy / r, and the helper returns -θ. Then cos(-θ +
            // π/2) = sin θ and sin(-θ + π/2) = cos θ, so the velocity is (dx, dy) / r × 2.5. For
            // example, from (550, 125) to (650, 205) the offset is dx 100 and dy 80, with r ≈
            // 128.1, giving a velocity of about (1.95, 1.56).
            float angle = RadianAngleBetween2DPlayerTarget(this.shipPosition, this.shipDestination);

            this.shipVelocity = new Vector2(
                (float)Math.Cos(angle + MathHelper.PiOver2),
                (float)Math.Sin(angle + MathHelper.PiOver2)) * 2.5f;

            // The boat moves a fixed 2.5 pixels per Update call, not scaled by elapsed time. The
            // stop distance of 3 is under the arrival radius of 5. A boat more than 3 pixels away
            // steps 2.5 closer along a straight line, so it halts between 0.5 and 3 pixels short,
            // inside the arrival radius. The velocity is still recomputed while stopped and points
            // along the remaining offset, which keeps the approach direction, so the facing that
            // Draw derives from it holds while docked.
            float distance = DistanceBetween2Positions(this.shipPosition, this.shipDestination);

            if (distance > 3f)
            {
                this.shipPosition += this.shipVelocity;
            }
        }

        /// <summary>
        /// This is called when the world map screen should draw itself.
        /// </summary>
        /// <param name="gameTime">The game time.</param>
        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = this.ScreenManager.SpriteBatch;

            // Begin with no arguments uses deferred sorting, so sprites layer in call order: map,
            // islands, boat, legend glyphs, and the help overlay on top. The glyphs drawn here
            // were built with this same SpriteBatch, and their Draw calls come between this Begin
            // and End.
            spriteBatch.Begin();

            spriteBatch.Draw(this.worldMap, Vector2.Zero, Color.White);
            // Each island takes one of three tints: Gray while locked, Yellow when it is the
            // travel target, and Black otherwise. maxLevel must exceed 0 for Industrial, 3 for
            // Frostbite, 6 for Black Ash, 9 for Tropical Village, 12 for High Pass, 15 for Sea
            // Floor, 16 for Sky and 17 for Shadow. The lock test is checked first, so a locked
            // target stays Gray, as Industrial does when maxLevel is 0.
            if (Engine.loadData.maxLevel > 0)
            {
                if (this.travel == Travel.Industrial)
                {
                    spriteBatch.Draw(this.industrialTexture, this.positions[0], Color.Yellow);
                }
                else
                {
                    spriteBatch.Draw(this.industrialTexture, this.positions[0], Color.Black);
                }
            }
            else
            {
                spriteBatch.Draw(this.industrialTexture, this.positions[0], Color.Gray);
            }

            if (Engine.loadData.maxLevel > 3)
            {
                if (this.travel == Travel.Frostbite)
                {
                    spriteBatch.Draw(this.frostbiteTexture, this.positions[1], Color.Yellow);
                }
                else
                {
                    spriteBatch.Draw(this.frostbiteTexture, this.positions[1], Color.Black);
                }
            }
            else
            {
                spriteBatch.Draw(this.frostbiteTexture, this.positions[1], Color.Gray);
            }

            if (Engine.loadData.maxLevel > 6)
            {
                if (this.travel == Travel.BlackAsh)
                {
                    spriteBatch.Draw(this.blackashTexture, this.positions[2], Color.Yellow);
                }
                else
                {
                    spriteBatch.Draw(this.blackashTexture, this.positions[2], Color.Black);
                }
            }
            else
            {
                spriteBatch.Draw(this.blackashTexture, this.positions[2], Color.Gray);
            }

            if (Engine.loadData.maxLevel > 9)
            {
                if (this.travel == Travel.TropicalVillage)
                {
                    spriteBatch.Draw(this.tropicalvillageTexture, this.positions[3], Color.Yellow);
                }
                else
                {
                    spriteBatch.Draw(this.tropicalvillageTexture, this.positions[3], Color.Black);
                }
            }
            else
            {
                spriteBatch.Draw(this.tropicalvillageTexture, this.positions[3], Color.Gray);
            }

            if (Engine.loadData.maxLevel > 12)
            {
                if (this.travel == Travel.HighPass)
                {
                    spriteBatch.Draw(this.highpassTexture, this.positions[4], Color.Yellow);
                }
                else
                {
                    spriteBatch.Draw(this.highpassTexture, this.positions[4], Color.Black);
                }
            }
            else
            {
                spriteBatch.Draw(this.highpassTexture, this.positions[4], Color.Gray);
            }

            if (Engine.loadData.maxLevel > 15)
            {
                if (this.travel == Travel.SeaFloor)
                {
                    spriteBatch.Draw(this.seafloorTexture, this.positions[6], Color.Yellow);
                }
                else
                {
                    spriteBatch.Draw(this.seafloorTexture, this.positions[6], Color.Black);
                }

                // The right-trigger glyph appears only once Sea Floor is unlocked, matching the
                // maxLevel > 15 test that HandleInput applies to that trigger.
                x360TxtGlyphRT.Draw(Color.Black);
            }
            else
            {
                spriteBatch.Draw(this.seafloorTexture, this.positions[6], Color.Gray);
            }

            if (Engine.loadData.maxLevel > 16)
            {
                if (this.travel == Travel.Sky)
                {
                    spriteBatch.Draw(this.skyislandTexture, this.positions[5], Color.Yellow);
                }
                else
                {
                    spriteBatch.Draw(this.skyislandTexture, this.positions[5], Color.Black);
                }
            }
            else
            {
                spriteBatch.Draw(this.skyislandTexture, this.positions[5], Color.Gray);
            }

            if (Engine.loadData.maxLevel > 17)
            {
                if (this.travel == Travel.Shadow)
                {
                    spriteBatch.Draw(this.shadowTexture, this.positions[7], Color.Yellow);
                }
                else
                {
                    spriteBatch.Draw(this.shadowTexture, this.positions[7], Color.Black);
                }

                // The left-trigger glyph appears only once Shadow is unlocked, matching the
                // maxLevel > 17 test that HandleInput applies to that trigger.
                x360TxtGlyphLT.Draw(Color.Black);
            }
            else
            {
                spriteBatch.Draw(this.shadowTexture, this.positions[7], Color.Gray);
            }

            // The boat is mirrored whenever the last computed velocity has a negative X. With a
            // null source rectangle and zero origin, the flip happens inside the same screen
            // rectangle, so the boat does not jump sideways when it turns.
            if (this.shipVelocity.X < 0)
            {
                spriteBatch.Draw(this.ship, this.shipPosition, null, Color.White, 0f, Vector2.Zero, 1f, SpriteEffects.FlipHorizontally, 0f);
            }
            else
            {
                spriteBatch.Draw(this.ship, this.shipPosition, Color.White);
            }

            this.x360TxtGlyphA.Draw(Color.Black);
            this.x360TxtGlyphLS.Draw(Color.Black);
            this.x360TxtGlyphX.Draw(Color.Blue);
            this.x360TxtGlyphBack.Draw(Color.Black);

            // The help overlay is drawn at the origin after everything else, so it covers the map
            // and legend while showHelp is set.
            if (showHelp)
            {
                spriteBatch.Draw(this.helpTexture, Vector2.Zero, Color.White);
            }

            spriteBatch.End();
        }

        /// <summary>
        /// Calculates the angle between a player and target.
        /// </summary>
        /// <param name="aPlayer">The player position.</param>
        /// <param name="aTarget">The target position.</param>
        /// <returns>The angle between a player and target.</returns>
        private static float RadianAngleBetween2DPlayerTarget(Vector2 aPlayer, Vector2 aTarget)
        {
            // The arguments are swapped from the usual atan2(y, x) order and the result is
            // negated, so only after Update adds π/2 does the angle point from aPlayer to aTarget.
            // When the two points coincide, Math.Atan2(0, 0) returns 0.
            return -(float)Math.Atan2(aTarget.X - aPlayer.X, aTarget.Y - aPlayer.Y);
        }

        /// <summary>
        /// Calculates the distance between the two positions
        /// </summary>
        /// <param name="position1">The first position</param>
        /// <param name="position2">The second position</param>
        /// <returns>The distance between the two positions</returns>
        private static float DistanceBetween2Positions(Vector2 position1, Vector2 position2)
        {
            // This is the plain Euclidean distance, the same value as Vector2.Distance. Math.Pow
            // works in double, and the result is cast back to float.
            float X = (position1.X - position2.X);
            float Y = (position1.Y - position2.Y);
            return (float)Math.Sqrt(Math.Pow(X, 2) + Math.Pow(Y, 2));
        }
    }
}
