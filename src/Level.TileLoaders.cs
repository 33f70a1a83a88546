/*
 * Builds the level's tile grid one cell at a time and answers collision queries against it. Each
 * loader turns a map cell into a Tile. Cells that stand for an actor (player, enemy, boss,
 * artifact, apple, hazard) create that object at a point derived from GetBounds, add it to a level
 * list or array, and return a passable tile with no texture. Only LoadTile and LoadExitTile give
 * the tile a texture. The collision methods map pixel positions or cell indices onto the tiles
 * array, whose first dimension is x and second is y, and treat coordinates outside the grid by
 * fixed rules.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
namespace GarlaRa
{
    partial class Level : IDisposable
    {
        //loads Tiles from Tilesheet
        private Tile LoadTile(string name, TileCollision collision)
        {
            // The asset name is the texture name under the Tiles folder, loaded through the
            // level's Content manager, which Dispose later unloads.
            return new Tile(Content.Load<Texture2D>("Tiles/" + name), collision);
           
        }

        //loads animated Tiles from Tilesheet
        private Tile LoadAnimatedTile(int x, int y, Texture2D texture, TileCollision collision)
        {
            // The animation is placed at a fixed offset from the cell centre. The Tile itself
            // carries no texture, so the cell's image comes only from the AnimTile added to
            // animTile.
            Point center = GetBounds(x, y).Center;

            animTile.Add(new AnimTile(this, new Vector2(center.X - 32, center.Y - 24), texture));

            return new Tile(null, collision);
        }
        private Tile LoadVarietyTile(string baseName, int variationCount, TileCollision collision)
        {
            // Random.Next(n) returns 0 to n-1. With variationCount 3, the texture is baseName0,
            // baseName1 or baseName2. With 0 it always returns 0; a negative count throws.
            int index = random.Next(variationCount);
            return LoadTile(baseName + index, collision);
        }
        
        private Tile LoadArtifactTile(int x, int y)
        {
            // Artifacts are anchored at the cell centre, unlike enemies, which stand on the cell's
            // bottom centre.
            Point center = GetBounds(x, y).Center;

            artifacts.Add(new Artifact(this, new Vector2(center.X, center.Y), 100));

            return new Tile(null, TileCollision.Passable);
        }
        private Tile LoadAppleTile(int x, int y)
        {
            // Create a new point
            Rectangle bounds = GetBounds(x, y);
            Point center = bounds.Center;

            if (GameplayScreen.currentLevelNum == 6) //Creation of icesickle enemies on level 5
            {
                // The hazard arrays are recreated on every call. If a level has several such
                // cells, only the objects from the last one remain.
                icesickles = new GameObject[4];
                for (int i = 0; i < 4; i++)
                {
                    icesickles[i] = new GameObject(content.Load<Texture2D>("Sprites/ice_1"));
                    // Next(0, 11) yields 0..10, so after the +5 the icesickles start in columns
                    // 5..15 of row 0, scaled to pixels by Tile.Size.
                    int posX = random.Next(0, 11);
                    icesickles[i].position = new Vector2(posX + 5, 0) * Tile.Size;
                    icesickles[i].alive = true;
                }

            }
            else if (GameplayScreen.currentLevelNum == 9) //Creation of fireballs on level 8
            {
                fireballs = new GameObject[4];
                for (int i = 0; i < 4; i++)
                {
                    fireballs[i] = new GameObject(content.Load<Texture2D>("Sprites/Level3boss/fireball"));
                    // Next(3, 17) yields 3..16, so fireballs start in columns 3..16 on row 15.
                    int posX = random.Next(3, 17);
                    fireballs[i].position = new Vector2(posX, 15) * Tile.Size;
                    fireballs[i].alive = true;
                }

            }
            else if (GameplayScreen.currentLevelNum == 15) //create squidarms on level 14
            {
                squidArm = new GameObject[3];
                for (int i = 0; i < 3; i++)
                {
                    squidArm[i] = new GameObject(content.Load<Texture2D>("Sprites/Level5Boss/boss_arm"));
                    // randomNum 0, 1 or 2 gives column 5, 10 or 15, so arms can only appear at
                    // those three spots on row 15.
                    int randomNum = random.Next(3);
                    squidArm[i].position = new Vector2((randomNum+1)*5, 15) * Tile.Size;
                    squidArm[i].alive = true;
                }

            }

            else if (GameplayScreen.currentLevelNum == 17)//create  the apples yummi!!!
            {
                Point position = GetBounds(x, y).Center;

                // Apples are created only on this level number; on every other level the cell adds
                // no apple.
                apples.Add(new Apple(this, new Vector2(position.X, position.Y)));

                // Loaded tiles are always passable.
                return new Tile(null, TileCollision.Passable);
            }
            return new Tile(null, TileCollision.Passable);
        }

        public Tile LoadRespawnTile(int x, int y, int randomNum)
        {
            // The spawn point is the bottom centre of the cell, so the new enemy stands on the
            // cell's floor.
            Vector2 position = RectangleExtensions.GetBottomCenter(GetBounds(x, y));


            if (GameplayScreen.currentLevelNum == 3) //respawn more robots on level 2
            {
                // randomNum picks one of three enemy types. Any value other than 0, 1 or 2, or any
                // level other than the two checked, spawns nothing but still yields a passable
                // tile.
                if (randomNum == 0)
                {
                    wrenchbot.Add(new Wrenchbot(this, position, "Wrenchbot", 1));
                }
                if (randomNum == 1)
                {
                    sniperbot.Add(new Sniperbot(this, position, "Sniperbot", 1));
                }
                if (randomNum == 2)
                {
                    hammerbot.Add(new Hammerbot(this, position, "Hammerbot", 1));
                }
            }

            else if (GameplayScreen.currentLevelNum == 12)//respawn more monkey men on level 11
            {


                if (randomNum == 0)
                {
                    monkee.Add(new Monkee(this, position, "Monkee", 1));
                }
                if (randomNum == 1)
                {
                    pygmy.Add(new Pygmy(this, position, "Pygmy", 1));
                }
                if (randomNum == 2)
                {
                    tiki.Add(new Tiki(this, position, "Tiki", 1));
                }
            }
           
            return new Tile(null, TileCollision.Passable);
        }
        private Tile LoadStartTile(int x, int y)
        {
            // Player is non-null once an earlier start cell has run. A second start cell therefore
            // throws rather than replacing the player.
            if (Player != null)
                throw new NotSupportedException("A level may only have one starting point.");

            start = RectangleExtensions.GetBottomCenter(GetBounds(x, y));


            // Both players begin at the same point. player2 exists only in co-op, so other code
            // must allow it to be null.
            player = new Player(this, start);

            if (GameplayScreen.IsCoop)
            {
                player2 = new Player2(this, new Vector2(start.X, start.Y));
            }

            return new Tile(null, TileCollision.Passable);
        }
        private Tile LoadExitTile(int x, int y)
        {
            // exit must still hold InvalidPosition here, so a second exit cell throws. After this,
            // exit is the cell's pixel centre.
            if (exit != InvalidPosition)
                throw new NotSupportedException("A level may only have one exit.");

            exit = GetBounds(x, y).Center;

            return LoadTile("Exit", TileCollision.Passable);
        }

        // Loads an enemy tile.
        private Tile LoadCopTile(int x, int y, string spriteSet, int contactDamage)
        {
            // Each enemy loader follows this pattern. It puts the enemy at the cell's bottom
            // centre, appends it to that type's list with the map's sprite set and contact damage,
            // and leaves the cell passable.
            Vector2 position = RectangleExtensions.GetBottomCenter(GetBounds(x, y));

            cop.Add(new Cop(this, position, spriteSet, contactDamage));
            return new Tile(null, TileCollision.Passable);
        }
        private Tile LoadWrenchbotTile(int x, int y, string spriteSet, int contactDamage)
        {
            Vector2 position = RectangleExtensions.GetBottomCenter(GetBounds(x, y));

            wrenchbot.Add(new Wrenchbot(this, position, spriteSet, contactDamage));
            return new Tile(null, TileCollision.Passable);
        }
        private Tile LoadHammerbotTile(int x, int y, string spriteSet, int contactDamage)
        {
            Vector2 position = RectangleExtensions.GetBottomCenter(GetBounds(x, y));

            hammerbot.Add(new Hammerbot(this, position, spriteSet, contactDamage));
            return new Tile(null, TileCollision.Passable);
        }
        private Tile LoadSniperbotTile(int x, int y, string spriteSet, int contactDamage)
        {
            Vector2 position = RectangleExtensions.GetBottomCenter(GetBounds(x, y));

            sniperbot.Add(new Sniperbot(this, position, spriteSet, contactDamage));
            return new Tile(null, TileCollision.Passable);
        }
        private Tile LoadBossTile(int x, int y, string spriteSet, int contactDamage)
        {
            Vector2 position = RectangleExtensions.GetBottomCenter(GetBounds(x, y));

            // The boss type depends only on the current level number. On any other level nothing
            // is added. contactDamage reaches only Boss1, and Boss6 always gets 2.
            if (GameplayScreen.currentLevelNum == 3)
            {
                boss1.Add(new Boss1(this, position, spriteSet, contactDamage));
            }
            else if (GameplayScreen.currentLevelNum == 6)
            {
                boss2.Add(new Boss2(this, position, spriteSet));
            }
            else if (GameplayScreen.currentLevelNum == 9)
            {
                boss3.Add(new Boss3(this, position, spriteSet));
            }
            else if (GameplayScreen.currentLevelNum == 12)
            {
                boss4.Add(new Boss4(this, position, spriteSet));
            }
            else if (GameplayScreen.currentLevelNum == 15)
            {
                boss5.Add(new Boss5(this, position, spriteSet));
            }
            else if (GameplayScreen.currentLevelNum == 19)
            {
                boss6.Add(new Boss6(this, position, spriteSet, 2));
            }
            return new Tile(null, TileCollision.Passable);
        }
        private Tile LoadSnowplowTile(int x, int y, string spriteSet, int contactDamage)
        {
            Vector2 position = RectangleExtensions.GetBottomCenter(GetBounds(x, y));

            // Same bottom-centre spawn as the other enemy loaders. The snowplow is appended to its
            // own list.
            snowplow.Add(new Snowplow(this, position, spriteSet, contactDamage));
            return new Tile(null, TileCollision.Passable);
        }
        private Tile LoadMonsterTile(int x, int y, string spriteSet, int contactDamage)
        {
            Vector2 position = RectangleExtensions.GetBottomCenter(GetBounds(x, y));

            monster.Add(new Monster(this, position, spriteSet, contactDamage));
            return new Tile(null, TileCollision.Passable);
        }
        private Tile LoadEskimoTile(int x, int y, string spriteSet, int contactDamage)
        {
            Vector2 position = RectangleExtensions.GetBottomCenter(GetBounds(x, y));

            eskimo.Add(new Eskimo(this, position, spriteSet, contactDamage));
            return new Tile(null, TileCollision.Passable);
        }
        private Tile LoadMinecartTile(int x, int y, string spriteSet, int contactDamage)
        {
            Vector2 position = RectangleExtensions.GetBottomCenter(GetBounds(x, y));

            minecart.Add(new Minecart(this, position, spriteSet, contactDamage));
            return new Tile(null, TileCollision.Passable);
        }
        private Tile LoadLavamanTile(int x, int y, string spriteSet, int contactDamage)
        {
            Vector2 position = RectangleExtensions.GetBottomCenter(GetBounds(x, y));

            lavaman.Add(new Lavaman(this, position, spriteSet, contactDamage));
            return new Tile(null, TileCollision.Passable);
        }
        private Tile LoadGasmaskTile(int x, int y, string spriteSet, int contactDamage)
        {
            Vector2 position = RectangleExtensions.GetBottomCenter(GetBounds(x, y));

            gasmask.Add(new Gasmask(this, position, spriteSet, contactDamage));
            return new Tile(null, TileCollision.Passable);
        }
        private Tile LoadTikiTile(int x, int y, string spriteSet, int contactDamage)
        {
            Vector2 position = RectangleExtensions.GetBottomCenter(GetBounds(x, y));

            // Tiki is added here from a map cell, and by LoadRespawnTile with a fixed damage of 1.
            tiki.Add(new Tiki(this, position, spriteSet, contactDamage));
            return new Tile(null, TileCollision.Passable);
        }
        private Tile LoadMonkeeTile(int x, int y, string spriteSet, int contactDamage)
        {
            Vector2 position = RectangleExtensions.GetBottomCenter(GetBounds(x, y));

            // Monkee is created here from the map and also by LoadRespawnTile with damage 1.
            monkee.Add(new Monkee(this, position, spriteSet, contactDamage));
            return new Tile(null, TileCollision.Passable);
        }
        private Tile LoadPygmyTile(int x, int y, string spriteSet, int contactDamage)
        {
            Vector2 position = RectangleExtensions.GetBottomCenter(GetBounds(x, y));

            pygmy.Add(new Pygmy(this, position, spriteSet, contactDamage));
            return new Tile(null, TileCollision.Passable);
        }
        private Tile LoadSherpaTile(int x, int y, string spriteSet, int contactDamage)
        {
            Vector2 position = RectangleExtensions.GetBottomCenter(GetBounds(x, y));

            sherpa.Add(new Sherpa(this, position, spriteSet, contactDamage));
            return new Tile(null, TileCollision.Passable);
        }
        private Tile LoadRocketTile(int x, int y, string spriteSet, int contactDamage)
        {
            Vector2 position = RectangleExtensions.GetBottomCenter(GetBounds(x, y));

            rocket.Add(new Rocket(this, position, spriteSet, contactDamage));
            return new Tile(null, TileCollision.Passable);
        }
        private Tile LoadClimberTile(int x, int y, string spriteSet, int contactDamage)
        {
            Vector2 position = RectangleExtensions.GetBottomCenter(GetBounds(x, y));

            climber.Add(new Climber(this, position, spriteSet, contactDamage));
            return new Tile(null, TileCollision.Passable);
        }
        private Tile LoadSnorkelTile(int x, int y, string spriteSet, int contactDamage)
        {
            Vector2 position = RectangleExtensions.GetBottomCenter(GetBounds(x, y));

            snorkel.Add(new Snorkel(this, position, spriteSet, contactDamage));
            return new Tile(null, TileCollision.Passable);
        }
        private Tile LoadFlybotTile(int x, int y, string spriteSet, int contactDamage)
        {
            Vector2 position = RectangleExtensions.GetBottomCenter(GetBounds(x, y));

            flybot.Add(new Flybot(this, position, spriteSet, contactDamage));
            return new Tile(null, TileCollision.Passable);
        }
        private Tile LoadTrashbotTile(int x, int y, string spriteSet, int contactDamage)
        {
            Vector2 position = RectangleExtensions.GetBottomCenter(GetBounds(x, y));

            // Trashbot follows the shared pattern of bottom-centre spawn, list append and passable
            // tile.
            trashbot.Add(new Trashbot(this, position, spriteSet, contactDamage));
            return new Tile(null, TileCollision.Passable);
        }
        private Tile LoadCollectorTile(int x, int y, string spriteSet, int contactDamage)
        {
            Vector2 position = RectangleExtensions.GetBottomCenter(GetBounds(x, y));

            collector.Add(new Collector(this, position, spriteSet, contactDamage));
            return new Tile(null, TileCollision.Passable);
        }

        public void Dispose()
        {
            // This unloads every asset loaded through Content, including tile textures. Tiles
            // already built should not be drawn afterwards.
            Content.Unload();
        }
        public TileCollision GetCollision(int x, int y)
        {
            // Columns off either side and rows above the map count as walls. Rows below the map
            // count as open, so an actor can fall out through the bottom.
            if (x < 0 || x >= Width || y < 0)
                return TileCollision.Impassable;

            if (y >= Height)
                return TileCollision.Passable;

            // x and y are cell indices here, not pixels. Width and Height come straight from the
            // tiles array's dimensions.
            return tiles[x, y].Collision;    
        }
        //Obtain the precise value of either left or right wall as they differ quite ALOT when standing on a left slope due to size of the tile!
        public TileCollision GetTileCollisionBehindPlayer(Vector2 playerPosition)
        {

            // The cast binds to X alone before the integer division, which truncates toward zero.
            // For example, X = -5.5 becomes -5, and -5 / Tile.Width is 0 for any width above 5, so
            // a point just left of the map reads column 0.
            int x = (int)playerPosition.X / Tile.Width;
            // Subtracting one pixel samples the cell just above the given point. A position
            // exactly on a cell's top edge reads the cell above it, not the one below.
            int y = (int)(playerPosition.Y - 1) / Tile.Height;

            if (x < 0 || x >= Width)
                return TileCollision.Impassable;

            // Unlike GetCollision, a row above the map reads as passable here, not impassable.
            if (y < 0 || y >= Height)
                return TileCollision.Passable;

            return tiles[x, y].Collision;
        }
        
        public TileCollision GetTileCollisionBelowPlayer(Vector2 playerPosition)
        {
            int x = (int)playerPosition.X / Tile.Width;
            // Without the one-pixel offset, a point on a cell's top edge falls into that cell,
            // which is the cell under the player's feet. Compare the method above.
            int y = (int)playerPosition.Y / Tile.Height;

            if (x < 0 || x >= Width)
                return TileCollision.Impassable;

            if (y < 0 || y >= Height)
                return TileCollision.Passable;

            return tiles[x, y].Collision;
        }
        public Rectangle GetBounds(int x, int y)
        {
            // For example, cell (2, 3) starts at pixel (2 × Tile.Width, 3 × Tile.Height) and is
            // exactly one tile in size. The loaders use its Center for centred objects and its
            // bottom centre for standing ones.
            return new Rectangle(x * Tile.Width, y * Tile.Height, Tile.Width, Tile.Height);
        }

        public int Width
        {
            // Dimension 0 is the x axis, which matches the tiles[x, y] indexing used throughout.
            get { return tiles.GetLength(0); }
        }

        public int Height
        {
            get { return tiles.GetLength(1); }
        }

        
    }
}
