/*
 * Drives an enemy that walks along a ledge, pauses and turns at walls or drops, and attacks any
 * player it sees in a sight area in front of it. Update runs only while the enemy is alive. It
 * advances the attack timer, rebuilds the sight rectangle from the level's spotlight texture and
 * shortens it past solid tiles. It then checks both players and either counts down a pause or
 * moves. Draw picks the animation from the state Update leaves and keeps drawing the death
 * animation briefly after OnKilled, which also plays a sound and may add a loot item.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;

namespace GarlaRa
{
    class Hammerbot
    {
        private SpriteFont font;

        #region Fields

        private Level level;

        /// <summary>
        /// These are the seconds spent at a wall or drop before turning, the walking speed in
        /// pixels per second, and the seconds the death animation keeps drawing.
        /// </summary>
        protected const float MaxWaitTime = 1.0f;
        protected const float MoveSpeed = 128.0f;
        protected const float MaxDeathTime = 0.75f;

        public Vector2 Position
        {
            get { return position; }
        }
        private Vector2 position;


        protected int contactDamage;
        public int ContactDamage
        {
            get { return contactDamage; }
            set { contactDamage = value; }
        }

        protected int currentHealth;
        public int CurrentHealth
        {
            get { return currentHealth; }
            set { currentHealth = value; }
        }

        protected int maxHealth;
        public int MaxHealth
        {
            get { return maxHealth; }
            set { maxHealth = value; }
        }


        /// <summary>
        /// FOV is the sight area in world pixels, and tileNum counts how many tile widths it has
        /// been cut back during this update.
        /// </summary>
        private Rectangle FOV;
        private int tileNum;
        private int previousTileNum = 6;
        private int platinum;
        private int steel;

        protected Rectangle localBounds;

        public Rectangle BoundingRectangle
        {
            get
            {
                // Converts the origin-relative position to the frame's top-left, then offsets it
                // by localBounds, so the box tracks the body area set in LoadContent.
                int left = (int)Math.Round(Position.X - sprite.Origin.X) + localBounds.X;
                int top = (int)Math.Round(Position.Y - sprite.Origin.Y) + localBounds.Y;

                return new Rectangle(left, top, localBounds.Width, localBounds.Height);
            }
        }

        public Rectangle MeleeRectangle
        {
            get
            {
                // This is a fixed 48×128 hit box on the facing side. For a position of (500, 400),
                // it spans x 558–606 facing right or x 400–448 facing left, with its top at 263.
                int left = (int)Math.Round(Position.X - 70);
                int top = (int)Math.Round(Position.Y - 137);
                if (direction == FaceDirection.Right)
                {
                    return new Rectangle(left + 128, top, 48, 128);
                }
                else
                {
                    return new Rectangle(left - 30, top, 48, 128);
                }


            }
        }


        public bool IsAlive { get; private set; }

        public bool iSeeYou;
        public bool isAttacking;
        /// <summary>
        /// attackTime counts down in Update while isAttacking is set and is reset to maxAttackTime
        /// otherwise.
        /// </summary>
        public float attackTime;
        public float maxAttackTime = 0.8f;
        protected float waitTime;
        protected float deathTime;

        /// <summary>
        /// The integer value of direction works as a sign. It scales movement and picks the tile
        /// ahead, and it is negated to turn. A positive value flips the sprite and puts the melee
        /// box on the right.
        /// </summary>
        protected FaceDirection direction = FaceDirection.Left;

        Animation runAnimation;
        Animation idleAnimation;
        Animation dieAnimation;
        Animation attackAnimation;
        AnimationPlayer sprite;

        SoundEffect killedSound;

        public Level Level
        {
            get { return level; }
        }

        #endregion

        public Hammerbot(Level level, Vector2 position, string spriteSet, int contactDamage)
        {
            this.level = level;
            this.position = position;

            IsAlive = true;

            this.contactDamage = contactDamage;

            // Level 18 gives a tougher enemy with 20 health instead of 6, and LoadContent sets
            // MaxHealth to the same value.
            if (GameplayScreen.currentLevelNum == 18)
            {
                currentHealth = 20;
            }
            else
            {
                currentHealth = 6;
            }

            LoadContent(spriteSet);
        }

        public void LoadContent(string spriteSet)
        {
            font = Level.Content.Load<SpriteFont>("font24");

            spriteSet = "Sprites/" + spriteSet + "/";

            runAnimation = new Animation(Level.Content.Load<Texture2D>(spriteSet + "Run"), 0.1f, true);
            idleAnimation = new Animation(Level.Content.Load<Texture2D>(spriteSet + "Idle"), 0.15f, true);
            dieAnimation = new Animation(Level.Content.Load<Texture2D>(spriteSet + "Die"), 0.07f, false);
            attackAnimation = new Animation(Level.Content.Load<Texture2D>(spriteSet + "Attack"), 0.1f, true);

            sprite.PlayAnimation(idleAnimation);

            //AABBs
            int width = (int)(idleAnimation.FrameWidth * 0.35);
            // The collision box is centred horizontally and sits on the frame's bottom edge. For a
            // 100×100 frame this gives width 35, left 32, height 70 (taken from the frame width)
            // and top 30.
            int left = (idleAnimation.FrameWidth - width) / 2;
            int height = (int)(idleAnimation.FrameWidth * 0.7);
            int top = idleAnimation.FrameHeight - height;
            localBounds = new Rectangle(left, top, width, height);


            killedSound = Level.Content.Load<SoundEffect>("Sounds/LOLZ1");

            if (GameplayScreen.currentLevelNum == 18)
            {
                MaxHealth = 20;
            }
            else
            {
                MaxHealth = 6;
            }
        }

        public void Update(GameTime gameTime)
        {
            if (!IsAlive)
                return;

            // deathTime is refilled on every living frame, so the countdown in Draw starts from
            // the full time once IsAlive turns false.
            deathTime = MaxDeathTime;

            // While attacking, the timer drops by the elapsed seconds until it passes −0.1 and
            // then jumps back to maxAttackTime. When the enemy is not attacking, it stays at the
            // maximum. The clamp keeps it within ±maxAttackTime.
            if (isAttacking && attackTime > -0.1f)
            {
                attackTime -= (float)gameTime.ElapsedGameTime.TotalSeconds;
            }
            else
            {
                attackTime = maxAttackTime;
            }

            attackTime = MathHelper.Clamp(attackTime, -maxAttackTime, maxAttackTime);

            // defining the FOV texture position
            int left = (int)Math.Round(Position.X - 144);
            // Both facings anchor the near edge 7 px left of Position.X. With a spotlight 400 px
            // wide, facing right covers X−7 to X+293 and facing left covers X−307 to X−7.
            int top = (int)Math.Round(Position.Y - 137);
            if (direction == FaceDirection.Right)
            {
                FOV = new Rectangle(left + 137, top, level.spotlightTexture.Width - 100, level.spotlightTexture.Height);
            }
            else
            {
                FOV = new Rectangle(left - level.spotlightTexture.Width + 237, top, level.spotlightTexture.Width - 100, level.spotlightTexture.Height);
            }

            Rectangle enemyBounds = this.FOV;
            tileNum = 0;
            previousTileNum = int.MinValue;

            // These are the tile rows and columns under the sight area. The right column stops two
            // short of the one holding the right edge, and the bottom row stops one short. For
            // example, a right edge at 640 with 64-px tiles gives rightTile 8.
            int leftTile = (int)Math.Floor(enemyBounds.Left / (float)Tile.Width);
            int rightTile = (int)Math.Ceiling(((float)enemyBounds.Right / Tile.Width)) - 2;
            int topTile = (int)Math.Floor(enemyBounds.Top / (float)Tile.Height);
            int bottomTile = (int)Math.Ceiling(((float)enemyBounds.Bottom / Tile.Height)) - 1;

            //Until there's a collision, keeps making the FOV shorter by the tile length
            for (int y = topTile; y <= bottomTile; ++y)
            {
                for (int x = leftTile; x <= rightTile; ++x)
                {
                    TileCollision collision = Level.GetCollision(x, y);

                    if (collision == TileCollision.Impassable ||
                        collision == TileCollision.Platform)
                    {
                        if (FOV.Intersects(enemyBounds))
                        {

                            // Both are reset each update and leftTile is the same for every tile
                            // of it, so the FOV loses 64 px while a solid tile is in range.
                            if (leftTile != previousTileNum)
                            {
                                tileNum++;
                            }
                            previousTileNum = leftTile;
                            if (direction == FaceDirection.Right)
                            {
                                // Each counted tile trims one tile width from the far end.
                                FOV = new Rectangle(left + 137, top, level.spotlightTexture.Width - 100 - (tileNum * Tile.Width), level.spotlightTexture.Height);
                            }
                            else
                            {
                                // Facing left, x also moves right by the trimmed amount, so the
                                // near edge stays put.
                                FOV = new Rectangle(left - level.spotlightTexture.Width + 237 + (tileNum * Tile.Width), top, level.spotlightTexture.Width - 100 - (tileNum * Tile.Width), level.spotlightTexture.Height);
                            }

                        }
                    }

                }
            }

            // localBounds.Width / 2 is integer division done before multiplying by the direction,
            // so posX sits half a body width toward the facing side. tileX then steps one tile
            // back against the facing.
            float posX = Position.X + localBounds.Width / 2 * (int)direction;
            int tileX = (int)Math.Floor(posX / Tile.Width) - (int)direction;
            int tileY = (int)Math.Floor(Position.Y / Tile.Height);



            // Player one is checked first, and Player2 only when present; a player in stealth or
            // dead is ignored. Losing sight clears iSeeYou but leaves isAttacking set until the
            // next turn.
            if (FOV.Intersects(Level.Player.BoundingRectangle) && !Level.Player.isStealth && Level.Player.IsAlive)
            {
                iSeeYou = true;
                isAttacking = true;
            }
            else if (Level.Player2 != null && FOV.Intersects(Level.Player2.BoundingRectangle) && !Level.Player2.isStealth && Level.Player2.IsAlive)
            {
                iSeeYou = true;
                isAttacking = true;
            }
            else
            {
                iSeeYou = false;
            }

            // pauses
            if (waitTime > 0)
            {
                // i see you don't wait
                if (iSeeYou)
                    return;

                // The pause never goes below zero. When it reaches zero, the enemy turns, and both
                // the shortening count and the attack flag are cleared.
                waitTime = Math.Max(0.0f, waitTime -
                    (float)gameTime.ElapsedGameTime.TotalSeconds);
                if (waitTime <= 0.0f)
                {
                    // flips
                    direction = (FaceDirection)(-(int)direction);
                    tileNum = 0;
                    isAttacking = false;
                }
            }
            else
            {
                // walking
                if (Level.GetCollision(tileX + (int)direction, tileY - 1) == TileCollision.Impassable ||
                    Level.GetCollision(tileX + (int)direction, tileY) == TileCollision.Passable)
                {
                    // A pause starts when the tile ahead one row above Position's row is solid, or
                    // the tile ahead in Position's row is open.
                    waitTime = MaxWaitTime;
                }
                else
                {
                    // moves the enemy
                    Vector2 velocity = new Vector2((int)direction * MoveSpeed * (float)gameTime.ElapsedGameTime.TotalSeconds, 0);

                    // The enemy moves only horizontally; at 60 updates a second, each step is
                    // about 2.1 px.
                    position = position + velocity;
                }
            }

        }

        public void OnKilled()
        {
            IsAlive = false;
            killedSound.Play();
            if (GameplayScreen.currentLevelNum == 3)
            {
                // On level 3, the level's enemyCount goes down by one for each kill.
                level.enemyCount--;
            }

            Random rand = new Random();
            // num (0–19) decides whether anything drops, and values up to 12 give an item, so 13
            // of 20 rolls drop loot. num2 (0–99) decides platinum.
            int num = rand.Next(20);
            int num2 = rand.Next(100);
            // Upper bounds are exclusive: medals always 2, steel always 1, money 7 to 10; platinum
            // drops on 6 of 100 rolls.
            int medals = rand.Next(2, 3);
            steel = rand.Next(1, 2);
            if (num2 <= 5)
            {
                platinum = 1;
            }
            int money = rand.Next(7, 11);

            // Most levels drop the rolled amounts. Level 18 drops a fixed larger bundle, and level
            // 3 drops an item with every amount zero.
            if (GameplayScreen.currentLevelNum != 3 && GameplayScreen.currentLevelNum != 18)
            {
                if (num <= 12)
                {
                    Level.items.Add(new Item(level, new Vector2(this.BoundingRectangle.X, this.BoundingRectangle.Bottom - 22), medals, steel, platinum, money));
                }
            }
            else if (GameplayScreen.currentLevelNum == 18)
            {
                if (num <= 12)
                {
                    Level.items.Add(new Item(level, new Vector2(this.BoundingRectangle.X, this.BoundingRectangle.Bottom - 22), 2, 4, 2, 12));
                }
            }
            else
            {
                if (num <= 12)
                {
                    Level.items.Add(new Item(level, new Vector2(this.BoundingRectangle.X, this.BoundingRectangle.Bottom - 22), 0, 0, 0, 0));
                }
            }


            // Every kill is counted on Level.Player.
            Level.Player.killCount++;
        }

        public void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            if (!IsAlive)
            {
                // After death, Draw keeps playing the die animation and counting deathTime down,
                // and it stops drawing once the time goes below zero.
                deathTime -= (float)gameTime.ElapsedGameTime.TotalSeconds;
                sprite.PlayAnimation(dieAnimation);
                if (deathTime < 0f)
                {
                    return;
                }
            }

            else if (!Level.Player.IsAlive || (Level.Player2 != null && !Level.Player2.IsAlive) || Level.ReachedExit || (waitTime > 0 && isAttacking != true))
            {
                // The enemy idles when either player is dead, the exit is reached, or it is
                // pausing without attacking; otherwise attacking takes priority over running.
                sprite.PlayAnimation(idleAnimation);
            }
            else if (isAttacking)
            {
                sprite.PlayAnimation(attackAnimation);
            }
            else
            {
                sprite.PlayAnimation(runAnimation);
            }

            SpriteEffects effects = ((int)direction > 0) ? SpriteEffects.FlipHorizontally : SpriteEffects.None;

            sprite.Draw(gameTime, spriteBatch, Position, effects);
        }

    }
}
