/*
 * Drives a stationary boss with 90 health that spits ink at both players. Each living player has a
 * one-bullet pool, bullets for Player and bullets2 for Player2, and a shot comes only near the end
 * of each two-second cycle of bulletsTimer. Update ticks the timers, calls FireBullet for each
 * target and then UpdateBullets. UpdateBullets moves the shots, applies 1 damage on a player hit,
 * and kills shots that leave the screen or touch impassable tiles. OnKilled is called from
 * elsewhere and drops a reward item. After that, Update only emits particles for a second, and
 * Draw shows the death animation sinking. The constructor loads all content, so Update and Draw
 * depend on it having run.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace GarlaRa
{
    internal class Boss5
    {
        private SpriteFont font;
        protected Level level;

        protected Vector2 position;
        private float particleTimer;

        /// <summary>
        /// Each pool holds one bullet, so a player gets no new shot until the previous one is dead.
        /// </summary>
        private const int maxBullets = 1;
        public GameObject[] bullets;

        public GameObject[] bullets2;

        private float inkTimer;
        private Rectangle inkRect;
        /// <summary>
        /// Counts down from 2 in UpdateBullets and wraps back to 2 once it drops below 0. Firing
        /// needs a value of 0.05 or less, and Draw shows the shoot animation below 0.25.
        /// </summary>
        private float bulletsTimer = 2;

        /// <summary>
        /// Public countdown for the red tint. Update lowers it and clamps it to 0..0.05, so a
        /// larger value set elsewhere is trimmed to 0.05 on the next frame.
        /// </summary>
        public float redTimer;
        public float redTimerMax = 0.05f;
        /// <summary>
        /// Public countdown read by Draw to pick the hit animation. It is clamped to 0..0.5 in the
        /// same way as redTimer.
        /// </summary>
        public float hitTimer;
        public float hitTimerMax = 0.5f;
        private float maxAttackTime = 2;
        private float attackTime;

        protected const float MaxWaitTime = 1;
        protected const float MoveSpeed = 128;
        protected const float MaxDeathTime = 0.75f;

        protected FaceDirection direction = FaceDirection.Left;

        private Texture2D healthBar;
        private Texture2D healthBarBorder;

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

        protected int currentHealth;
        protected int maxHealth;
        protected Rectangle localBounds;

        /// <summary>
        /// Hit box placed from the sprite origin and localBounds. It is shifted 10 pixels left and
        /// 200 pixels down, and its height is cut to a third of localBounds.
        /// </summary>
        public Rectangle BoundingRectangle
        {
            get
            {
                int left = (int)Math.Round(Position.X - sprite.Origin.X) + localBounds.X - 10;
                int top = (int)Math.Round(Position.Y - sprite.Origin.Y) + localBounds.Y + 200;

                return new Rectangle(left, top, localBounds.Width, localBounds.Height / 3);
            }
        }
        /// <summary>
        /// Fixed 256x192 area at screen x 1024, y 336, independent of where the boss is.
        /// </summary>
        public Rectangle RightRectangle
        {
            get
            {
                int left = 1024;
                int top = 336;

                return new Rectangle(left, top, 256, 192);
            }
        }
        /// <summary>
        /// Mirror of RightRectangle at x 0, with the same size and row.
        /// </summary>
        public Rectangle LeftRectangle
        {
            get
            {
                int left = 0;
                int top = 336;

                return new Rectangle(left, top, 256, 192);
            }
        }
        public bool IsAlive
        {
            get;
            protected set;
        }

        private Animation idleAnimation;
        private Animation dieAnimation;
        private Animation attackAnimation;
        private Animation hitAnimation;
        private Animation shootAnimation;
        protected AnimationPlayer sprite;

        private SoundEffect killedSound;
        protected float deathTime;
        /// <summary>
        /// Health starts at 90 here, and LoadContent sets MaxHealth to the same 90. The health bar
        /// divides by MaxHealth, so LoadContent has to run before Draw, which this call guarantees.
        /// </summary>
        public Boss5(Level level, Vector2 position, string spriteSet)
        {
            this.level = level;
            this.position = position;

            IsAlive = true;
            currentHealth = 90;

            LoadContent(spriteSet);
        }

        public virtual void LoadContent(string spriteSet)
        {
            font = this.Level.Content.Load<SpriteFont>("font24");
            spriteSet = "Sprites/" + spriteSet + "/";

            idleAnimation = new Animation(this.Level.Content.Load<Texture2D>(spriteSet + "Idle"), 0.15f, true);
            dieAnimation = new Animation(this.Level.Content.Load<Texture2D>(spriteSet + "Die"), Boss5.MaxDeathTime, false);
            // Frame time is maxAttackTime / 4, which is 0.5 seconds.
            attackAnimation = new Animation(this.Level.Content.Load<Texture2D>(spriteSet + "Attack"), maxAttackTime/4, false);
            hitAnimation = new Animation(this.Level.Content.Load<Texture2D>(spriteSet + "Hit"), 0.5f, false);
            shootAnimation = new Animation(Level.Content.Load<Texture2D>(spriteSet + "Shoot"), 0.5f, true);

            sprite.PlayAnimation(idleAnimation);

            // Box is 35% of the frame width, centred horizontally and resting on the frame's
            // bottom edge. Its height is 70% of the frame width. Example: a 400x400 frame gives
            // width 140, left 130, height 280 and top 120.
            int width = (int)(idleAnimation.FrameWidth * 0.35);
            int left = (idleAnimation.FrameWidth - width) / 2;
            int height = (int)(idleAnimation.FrameWidth * 0.7);
            int top = idleAnimation.FrameHeight - height;
            localBounds = new Rectangle(left, top, width, height);

            killedSound = Level.Content.Load<SoundEffect>("Sounds/OctoDeath");

            // Both pools load the same ink texture, one GameObject per slot.
            bullets = new GameObject[maxBullets];
            for (int i = 0; i < maxBullets; i++)
            {
                bullets[i] = new GameObject(this.Level.Content.Load<Texture2D>("Sprites/Level5Boss/ink_spit"));
            }
            bullets2 = new GameObject[maxBullets];
            for (int i = 0; i < maxBullets; i++)
            {
                bullets2[i] = new GameObject(this.Level.Content.Load<Texture2D>("Sprites/Level5Boss/ink_spit"));
            }

            MaxHealth = 90;
            healthBar = this.Level.Content.Load<Texture2D>("Gui/healthBar");
            healthBarBorder = this.Level.Content.Load<Texture2D>("Sprites/Level1Boss/boss_lifebar");
        }

        public virtual void Update(GameTime gameTime)
        {
            // Once dead, everything below is skipped, UpdateBullets included, so live shots freeze
            // in place and Draw stops showing them.
            if (!IsAlive)
            {
                particleTimer += (float)gameTime.ElapsedGameTime.TotalSeconds;
                if (particleTimer <= 1)
                {
                    // Particles appear during the first second after death. X is random within 100
                    // pixels either side of the boss. Y is always position.Y + 48, because
                    // Random.Next with equal bounds returns that bound.
                    this.Level.Player.AddEnemyParticles(new Vector2(level.random.Next((int)position.X - 100, (int)position.X + 100), level.random.Next((int)position.Y + 48, (int)position.Y + 48)), 2);
                }
                return;
            }

            float deltaTime = (float)gameTime.ElapsedGameTime.TotalSeconds;

            deathTime = Boss5.MaxDeathTime;

                // Each countdown is lowered by the frame time and clamped at 0, so it never goes
                // negative.
                attackTime -= deltaTime;
                attackTime = MathHelper.Clamp(attackTime, 0, maxAttackTime);
                hitTimer -= deltaTime;
                hitTimer = MathHelper.Clamp(hitTimer, 0, hitTimerMax);
                redTimer -= deltaTime;
                redTimer = MathHelper.Clamp(redTimer, 0, redTimerMax);

                // FireBullet runs before UpdateBullets, so it reads bulletsTimer as last frame
                // left it. At 60 frames a second, about three frames fall inside the 0.05 window,
                // but each pool fires at most once there because its single bullet stays alive.
                if(level.Player.IsAlive)
                {
                    FireBullet(level.Player);
                }
                if (level.Player2 != null && level.Player2.IsAlive)
                {
                    FireBullet(level.Player2);
                }

            UpdateBullets(gameTime);
        }
        /// <summary>
        /// Returns -atan2(dx, dy). Rotating that by a quarter turn in FireBullet gives cos = dx / r
        /// and sin = dy / r, which is the unit vector toward the target. Example: a target straight
        /// below gives angle 0 and velocity (0, 10).
        /// </summary>
        static float RadianAngleBetween2DPlayerTarget(Vector2 aPlayer, Vector2 aTarget)
        {
            return -
                (float)Math.Atan2(
                    aTarget.X - aPlayer.X,
                    aTarget.Y - aPlayer.Y);
        }
        /// <summary>
        /// Spawns the shot at the boss's X and 275 pixels below its top bound, but takes the aim
        /// from the boss position to 15 pixels below the player's position. The speed is 10 pixels
        /// per update, not scaled by frame time.
        /// </summary>
        public void FireBullet(Player player)
        {
            foreach (GameObject bullet in bullets)
            {
                if (!bullet.alive && bulletsTimer <= 0.05)
                {
                    attackTime = maxAttackTime;
                    bullet.alive = true;
                    bullet.position = new Vector2(position.X, position.Y - localBounds.Height + 275);

                    float angle;
                    angle = RadianAngleBetween2DPlayerTarget(new Vector2(position.X, position.Y), new Vector2(player.Position.X, player.Position.Y + 15));

                    bullet.velocity = new Vector2((float)Math.Cos(angle + MathHelper.PiOver2), (float)Math.Sin(angle + MathHelper.PiOver2)) * 10;
                    break;
                }
            }
        }
        /// <summary>
        /// Same as the Player overload, but draws from bullets2 so both players can be shot at in
        /// the same window.
        /// </summary>
        public void FireBullet(Player2 player)
        {
            foreach (GameObject bullet in bullets2)
            {
                if (!bullet.alive && bulletsTimer <= 0.05)
                {
                    attackTime = maxAttackTime;
                    bullet.alive = true;
                    bullet.position = new Vector2(position.X, position.Y - localBounds.Height + 275);

                    float angle;
                    angle = RadianAngleBetween2DPlayerTarget(new Vector2(position.X, position.Y), new Vector2(player.Position.X, player.Position.Y + 15));

                    bullet.velocity = new Vector2((float)Math.Cos(angle + MathHelper.PiOver2), (float)Math.Sin(angle + MathHelper.PiOver2)) * 10;
                    break;
                }
            }
        }
        public void UpdateBullets(GameTime gameTime)
        {
            if (!IsAlive) return;

            // Keeps the fire cycle running at 2 seconds. The timer wraps only after it passes
            // below zero, so the window before the wrap is where FireBullet succeeds.
            bulletsTimer -= (float)gameTime.ElapsedGameTime.TotalSeconds;
            if (bulletsTimer < 0) bulletsTimer = 2;

            foreach (GameObject bullet in bullets)
            {
                if (bullet.alive)
                {
                    bullet.position += bullet.velocity;
                    // Only the bullet's top-left point is tested, so a shot dies as soon as that
                    // corner leaves the screen.
                    if (!Level.screenRect.Contains(new Point((int)bullet.position.X, (int)bullet.position.Y)))
                    {
                        bullet.alive = false;
                    }
                    else
                    {
                        // Width is a third of the texture because the texture holds three ink
                        // frames side by side.
                        Rectangle bulletRec = new Rectangle((int)bullet.position.X, (int)bullet.position.Y, bullet.sprite.Width / 3, bullet.sprite.Height);
                        // Player is tested first and Player2 only in the else branch, so one
                        // bullet damages at most one player per frame. Stealthed or dead players
                        // are passed through.
                        if (bulletRec.Intersects(Level.Player.BoundingRectangle) && !Level.Player.isStealth && Level.Player.IsAlive)
                        {
                            Level.Player.regenTimer = 0;
                            Level.Player.CurrentHealth -= 1;
                            // These are set through the type name, so they are static and shared
                            // by every Player.
                            Player.hitByAttack = true;
                            Player.timer = 0.33f;
                            // Health below 1, for example 1 dropping to 0, hands off to the
                            // player's own OnKilled.
                            if (Level.Player.CurrentHealth < 1)
                            {
                                Level.Player.OnKilled(true);
                            }

                            bullet.alive = false;
                        }
                        else if (Level.Player2 != null && bulletRec.Intersects(Level.Player2.BoundingRectangle) && !Level.Player2.isStealth && Level.Player2.IsAlive)
                        {
                            Level.Player2.regenTimer = 0;
                            Level.Player2.CurrentHealth -= 1;
                            Player2.hitByAttack = true;
                            Player2.timer = 0.33f;
                            if (Level.Player2.CurrentHealth < 1)
                            {
                                Level.Player2.OnKilled(true);
                            }

                            bullet.alive = false;
                        }

                        // A smaller box near the shot's centre is used for terrain, starting 6
                        // pixels left and above the centre.
                        Rectangle bounds = new Rectangle(
                            bulletRec.Center.X - 6,
                            bulletRec.Center.Y - 6,
                             bulletRec.Width / 3,
                            bulletRec.Height);
                        // Converts the box to a tile range, using floor for the first tile and
                        // ceiling minus one for the last. Example with 40-pixel tiles: left 85 and
                        // right 105 give leftTile 2 and rightTile ceil(2.625) - 1 = 2, so only one
                        // column is tested.
                        int leftTile = (int)Math.Floor((float)bounds.Left / Tile.Width);
                        int rightTile = (int)Math.Ceiling(((float)bounds.Right / Tile.Width)) - 1;
                        int topTile = (int)Math.Floor((float)bounds.Top / Tile.Height);
                        int bottomTile = (int)Math.Ceiling(((float)bounds.Bottom / Tile.Height)) - 1;

                        for (int y = topTile; y <= bottomTile; ++y)
                        {
                            for (int x = leftTile; x <= rightTile; ++x)
                            {
                                TileCollision collision = Level.GetCollision(x, y);
                                // Any impassable tile inside that range kills the shot.
                                if (collision == TileCollision.Impassable && bulletRec.Intersects(bounds))
                                {
                                    bullet.alive = false;
                                }
                            }
                        }
                    }
                }
            }

            // Same movement, hit and terrain rules for the Player2 pool. A Player2 shot can still
            // hit Player first.
            foreach (GameObject bullet in bullets2)
            {
                if (bullet.alive)
                {
                    bullet.position += bullet.velocity;
                    if (!Level.screenRect.Contains(new Point((int)bullet.position.X, (int)bullet.position.Y)))
                    {
                        bullet.alive = false;
                    }
                    else
                    {
                        Rectangle bulletRec = new Rectangle((int)bullet.position.X, (int)bullet.position.Y, bullet.sprite.Width / 3, bullet.sprite.Height);
                        if (bulletRec.Intersects(Level.Player.BoundingRectangle) && !Level.Player.isStealth && Level.Player.IsAlive)
                        {
                            Level.Player.regenTimer = 0;
                            Level.Player.CurrentHealth -= 1;
                            Player.hitByAttack = true;
                            Player.timer = 0.33f;
                            if (Level.Player.CurrentHealth < 1)
                            {
                                Level.Player.OnKilled(true);
                            }

                            bullet.alive = false;
                        }
                        else if (Level.Player2 != null && bulletRec.Intersects(Level.Player2.BoundingRectangle) && !Level.Player2.isStealth && Level.Player2.IsAlive)
                        {
                            Level.Player2.regenTimer = 0;
                            Level.Player2.CurrentHealth -= 1;
                            Player2.hitByAttack = true;
                            Player2.timer = 0.33f;
                            if (Level.Player2.CurrentHealth < 1)
                            {
                                Level.Player2.OnKilled(true);
                            }

                            bullet.alive = false;
                        }

                        Rectangle bounds = new Rectangle(
                            bulletRec.Center.X - 6,
                            bulletRec.Center.Y - 6,
                             bulletRec.Width / 3,
                            bulletRec.Height);
                        int leftTile = (int)Math.Floor((float)bounds.Left / Tile.Width);
                        int rightTile = (int)Math.Ceiling(((float)bounds.Right / Tile.Width)) - 1;
                        int topTile = (int)Math.Floor((float)bounds.Top / Tile.Height);
                        int bottomTile = (int)Math.Ceiling(((float)bounds.Bottom / Tile.Height)) - 1;

                        for (int y = topTile; y <= bottomTile; ++y)
                        {
                            for (int x = leftTile; x <= rightTile; ++x)
                            {
                                TileCollision collision = Level.GetCollision(x, y);
                                if (collision == TileCollision.Impassable && bulletRec.Intersects(bounds))
                                {
                                    bullet.alive = false;
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Marks the boss dead and clears the red tint. It then plays the death sound, drops a
        /// fixed reward of 25, 15, 6 and 325 for the Item constructor, and credits the kill to
        /// Player alone.
        /// </summary>
        public virtual void OnKilled()
        {
            redTimer = 0;
            IsAlive = false;
            killedSound.Play();

            Random rand = new Random();
            int randomNumber = rand.Next(0, 10);

            int medals = 25;
            int steel = 15;
            int platinum = 6;
            int money = 325;

            // Places the drop half a tile up and left of the corner of tile (18, 5), which is the
            // centre of tile (17, 4).
            Level.items.Add(new Item(level, new Vector2(18, 5) * Tile.Size - Tile.Size / 2, medals, steel, platinum, money));

            Level.Player.killCount++;
        }
        
        public virtual void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            // Animation priority runs death, then shooting, then hit, then idle. The shoot pose
            // covers the last quarter second of each fire cycle, which includes the firing window.
            if (!IsAlive)
            {
                sprite.PlayAnimation(dieAnimation);
                if (position.Y < 1400)
                {
                    // While dead, the boss sinks 1 pixel per Draw call until Y reaches 1400.
                    position.Y += 1;
                }
            }
            else if (bulletsTimer < 0.25)
            {
                sprite.PlayAnimation(shootAnimation);
            }
            else if (hitTimer > 0)
            {
                sprite.PlayAnimation(hitAnimation);
            }
            else
            {
                sprite.PlayAnimation(idleAnimation);
            }

            Color color = Color.White;
            if (redTimer > 0) color = Color.Red;

            // Flips the sprite horizontally when direction compares above zero.
            SpriteEffects effects = (direction > 0) ? SpriteEffects.FlipHorizontally : SpriteEffects.None;
            sprite.Draw(gameTime, spriteBatch, Position, effects, color);

            // Shared 1-second clock for the ink strip, so both pools animate in step.
            inkTimer += (float)gameTime.ElapsedGameTime.TotalSeconds;
            if (inkTimer >= 1) inkTimer = 0;

            foreach (GameObject bullet in bullets)
            {
                if (bullet.alive && IsAlive)
                {
                    int partWidth = bullet.sprite.Width / 3;
                    // Thirds of the second pick strip columns 0, 1 and 2, each 80 pixels tall.
                    // inkTimer is always below 1 after the wrap, so one branch always matches.
                    if (inkTimer < 0.33)
                    {
                        inkRect = new Rectangle(0, 0, partWidth, 80);
                    }
                    else if (inkTimer >= 0.33 && inkTimer < 0.66)
                    {
                        inkRect = new Rectangle(bullet.sprite.Width/3, 0, partWidth, 80);
                    }
                    else if (inkTimer >= 0.66 && inkTimer < 1)
                    {
                        inkRect = new Rectangle(bullet.sprite.Width/3*2, 0, partWidth, 80);
                    }

                    spriteBatch.Draw(bullet.sprite, bullet.position, inkRect, Color.White);
                }
            }
            foreach (GameObject bullet in bullets2)
            {
                if (bullet.alive && IsAlive)
                {
                    int partWidth = bullet.sprite.Width / 3;
                    if (inkTimer < 0.33)
                    {
                        inkRect = new Rectangle(0, 0, partWidth, 80);
                    }
                    else if (inkTimer >= 0.33 && inkTimer < 0.66)
                    {
                        inkRect = new Rectangle(bullet.sprite.Width / 3, 0, partWidth, 80);
                    }
                    else if (inkTimer >= 0.66 && inkTimer < 1)
                    {
                        inkRect = new Rectangle(bullet.sprite.Width / 3 * 2, 0, partWidth, 80);
                    }

                    spriteBatch.Draw(bullet.sprite, bullet.position, inkRect, Color.White);
                }
            }

            float barSize = 0;
            // Computed in integers before being stored as a float. Example: 45 of 90 health gives
            // 400 * 45 / 90 = 200 pixels.
            barSize = 400 * currentHealth / maxHealth;
            // The source rectangle crops the bar texture from its left edge, so lost health
            // shortens the bar from the right.
            Rectangle barRect = new Rectangle(0, 0, (int)barSize, 50);

            if (IsAlive)
            {
                spriteBatch.Draw(healthBar, new Vector2(400, 50), barRect, Color.Red);
                spriteBatch.Draw(healthBarBorder, new Vector2(400, 50), Color.Red);
            }
        }
    }
}
