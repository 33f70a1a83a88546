/*
 * Runs a patrolling enemy with 3 health that walks, pauses and turns at walls and drops, and
 * shoots one pooled bullet at a player it sees. Each Update moves that bullet, builds a long view
 * rectangle offset ahead of the body, trims it when solid tiles fall inside, fires once the
 * cooldown is spent, then waits, turns or walks. Draw chooses the animation from IsAlive, waitTime
 * and attackTime and shows the death animation for deathTime seconds after OnKilled. OnKilled also
 * lowers the level's enemy count on level 3 and may drop a loot Item.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Audio;

namespace GarlaRa
{
    class Sniperbot
    {
        /// <summary>
        /// One slot, so a new shot waits until the last bullet is retired by the screen edge, a
        /// player or a solid tile.
        /// </summary>
        private const int maxBullets = 1;
        /// <summary>
        /// Seconds spent at a wall or drop before turning, held while a player is in view.
        /// </summary>
        protected const float MaxWaitTime = 1.0f;
        protected const float MoveSpeed = 128.0f;
        /// <summary>
        /// Update refills deathTime with this every living frame, so Draw's death countdown starts
        /// from it.
        /// </summary>
        protected const float MaxDeathTime = 0.75f;

        private SpriteFont font;
        protected Level level;
        protected Vector2 position;

        public GameObject[] bullets;

        /// <summary>
        /// Steel for the drop; a winning roll in OnKilled sets it to 1, otherwise it keeps 0.
        /// </summary>
        int steel;

        protected int contactDamage;
        protected int currentHealth;
        protected int maxHealth;

        /// <summary>
        /// Seconds until the next shot may fire; FireBullet sets it to maxAttackTime and Update
        /// lowers it by frame time.
        /// </summary>
        float attackTime;

        protected Rectangle localBounds;

        /// <summary>
        /// True this frame when a living, non-stealthed player overlaps FOV; it keeps the bot from
        /// turning while waiting.
        /// </summary>
        public bool iSeeYou;

        int tileNum;

        /// <summary>
        /// View rectangle rebuilt each Update; only a player overlapping it is seen and shot at.
        /// </summary>
        Rectangle FOV;

        private float maxAttackTime = 1.0f;

        /// <summary>
        /// Update sets this to int.MinValue before its scan reads it.
        /// </summary>
        private int previousTileNum = 6;

        public Level Level
        {
            get
            {
                return level;
            }
        }

        public Vector2 Position
        {
            get
            {
                return position;
            }
        }

        public int ContactDamage
        {
            get
            {
                return contactDamage;
            }
            set
            {
                contactDamage = value;
            }
        }

        public int CurrentHealth
        {
            get
            {
                return currentHealth;
            }
            set
            {
                currentHealth = value;
            }
        }

        public int MaxHealth
        {
            get
            {
                return maxHealth;
            }
            set
            {
                maxHealth = value;
            }
        }

        public Rectangle BoundingRectangle
        {
            get
            {
                // Position minus the sprite origin is the frame's top-left corner; localBounds
                // then offsets into the body box, rounded to whole pixels.
                int left = (int)Math.Round(Position.X - sprite.Origin.X) + localBounds.X;
                int top = (int)Math.Round(Position.Y - sprite.Origin.Y) + localBounds.Y;

                return new Rectangle(left, top, localBounds.Width, localBounds.Height);
            }
        }

        /// <summary>
        /// The spotlight texture's width plus 200 pixels and half its height, placed past the
        /// body's leading edge; facing left it ends at the body's left edge.
        /// </summary>
        public Rectangle SpotlightRectangle
        {
            get
            {
                int left = (int)Math.Round(Position.X - sprite.Origin.X) + localBounds.X;
                int top = (int)Math.Round(Position.Y - sprite.Origin.Y) + localBounds.Y;

                if (direction == FaceDirection.Right)
                {
                    return new Rectangle(left + localBounds.Width, top,
                                         (level.spotlightTexture.Width + 200), (level.spotlightTexture.Height / 2));
                }
                else
                {
                    return new Rectangle(left - level.spotlightTexture.Width - 200, top,
                                         (level.spotlightTexture.Width + 200), (level.spotlightTexture.Height / 2));
                }
            }
        }

        /// <summary>
        /// Set true at construction and false only by OnKilled; Update and UpdateBullets stop early
        /// once it is false.
        /// </summary>
        public bool IsAlive { get; private set; }

        /// <summary>
        /// Its integer value signs the step and the tile column ahead, is negated to turn, and a
        /// positive value draws the sprite mirrored.
        /// </summary>
        protected FaceDirection direction = FaceDirection.Left;

        #region Animations

        Animation runAnimation;
        Animation idleAnimation;
        Animation dieAnimation;
        Animation attackAnimation;
        AnimationPlayer sprite;

        #endregion

        #region Sound

        SoundEffect killedSound;

        #endregion

        #region Initialization

        /// <summary>
        /// Seconds left in a pause; above zero the bot stands still.
        /// </summary>
        protected float waitTime;
        protected float deathTime;

        /// <summary>
        /// Health starts at 3; LoadContent also sets MaxHealth to 3.
        /// </summary>
        public Sniperbot(Level level, Vector2 position, string spriteSet, int contactDamage)
        {
            this.level = level;
            this.position = position;
            IsAlive = true;
            this.contactDamage = contactDamage;
            this.currentHealth = 3;

            LoadContent(spriteSet);
        }

        /// <summary>
        /// Needs Level set first, since every texture, font and sound comes from Level.Content.
        /// </summary>
        public void LoadContent(string spriteSet)
        {
            font = Level.Content.Load<SpriteFont>("font24");

            // A set name becomes the folder Sprites/<set>/ holding Run, Idle, Die and Attack.
            spriteSet = "Sprites/" + spriteSet + "/";

            runAnimation = new Animation(Level.Content.Load<Texture2D>(spriteSet + "Run"), 0.1f, true);
            idleAnimation = new Animation(Level.Content.Load<Texture2D>(spriteSet + "Idle"), 0.15f, true);
            dieAnimation = new Animation(Level.Content.Load<Texture2D>(spriteSet + "Die"), 0.07f, false);
            attackAnimation = new Animation(Level.Content.Load<Texture2D>(spriteSet + "Attack"), 0.5f, true);

            sprite.PlayAnimation(idleAnimation);

            // Body box: 35% of the frame width wide, 70% of it tall, centred and resting on the
            // frame bottom; a 64 by 64 frame gives left 21, top 20, size 22 by 44.
            int width = (int)(idleAnimation.FrameWidth * 0.35);
            int left = (idleAnimation.FrameWidth - width) / 2;
            int height = (int)(idleAnimation.FrameWidth * 0.7);
            int top = idleAnimation.FrameHeight - height;
            localBounds = new Rectangle(left, top, width, height);

            killedSound = Level.Content.Load<SoundEffect>("Sounds/MonsterKilled");

            // Each slot gets its own GameObject, which FireBullet reuses whenever alive is false.
            bullets = new GameObject[maxBullets];

            for (int i = 0; i < maxBullets; i++)
            {
                bullets[i] = new GameObject(Level.Content.Load<Texture2D>("Sprites\\Bullet"));
            }

            this.MaxHealth = 3;
        }

        #endregion

        /// <summary>
        /// Does nothing for a dead bot; otherwise moves the bullet, rebuilds and trims the view,
        /// checks for players, then waits, turns or walks.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            if (!IsAlive)
            {
                return;
            }

            float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;
            deathTime = MaxDeathTime;
            // Values below zero allow a shot; the cooldown keeps falling between shots.
            attackTime -= elapsed;

            UpdateBullets();

            // Body-box corner, the same one BoundingRectangle uses; the view is anchored to it.
            int left = (int)Math.Round(Position.X - sprite.Origin.X) + localBounds.X;
            int top = (int)Math.Round(Position.Y - sprite.Origin.Y) + localBounds.Y;


            // Facing right the view starts 96 pixels past the body box's left and is 100 pixels
            // narrower than the spotlight texture; facing left its right edge is 4 pixels short of
            // that left. A 640-wide texture and body left 200 give 296 to 836 facing right, -344
            // to 196 facing left.
            if(direction == FaceDirection.Right)
            {
                this.FOV = new Rectangle(left + 96, top, 
                                         (level.spotlightTexture.Width - 100), ( + level.spotlightTexture.Height / 2));
            }
            else
            {
                this.FOV = new Rectangle(left - level.spotlightTexture.Width + 96, top,
                                         (level.spotlightTexture.Width - 100), (level.spotlightTexture.Height / 2));
            }
            //Adjust FOV if hitting a wall by 1 tile lenght

            Rectangle bounds = this.FOV;
            tileNum = 0;
            previousTileNum = int.MinValue;
            // Tile range under the view: floor of the near edges, ceiling of the far edges minus
            // one, so an edge on a tile boundary adds no tile. With 64-pixel tiles, Left 296 and
            // Right 836 give columns 4 through 13.
            int leftTile = (int)Math.Floor(bounds.Left / (float)Tile.Width);
            int rightTile = (int)Math.Ceiling(((float)bounds.Right / Tile.Width)) - 1;
            int topTile = (int)Math.Floor(bounds.Top / (float)Tile.Height);
            int bottomTile = (int)Math.Ceiling(((float)bounds.Bottom / Tile.Height)) - 1;

            // The range was taken from bounds before trimming, so shrinking FOV below does not
            // change the scan.
            for (int y = topTile; y <= bottomTile; ++y)
            {
                for (int x = leftTile; x <= rightTile; ++x)
                {
                    TileCollision collision = Level.GetCollision(x, y);
                    if (collision == TileCollision.Impassable ||
                        collision == TileCollision.Platform)
                    {
                        if (FOV.Intersects(bounds))
                        {
                            // Both are reset each frame and leftTile is the same for every tile
                            // of it, so a solid tile in the view clips it by one tile.
                            if (leftTile != previousTileNum)
                            {
                                tileNum++;
                            }
                            previousTileNum = leftTile;
                            if (direction == FaceDirection.Right)
                            {
                                // Facing right only the width shrinks, so the far end is cut and
                                // the start stays 96 pixels past the body.
                                FOV = new Rectangle(left + 96, top,
                                                     ((level.spotlightTexture.Width - 100) - (tileNum * Tile.Width)), (level.spotlightTexture.Height / 2));
                            }
                            else
                            {
                                // Facing left, the left edge moves right by the same 64 pixels,
                                // so the near edge stays where the unclipped view has it.
                                FOV = new Rectangle(left - level.spotlightTexture.Width + 96 + (tileNum * Tile.Width), top,
                                             ((level.spotlightTexture.Width - 100) - (tileNum * Tile.Width)), (level.spotlightTexture.Height / 2));
                            }
                        }
                    }
                }
            }

            //Check if Wolfman ran into wall
            float posX = Position.X + localBounds.Width / 2 * (int)direction;
            // posX is the body's leading edge (halving is integer division); tileX + direction
            // below is the column holding that edge.
            int tileX = (int)Math.Floor(posX / Tile.Width) - (int)direction;
            // Row containing Position.Y; the wall test looks one row above it and the drop test at
            // this row.
            int tileY = (int)Math.Floor(Position.Y / Tile.Height);

            // Player two is only checked when player one is not seen, so player one takes the shot
            // when both are visible.
            if (FOV.Intersects(Level.Player.BoundingRectangle) && Level.Player.isStealth == false && Level.Player.IsAlive )
            {
                iSeeYou = true;
                // Sight is tracked even during the cooldown; only the shot waits for attackTime
                // below zero.
                if (attackTime < 0)
                {
                    FireBullet(level.Player);
                }
            }
            else if (Level.Player2 != null && FOV.Intersects(Level.Player2.BoundingRectangle) && Level.Player2.isStealth == false && Level.Player2.IsAlive)
            {
                iSeeYou = true;
                if (attackTime < 0)
                {
                    FireBullet(level.Player2);
                }
            }
            else
            {
                iSeeYou = false;
            }

            // Seeing either player while waiting holds the wait timer, so the bot stays put and
            // keeps firing.
            if (waitTime > 0)
            {
                //If we are seeing player, don't change dir. Keep shooting.
                if (iSeeYou)
                {
                    return;
                }
                // Wait for some amount of time.
                waitTime = Math.Max(0.0f, waitTime - (float)gameTime.ElapsedGameTime.TotalSeconds);
                // Once the pause ends the bot turns but does not step until the next frame.
                if (waitTime <= 0.0f)
                {
                    // Then turn around.
                    direction = (FaceDirection)(-(int)direction);
                    tileNum = 0;
                }
            }
            else
            {
                // If we are about to run into a wall or off a cliff, start waiting.
                if (Level.GetCollision(tileX + (int)direction, tileY - 1) == TileCollision.Impassable ||
                    Level.GetCollision(tileX + (int)direction, tileY) == TileCollision.Passable)
                {
                    // A wall is an impassable tile above Position.Y's row in the leading-edge
                    // column; a drop is a passable tile in that row. Either starts a full pause.
                    waitTime = MaxWaitTime;
                }
                else
                {
                    // Move in the current direction.
                    Vector2 velocity = new Vector2((int)direction * MoveSpeed * elapsed, 0.0f);
                    // 128 pixels per second times a 1/60 second frame moves about 2.13 pixels.
                    position = position + velocity;
                }
            }
        }

        #region Attack an Player

        /// <summary>
        /// Gives minus atan2(dx, dy); after FireBullet adds a quarter turn, cos yields dx and sin
        /// yields dy over the distance.
        /// </summary>
        private static float RadianAngleBetween2DPlayerTarget(Vector2 aPlayer, Vector2 aTarget)
        {
            return -(float)System.Math.Atan2(aTarget.X - aPlayer.X, aTarget.Y - aPlayer.Y);
        }

        /// <summary>
        /// Uses the first bullet not alive; if none is free nothing changes, including attackTime,
        /// so Update tries again next frame.
        /// </summary>
        public void FireBullet(Player player)
        {
            foreach (GameObject b in bullets)
            {
                if (b.alive == false)
                {
                    attackTime = maxAttackTime;
                    b.alive = true;

                    if (direction == FaceDirection.Right)
                    {
                        // Facing right the bullet starts at position.X, facing left one body width
                        // left of it; both sit 15 pixels below one body height above position.
                        b.position = new Vector2(position.X, position.Y - localBounds.Height + 15);
                    }
                    else
                    {
                        b.position = new Vector2(position.X - localBounds.Width, position.Y - localBounds.Height + 15);
                    }

                    //shoot towards player
                    float angle = RadianAngleBetween2DPlayerTarget(position, player.Position);
                    // Ten pixels per UpdateBullets call along the line from position to the
                    // player, unscaled by frame time; a player 30 right and 40 below gives (6, 8).
                    b.velocity = new Vector2((float)Math.Cos(angle + MathHelper.PiOver2), (float)Math.Sin(angle + MathHelper.PiOver2)) * 10f;
                    break;
                }
            }
        }

        /// <summary>
        /// Same spawn and aim as the Player overload, taking the second player's type.
        /// </summary>
        public void FireBullet(Player2 player)
        {
            foreach (GameObject b in bullets)
            {
                if (b.alive == false)
                {
                    attackTime = maxAttackTime;
                    b.alive = true;

                    if (direction == FaceDirection.Right)
                    {
                        b.position = new Vector2(position.X, position.Y - localBounds.Height + 15);
                    }
                    else
                    {
                        b.position = new Vector2(position.X - localBounds.Width, position.Y - localBounds.Height + 15);
                    }

                    //shoot towards player
                    float angle = RadianAngleBetween2DPlayerTarget(position, player.Position);
                    b.velocity = new Vector2((float)Math.Cos(angle + MathHelper.PiOver2), (float)Math.Sin(angle + MathHelper.PiOver2)) * 10f;
                    break;
                }
            }
        }

        /// <summary>
        /// Moves the live bullet, then retires it off screen, on a visible living player, or over a
        /// solid tile.
        /// </summary>
        public void UpdateBullets()
        {
            // A dead bot's bullets stop here even if this is called directly.
            if (!IsAlive)
            {
                return;
            }
            foreach (GameObject b in bullets)
            {
                if (b.alive)
                {
                    // move
                    b.position += b.velocity;

                    // check outside of screen
                    if (!Level.screenRect.Contains(new Point((int)b.position.X, (int)b.position.Y)))
                        b.alive = false;
                    else
                    {
                        // check collects
                        Rectangle bulletRect = new Rectangle((int)b.position.X, (int)b.position.Y, b.sprite.Width, b.sprite.Height);

                        if (bulletRect.Intersects(Level.Player.BoundingRectangle) && Level.Player.isStealth == false && Level.Player.IsAlive)
                        {
                            // A hit costs 1 health and resets regenTimer; hitByAttack and timer
                            // are set on the type, and health below 1 kills the player.
                            Level.Player.regenTimer = 0;
                            Level.Player.CurrentHealth -= 1;
                            Player.hitByAttack = true;
                            Player.timer = .33f;
                            if (Level.Player.CurrentHealth < 1)
                            {
                                Level.Player.OnKilled(true);
                            }
                            b.alive = false;
                        }
                        else if (Level.Player2 != null && bulletRect.Intersects(Level.Player2.BoundingRectangle) && Level.Player2.isStealth == false && Level.Player2.IsAlive)
                        {
                            Level.Player2.regenTimer = 0;
                            Level.Player2.CurrentHealth -= 1;
                            Player2.hitByAttack = true;
                            Player2.timer = .33f;
                            if (Level.Player2.CurrentHealth < 1)
                            {
                                Level.Player2.OnKilled(true);
                            }
                            b.alive = false;
                        }

                        // check other collisions
                        Rectangle bulletBounds = new Rectangle(bulletRect.Center.X - 6, bulletRect.Center.Y - 6,
                                                               bulletRect.Width / 4, bulletRect.Height / 4);
                        // The tile box is a quarter of the sprite's size with its corner 6 pixels
                        // up and left of the centre; a 24 by 24 sprite gives 6 by 6 ending at the
                        // centre.
                        int leftTile = (int)Math.Floor(bulletBounds.Left / (float)Tile.Width);
                        int rightTile = (int)Math.Ceiling(((float)bulletBounds.Right / Tile.Width)) - 1;
                        int topTile = (int)Math.Floor(bulletBounds.Top / (float)Tile.Height);
                        int bottomTile = (int)Math.Ceiling(((float)bulletBounds.Bottom / Tile.Height)) - 1;

                        for (int y = topTile; y <= bottomTile; ++y)
                        {
                            for (int x = leftTile; x <= rightTile; ++x)
                            {
                                TileCollision collision = Level.GetCollision(x, y);
                                if (collision == TileCollision.Impassable ||
                                    collision == TileCollision.Platform)
                                {
                                    if (bulletRect.Intersects(bulletBounds))
                                    {
                                        b.alive = false;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Marks the bot dead, plays the sound, adjusts the level count on level 3, and may drop
        /// one loot Item; a new Random is made each call.
        /// </summary>
        public void OnKilled()
        {
            IsAlive = false;
            killedSound.Play();

            // enemyCount is lowered only on level 3.
            if (GameplayScreen.currentLevelNum == 3)
            {
                level.enemyCount -= 1;
            }

            Random randomItem = new Random();
            // itemChance is 0 through 19, so itemChance <= 15 drops loot 16 times in 20.
            int itemChance = randomItem.Next(20);

            int steelNum = randomItem.Next(100);
            // medals is 2 or 3 and money 5 through 8, because upper bounds are exclusive; steel is
            // 1 when steelNum is 0 through 50, 51 in 100.
            int medals = randomItem.Next(2, 4);
            if (steelNum <= 50)
            {
                steel = 1;
            }
            int platinum = 0;
            int money = randomItem.Next(5, 9);

            // Outside level 3 the drop carries the rolled medals, steel and money with no
            // platinum.
            if (GameplayScreen.currentLevelNum != 3)
            {
                if (itemChance <= 15)
                {
                    Level.items.Add(new Item(level, new Vector2(BoundingRectangle.X, BoundingRectangle.Bottom - 22), medals, steel, platinum, money));
                }
            }
            else
            {
                if (itemChance <= 15)
                {
                    // On level 3 the drop happens at the same 16 in 20 rate but with every amount
                    // zero.
                    Level.items.Add(new Item(level, new Vector2(BoundingRectangle.X, BoundingRectangle.Bottom - 22), 0, 0, 0, 0));
                }
            }

            // The kill is counted on Level.Player even with a second player present.
            Level.Player.killCount += 1;
        }

        /// <summary>
        /// Animation priority: dying, then idle (a player dead, exit reached or pausing), then
        /// attack during the cooldown, then run.
        /// </summary>
        public void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            if (!IsAlive)
            {
                // Counts down from the value Update last stored; below zero nothing, bullets
                // included, is drawn.
                deathTime -= (float)gameTime.ElapsedGameTime.TotalSeconds;
                sprite.PlayAnimation(dieAnimation);

                if (deathTime < 0.0f)
                {
                    return;
                }
            }
            else if (!Level.Player.IsAlive || (Level.Player2 != null && !Level.Player2.IsAlive) || Level.ReachedExit || waitTime > 0)
            {
                sprite.PlayAnimation(idleAnimation);
            }
            else if (attackTime > 0)
            {
                sprite.PlayAnimation(attackAnimation);
            }
            else
            {
                sprite.PlayAnimation(runAnimation);
            }

            SpriteEffects effect = ((int)direction) > 0 ? SpriteEffects.FlipHorizontally : SpriteEffects.None;

            sprite.Draw(gameTime, spriteBatch, Position, effect);

            foreach (GameObject b in bullets)
            {
                // Bullets are drawn only while the bot is alive.
                if (b.alive && IsAlive)
                {
                    spriteBatch.Draw(b.sprite, b.position, Color.White);
                }
            }
        }
    }
}
