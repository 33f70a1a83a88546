/*
 * Builds a playable level from a text tile map and the static GameplayScreen.currentLevelNum, then
 * loads that level's backdrop layers, weather overlay, ambient sprites, celebration sounds and
 * looping music. The constructor makes its own ContentManager rooted at "Content" and loads the
 * blank texture. It then calls LoadTiles, which reads the map, checks that every row has the same
 * width and fills the tile grid one character at a time through LoadTile. After the grid is
 * filled, a player and an exit must both exist or construction throws. Every later choice in the
 * constructor depends on currentLevelNum, so that value must be set before a Level is created.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace GarlaRa
{
    /// <summary>
    /// A uniform grid of tiles with collections of items and enemies.
    /// The level owns the player and controls the game's win and lose
    /// conditions as well as scoring.
    /// </summary>
    partial class Level : IDisposable
    {
        public const float maxTextTime = 2f;

        //Stage Layer, where entities get drawn
        const int EntityLayer = 2;

        /// <summary>
        /// 1280 / 720 is about 1.778, the same proportions as the fixed 1280x720 rectangle that
        /// screenRect returns.
        /// </summary>
        const float targetAspectRatio = 1280f / 720f;

        /// <summary>
        /// Items and each kind of enemy have their own public list, so a new entity type needs its
        /// own list here.
        /// </summary>
        public List<Item> items = new List<Item>();
        public List<SpecialItem> specialItems = new List<SpecialItem>();
        private List<Apple> apples = new List<Apple>();
        public List<Artifact> artifacts = new List<Artifact>();
        public List<AnimTile> animTile = new List<AnimTile>();
        public List<Cop> cop = new List<Cop>();
        public List<Wrenchbot> wrenchbot = new List<Wrenchbot>();
        public List<Hammerbot> hammerbot = new List<Hammerbot>();
        public List<Sniperbot> sniperbot = new List<Sniperbot>();
        public List<Boss1> boss1 = new List<Boss1>();
        public List<Snowplow> snowplow = new List<Snowplow>();
        public List<Monster> monster = new List<Monster>();
        public List<Eskimo> eskimo = new List<Eskimo>();
        public List<Boss2> boss2 = new List<Boss2>();
        public List<Minecart> minecart = new List<Minecart>();
        public List<Lavaman> lavaman = new List<Lavaman>();
        public List<Gasmask> gasmask = new List<Gasmask>();
        public List<Boss3> boss3 = new List<Boss3>();
        public List<Tiki> tiki = new List<Tiki>();
        public List<Monkee> monkee = new List<Monkee>();
        public List<Pygmy> pygmy = new List<Pygmy>();
        public List<Boss4> boss4 = new List<Boss4>();
        public List<Sherpa> sherpa = new List<Sherpa>();
        public List<Climber> climber = new List<Climber>();
        public List<Rocket> rocket = new List<Rocket>();
        public List<Boss5> boss5 = new List<Boss5>();
        public List<Snorkel> snorkel = new List<Snorkel>();
        public List<Flybot> flybot = new List<Flybot>();
        public List<Trashbot> trashbot = new List<Trashbot>();
        public List<Collector> collector = new List<Collector>();
        public List<Boss6> boss6 = new List<Boss6>();
        //Background Textures
        public Texture2D spotlightTexture;
        public Texture2D blankTexture;
        SpriteFont font;
        float respawnTimer, blackAshTimer;
        /// <summary>
        /// Static, so a single value is shared by every Level instance rather than being reset per
        /// level.
        /// </summary>
        public static float textTime;

        //PlateFormInterface
        GameObject[] icesickles, fishy, fireballs;
        GameObject[] squidArm;
        /// <summary>
        /// The fixed seed gives the same sequence every time a Level is built, so the fish's
        /// starting height is the same on each load. The celebration sounds use a separate unseeded
        /// Random.
        /// </summary>
        public Random random = new Random(354668);

        /// <summary>
        /// Public counter with no writes in this code.
        /// </summary>
        public int enemyCount;
        bool spawnLeft;

        /// <summary>
        /// Starts at the InvalidPosition sentinel. LoadTiles throws unless loading the tiles
        /// replaces it with a real exit point.
        /// </summary>
        Point exit = InvalidPosition;
        Texture2D rainTexture, snowTexture, ashTexture, bubbleTexture;
        Effect rainEffect, snowEffect, ashEffect, bubbleEffect;

        public Vector2 start, checkpoint, checkpointTile;

        /// <summary>
        /// These feed screenRect. Nothing assigns them during construction, so they are still zero
        /// while the fish is placed.
        /// </summary>
        public float cameraPositionX;
        public float cameraPositionY;

        //Tile Grid
        public Tile[,] tiles;

        //Backgorund layers
        Layer[] layers;     //Layers in the back
        /// <summary>
        /// Four slots, which is the most any level fills (levels 7 and 8). Many levels fill fewer
        /// or none, so later slots can stay null.
        /// </summary>
        Layer[] joinedLayers; //Layers in the front
        Sprite cloud1;
        Sprite cloud2;
        Sprite cloud3;

        ScreenManager screenManager;

        public ScreenManager ScreenManager
        {
            get { return screenManager; }
            internal set { screenManager = value; }
        }

        //The Player
        Player player;

        public Player Player
        {
            get { return player; }
        }

        Player2 player2;
        public Player2 Player2
        {
            get { return player2; }
            set { player2 = value; }
        }

        TimeSpan invulnerableTime;
        public TimeSpan InvulnerableTime
        {
            get { return invulnerableTime; }
            set { invulnerableTime = value; }
        }

        /// <summary>
        /// Truncates the camera position to whole pixels and pairs it with a fixed 1280x720 size.
        /// For example, a camera at (1500.7, 40.2) gives Rectangle(1500, 40, 1280, 720).
        /// </summary>
        public Rectangle screenRect
        {
            get
            {
                int x = (int)cameraPositionX;
                int y = (int)cameraPositionY;
                return new Rectangle(x, y, 1280, 720);
            }
        }

        bool reachedExit;

        public bool ReachedExit
        {
            get { return reachedExit; }
        }

        ContentManager content;

        public ContentManager Content
        {
            get { return content; }
        }

        SoundEffect exitReachedSound;
        SoundEffect exitReachedSound2;
        Game game;

        /// <summary>
        /// LoadTiles runs before any backdrop, overlay or sound is loaded, so a malformed map fails
        /// early. Only the blank texture has been loaded by then.
        /// </summary>
        public Level(IServiceProvider serviceProvider, string path, Game game)
        {
            content = new ContentManager(serviceProvider, "Content");
            screenManager = new ScreenManager(game);
            this.game = game;

            blankTexture = content.Load<Texture2D>("blank");

            LoadTiles(path);

            // Three back slots and four joined slots match the highest indices used below:
            // layers[2] for levels 18 and 19, and joinedLayers[3] for levels 7 and 8.
            layers = new Layer[3];
            joinedLayers = new Layer[4];

            // Level 0 gets only a sky layer. It also matches no overlay and no music branch
            // further down.
            if (GameplayScreen.currentLevelNum == 0)
            {
                layers[0] = new Layer(Content, "Large/Tutorial/tut_sky", 0.2f);
            }
            else if ((GameplayScreen.currentLevelNum == 1) ||
                (GameplayScreen.currentLevelNum == 2) ||
                (GameplayScreen.currentLevelNum == 3))
            {
                layers[0] = new Layer(Content, "Large/Industrial/IndustrialBackground", 0.2f);
                layers[1] = new Layer(Content, "Large/Industrial/IndustrialReflection", 0.05f);
                joinedLayers[0] = new Layer(Content, "Large/Industrial/industrial_0", 0.35f);
                joinedLayers[1] = new Layer(Content, "Large/Industrial/industrial_1", 0.25f);
                joinedLayers[2] = new Layer(Content, "Large/Industrial/industrial_2", 0.5f);
            }
            else if ((GameplayScreen.currentLevelNum == 4) ||
                (GameplayScreen.currentLevelNum == 5) ||
                (GameplayScreen.currentLevelNum == 6))
            {
                layers[0] = new Layer(Content, "Large/Frostbite/cave_test", 0.2f);
                // Level 6 keeps the cave background but leaves every joined layer null. Levels 9
                // and 12 follow the same pattern in their groups, and all three also get the
                // BossBattle music below.
                if (GameplayScreen.currentLevelNum != 6)
                {
                    joinedLayers[0] = new Layer(Content, "Large/Frostbite/back_farthest", 0.35f);
                    joinedLayers[1] = new Layer(Content, "Large/Frostbite/back_medium", 0.25f);
                    joinedLayers[2] = new Layer(Content, "Large/Frostbite/back_closest", 0.5f);
                }
            }
            else if ((GameplayScreen.currentLevelNum == 7) ||
                (GameplayScreen.currentLevelNum == 8) ||
                (GameplayScreen.currentLevelNum == 9))
            {
                layers[0] = new Layer(Content, "Large/BlackAsh/background", 0.2f);
                if (GameplayScreen.currentLevelNum != 9)
                {
                    joinedLayers[0] = new Layer(Content, "Large/BlackAsh/black_ash_1", 0.35f);
                    joinedLayers[1] = new Layer(Content, "Large/BlackAsh/black_ash_2", 0.25f);
                    joinedLayers[2] = new Layer(Content, "Large/BlackAsh/black_ash_3", 0.5f);
                    joinedLayers[3] = new Layer(Content, "Large/BlackAsh/black_ash_4", 1f);
                }
            }
            else if ((GameplayScreen.currentLevelNum == 10) ||
                (GameplayScreen.currentLevelNum == 11) ||
                (GameplayScreen.currentLevelNum == 12))
            {
                layers[0] = new Layer(Content, "Large/Tropical/waterfall", 0.2f);
                if (GameplayScreen.currentLevelNum != 12)
                {
                    joinedLayers[0] = new Layer(Content, "Large/Tropical/trees", 0.25f);
                    joinedLayers[1] = new Layer(Content, "Large/Tropical/trees2", 0.35f);
                    joinedLayers[2] = new Layer(Content, "Large/Tropical/bridges", 0.5f);
                }
            }
            else if ((GameplayScreen.currentLevelNum == 13) ||
                (GameplayScreen.currentLevelNum == 14))
            {
                layers[0] = new Layer(Content, "Large/HighPass/back", 0.2f);
                joinedLayers[0] = new Layer(Content, "Large/HighPass/front", 0.25f);
            }
            else if (GameplayScreen.currentLevelNum == 15)
            {
                // Level 15 gets a single back layer whose third argument is 0 and no joined
                // layers.
                layers[0] = new Layer(Content, "Large/HighPass/bossBack", 0f);
            }
            else if (GameplayScreen.currentLevelNum == 16)
            {
                layers[0] = new Layer(Content, "Large/SeaFloor/footCooloo", 0.2f);
                joinedLayers[0] = new Layer(Content, "Large/SeaFloor/water_back2", 0.25f);
                joinedLayers[1] = new Layer(Content, "Large/SeaFloor/back_ruins_water", 0.35f);
                // Level 16 alone creates the fish array, so fishy stays null on every other level.
                fishy = new GameObject[1];
                for (int i = 0; i < fishy.Length; i++)
                {
                    fishy[i] = new GameObject(content.Load<Texture2D>("Large/SeaFloor/fishy"));
                    // Random.Next excludes its upper bound, and the camera is still at zero here,
                    // so the fish starts at a height from 0 to 719.
                    int tempY = random.Next((int)cameraPositionY, (int)cameraPositionY + 720);
                    // Placing the fish at cameraPositionX + 1280 puts it on the right edge of the
                    // screen rectangle.
                    fishy[i].position = new Vector2(cameraPositionX + 1280, tempY);
                    fishy[i].alive = true;
                }
            }
            else if (GameplayScreen.currentLevelNum == 17)
            {
                layers[0] = new Layer(Content, "Large/Sky/sky_background", 0f);
                layers[1] = new Layer(Content, "Large/Sky/floaties", 0.2f);
            }
            else if ((GameplayScreen.currentLevelNum == 18) ||
                (GameplayScreen.currentLevelNum == 19))
            {
                layers[0] = new Layer(Content, "Large/Shadow/shadow_background", 0f);
                layers[1] = new Layer(Content, "Large/Shadow/back", 0f);
                layers[2] = new Layer(Content, "Large/Shadow/middle", 0f);
            }
            // The overlay chain is separate from the backdrop chain, and at most one
            // effect/texture pair is loaded per level. Levels outside 4–9, 16, 18 and 19 leave all
            // four pairs null.
            if ((GameplayScreen.currentLevelNum == 18) ||
                (GameplayScreen.currentLevelNum == 19))
            {
                rainEffect = content.Load<Effect>("Overlays/RainFX");
                rainTexture = content.Load<Texture2D>("Overlays/rain_screen1");
            }
            else if ((GameplayScreen.currentLevelNum == 4) ||
                (GameplayScreen.currentLevelNum == 5) ||
                (GameplayScreen.currentLevelNum == 6))
            {
                snowEffect = content.Load<Effect>("Overlays/SnowFX");
                snowTexture = content.Load<Texture2D>("Overlays/snow");
            }
            else if ((GameplayScreen.currentLevelNum == 7) ||
                (GameplayScreen.currentLevelNum == 8) ||
                (GameplayScreen.currentLevelNum == 9))
            {
                ashEffect = content.Load<Effect>("Overlays/AshFX");
                ashTexture = content.Load<Texture2D>("Overlays/ash");
            }
            else if (GameplayScreen.currentLevelNum == 16)
            {
                bubbleEffect = content.Load<Effect>("Overlays/BubbleFX");
                bubbleTexture = content.Load<Texture2D>("Overlays/bubbles");
            }
            font = Content.Load<SpriteFont>("font24");

            // Three sprites share one cloud texture. They differ only in scale (1.5, 1 and 0.5),
            // and all start at the origin.
            cloud1 = new Sprite();
            cloud1.Scale = 1.5f;
            cloud2 = new Sprite();
            cloud2.Scale = 1f;
            cloud3 = new Sprite();
            cloud3.Scale = 0.5f;
            cloud1.LoadContent(Content, "Large/Industrial/singleCloud1");
            cloud1.Position = new Vector2(0, 0);
            cloud2.LoadContent(Content, "Large/Industrial/singleCloud1");
            cloud2.Position = new Vector2(0, 0);
            cloud3.LoadContent(Content, "Large/Industrial/singleCloud1");
            cloud3.Position = new Vector2(0, 0);

            spotlightTexture = content.Load<Texture2D>("Overlays/spotlight2");
            // This unseeded Random varies from run to run, unlike the seeded random field.
            Random r = new Random();
            // rand is 0 to 3. The same value picks both sounds, so the two choices are linked. For
            // example, rand 2 loads celebrate2 with lucke3, and rand 3 loads celebrate1 with
            // lucke3.
            int rand = r.Next(4);
            if (rand == 0)
            {
                exitReachedSound = Content.Load<SoundEffect>("Sounds/celebrate4");
            }
            else if (rand == 1)
            {
                exitReachedSound = Content.Load<SoundEffect>("Sounds/celebrate3");
            }
            else if (rand == 2)
            {
                exitReachedSound = Content.Load<SoundEffect>("Sounds/celebrate2");
            }
            else
            {
                exitReachedSound = Content.Load<SoundEffect>("Sounds/celebrate1");
            }
            if (rand == 0)
            {
                exitReachedSound2 = Content.Load<SoundEffect>("Sounds/lucke1");
            }
            else if (rand == 1)
            {
                exitReachedSound2 = Content.Load<SoundEffect>("Sounds/lucke2");
            }
            else
            {
                exitReachedSound2 = Content.Load<SoundEffect>("Sounds/lucke3");
            }
            // Set before any Play call, so whichever song a level starts loops.
            MediaPlayer.IsRepeating = true;
            if ((GameplayScreen.currentLevelNum == 1) ||
                (GameplayScreen.currentLevelNum == 2))
            {
                // Songs load through the game's ContentManager rather than this level's own
                // content field.
                MediaPlayer.Play(ScreenManager.Game.Content.Load<Song>("Sounds/Music/Industrial"));
            }
            else if ((GameplayScreen.currentLevelNum == 4) ||
                (GameplayScreen.currentLevelNum == 5))
            {
                MediaPlayer.Play(ScreenManager.Game.Content.Load<Song>("Sounds/Music/Frostbite"));
            }
            else if ((GameplayScreen.currentLevelNum == 7) ||
                (GameplayScreen.currentLevelNum == 8))
            {
                MediaPlayer.Play(ScreenManager.Game.Content.Load<Song>("Sounds/Music/BlackAsh"));
            }
            else if ((GameplayScreen.currentLevelNum == 11) ||
                (GameplayScreen.currentLevelNum == 10))
            {
                MediaPlayer.Play(ScreenManager.Game.Content.Load<Song>("Sounds/Music/TropicalVillage"));
            }
            else if ((GameplayScreen.currentLevelNum == 13) ||
                (GameplayScreen.currentLevelNum == 14))
            {
                MediaPlayer.Play(ScreenManager.Game.Content.Load<Song>("Sounds/Music/HighPass"));
            }
            else if ((GameplayScreen.currentLevelNum == 16))
            {
                MediaPlayer.Play(ScreenManager.Game.Content.Load<Song>("Sounds/Music/SeaFloor"));
            }
            else if ((GameplayScreen.currentLevelNum == 3) ||
                (GameplayScreen.currentLevelNum == 6) ||
                (GameplayScreen.currentLevelNum == 9) ||
                (GameplayScreen.currentLevelNum == 12) ||
                (GameplayScreen.currentLevelNum == 15) ||
                (GameplayScreen.currentLevelNum == 19))
            {
                // Levels 3, 6, 9, 12, 15 and 19 share the BossBattle track. Those are the last
                // level of each three-level group from 1 to 12, plus 15 and 19.
                MediaPlayer.Play(ScreenManager.Game.Content.Load<Song>("Sounds/Music/BossBattle"));
            }
            else if (GameplayScreen.currentLevelNum == 17)
            {
                MediaPlayer.Play(ScreenManager.Game.Content.Load<Song>("Sounds/Music/SkyCity"));
            }
            else if (GameplayScreen.currentLevelNum == 18)
            {
                MediaPlayer.Play(ScreenManager.Game.Content.Load<Song>("Sounds/Music/ShadowIsland"));
            }
        }

        /// <summary>
        /// Loads a tile map from a text file. The file is assumed to be location in the
        /// root directory of the content directory.
        /// Assumes a single nonempty player and exit, asserts otherwise.
        /// Unsupported tiles are asserted as well.
        /// </summary>
        private void LoadTiles(string path)
        {
            // Load the level and ensure all of the lines are the same length.
            int width;
            // Every row is buffered first, because the grid can't be allocated until both the
            // width and the row count are known.
            List<string> lines = new List<string>();
            // The using block disposes the reader even if a row-length check throws partway
            // through.
            using (StreamReader reader = new StreamReader(path))
            {
                string line = reader.ReadLine();
                // The first row sets the width that every other row must match.
                width = line.Length;
                while (line != null)
                {
                    lines.Add(line);
                    if (line.Length != width)
                        throw new Exception(String.Format("The length of line {0} is different from all preceeding lines.", lines.Count));
                    line = reader.ReadLine();
                }
            }

            // Allocate the tile grid.
            tiles = new Tile[width, lines.Count];

            // Loop over every tile position,
            for (int y = 0; y < Height; ++y)
            {
                // The grid is indexed [x, y], column first, while the text is indexed row first as
                // lines[y][x]. That is why the two index orders are swapped on the next lines.
                for (int x = 0; x < Width; ++x)
                {
                    // to load each tile.
                    char tileType = lines[y][x];
                    // LoadTile also receives the grid coordinates, and the checks below rely on it
                    // to set the player and exit as side effects.
                    tiles[x, y] = LoadTile(tileType, x, y);
                }
            }

            //Verify that the level has a beginning and an end.
            if (Player == null)
                throw new NotSupportedException("A level must have a starting point.");
            // The player check above and this exit check only run after every tile has been
            // loaded.
            if (exit == InvalidPosition)
                throw new NotSupportedException("A level must have an exit.");

        }
    }
}
