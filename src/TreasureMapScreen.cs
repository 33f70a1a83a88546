/*
 * Shows a scaled-down map of the current level's tile grid with its animated tiles, artifacts and
 * players, or a text message when no map can be shown for the level. LoadContent loads the
 * textures, reads the level's tile array and checks once, through IsMapPurchased, whether the map
 * may be shown. HandleInput scrolls mapPosition2 in whole tiles and clamps it. Update turns
 * mapPosition2 into a pixel offset and a range of columns, and Draw uses both. Cancelling raises
 * Cancelled and then exits the screen.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;

namespace GarlaRa
{
    /// <summary>
    /// Holds the scroll position in tile units (mapPosition2) and a pixel offset derived from it
    /// each Update (mapPosition), so Draw always works from the latest input.
    /// </summary>
    class TreasureMapScreen : GameScreen
    {
        #region Fields

        /// <summary>
        /// Source of the level data drawn here (tiles, animated tiles, artifacts, second player)
        /// and of the purchase flags checked in IsMapPurchased.
        /// </summary>
        private Player player;

        Texture2D playerTexture;
        Texture2D player2Texture;
        Texture2D artifactTexture;
        Texture2D animTexture;
        Texture2D helpTexture;
        Texture2D buttonBack;
        bool showHelp = false;

        XBox360TextGlyph x360TxtGlyphB;
        XBox360TextGlyph x360TxtGlyphX;
        XBox360TextGlyph x360TxtGlyphLS;

        /// <summary>
        /// Indexed [column, row]: GetLength(0) is the level width in tiles and GetLength(1) its
        /// height, and both bound scrolling and drawing.
        /// </summary>
        Tile[,] tiles;

        /// <summary>
        /// mapPosition is in screen pixels and is rebuilt in Update as -(mapPosition2 * 20); for
        /// example, mapPosition2 (10, 2) gives mapPosition (-200, -40). mapPosition2 counts the
        /// tiles scrolled from the top-left.
        /// </summary>
        private Vector2 mapPosition = Vector2.Zero;
        private Vector2 mapPosition2 = Vector2.Zero;

        /// <summary>
        /// On-screen size of one map cell in pixels; this differs from Tile.Width and Tile.Height,
        /// which divide world positions into cells.
        /// </summary>
        private static int tileWidth = 20;
        private static int tileHeight = 20;
        /// <summary>
        /// Screen-space window used to cull what Draw renders; the exact test differs between tiles
        /// and the other markers.
        /// </summary>
        Rectangle viewportRect = new Rectangle(60, 60, 1160, 600); 
        /// <summary>
        /// Column span used both for the right scroll limit (width - 58) and for the right edge of
        /// the drawn columns (scroll + 58).
        /// </summary>
        private static int tileScreenWidth = 64;
        bool showCurrentMap;
        /// <summary>
        /// Half-open column range [screenleft, screenright) that Draw loops over, computed in
        /// Update.
        /// </summary>
        int screenleft, screenright;

        #endregion

        #region Initialization

        /// <summary>
        /// Raised with the cancelling player's index just before ExitScreen.
        /// </summary>
        public event EventHandler<PlayerIndexEventArgs> Cancelled;

        public TreasureMapScreen(Player player)
        {
            this.player = player;
        }


        /// <summary>
        /// Loads graphics content.
        /// </summary>
        public override void LoadContent()
        {
            ContentManager content = ScreenManager.Game.Content;

            this.x360TxtGlyphB = new XBox360TextGlyph(this.ScreenManager.SpriteBatch, this.ScreenManager.Font, ScreenManager.Game.Content);
            this.x360TxtGlyphB.LoadContent();
            this.x360TxtGlyphB.Scale = Vector2.One;
            this.x360TxtGlyphB.Text = "$XBOX360_B$ Back";
            this.x360TxtGlyphX = new XBox360TextGlyph(this.ScreenManager.SpriteBatch, this.ScreenManager.Font, ScreenManager.Game.Content);
            this.x360TxtGlyphX.LoadContent();
            this.x360TxtGlyphX.Scale = Vector2.One;
            this.x360TxtGlyphX.Text = "$XBOX360_X$ Help";
            this.x360TxtGlyphLS = new XBox360TextGlyph(this.ScreenManager.SpriteBatch, this.ScreenManager.Font, ScreenManager.Game.Content);
            this.x360TxtGlyphLS.LoadContent();
            this.x360TxtGlyphLS.Scale = Vector2.One;
            this.x360TxtGlyphLS.Text = "$XBOX360_LeftThumbstick$ Move";

            playerTexture = content.Load<Texture2D>("Sprites/Player/Jump");
            player2Texture = content.Load<Texture2D>("Sprites/Player2/Jump");
            artifactTexture = content.Load<Texture2D>("Tiles/artifact");
            helpTexture = content.Load<Texture2D>("Large/Menu/Help/TreasureHelp");
            buttonBack = content.Load<Texture2D>("Large/Menu/buttonBackground");

            // Levels 7, 8, 9 and 18 use the lava frames and every other level uses the bat frames;
            // the map draws only the first frame.
            if (GameplayScreen.currentLevelNum == 7 || GameplayScreen.currentLevelNum == 8 || GameplayScreen.currentLevelNum == 9 || GameplayScreen.currentLevelNum == 18)
                animTexture = content.Load<Texture2D>("AnimatedTiles/lava_flow");
            else
                animTexture = content.Load<Texture2D>("AnimatedTiles/test_bat");

            // The map is checked only once at load, so a flag that changes while the screen is
            // open has no effect until the screen is loaded again.
            showCurrentMap = IsMapPurchased(GameplayScreen.currentLevelNum);

            // The level's own array is shared here, not copied, so the map reflects its current
            // contents.
            tiles = player.Level.tiles;

        }


        #endregion

        #region Handle Input


        /// <summary>
        /// Responds to user input, moving the map, toggling the help
        /// or leaving the screen.
        /// </summary>
        /// funktioniert nur mit 1 spieler
        public override void HandleInput(InputState input)
        {
            // Receives the index of the player whose press matched; only the cancel branch makes
            // use of it.
            PlayerIndex playerIndex;

            #region controller

            // move with thumbstick/dpad
            GamePadState gamePadState = GamePad.GetState(LogicalGamer.GetPlayerIndex(LogicalGamerIndex.One), GamePadDeadZone.Circular);
            // left stick
            if (gamePadState.ThumbSticks.Left.X < -0.25f)
            {
                // The stick checks run on every call, so holding it scrolls one tile per frame.
                // The d-pad below uses new presses only and steps one tile per press. Both can add
                // to the same frame.
                mapPosition2.X--;
            }
            if (gamePadState.ThumbSticks.Left.X > 0.25f)
            {
                mapPosition2.X++;
            }
            if (gamePadState.ThumbSticks.Left.Y < -0.25f)
            {
                // Stick Y is positive when pushed up, while map rows grow downward, so the sign is
                // flipped here.
                mapPosition2.Y++;
            }
            if (gamePadState.ThumbSticks.Left.Y > 0.25f)
            {
                mapPosition2.Y--;
            }
            // dpad
            if (input.IsNewButtonPress(Buttons.DPadLeft, ControllingPlayer, out playerIndex))
            {
                mapPosition2.X--;
            }
            if (input.IsNewButtonPress(Buttons.DPadRight, ControllingPlayer, out playerIndex))
            {
                mapPosition2.X++;
            }
            if (input.IsNewButtonPress(Buttons.DPadDown, ControllingPlayer, out playerIndex))
            {
                mapPosition2.Y++;
            }
            if (input.IsNewButtonPress(Buttons.DPadUp, ControllingPlayer, out playerIndex))
            {
                mapPosition2.Y--;
            }

            // correct map pos
            mapPosition2.X = MathHelper.Clamp(mapPosition2.X, 0, tiles.GetLength(0) - tileScreenWidth + 6);
            // The upper bounds are width - 58 and height - 30 tiles; for example, 200 columns
            // allow X from 0 to 142.
            mapPosition2.Y = MathHelper.Clamp(mapPosition2.Y, 0, tiles.GetLength(1) - 36 + 6);

            // x button
            if (input.IsNewButtonPress(Buttons.X, ControllingPlayer, out playerIndex))
            {
                // Toggles the help overlay that Draw shows on top of the map.
                if (showHelp) showHelp = false;
                else showHelp = true;
            }

            // back
            if (input.IsMenuCancel(ControllingPlayer, out playerIndex))
            {
                // Listeners are notified before ExitScreen, so they still see this screen while it
                // is live.
                if (Cancelled != null)
                    Cancelled(this, new PlayerIndexEventArgs(playerIndex));

                ExitScreen();
            }
            #endregion
        }

        #endregion

        #region Update and Draw


        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
            // Starts 80 columns left of the scroll position, floored at 0, and ends 58 columns
            // right, capped at the width; for example, X = 100 on a 200-wide level loops over
            // columns 20 to 157. Draw's viewport test then skips anything off-screen.
            screenleft = ((int)(mapPosition2.X) - 80);
            if (screenleft < 0) { screenleft = 0; }

            screenright = ((int)(mapPosition2.X) + tileScreenWidth - 6);
            if (screenright > tiles.GetLength(0)) { screenright = tiles.GetLength(0); }

            // Negated so that scrolling right moves the drawn map left.
            mapPosition = -(mapPosition2 * tileWidth);
        }

        /// <summary>
        /// Draws the map screen.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            SpriteFont font = ScreenManager.Font;

            // Dims the screen underneath to two thirds of the transition alpha so the map stands
            // out.
            ScreenManager.FadeBackBufferToBlack(TransitionAlpha * 2 / 3);

            spriteBatch.Begin();

            if (showCurrentMap == true)
            {
                // Every row is visited, but only the columns computed in Update.
                for (int layer = 0; layer <= tiles.GetLength(1) - 1; ++layer)
                {
                    for (int x = screenleft; x < screenright; ++x)
                    {
                        // The +3 gives a three-cell margin; for example, column 10 with
                        // mapPosition2.X = 5 lands at 13 * 20 - 100 = 160 px.
                        Vector2 position = mapPosition + (new Vector2(x + 3, layer + 3) * new Vector2(tileWidth, tileHeight));

                        if (tiles[x, layer].Texture != null)
                        {
                            // The size scales with how many Tile units the texture spans, so a
                            // texture twice Tile.Width wide gets a 40 px cell.
                            Rectangle rec = new Rectangle(int.Parse(position.X.ToString()), int.Parse(position.Y.ToString()), tileWidth * (tiles[x, layer].Texture.Width / Tile.Width), tileHeight * (tiles[x, layer].Texture.Height / Tile.Height));

                            // A tile is drawn if its top-left or its bottom-right corner is inside
                            // the viewport, so tiles cut by the edge still appear.
                            if (viewportRect.Contains(new Point(rec.X, rec.Y)) || viewportRect.Contains(new Point(rec.X + rec.Width, rec.Y + rec.Height)))
                            {
                                // The checkpoint and exit textures are compared by reference with
                                // the content manager's cached assets. A matching tile gets a
                                // yellow backing drawn before the tile itself.
                                if (tiles[x, layer].Texture == player.Level.Content.Load<Texture2D>("Tiles/checkpointRed"))
                                {
                                    spriteBatch.Draw(ScreenManager.BlankTexture, rec, Color.Yellow);
                                }
                                if (tiles[x, layer].Texture == player.Level.Content.Load<Texture2D>("Tiles/Exit"))
                                {
                                    spriteBatch.Draw(ScreenManager.BlankTexture, rec, Color.Yellow);
                                }

                                spriteBatch.Draw(tiles[x, layer].Texture, rec, Color.White);
                            }
                        }
                    }
                }

                // draw animtiles
                foreach (AnimTile a in player.Level.animTile)
                {
                    // World pixels are divided into cells and offset by the same 3-cell margin;
                    // the int casts drop fractions, so a marker snaps to its cell.
                    Vector2 pos = new Vector2((a.Position.X / Tile.Width) + 3, (a.Position.Y / Tile.Height) + 3);
                    Rectangle r = new Rectangle(((int)pos.X * tileWidth) + (int)mapPosition.X, ((int)pos.Y * tileHeight) + (int)mapPosition.Y, tileWidth, tileHeight);

                    // Unlike tiles, markers are drawn only when the whole rectangle fits inside
                    // the viewport.
                    if (viewportRect.Contains(r))
                        spriteBatch.Draw(animTexture, r, new Rectangle(0, 0, 64, 48), Color.White);
                }

                // draw artifacts
                foreach (Artifact a in player.Level.artifacts)
                {
                    // Artifacts get a yellow backing so they stand out from the tiles around them.
                    Vector2 pos = new Vector2((a.Position.X / Tile.Width) + 3, (a.Position.Y / Tile.Height) + 3);
                    Rectangle r = new Rectangle(((int)pos.X * tileWidth) + (int)mapPosition.X, ((int)pos.Y * tileHeight) + (int)mapPosition.Y, tileWidth, tileHeight);

                    if (viewportRect.Contains(r))
                    {
                        spriteBatch.Draw(ScreenManager.BlankTexture, r, Color.Yellow);
                        spriteBatch.Draw(artifactTexture, r, Color.White);
                    }
                }

                // draw player
                Vector2 playerPosition = new Vector2((player.Position.X / Tile.Width) + 3, (player.Position.Y / Tile.Height) + 1);
                // The +1 row offset and double height make the rectangle cover the two cells just
                // above grid row p + 3, where p is the player's cell row.
                Rectangle playerRect = new Rectangle(((int)playerPosition.X * tileWidth) + (int)mapPosition.X, ((int)playerPosition.Y * tileHeight) + (int)mapPosition.Y, tileWidth, tileHeight * 2);

                if (viewportRect.Contains(playerRect))
                {
                    spriteBatch.Draw(ScreenManager.BlankTexture, playerRect, Color.Yellow);
                    spriteBatch.Draw(playerTexture, playerRect, Color.White);
                }

                // The second player is drawn only when the level has one, using the same placement
                // rule as the first.
                if (player.Level.Player2 != null)
                {
                    Vector2 playerPosition2 = new Vector2((player.Level.Player2.Position.X / Tile.Width) + 3, (player.Level.Player2.Position.Y / Tile.Height) + 1);
                    Rectangle player2Rect = new Rectangle(((int)playerPosition2.X * tileWidth) + (int)mapPosition.X, ((int)playerPosition2.Y * tileHeight) + (int)mapPosition.Y, tileWidth, tileHeight * 2);

                    if (viewportRect.Contains(player2Rect))
                    {
                        spriteBatch.Draw(ScreenManager.BlankTexture, player2Rect, Color.Yellow);
                        spriteBatch.Draw(player2Texture, player2Rect, Color.White);
                    }
                }

                // This reads the X glyph's position before the next lines set it, so each frame
                // uses the value from the previous frame.
                spriteBatch.Draw(buttonBack, new Rectangle((int)x360TxtGlyphX.Position.X, (int)x360TxtGlyphX.Position.Y - 3, 535, 100), null, Color.White);
                // The three prompts sit on the bottom edge of the title-safe area at x = 1000, 800
                // and 600. The help image is drawn after them, so it covers them.
                x360TxtGlyphB.Position = new Vector2(1000, ScreenManager.TitleSafe.Y + ScreenManager.TitleSafe.Height);
                x360TxtGlyphLS.Position = new Vector2(800, ScreenManager.TitleSafe.Y + ScreenManager.TitleSafe.Height);
                x360TxtGlyphX.Position = new Vector2(600, ScreenManager.TitleSafe.Y + ScreenManager.TitleSafe.Height);
                x360TxtGlyphB.Draw(Color.Black);
                x360TxtGlyphX.Draw(Color.Black);
                x360TxtGlyphLS.Draw(Color.Black);

                // help
                if (showHelp)
                    spriteBatch.Draw(helpTexture, new Vector2(500, 0), Color.White);
            }
            else
            {
                // The size is measured from the "not available" text and centres both messages.
                Vector2 size = font.MeasureString("Map not available");

                // IsMapPurchased has no flag for these levels, so they always land here and show
                // "not available". Every other level without a purchase shows "not purchased".
                if (GameplayScreen.currentLevelNum == 0 ||
                    GameplayScreen.currentLevelNum == 3 ||
                    GameplayScreen.currentLevelNum == 6 ||
                    GameplayScreen.currentLevelNum == 9 ||
                    GameplayScreen.currentLevelNum == 12 ||
                    GameplayScreen.currentLevelNum == 15 ||
                    GameplayScreen.currentLevelNum == 19)
                { spriteBatch.DrawString(font, "Map not available", new Vector2(ScreenManager.TitleSafe.Width / 2 - size.X / 2, ScreenManager.TitleSafe.Height / 2 - size.Y / 2), Color.Black); }
                else
                { spriteBatch.DrawString(font, "Map not purchased", new Vector2(ScreenManager.TitleSafe.Width / 2 - size.X / 2, ScreenManager.TitleSafe.Height / 2 - size.Y / 2), Color.Black); }
                // Places the Back prompt 50 px below the centred message.
                x360TxtGlyphB.Position = new Vector2(ScreenManager.TitleSafe.Width / 2 - size.X / 2, ScreenManager.TitleSafe.Height / 2 + 50 - size.Y / 2);
                x360TxtGlyphB.Draw(Color.Black);
            }

            spriteBatch.End();
        }


        #endregion

        #region Map purchase check
        /// <summary>
        /// Returns true if the map for the given level has been purchased.
        /// </summary>
        private bool IsMapPurchased(int curLevel)
        {

            // Each level maps to one flag: pairs 1-2, 4-5, 7-8, 10-11 and 13-14 share one, and 16,
            // 17 and 18 each have their own. For example, level 8 checks the blackash flag. Any
            // other number returns false.
            bool ret = false;
            if (curLevel == 1 || curLevel == 2)
            {
                if (player.industrialMapPurchased == true)
                {
                    ret = true;
                }
            }
            if (curLevel == 4 || curLevel == 5)
            {
                if (player.frostbiteMapPurchased == true)
                {
                    ret = true;
                }
            }
            if (curLevel == 7 || curLevel == 8)
            {
                if (player.blackashMapPurchased == true)
                {
                    ret = true;
                }
            }
            if (curLevel == 10 || curLevel == 11)
            {
                if (player.tropicalvillageMapPurchased == true)
                {
                    ret = true;
                }
            }
            if (curLevel == 13 || curLevel == 14)
            {
                if (player.highpassMapPurchased == true)
                {
                    ret = true;
                }
            }
            if (curLevel == 16)
            {
                if (player.seafloorMapPurchased == true)
                {
                    ret = true;
                }
            }
            if (curLevel == 17)
            {
                if (player.skyMapPurchased == true)
                {
                    ret = true;
                }
            }
            if (curLevel == 18)
            {
                if (player.shadowMapPurchased == true)
                {
                    ret = true;
                }
            }
            return ret;
        }
        #endregion
    }
}
