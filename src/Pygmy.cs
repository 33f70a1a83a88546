/*
 * Runs a patrolling enemy that walks until it meets a wall or ledge, waits a second (longer while
 * it sees a player), then turns round. Each live Update first moves its bullet. It then builds a
 * sight box in front of the body, cuts that box by one tile when solid tiles fall inside it, and
 * fires at the first visible, non-stealthed, living player. A bullet hit takes one health from a
 * player. OnKilled, called from outside, rolls a loot drop. Update, FireBullet and Draw share
 * attackTime and waitTime, and Draw reads them to choose the attack, idle or run animation.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;

namespace GarlaRa
{
    /// <summary>
    /// A nasty, scary monster
    /// </summary>
    class Pygmy
    {
        /// <summary>
        /// With one slot, the enemy cannot fire again while its bullet is in flight.
        /// </summary>
        const int maxBullets = 1;
        private SpriteFont font;
        protected Level level;
        protected Vector2 position;
        // Animations
        private Animation runAnimation;
        private Animation idleAnimation;
        private Animation dieAnimation;
        private Animation attackAnimation;
        private AnimationPlayer sprite;

        private SoundEffect killedSound;

        protected const float MaxWaitTime = 1.0f;
        protected const float MoveSpeed = 128.0f;
        public GameObject[] bullets;
        private int medals; 
        private int platinum;
        private int steel;

        protected int contactDamage;
        protected int currentHealth;
        protected int maxHealth;
        /// <summary>
        /// Seconds until the next shot. FireBullet sets it to one second and Update counts it down,
        /// and firing needs it below zero. Draw shows the attack animation while it is above zero.
        /// </summary>
        private float attackTime;

        private float maxAttackTime = 1f;

        protected float waitTime;

        protected Rectangle localBounds;

        protected const float MaxDeathTime = 0.75f;
        /// <summary>
        /// Seconds left to draw the death animation, counted down in Draw.
        /// </summary>
        protected float deathTime;

        private Rectangle FOV;
        public bool iSeeYou = false;

        private int tileNum = 0;
        public Level Level
        {
            get { return level; }
        }

        public Vector2 Position
        {
            get { return position; }
        }

        /// <summary>
        /// Gets how much damage this enemy inflicts on the target on contact.
        /// </summary>
        public int ContactDamage
        {
            get { return contactDamage; }
            set { contactDamage = value; }
        }

        public int CurrentHealth
        {
            get { return currentHealth; }
            set { currentHealth = value; }
        }

        public int MaxHealth
        {
            get { return maxHealth; }
            set { maxHealth = value; }
        }

        protected FaceDirection direction = FaceDirection.Left;
        int previousTileNum = 6;

        public Rectangle BoundingRectangle
        {
            get
            {
                // Position minus the sprite origin gives the frame's top-left corner, and
                // localBounds offsets the body box inside that frame.
                int left = (int)Math.Round(Position.X - sprite.Origin.X) + localBounds.X;
                int top = (int)Math.Round(Position.Y - sprite.Origin.Y) + localBounds.Y;

                return new Rectangle(left, top, localBounds.Width, localBounds.Height);
            }
        }

        /// <summary>
        /// Unlike the sight box built in Update, this uses the spotlight's full width and half its
        /// height. It starts at the body's right edge when facing right, or ends at its left edge
        /// when facing left.
        /// </summary>
        public Rectangle SpotlightRectangle
        {
            get
            {
                int left = (int)Math.Round(Position.X - sprite.Origin.X) + localBounds.X;
                int top = (int)Math.Round(Position.Y - sprite.Origin.Y) + localBounds.Y;

                
                if (direction == FaceDirection.Right)
                {
                    return new Rectangle(left + localBounds.Width, top, level.spotlightTexture.Width, level.spotlightTexture.Height / 2);
                } else
                {
                    return new Rectangle(left - level.spotlightTexture.Width, top, level.spotlightTexture.Width, level.spotlightTexture.Height / 2);
                }

               
            }
        }

        public bool IsAlive
        {
            get;
            private set;
        }

        public Pygmy(Level level, Vector2 position, string spriteSet, int contactDamage)
        {
            this.level = level;
            this.position = position;

            IsAlive = true;
            this.contactDamage = contactDamage;
            this.currentHealth = 10;

            LoadContent(spriteSet);
        }

        public void LoadContent(string spriteSet)
        {
            font = Level.Content.Load<SpriteFont>("font24");
            // Load animations
            spriteSet = "Sprites/" + spriteSet + "/";
            runAnimation = new Animation(Level.Content.Load <Texture2D>(spriteSet + "Run"), 0.1f, true);
            idleAnimation = new Animation(Level.Content.Load<Texture2D>(spriteSet + "Idle"), 0.15f, true );
            dieAnimation = new Animation(Level.Content.Load<Texture2D>(spriteSet + "Die"), 0.07f, false);
            attackAnimation = new Animation(Level.Content.Load<Texture2D>(spriteSet + "Attack"), 0.5f, true);

            sprite.PlayAnimation(idleAnimation);

            // The body box is 35 percent of the frame width, centred. Its height is 70 percent of
            // the frame width, resting on the frame's bottom. A 64 by 64 frame gives width 22,
            // left 21, height 44 and top 20.
            int width = (int)(idleAnimation.FrameWidth * 0.35);
            int left = (idleAnimation.FrameWidth - width) / 2;
            int height = (int)(idleAnimation.FrameWidth * 0.7);
            int top = idleAnimation.FrameHeight - height;
            localBounds = new Rectangle(left, top, width, height);

            // Load sounds
            killedSound = Level.Content.Load<SoundEffect>("Sounds/MonsterKilled");

            //Initialize bullets
            bullets = new GameObject[maxBullets];
            // Initialize Bullet.
            for (int i = 0; i < maxBullets; ++i)
            {
                bullets[i] = new GameObject(Level.Content.Load<Texture2D>("Sprites\\wrench_projectile"));
            }
            MaxHealth = 10;
        }
        public void Update(GameTime gameTime)
        {
            float deltaSeconds = (float)gameTime.ElapsedGameTime.TotalSeconds;

            // A dead enemy stops moving, looking and updating its bullet.
            if (!IsAlive)
                return;

            // Holding deathTime full while alive makes the death countdown in Draw always start
            // from 0.75 seconds.
            deathTime = MaxDeathTime;
            attackTime -= deltaSeconds;
            // Bullets move before the enemy looks, so a bullet fired this frame first moves on the
            // next Update.
            UpdateBullets();

            //sight
            int left = (int)Math.Round(Position.X - sprite.Origin.X) + localBounds.X;
            int top = (int)Math.Round(Position.Y - sprite.Origin.Y) + localBounds.Y;

            
            if (direction == FaceDirection.Right)
            {
                // The sight box is half the spotlight texture wide and half its height. It sits
                // past the right edge of the body when facing right, or ends at its left edge when
                // facing left.
                FOV = new Rectangle(left + localBounds.Width, top, level.spotlightTexture.Width / 2, level.spotlightTexture.Height / 2);
            } else
            {
                FOV = new Rectangle(left - level.spotlightTexture.Width / 2, top, level.spotlightTexture.Width / 2, level.spotlightTexture.Height / 2);
            }

            // bounds keeps the uncut box, so the tile scan covers the full view even after FOV
            // shrinks.
            Rectangle bounds = FOV;
            tileNum = 0;
            previousTileNum = int.MinValue;
            // Tiles covering the box: with 64-pixel tiles, a box from x 100 to 300 covers columns
            // 1 to 4, since floor(1.56) is 1 and ceil(4.69) - 1 is 4.
            int leftTile = (int)Math.Floor((float)bounds.Left / Tile.Width);
            int rightTile = (int)Math.Ceiling(((float)bounds.Right / Tile.Width)) - 1;
            int topTile = (int)Math.Floor((float)bounds.Top / Tile.Height);
            int bottomTile = (int)Math.Ceiling((float)bounds.Bottom / Tile.Height) - 1;
            
            for (int y = topTile; y <= bottomTile; ++y)
            {
                for (int x = leftTile; x <= rightTile; ++x)
                {
                    TileCollision collision = Level.GetCollision(x, y);
                    if (collision == TileCollision.Impassable || collision == TileCollision.Platform)
                    {
                        // Both are reset each update and leftTile is the same for every tile of
                        // it, so a solid tile in view shortens the view by 64 pixels. Facing left,
                        // the left edge moves right so the edge at the body stays fixed.
                        if (FOV.Intersects(bounds))
                        {
                            if (leftTile != previousTileNum)
                            {
                                tileNum++;
                            }
                            previousTileNum = leftTile;

                            if (direction == FaceDirection.Right)
                            {
                                FOV = new Rectangle(left + localBounds.Width, top, level.spotlightTexture.Width / 2 - tileNum * Tile.Width, level.spotlightTexture.Height / 2);
                            }
                            else
                            {
                                FOV = new Rectangle(left - level.spotlightTexture.Width / 2 + tileNum * Tile.Width, top, level.spotlightTexture.Width / 2 - tileNum * Tile.Width, level.spotlightTexture.Height / 2);
                            }
                        }
                    }
                }
            }

            // waitPos lies half the body width ahead in the facing direction. Subtracting
            // direction here and adding it back in the test below leaves the column that holds
            // waitPos.
            float waitPos = Position.X + localBounds.Width / 2 * (int)direction;
            int tileX = (int)Math.Floor(waitPos / Tile.Width) - (int)direction;
            int tileY = (int)Math.Floor(Position.Y / Tile.Height);

            // Player is tested first, and Player2 only when the first is not seen, so at most one
            // target is fired at per Update. Stealthed or dead players are not seen.
            if (FOV.Intersects(Level.Player.BoundingRectangle) && Level.Player.isStealth == false && Level.Player.IsAlive)
            {
                iSeeYou = true;

                // Firing needs the one-second cooldown to have run out, and FireBullet does
                // nothing while the single bullet is alive.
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

            if (waitTime > 0)
            {
                // While a player is seen, the wait timer is held.
                if (iSeeYou == true)
                    return;

                // Wait until facing the other way, then resume
                waitTime = Math.Max(0.0f, waitTime - (float)gameTime.ElapsedGameTime.TotalSeconds);
                if (waitTime <= 0.0f)
                {
                    // Negating the integer value turns the enemy round, and the next Update builds
                    // the sight box on the new side.
                    direction = (FaceDirection)(-(int)direction);
                    tileNum = 0;
                }
            }
            else
            {
                // An impassable tile one row above tileY counts as a wall, and a passable tile in
                // row tileY as a ledge. Either one starts the wait.
                if (Level.GetCollision(tileX + (int)direction, tileY - 1) == TileCollision.Impassable || //wall
                    Level.GetCollision(tileX + (int)direction, tileY) == TileCollision.Passable)
                {
                    // Reached a wall or ledge, so just wait
                    waitTime = MaxWaitTime;
                }
                else
                {
                    // Move in the current direction
                    Vector2 velocity = new Vector2((int)direction * MoveSpeed * deltaSeconds, 0.0f);
                    // The step is direction × 128 pixels per second × frame time. With a direction
                    // value of 1 and a 1/60-second frame, that is about 2.13 pixels.
                    position = position + velocity;
                }
            }

        }

        private static float RadianAngleBetween2DPlayerTarget(Vector2 aPlayer, Vector2 aTarget)
        {
            // Returns minus atan2(dx, dy), with the arguments in x, y order. FireBullet adds pi/2
            // to turn this into the heading from aPlayer toward aTarget.
            return (Single)(-Math.Atan2(aTarget.X - aPlayer.X, aTarget.Y - aPlayer.Y));
        }

        /// <summary>
        /// Fires a bullet.
        /// </summary>
        public void FireBullet(Player player)
        {
            foreach (GameObject bullet in bullets)
            {
                if (!bullet.alive)
                {
                    // The cooldown restarts only when a free slot is found. A shot blocked by a
                    // live bullet leaves attackTime below zero, so the enemy fires as soon as that
                    // bullet dies.
                    attackTime = maxAttackTime;
                    // Fire Bullet
                    bullet.alive = true;

                    if (direction == FaceDirection.Right)
                    {
                        // The bullet spawns at the enemy's x when facing right, or one body width
                        // left when facing left, and localBounds.Height plus 5 pixels above the
                        // position.
                        bullet.position = new Vector2(position.X, position.Y - localBounds.Height - 5);
                    } else
                    {
                        bullet.position = new Vector2(position.X - localBounds.Width, position.Y - localBounds.Height - 5);
                    }
                    

                    /** Rotational Shoot **/
                    float angle = RadianAngleBetween2DPlayerTarget(position, player.Position);

                    // cos(angle + pi/2) and sin(angle + pi/2) reduce to dx/d and dy/d. That is a
                    // unit vector toward the player, measured from the enemy's position rather
                    // than the spawn point, and times 10 it moves 10 pixels per Update. A player
                    // 30 right and 40 below gives (6, 8).
                    bullet.velocity = new Vector2((Single)Math.Cos(angle + MathHelper.PiOver2),
                                                 (Single)Math.Sin(angle + MathHelper.PiOver2)) * 10f;

                    break;
                }
            }
        }
        /// <summary>
        /// Same as the Player overload, for a Player2 target.
        /// </summary>
        public void FireBullet(Player2 player)
        {
            foreach (GameObject bullet in bullets)
            {
                if (!bullet.alive)
                {
                    attackTime = maxAttackTime;
                    // Fire Bullet
                    bullet.alive = true;

                    if (direction == FaceDirection.Right)
                    {
                        bullet.position = new Vector2(position.X, position.Y - localBounds.Height - 5);
                    }
                    else
                    {
                        bullet.position = new Vector2(position.X - localBounds.Width, position.Y - localBounds.Height - 5);
                    }


                    /** Rotational Shoot **/
                    float angle = RadianAngleBetween2DPlayerTarget(position, player.Position);

                    bullet.velocity = new Vector2((Single)Math.Cos(angle + MathHelper.PiOver2),
                                                 (Single)Math.Sin(angle + MathHelper.PiOver2)) * 10f;

                    break;
                }
            }
        }

        public void UpdateBullets()
        {
            Rectangle bulletRect;
            Rectangle BulletBounds;
            
            foreach (GameObject bullet in bullets)
            {
                if (bullet.alive)
                {
                    // Velocity is added once per call with no frame-time scaling.
                    bullet.position = bullet.position + bullet.velocity;
                    // Only the bullet's top-left point is tested, so the bullet dies once that
                    // corner leaves the screen rectangle.
                    if (Level.screenRect.Contains(new Point((int)bullet.position.X, (int)bullet.position.Y)) == false)
                        bullet.alive = false;
                    else
                    {
                        bulletRect = new Rectangle((int)bullet.position.X, (int)bullet.position.Y, bullet.sprite.Width, bullet.sprite.Height);

                        // Check against players
                        if (bulletRect.Intersects(Level.Player.BoundingRectangle) && Level.Player.isStealth == false && Level.Player.IsAlive)
                        {
                            // Player is tried before Player2, so a bullet over both harms only the
                            // first. A hit clears regeneration and takes one health, and
                            // hitByAttack and timer are set on the type itself.
                            Level.Player.regenTimer = 0f;
                            Level.Player.CurrentHealth -= 1;
                            Player.hitByAttack = true;
                            Player.timer = 0.33f;
                           

                            if (Level.Player.CurrentHealth < 1)
                                Level.Player.OnKilled(true);

                            bullet.alive = false;
                        }
                        else if (Level.Player2 != null && bulletRect.Intersects(Level.Player2.BoundingRectangle) && Level.Player2.isStealth == false && Level.Player2.IsAlive)
                        {
                            Level.Player2.regenTimer = 0f;
                            Level.Player2.CurrentHealth -= 1;
                            Player2.hitByAttack = true;
                            Player2.timer = 0.33f;

                            if (Level.Player2.CurrentHealth < 1)
                                Level.Player2.OnKilled(true);

                            bullet.alive = false;
                        }

                        // The tile test uses a smaller box, a quarter of the sprite's size,
                        // starting 6 pixels up and left of the bullet's centre. A bullet whose
                        // sprite edge only grazes a tile keeps flying. A 48-pixel sprite gives a
                        // 12-pixel box.
                        BulletBounds = new Rectangle(bulletRect.Center.X - 6, bulletRect.Center.Y - 6, bulletRect.Width/4, bulletRect.Height/4);

                        int leftTile = (int)Math.Floor((float)BulletBounds.Left / Tile.Width);
                        int rightTile = (int)Math.Ceiling(((float)BulletBounds.Right / Tile.Width)) - 1;
                        int topTile = (int)Math.Floor((float)BulletBounds.Top / Tile.Height);
                        int bottomTile = (int)Math.Ceiling((float)BulletBounds.Bottom / Tile.Height) - 1;

                        for (int y = topTile; y <= bottomTile; ++y)
                        {
                            for (int x = leftTile; x <= rightTile; ++x)
                            {
                                TileCollision collision = Level.GetCollision(x, y);
                                if (collision == TileCollision.Impassable || collision == TileCollision.Platform)
                                {
                                    // Check for collision.
                                    if (bulletRect.Intersects(BulletBounds))
                                    {
                                        bullet.alive = false;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Called when this enemy is killed.
        /// </summary>
        public void OnKilled()
        {
            // Marks the enemy dead, so Update stops and Draw switches to the death animation, and
            // lowers the level's enemy count.
            IsAlive = false;
            killedSound.Play();
            level.enemyCount--;

            Random rnd = new Random();
            // The rolls give a 6 in 10 chance of a drop, an 86% chance of medals, 51% for steel
            // and 51% for platinum. Steel is 2 or 3 and money is 9 to 16.
            int dropChance = rnd.Next(10);
            int medalChance = rnd.Next(100);
            int platinumChance = rnd.Next(100);
            int steelChance = rnd.Next(100);

            // Medals stay at their default of 0 unless this roll succeeds.
            if (medalChance <= 85)
            {
                medals = 3;
            }

            if (steelChance <= 50)
            {
                steel = rnd.Next(2, 4);
            }

            if (platinumChance <= 50)
            {
                platinum = 1;
            }

            int money = rnd.Next(9,17);

            // Outside level 12, a drop carries the rolled amounts. On level 12, a drop appears
            // with the same chance but holds nothing.
            if (GameplayScreen.currentLevelNum != 12)
            {
                if (dropChance <= 5)
                {
                    // The item is placed at the body's left edge, 22 pixels above its bottom.
                    this.Level.items.Add(new Item(level, new Vector2(BoundingRectangle.X, BoundingRectangle.Bottom - 22), medals, steel, platinum, money));
                }
            }
            if(GameplayScreen.currentLevelNum == 12)
            {
                if (dropChance <= 5)
                {
                    this.Level.items.Add(new Item(level, new Vector2(BoundingRectangle.X, BoundingRectangle.Bottom - 22), 0, 0, 0, 0));
                }
            }

            // The kill is credited to Level.Player.
            this.Level.Player.killCount++;
        }

        public void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            // Stop running when the game is over
            if (!IsAlive)
            {
                // Because deathTime starts at 0.75, the dying body is drawn for about that long.
                // After that nothing is drawn, bullets included.
                deathTime -= (float)gameTime.ElapsedGameTime.TotalSeconds;
                sprite.PlayAnimation(dieAnimation);
                if (deathTime < 0)
                    return;
            }
            else if (!Level.Player.IsAlive || (Level.Player2 != null && !Level.Player2.IsAlive) || Level.ReachedExit || waitTime > 0)
            {
                // The enemy idles while waiting at a wall or ledge, and also once either player is
                // dead or the exit is reached.
                sprite.PlayAnimation(idleAnimation);
            }
            else if (attackTime > 0)
            {
                // attackTime stays above zero for one second after a shot, so the attack animation
                // plays for that second.
                sprite.PlayAnimation(attackAnimation);
            }
            else
            {
                sprite.PlayAnimation(runAnimation);
            }

            // The sprite is mirrored when direction has a positive value.
            SpriteEffects effects = ((int)direction > 0) ? SpriteEffects.FlipHorizontally : SpriteEffects.None;
            sprite.Draw(gameTime, spriteBatch, Position, effects);

            foreach (GameObject bullet in bullets)
            {
                if (bullet.alive == true && IsAlive == true)
                {
                    spriteBatch.Draw(bullet.sprite, bullet.position, Color.White);
                }
            }
        }
    }
}
