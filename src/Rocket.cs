/*
 * A patrolling ranged enemy. It is lifted two tiles at construction, walks and turns at edges like
 * Monster, and shoots at players it can see. Each frame, Update counts down the shot timer and
 * moves any bullet in flight. It then builds a field-of-view rectangle from level.spotlightTexture
 * in front of it, trims that rectangle when solid tiles are inside, and fires a pooled bullet at a
 * live, unstealthed player inside it once the timer has run out. UpdateBullets moves bullets,
 * damages the players they hit and removes them when they hit walls or leave the screen. Draw
 * shows the idle or death animation and, while the rocket lives, its live bullets.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Xml.Serialization;

namespace GarlaRa
{
    class Rocket
    {
        /// <summary>
        /// The pool holds a single bullet, so a new shot can start only after the previous bullet
        /// is gone.
        /// </summary>
        private const int maxBullets = 1;
        #region Fields

        //Font object of the rocket
        private SpriteFont font;

        // Animations
        private Animation idleAnimation;
        private Animation dieAnimation;

        private AnimationPlayer sprite;

        private SoundEffect killedSound;

        protected Level level;
        protected Vector2 position;

        /// <summary>
        /// Created in LoadContent with maxBullets entries. FireBullet reuses any entry whose alive
        /// flag is false, instead of making new ones.
        /// </summary>
        public GameObject[] bullets;

        int medals = 0;
        int platinum = 0;
        int steel = 0;

        protected int contactDamage;
        protected int currentHealth;
        protected int maxHealth;
        /// <summary>
        /// Counts down every live frame and may go negative. A shot is allowed once it is below
        /// zero, and FireBullet sets it back to maxAttackTime.
        /// </summary>
        private float attackTime;
        /// <summary>
        /// The minimum time between shots, in seconds.
        /// </summary>
        private float maxAttackTime = 1f;
        protected const float MaxWaitTime = 1f;

        protected const float MoveSpeed = 128.0f;

        protected const float MaxDeathTime = 0.75f;

        // Time the rocket waits at an edge before turning around
        protected float waitTime;

        // Time left for the rocket's death animation
        protected float deathTime;

        protected FaceDirection direction = FaceDirection.Left;

        protected Rectangle localBounds;

        public bool iSeeYou = new bool();

        /// <summary>
        /// These are the properties of the monster
        /// </summary>

        int tileNum = 0;
        /// <summary>
        /// Rebuilt at the start of every live Update, so only the trimming done in the same frame
        /// affects the sight test.
        /// </summary>
        Rectangle FOV;
        /// <summary>
        /// Reset with tileNum every frame to a column no scan can have, so the first solid tile
        /// found always counts toward tileNum.
        /// </summary>
        int previousTileNum = 6;

        public Level Level
        {
            get { return level; }
        }

        /// <summary>
        /// Position in world space of the bottom center of this monster.
        /// </summary>
        public Vector2 Position
        {
            get { return position; }
        }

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

        /// <summary>
        /// Gets a rectangle which bounds this monster in world space.
        /// </summary>
        public Rectangle BoundingRectangle
        {
            get
            {
                int left = (int)Math.Round(Position.X - sprite.Origin.X) + localBounds.X;
                int top = (int)Math.Round(Position.Y - sprite.Origin.Y) + localBounds.Y;

                return new Rectangle(left, top, localBounds.Width, localBounds.Height);
            }
        }

        /// <summary>
        /// Is the rocket still alive and ready to be killed
        /// </summary>
        public bool IsAlive
        {
            get;
            private set;
        }
        #endregion

        #region Rocket Logic
        public Rocket(Level level, Vector2 position, string spriteSet, int contactDamage)
        {
            this.level = level;
            // The stored position is two tile heights above the given one. The FOV top, the
            // edge-check rows and the drop point in OnKilled all offset from this lifted point.
            this.position = new Vector2(position.X, position.Y - (Tile.Height * 2));
            this.IsAlive = true;
            this.contactDamage = contactDamage;
            this.currentHealth = 4;

            LoadContent(spriteSet);
        }

        /// <summary>
        /// Load hte monster setup stuff, and the sprite stuff
        /// </summary>
        public void LoadContent(string spriteSet)
        {
            //Create the font
            font = Level.Content.Load<SpriteFont>("font24");
            // Load animations.
            spriteSet = "Sprites/" + spriteSet + "/";
            idleAnimation = new Animation(Level.Content.Load<Texture2D>(spriteSet + "Idle"), 0.15f, true);
            dieAnimation = new Animation(Level.Content.Load<Texture2D>(spriteSet + "Die"), 0.1f, false);
            sprite.PlayAnimation(idleAnimation);

            // Calculate bounds within texture size.
            int width = (int)(idleAnimation.FrameWidth * 0.35);
            // The same sizing as Monster. For a 128 by 128 frame, the box is 44 wide and 89 tall,
            // starts 42 pixels from the left and 39 from the top.
            int left = (idleAnimation.FrameWidth - width) / 2;
            int height = (int)(idleAnimation.FrameWidth * 0.7);
            int top = idleAnimation.FrameHeight - height;
            localBounds = new Rectangle(left, top, width, height);

            // Load sounds.      
            killedSound = Level.Content.Load<SoundEffect>("Sounds/MonsterKilled");
            // The pool is allocated here, not in the constructor, so it exists only after
            // LoadContent has run. Every bullet gets the same fireball texture.
            bullets = new GameObject[maxBullets];
            for (int i = 0; i < maxBullets; i++)
            {
                bullets[i] = new GameObject(Level.Content.Load<Texture2D>("Sprites/Gasmask/fireball"));
            }
            MaxHealth = 4;
        }

        /// <summary>
        /// update the location of the rocket, if it dies make sure his death sprite continues to flash
        /// </summary>
        /// <param name="gameTime"></param>
        public void Update(GameTime gameTime)
        {
            float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;

            // Returning here also skips UpdateBullets, so after death any bullet in flight stops
            // moving, and Draw no longer shows it.
            if (!IsAlive)
            {
                return;
            }
            if (IsAlive)
            {
                // Keeps the death timer full while alive, so Draw always has 0.75 seconds of death
                // animation to show.
                deathTime = MaxDeathTime;
            }

            // The timer runs whether or not a player is seen. A shot can therefore fire on the
            // first frame a player enters view once a second has passed.
            attackTime -= elapsed;
            // Bullets are moved before this frame's sight test, so a new shot fired below is first
            // moved on the next Update.
            UpdateBullets();

            int left = (int)Math.Round(Position.X - sprite.Origin.X) + localBounds.X;
            // Adding two tile heights back undoes the lift from the constructor, so the view box
            // starts at the height the hit box would have without it.
            int top = (int)Math.Round(Position.Y - sprite.Origin.Y) + localBounds.Y + (Tile.Height * 2);
            if (direction == FaceDirection.Right)
            {
                // The box starts at the right edge of the rocket's hit box. It is as wide as the
                // spotlight texture and half as tall.
                FOV = new Rectangle(left + localBounds.Width,
                                              top,
                                              level.spotlightTexture.Width,
                                              level.spotlightTexture.Height / 2);
            }
            else
            {
                // When facing left, the box ends where the hit box starts.
                FOV = new Rectangle(left - level.spotlightTexture.Width,
                                              top,
                                              level.spotlightTexture.Width,
                                              level.spotlightTexture.Height / 2);
            }
            Rectangle rect = FOV;
            tileNum = 0;
            previousTileNum = int.MinValue;
            int leftTile = (int)Math.Floor((float)rect.Left / Tile.Width);
            // These are the tile columns and rows the untrimmed view box overlaps. For a box from
            // X 100 to 420 with 64-pixel tiles, columns 1 to 6 are scanned.
            int rightTile = (int)Math.Ceiling(((float)rect.Right / Tile.Width)) - 1;
            int topTile = (int)Math.Floor((float)rect.Top / Tile.Height);
            int bottomTile = (int)Math.Ceiling(((float)rect.Bottom / Tile.Height)) - 1;

            // Shorten the field of view when a blocking tile is inside it
            for (int y = topTile; y <= bottomTile; y++)
            {
                for (int x = leftTile; x <= rightTile; x++)
                {
                    TileCollision collision = this.Level.GetCollision(x, y);
                    // Platforms block the view just as solid tiles do.
                    if (collision == TileCollision.Impassable || collision == TileCollision.Platform)
                    {
                        if (FOV.Intersects(rect))
                        {
                            // Both are reset each frame and leftTile is the same for every tile
                            // of it, so a blocking tile in the box trims one tile off it.
                            if (leftTile != previousTileNum)
                            {
                                tileNum++;
                            }
                            previousTileNum = leftTile;
                            if (direction == FaceDirection.Right)
                            {
                                // The left edge stays put and the width shrinks. For a 320-wide
                                // spotlight and 64-pixel tiles, one trim leaves 256.
                                FOV = new Rectangle(left + localBounds.Width,
                                                              top,
                                                              level.spotlightTexture.Width - (tileNum * Tile.Width),
                                                              level.spotlightTexture.Height / 2);
                            }
                            else
                            {
                                // When facing left, the left edge moves toward the rocket by the
                                // same amount, so the side next to the rocket stays fixed.
                                FOV = new Rectangle(left - level.spotlightTexture.Width + (tileNum * Tile.Width),
                                                              top,
                                                              level.spotlightTexture.Width - (tileNum * Tile.Width),
                                                              level.spotlightTexture.Height / 2);
                            }
                        }
                    }
                }
            }

            // This is the same leading-edge column calculation as in Monster.
            float wantsToGo = Position.X + (localBounds.Width / 2 * (int)direction);
            int tileX = (int)Math.Floor(wantsToGo / Tile.Width) - (int)direction;
            int tileY = (int)Math.Floor(Position.Y / Tile.Height);

            // Player is checked before Player2, so at most one player is targeted per frame.
            // Seeing a player while the timer is still positive only sets iSeeYou.
            if (FOV.Intersects(Level.Player.BoundingRectangle) && !Level.Player.isStealth && Level.Player.IsAlive)
            {
                iSeeYou = true;
                // If the bullet is still in flight, FireBullet finds no free slot and leaves
                // attackTime negative. The rocket then fires on the first frame the bullet is
                // gone.
                if (attackTime < 0)
                {
                    FireBullet(Level.Player);
                }
            }
            else if (Level.Player2 != null && FOV.Intersects(Level.Player2.BoundingRectangle) && !Level.Player2.isStealth && Level.Player2.IsAlive)
            {
                iSeeYou = true;
                if (attackTime < 0)
                {
                    FireBullet(Level.Player2);
                }
            }
            else
            {
                iSeeYou = false;
            }

            // The sight test above must run first so that iSeeYou can freeze this wait.
            if (waitTime > 0)
            {
                // While a seen player keeps the rocket waiting, the turn timer does not run and it
                // keeps facing its target.
                if (iSeeYou)
                {
                    return;
                }
                waitTime = Math.Max(0.0f, waitTime - (float)gameTime.ElapsedGameTime.TotalSeconds);
                if (waitTime <= 0.0f)
                {
                    direction = (FaceDirection)(-(int)direction);
                    // Update clears this again at the start of each frame.
                    tileNum = 0;
                }
            }
            else
            {
                // Because the position was lifted two tiles, tileY + 1 is the body row and tileY +
                // 2 is the floor row. These are the same tiles Monster checks with tileY - 1 and
                // tileY.
                if (Level.GetCollision(tileX + (int)direction, tileY + 1) == TileCollision.Impassable ||
                    Level.GetCollision(tileX + (int)direction, tileY + 2) == TileCollision.Passable)
                {
                    waitTime = MaxWaitTime;
                }
                else
                {
                    // The speed matches Monster: 128 pixels per second, scaled by the frame time.
                    Vector2 velocity = new Vector2((int)direction * MoveSpeed * elapsed, 0.0f);
                    position = position + velocity;

                }


            }
        }


        /// <summary>
        /// The result is minus atan2 of the X difference over the Y difference. After FireBullet
        /// adds a quarter turn, its cosine and sine equal the X and Y of the unit vector from the
        /// first point to the second.
        /// </summary>
        private static float RadianAngleBetween2DPlayerTarget(Vector2 aPlayer, Vector2 aTarget)
        {
            return -(float)Math.Atan2(aTarget.X - aPlayer.X, aTarget.Y - aPlayer.Y);
        }

        /// <summary>
        /// This fills at most one free slot, and it resets the shot timer only when a slot was
        /// free.
        /// </summary>
        public void FireBullet(Player player)
        {
            foreach (GameObject bullet in bullets)
            {
                if (!bullet.alive)
                {
                    attackTime = maxAttackTime;
                    bullet.alive = true;
                    if (direction == FaceDirection.Right)
                    {
                        // The spawn point is 15 pixels below the top of the hit box. It is 20
                        // pixels right of the rocket's centre when facing right, or one box width
                        // to the left when facing left.
                        bullet.position = new Vector2(position.X + 20, position.Y - localBounds.Height + 15);
                    }
                    else
                    {
                        bullet.position = new Vector2(position.X - localBounds.Width, position.Y - localBounds.Height + 15);
                    }
                    // The aim is taken from the rocket's position, not from the spawn point. With
                    // the player 30 pixels right and 40 below, the velocity comes out as (6, 8),
                    // which is 10 pixels per update toward the player.
                    float angle = RadianAngleBetween2DPlayerTarget(position, player.Position);
                    bullet.velocity = new Vector2((float)Math.Cos(angle + 90 * (Math.PI / 180)), (float)Math.Sin(angle + 90 * (Math.PI / 180))) * 10;
                    break;
                }
            }
        }

        /// <summary>
        /// The same as the Player overload, for a Player2 target.
        /// </summary>
        public void FireBullet(Player2 player)
        {
            foreach (GameObject bullet in bullets)
            {
                if (!bullet.alive)
                {
                    attackTime = maxAttackTime;
                    bullet.alive = true;
                    if (direction == FaceDirection.Right)
                    {
                        bullet.position = new Vector2(position.X + 20, position.Y - localBounds.Height + 15);
                    }
                    else
                    {
                        bullet.position = new Vector2(position.X - localBounds.Width, position.Y - localBounds.Height + 15);
                    }
                    float angle = RadianAngleBetween2DPlayerTarget(position, player.Position);
                    bullet.velocity = new Vector2((float)Math.Cos(angle + 90 * (Math.PI / 180)), (float)Math.Sin(angle + 90 * (Math.PI / 180))) * 10;
                    break;
                }
            }
        }

        /// <summary>
        /// The bullet moves by a fixed step per call, not scaled by the frame time, so its speed
        /// depends on how often Update runs.
        /// </summary>
        public void UpdateBullets()
        {
            foreach (GameObject bullet in bullets)
            {
                if (bullet.alive)
                {
                    bullet.position += bullet.velocity;
                    // Only the bullet's top-left point is tested, so a bullet is removed as soon
                    // as that point leaves Level.screenRect.
                    if (!Level.screenRect.Contains(new Point((int)bullet.position.X, (int)bullet.position.Y)))
                    {
                        bullet.alive = false;
                    }
                    else
                    {
                        // The hit box is the full size of the bullet texture, placed at its
                        // position.
                        Rectangle rect = new Rectangle((int)bullet.position.X, (int)bullet.position.Y, bullet.sprite.Width, bullet.sprite.Height);


                        // A stealthed or dead player cannot be hit; the bullet passes on through.
                        if (rect.Intersects(Level.Player.BoundingRectangle) && !Level.Player.isStealth && Level.Player.IsAlive)
                        {
                            // when player is hit, his regen timer is reset
                            Level.Player.regenTimer = 0;
                            // Each hit costs exactly 1 health. The player is killed once health
                            // drops below 1.
                            Level.Player.CurrentHealth -= 1;
                            // These are set through the type name, not through the Level.Player
                            // instance.
                            Player.hitByAttack = true;
                            Player.timer = 0.33f;
                            if (Level.Player.CurrentHealth < 1)
                            {
                                Level.Player.OnKilled(true);
                            }
                            bullet.alive = false;

                        }
                        else if (Level.Player2 != null && rect.Intersects(Level.Player2.BoundingRectangle) && !Level.Player2.isStealth && Level.Player2.IsAlive)
                        {

                            // when player is hit, his regen timer is reset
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
                        // The wall test uses a smaller box: a quarter of the sprite's size,
                        // starting 6 pixels up and left of its centre. A bullet can therefore clip
                        // past tile corners before it is removed.
                        Rectangle rect2 = new Rectangle(rect.Center.X - 6, rect.Center.Y - 6, rect.Width / 4, rect.Height / 4);

                        int leftTile = (int)Math.Floor((float)rect2.Left / Tile.Width);
                        int rightTile = (int)Math.Ceiling(((float)rect2.Right / Tile.Width)) - 1;
                        int topTile = (int)Math.Floor((float)rect2.Top / Tile.Height);
                        int bottomTile = (int)Math.Ceiling(((float)rect2.Bottom / Tile.Height)) - 1;

                        // Destroy the bullet when it hits a solid tile
                        for (int y = topTile; y <= bottomTile; y++)
                        {
                            for (int x = leftTile; x <= rightTile; x++)
                            {
                                TileCollision collision = Level.GetCollision(x, y);
                                // Platforms stop bullets just as solid tiles do.
                                if (collision == TileCollision.Impassable || collision == TileCollision.Platform)
                                {
                                    if (rect.Intersects(rect2))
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
        /// play the kill sound and make the rocket not alive and ready for a relaod
        /// </summary>
        public void OnKilled()
        {
            // Clearing IsAlive makes Update return early, and Draw switches to the death
            // animation.
            IsAlive = false;
            killedSound.Play();
            Random random = new Random();
            // An item drops on 6 of 10 rolls. Medals (3 or 4) come on 86 of 100, steel (2 to 4) on
            // 86 and platinum on 26. Money is 10 to 14.
            int itemChance = random.Next(10);
            int medalChance = random.Next(100);
            int platChance = random.Next(100);
            int steelChance = random.Next(100);
            if (medalChance <= 85)
            {
                medals = random.Next(3, 5);
            }
            if (steelChance <= 85)
            {
                steel = random.Next(2, 5);
            }
            if (platChance <= 25)
            {
                platinum = 1;
            }
            int money = random.Next(10, 15);
            if (itemChance <= 5)
            {
                // The 96 pixels added here are on top of Monster's drop offset, and this drop
                // point is measured from the lifted hit box.
                Level.items.Add(new Item(level, new Vector2(BoundingRectangle.X, BoundingRectangle.Bottom - 22 + 96), medals, steel, platinum, money));
            }

            // As in Monster, only the first player's kill count goes up.
            Level.Player.killCount++;

        }

        /// <summary>
        /// Draw the enemy rocket
        /// </summary>
        /// <param name="gameTime"></param>
        /// <param name="spriteBatch"></param>
        public void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            if (!IsAlive)
            {
                // Only Draw lowers deathTime after death, so the death animation is shown for
                // MaxDeathTime seconds and then nothing is drawn.
                deathTime -= (float)gameTime.ElapsedGameTime.TotalSeconds;
                sprite.PlayAnimation(dieAnimation);
                if (deathTime < 0.0f)
                    return;
            }
            else
            {
                // Unlike Monster, the rocket uses one animation whether it moves, waits or fires.
                sprite.PlayAnimation(idleAnimation);
            }

            // Draw facing the way the monster is moving.
            SpriteEffects flip = (int)direction > 0 ? SpriteEffects.FlipHorizontally : SpriteEffects.None;
            sprite.Draw(gameTime, spriteBatch, Position, flip);

            foreach (GameObject bullet in bullets)
            {
                // Bullets are drawn only while the rocket lives, and they use no flip or rotation.
                if (bullet.alive && IsAlive)
                {
                    spriteBatch.Draw(bullet.sprite, bullet.position, Color.White);
                }
            }
        }
        #endregion
    }
}
