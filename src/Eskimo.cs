/*
 * An Eskimo enemy that patrols a ledge, spots players inside a field-of-view rectangle in front of
 * it, throws a pooled snowball at them and may drop an item when killed. The constructor loads
 * content once; after that, Update runs each frame and ties the parts together. Update counts down
 * the attack timer, moves any live snowball through UpdateBullets, rebuilds the view rectangle,
 * aims at a visible player through FireBullet, and then either waits, turns or walks. Draw reads
 * the same timers (waitTime, attackTime, deathTime) to pick an animation. OnKilled flips IsAlive,
 * which stops Update and starts the death countdown in Draw.
 */
#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
#endregion

namespace GarlaRa
{
    class Eskimo
    {
        /// <summary>
        /// With a pool of one, FireBullet finds no free slot while a snowball is in flight, so a
        /// second throw waits until that snowball leaves the screen or hits something.
        /// </summary>
        private const int maxBullets = 1;

        private SpriteFont font;
        protected Level level;
        public Level Level
        {
            get { return level; }
        }
        protected Vector2 position;
        /// <summary>
        /// This cooldown in seconds is stored into attackTime on each throw. Update only fires once
        /// attackTime drops below zero, and Draw shows the attack animation while it is above zero.
        /// </summary>
        float maxAttackTime = 1.0f;
        public GameObject[] bullets;
        /// <summary>
        /// Both default to 0. OnKilled sets them to 1 on a successful roll and passes them to the
        /// dropped Item.
        /// </summary>
        private int platinum, steel;
        public Vector2 Position
        {
            get { return position; }
        }
        //Had to make it 1 because of the ground enemy runs off ledges
        protected const float MaxWaitTime = 1f;
        /// <summary>
        /// This speed is in pixels per second and is scaled by frame time. At 60 frames per second
        /// one step is 128 / 60 ≈ 2.13 pixels.
        /// </summary>
        protected const float MoveSpeed = 128f;

        protected int contactDamage;
        protected int currentHealth;
        protected int maxHealth;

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

        float attackTime = 0;
        /// <summary>
        /// Position is the sprite's origin point, so subtracting sprite.Origin gives the texture's
        /// top-left corner. localBounds then offsets that corner to the smaller body box.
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
        /// This is the full spotlight texture width beside the body at half the texture height. It
        /// is not the shortened FOV that Update actually tests.
        /// </summary>
        public Rectangle SpotlightRectangle
        {
            get
            {
                int left = (int)Math.Round(Position.X - sprite.Origin.X) + localBounds.X;
                int top = (int)Math.Round(Position.Y - sprite.Origin.Y) + localBounds.Y;

                if (direction == FaceDirection.Right)
                    return new Rectangle(left + localBounds.Width, top, level.spotlightTexture.Width, level.spotlightTexture.Height / 2);
                else
                    return new Rectangle(left - level.spotlightTexture.Width, top, level.spotlightTexture.Width, level.spotlightTexture.Height / 2);
            }
        }
        /// <summary>
        /// Recomputed every Update. While it is true, the wait timer is frozen.
        /// </summary>
        public bool iSeeYou;
        protected Rectangle localBounds;

        /// <summary>
        /// Update sets this to int.MinValue before reading it, so the starting value is never used.
        /// </summary>
        int previousTileNum = 6;
        int tileNum = 0;

        /// <summary>
        /// This detection rectangle is rebuilt from scratch at the start of each Update's spotlight
        /// step and then possibly shortened.
        /// </summary>
        Rectangle FOV;
        bool isAlive;

        public bool IsAlive
        {
            get { return isAlive; }
            private set { isAlive = value; }
        }


        Animation runAnimation,
                  idleAnimation,
                  dieAnimation,
                  attackAnimation;
        AnimationPlayer sprite;
        /// <summary>
        /// Used as a signed step: it multiplies the speed and tile offsets, and negating its int
        /// value turns the enemy around.
        /// </summary>
        protected FaceDirection direction = FaceDirection.Left;

        SoundEffect killedSound;

        /// <summary>
        /// waitTime is above zero while the enemy pauses at a wall or cliff. deathTime is the
        /// remaining seconds of the death animation.
        /// </summary>
        protected float waitTime;
        protected float deathTime;
        protected const float MaxDeathTime = 0.75f;
        /// <summary>
        /// LoadContent must run here before anything touches sprite, localBounds or bullets, since
        /// Update and Draw rely on all three.
        /// </summary>
        public Eskimo(Level level, Vector2 position, string spriteSet, int contactDamage)
        {
            this.level = level;
            this.position = position;
            this.IsAlive = true;

            this.contactDamage = contactDamage;

            this.currentHealth = 4;

            LoadContent(spriteSet);


        }
        public void LoadContent(string spriteSet)
        {
            font = Level.Content.Load<SpriteFont>("font24");
            // Load animations.
            spriteSet = "Sprites/" + spriteSet + "/";
            // Run, idle and attack loop; the die animation plays once at 0.07 seconds per frame.
            runAnimation = new Animation(Level.Content.Load<Texture2D>(spriteSet + "Run"), 0.1f, true);
            idleAnimation = new Animation(Level.Content.Load<Texture2D>(spriteSet + "Idle"), 0.15f, true);
            dieAnimation = new Animation(Level.Content.Load<Texture2D>(spriteSet + "Die"), 0.07f, false);
            attackAnimation = new Animation(Level.Content.Load<Texture2D>(spriteSet + "Attack"), 0.5f, true);
            sprite.PlayAnimation(idleAnimation);

            // Calculate bounds within texture size.            
            int width = (int)(idleAnimation.FrameWidth * 0.35);
            int height = (int)(idleAnimation.FrameWidth * 0.7);
            // This centres the body box horizontally and rests it on the frame's bottom edge. For
            // a 64×64 frame: width 22, height 44, left (64−22)/2 = 21, top 64−44 = 20.
            int left = (idleAnimation.FrameWidth - width) / 2;
            int top = idleAnimation.FrameHeight - height;
            localBounds = new Rectangle(left, top, width, height);

            killedSound = Level.Content.Load<SoundEffect>("Sounds/MonsterKilled");

            // The pool is allocated once here. After that, snowballs are reused by toggling alive
            // rather than created per throw.
            bullets = new GameObject[maxBullets];

            for (int i = 0; i < maxBullets; i++)
            {
                bullets[i] = new GameObject(Level.Content.Load<Texture2D>("Sprites/Eskimo/snowball"));
            }

            MaxHealth = 4;
        }

        public void Update(GameTime gameTime)
        {
            if (!IsAlive)
                return;

            var Elapsed = (float)(gameTime.ElapsedGameTime.TotalSeconds);

            // Holding this at its maximum while alive means Draw's countdown always starts from
            // 0.75 seconds after death.
            deathTime = MaxDeathTime;

            // This keeps decreasing below zero. Any negative value lets the next sighting throw.
            attackTime -= Elapsed;
            UpdateBullets();

            #region SpotlightingPlayer
            // These are the same top-left calculations as BoundingRectangle.
            int left = (int)Math.Round(Position.X - sprite.Origin.X) + localBounds.X;
            int top = (int)Math.Round(Position.Y - sprite.Origin.Y) + localBounds.Y;
            if (direction == FaceDirection.Right)
            {
                // The view is half the spotlight width. Facing right, it starts at the body's
                // right edge; facing left, it ends at the body's left edge.
                FOV = new Rectangle(left + localBounds.Width, top, level.spotlightTexture.Width / 2, level.spotlightTexture.Height / 2);
            }
            else
            {
                FOV = new Rectangle(left - level.spotlightTexture.Width / 2, top, level.spotlightTexture.Width / 2, level.spotlightTexture.Height / 2);
            }

            var bounds = FOV;
            tileNum = 0;
            previousTileNum = int.MinValue;
            // These convert the pixel rectangle into an inclusive tile range. If tiles were 40
            // wide, Left 100 gives column 2 and Right 200 gives ceil(5)−1 = 4.
            int bLeft = (int)Math.Floor(bounds.Left / (float)Tile.Width);
            int bRight = (int)Math.Ceiling(((float)bounds.Right / Tile.Width)) - 1;
            int bTop = (int)Math.Floor(bounds.Top / (float)Tile.Height);
            int bBottom = (int)Math.Ceiling(((float)bounds.Bottom / Tile.Height)) - 1;

            for (int y = bTop; y <= bBottom; ++y)
                for (int x = bLeft; x <= bRight; ++x)
                {
                    // Only impassable and platform tiles block the view; passable tiles leave it
                    // untouched.
                    TileCollision collisions = Level.GetCollision(x, y);
                    if (collisions == TileCollision.Impassable || collisions == TileCollision.Platform)
                    if (FOV.Intersects(bounds))
                    {
                        // Both are reset each frame and bLeft is the same for every tile of it,
                        // so a solid or platform tile in view cuts the view by one tile width.
                        if (bLeft != previousTileNum)
                            tileNum++;

                        previousTileNum = bLeft;
                        if (direction == FaceDirection.Right)
                        {
                            // Facing right, only the width shrinks. Facing left, the left edge
                            // also moves right by the same amount, so the near edge stays against
                            // the body.
                            FOV = new Rectangle(left + localBounds.Width, top,
                                                   level.spotlightTexture.Width / 2 - (tileNum * Tile.Width),
                                                   level.spotlightTexture.Height / 2);
                        }
                        else
                        {
                            FOV = new Rectangle(left - level.spotlightTexture.Width / 2 + (tileNum * Tile.Width), top,
                                                level.spotlightTexture.Width / 2 - (tileNum * Tile.Width),
                                                level.spotlightTexture.Height / 2);
                        }

                    }
                }
            #endregion SpotlightingPlayer

            // Calculate tile position based on the side we are walking towards.
            float posX = Position.X + localBounds.Width / 2 * (int)direction;
            // posX is the body edge on the walking side. tileX steps back one tile, so tileX +
            // direction below is the tile that edge is in.
            int tileX = (int)Math.Floor(posX / Tile.Width) - (int)direction;
            int tileY = (int)Math.Floor(Position.Y / Tile.Height);



            // Player takes priority: Player2 is only checked when Player is not seen. Stealthed or
            // dead players are invisible, and a throw also needs the cooldown spent and a free
            // snowball.
            if (FOV.Intersects(this.Level.Player.BoundingRectangle) && !this.Level.Player.isStealth && this.Level.Player.IsAlive)
            {
                iSeeYou = true;
                if (attackTime < 0)
                    FireBullet(level.Player);
            }
            else if (this.Level.Player2 != null && FOV.Intersects(this.Level.Player2.BoundingRectangle) && !this.Level.Player2.isStealth && this.Level.Player2.IsAlive)
            {
                iSeeYou = true;
                if (attackTime < 0)
                    FireBullet(level.Player2);
            }
            else
            {
                iSeeYou = false;
            }

            // The wait runs only after a wall or cliff was found, and the enemy does not move
            // while it runs.
            if (waitTime > 0)
            {
                // While an unstealthed player is seen, the wait timer is frozen, so the enemy holds
                // at the edge instead of turning away.
                if (iSeeYou)
                {
                    
                }
                else
                {
                    // Wait for some amount of time.
                    waitTime = Math.Max(0.0f, waitTime - (float)gameTime.ElapsedGameTime.TotalSeconds);
                    if (waitTime <= 0.0f)
                    {
                        // Then turn around.
                        direction = (FaceDirection)(-(int)direction);
                        // Resetting this has no lasting effect, since the spotlight step resets it
                        // again at the start of the next Update.
                        tileNum = 0;
                    }
                        
                }
            }
            else
            {

                // The enemy stops for a wall ahead in row tileY−1 or for no ground ahead in row
                // tileY, then waits MaxWaitTime before turning.
                if (Level.GetCollision(tileX + (int)direction, tileY - 1) == TileCollision.Impassable ||
                    Level.GetCollision(tileX + (int)direction, tileY) == TileCollision.Passable)
                {
                    // Reached a wall or a cliff, start waiting.
                    waitTime = MaxWaitTime;
                }
                else
                {
                    // Move in the current direction.
                    Vector2 velocity = new Vector2((int)direction * MoveSpeed * Elapsed, 0.0f);
                    position = position + velocity;

                }
            }
        }
        /// <summary>
        /// Atan2 gets its arguments as (dx, dy) and the result is negated. This gives the standard
        /// angle minus π/2, which FireBullet undoes by adding π/2.
        /// </summary>
        private static float RadianAngleBetween2DPlayerTarget(Vector2 aPlayer, Vector2 aTarget)
        {
            return -(float)Math.Atan2((aTarget.X - aPlayer.X), (aTarget.Y - aPlayer.Y));
        }
        /// <summary>
        /// This throws the first free snowball from the pool, if any, and restarts the cooldown.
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
                        bullet.position = new Vector2(Position.X + 20, Position.Y - localBounds.Height + 15);
                    }
                    else
                    {
                        bullet.position = new Vector2(Position.X - localBounds.Width, Position.Y - localBounds.Height + 15);
                    }


                    // The aim is taken from Position, not from the snowball's offset spawn point.
                    // So the snowball runs parallel to the line between the two objects.
                    float ang = RadianAngleBetween2DPlayerTarget(Position, player.Position);

                    // Adding π/2 restores the standard angle, so this is the unit vector toward
                    // the player times 10. A target directly right gives angle 0 and velocity (10,
                    // 0); one directly below gives (0, 10). The speed is per Update call, not per
                    // second.
                    bullet.velocity = new Vector2((float)Math.Cos(ang + ((Math.PI) / 2)), (float)Math.Sin((ang + ((Math.PI) / 2)))) * 10;
                    break;
                }
            }
        }

        /// <summary>
        /// This overload works the same way as the Player one, for a Player2 target.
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
                        bullet.position = new Vector2(Position.X + 20, Position.Y - localBounds.Height + 15);
                    }
                    else
                    {
                        bullet.position = new Vector2(Position.X - localBounds.Width, Position.Y - localBounds.Height + 15);
                    }


                    float ang = RadianAngleBetween2DPlayerTarget(Position, player.Position);

                    bullet.velocity = new Vector2((float)Math.Cos(ang + ((Math.PI) / 2)), (float)Math.Sin((ang + ((Math.PI) / 2)))) * 10;
                    break;
                }
            }
        }
        /// <summary>
        /// This moves each live snowball one step, then ends it if it leaves the screen, hits a
        /// visible living player or reaches a solid tile.
        /// </summary>
        public void UpdateBullets()
        {
            foreach (GameObject bullet in bullets)
            {
                if (bullet.alive)
                {
                    bullet.position += bullet.velocity;

                    // Only the snowball's top-left point is tested against the screen.
                    if (!Level.screenRect.Contains(new Point((int)bullet.position.X, (int)bullet.position.Y)))
                    {
                        bullet.alive = false;
                    }
                    else
                    {
                        var bounds = new Rectangle((int)bullet.position.X, (int)bullet.position.Y, bullet.sprite.Width, bullet.sprite.Height);


                        if (bounds.Intersects(Level.Player.BoundingRectangle) && !Level.Player.isStealth && this.Level.Player.IsAlive)
                        {
                            // Each hit costs one health point, resets the player's regeneration
                            // timer and sets the hit flag and timer through the Player class
                            // itself. When health falls below 1, OnKilled is called.
                            Level.Player.regenTimer = 0;
                            Level.Player.CurrentHealth--;
                            Player.hitByAttack = true;
                            Player.timer = 0.33f;
                            if (Level.Player.CurrentHealth < 1)
                            {
                                Level.Player.OnKilled(true);
                            }
                            bullet.alive = false;
                        }
                        else if (Level.Player2 != null && bounds.Intersects(Level.Player2.BoundingRectangle) && !Level.Player2.isStealth && this.Level.Player2.IsAlive)
                        {
                            Level.Player2.regenTimer = 0;
                            Level.Player2.CurrentHealth--;
                            Player2.hitByAttack = true;
                            Player2.timer = 0.33f;
                            if (Level.Player2.CurrentHealth < 1)
                            {
                                Level.Player2.OnKilled(true);
                            }
                            bullet.alive = false;
                        }


                        // This is a small probe near the snowball's centre, so touching a tile
                        // with its edge does not end it. For a 24×24 sprite at (100, 100), the
                        // probe is (106, 106, 6, 6). The tile check runs even after a player hit
                        // in the same frame.
                        Rectangle collisionCenter = new Rectangle(bounds.Center.X - 6, bounds.Center.Y - 6, (int)(bounds.Width / (float)4), bounds.Height / 4);
                        int bLeft = (int)Math.Floor(collisionCenter.Left / (float)Tile.Width);
                        int bRight = (int)Math.Ceiling(((float)collisionCenter.Right / Tile.Width)) - 1;
                        int bTop = (int)Math.Floor(collisionCenter.Top / (float)Tile.Height);
                        int bBottom = (int)Math.Ceiling(((float)collisionCenter.Bottom / Tile.Height)) - 1;

                        for (int y = bTop; y <= bBottom; ++y)
                            for (int x = bLeft; x <= bRight; ++x)
                            {
                                TileCollision collisions = Level.GetCollision(x, y);
                                if (collisions == TileCollision.Impassable || collisions == TileCollision.Platform)
                                if (bounds.Intersects(collisionCenter))
                                {
                                    bullet.alive = false;
                                }
                            }
                    }
                }
            }
        }
        /// <summary>
        /// The killed sound plays and the drop rolls are made once per call.
        /// </summary>
        public void OnKilled()
        {
            IsAlive = false;

            killedSound.Play();

            Random ran = new Random();

            // Next(10) ≤ 5 drops an item 6 times in 10. Steel ≤ 90 gives 91 in 100, platinum ≤ 5
            // gives 6 in 100, and money is 5 to 8.
            int drop = ran.Next(10);
            int steelRand = ran.Next(100);
            int platinumRand = ran.Next(100);

            // Medals are always 3 for any drop.
            int medals = 3;
            if (steelRand <= 90)
            {
                steel = 1;
                
            }
            if (platinumRand <= 5)
            {
                platinum = 1;
                
            }
            int money = ran.Next(5, 9);

            if (drop <= 5)
            {
                // The item spawns at the body box's left edge, 22 pixels above its bottom.
                this.Level.items.Add(new Item(level, new Vector2(BoundingRectangle.X, BoundingRectangle.Bottom - 22), medals, steel, platinum, money));

            }
            // The kill is always credited to Level.Player, whichever player landed it.
            this.Level.Player.killCount++;

        }

        /// <summary>
        /// The animation is chosen in priority order: dying, then idle (any dead player, level exit
        /// reached, or waiting), then attacking during the cooldown, then running.
        /// </summary>
        public void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            // Stop running when the game is over
            if (!IsAlive)
            {
                // The countdown starts from 0.75 seconds, the value Update held while the enemy
                // was alive. Once it goes negative the enemy and its snowballs are no longer
                // drawn.
                deathTime = deathTime - (float)gameTime.ElapsedGameTime.TotalSeconds;
                sprite.PlayAnimation(dieAnimation);
                if (deathTime < 0)
                    return;
            }
            else if (!Level.Player.IsAlive ||
                (Level.Player2 != null && !Level.Player2.IsAlive) || this.Level.ReachedExit ||
                waitTime > 0)
                sprite.PlayAnimation(idleAnimation);
            else if (attackTime > 0)
                sprite.PlayAnimation(attackAnimation);
            else
                sprite.PlayAnimation(runAnimation);

            // Draw facing the way the enemy is moving.
            SpriteEffects flip = (int)direction > 0 ? SpriteEffects.FlipHorizontally : SpriteEffects.None;
            // The flip applies only when the int value of direction is positive.
            sprite.Draw(gameTime, spriteBatch, Position, flip);

            foreach (GameObject bullet in bullets)
            {
                // Snowballs are hidden once the enemy is dead. Update also stops moving them then,
                // so they no longer hit anyone.
                if (bullet.alive && IsAlive)
                {
                    spriteBatch.Draw(bullet.sprite, bullet.position, Color.White);
                }
            }

        }
    }
}
