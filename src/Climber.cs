/*
 * Runs a patrolling enemy that walks a ledge, pauses and turns at walls and drops, and fires one
 * pooled fireball at whichever player it sees. Each Update moves the live bullet and builds a view
 * rectangle ahead of the body, trimming it when solid tiles fall inside. It then fires on sight
 * and either waits, turns or walks. Draw chooses the animation from IsAlive, waitTime and
 * attackTime, and counts deathTime down once OnKilled has set IsAlive false and maybe added a loot
 * Item to the level. The constructor calls LoadContent, which fills the animations, body box and
 * bullet pool that Update and Draw read.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Audio;

namespace GarlaRa
{
    class Climber
    {
        /// <summary>
        /// Size of the bullet pool; with one slot, a new shot waits until the last bullet has left
        /// the screen, hit a player or hit a solid tile.
        /// </summary>
        private const int maxBullets = 1;
        /// <summary>
        /// Seconds the enemy pauses at a wall or drop before turning; the pause is held while a
        /// player is in view.
        /// </summary>
        protected const float MaxWaitTime = 1.0f;
        protected const float MoveSpeed = 128.0f;
        /// <summary>
        /// Update reloads deathTime with this every living frame, so Draw's countdown after
        /// OnKilled starts from the full value.
        /// </summary>
        protected const float MaxDeathTime = 0.75f;

        private SpriteFont font;
        protected Level level;
        protected Vector2 position;

        public GameObject[] bullets;

        /// <summary>
        /// Loot amounts rolled in OnKilled; each stays 0 when its roll fails, since nothing else
        /// assigns it.
        /// </summary>
        int medals;
        int platinum;
        int steel;

        protected int contactDamage;
        protected int currentHealth;
        protected int maxHealth;
        /// <summary>
        /// Cooldown in seconds: FireBullet sets it to maxAttackTime, Update lowers it by frame
        /// time, and a shot is allowed only once it is below zero.
        /// </summary>
        float attackTime;

        protected Rectangle localBounds;

        /// <summary>
        /// True for the current frame when a living, non-stealthed player overlaps FOV; it holds
        /// the wait timer in Update.
        /// </summary>
        public bool iSeeYou;

        /// <summary>
        /// Count of solid tiles that shorten the view, rebuilt from zero each Update.
        /// </summary>
        int tileNum;

        /// <summary>
        /// View rectangle rebuilt every Update; only a player overlapping it is seen and shot at.
        /// </summary>
        Rectangle FOV;

        private float maxAttackTime = 1.0f;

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
                // Subtracting the sprite origin gives the frame's top-left corner, and localBounds
                // then offsets into the body box set in LoadContent; rounding keeps it on whole
                // pixels.
                int left = (int)Math.Round(Position.X - sprite.Origin.X) + localBounds.X;
                int top = (int)Math.Round(Position.Y - sprite.Origin.Y) + localBounds.Y;

                return new Rectangle(left, top, localBounds.Width, localBounds.Height);
            }
        }

        /// <summary>
        /// One full spotlight texture wide and half as tall, placed past the body's leading edge;
        /// unlike FOV it is not halved in width or trimmed at walls.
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
                                         (level.spotlightTexture.Width), (level.spotlightTexture.Height / 2));
                }
                else
                {
                    return new Rectangle(left - level.spotlightTexture.Width, top,
                                         (level.spotlightTexture.Width), (level.spotlightTexture.Height / 2));
                }
            }
        }

        /// <summary>
        /// Set true by the constructor and false only by OnKilled; Update returns at once while it
        /// is false.
        /// </summary>
        public bool IsAlive { get; private set; }

        /// <summary>
        /// Its integer value signs the walking step, picks the tile column ahead and is negated to
        /// turn; Draw mirrors the sprite when it is positive.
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
        /// Seconds left in the current pause; above zero means the enemy stands still.
        /// </summary>
        protected float waitTime;
        protected float deathTime;

        /// <summary>
        /// Health is 16 on level 18 and 12 elsewhere; LoadContent sets MaxHealth from the same
        /// test, so both start equal.
        /// </summary>
        public Climber(Level level, Vector2 position, string spriteSet, int contactDamage)
        {
            this.level = level;
            this.position = position;
            IsAlive = true;
            this.contactDamage = contactDamage;
            if (GameplayScreen.currentLevelNum == 18)
            {
                this.currentHealth = 16;
            }
            else
            {
                this.currentHealth = 12;
            }

            LoadContent(spriteSet);
        }

        public void LoadContent(string spriteSet)
        {
            font = Level.Content.Load<SpriteFont>("font24");

            // The set name becomes a folder prefix, so each animation loads from
            // Sprites/<set>/Run, Idle, Die or Attack.
            spriteSet = "Sprites/" + spriteSet + "/";

            runAnimation = new Animation(Level.Content.Load<Texture2D>(spriteSet + "Run"), 0.1f, true);
            idleAnimation = new Animation(Level.Content.Load<Texture2D>(spriteSet + "Idle"), 0.15f, true);
            dieAnimation = new Animation(Level.Content.Load<Texture2D>(spriteSet + "Die"), 0.1f, false);
            attackAnimation = new Animation(Level.Content.Load<Texture2D>(spriteSet + "Attack"), 0.5f, true);

            sprite.PlayAnimation(idleAnimation);

            // Body box is 35% of the frame width wide and 70% of the frame width tall, centred
            // horizontally and resting on the frame's bottom. A 64 by 64 frame gives width 22,
            // left 21, height 44, top 20.
            int width = (int)(idleAnimation.FrameWidth * 0.35);
            int left = (idleAnimation.FrameWidth - width) / 2;
            int height = (int)(idleAnimation.FrameWidth * 0.7);
            int top = idleAnimation.FrameHeight - height;
            localBounds = new Rectangle(left, top, width, height);

            killedSound = Level.Content.Load<SoundEffect>("Sounds/MonsterKilled");

            // Each slot gets its own GameObject; FireBullet reuses a slot whenever its alive flag
            // is false.
            bullets = new GameObject[maxBullets];

            for (int i = 0; i < maxBullets; i++)
            {
                bullets[i] = new GameObject(Level.Content.Load<Texture2D>("Sprites/Gasmask/fireball"));
            }

            if (GameplayScreen.currentLevelNum == 18)
            {
                this.MaxHealth = 16;
            }
            else
            {
                this.MaxHealth = 12;
            }
        }

        #endregion

        /// <summary>
        /// One frame of patrol in a fixed order: bullets, then the view, then sighting and firing,
        /// then wait, turn or walk. A dead enemy skips all of it, so its bullet also stops moving.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            if (!IsAlive)
            {
                return;
            }

            float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;
            deathTime = MaxDeathTime;
            // attackTime keeps falling between shots and can go well below zero; any negative
            // value allows the next shot.
            attackTime -= elapsed;

            // Bullets move before the view is rebuilt, so a shot fired later this frame first
            // moves on the next Update.
            UpdateBullets();

            int left = (int)Math.Round(Position.X - sprite.Origin.X) + localBounds.X;
            int top = (int)Math.Round(Position.Y - sprite.Origin.Y) + localBounds.Y;

            // The unclipped view is half the spotlight texture wide and half as tall, starting at
            // the body's leading edge; facing left, its right edge meets the body's left edge.
            if (direction == FaceDirection.Right)
            {
                this.FOV = new Rectangle(left + localBounds.Width, top,
                                         (level.spotlightTexture.Width / 2), (level.spotlightTexture.Height / 2));
            }
            else
            {
                this.FOV = new Rectangle(left - level.spotlightTexture.Width / 2, top,
                                         (level.spotlightTexture.Width / 2), (level.spotlightTexture.Height / 2));
            }
            //Adjust FOV if hitting a wall by 1 tile lenght

            Rectangle bounds = this.FOV;
            tileNum = 0;
            previousTileNum = int.MinValue;
            // Tiles under the unclipped view: floor of the left and top edges, ceiling of the
            // right and bottom minus one, so an edge lying on a tile boundary adds no extra tile.
            // With 64-pixel tiles, Left 100 and Right 420 give columns 1 through 6.
            int leftTile = (int)Math.Floor(bounds.Left / (float)Tile.Width);
            int rightTile = (int)Math.Ceiling(((float)bounds.Right / Tile.Width)) - 1;
            int topTile = (int)Math.Floor(bounds.Top / (float)Tile.Height);
            int bottomTile = (int)Math.Ceiling(((float)bounds.Bottom / Tile.Height)) - 1;

            // The bounds come from the copy in bounds, so trimming FOV inside the loop does not
            // change which tiles are scanned.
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
                            // of it, so a solid tile in view shortens the view by one tile.
                            if (leftTile != previousTileNum)
                            {
                                tileNum++;
                            }
                            previousTileNum = leftTile;
                            if (direction == FaceDirection.Right)
                            {
                                // Each counted wall tile trims 64 pixels from the far end of the
                                // view. For example, a half-texture width of 320 with tileNum 1
                                // leaves a view 256 wide.
                                FOV = new Rectangle(left + localBounds.Width, top,
                                                     ((level.spotlightTexture.Width / 2) - (tileNum * Tile.Width)), (level.spotlightTexture.Height / 2));
                            }
                            else
                            {
                                // Facing left, the left edge moves toward the body by the amount
                                // the width shrinks, so the near edge stays put and only the far
                                // end is cut.
                                FOV =  new Rectangle(left - level.spotlightTexture.Width / 2  + (tileNum * Tile.Width), top,
                                             ((level.spotlightTexture.Width / 2) - (tileNum * Tile.Width) ), (level.spotlightTexture.Height / 2));
                            }
                        }
                    }
                }
            }

            //Check if Wolfman ran into wall
            float x2 = Position.X + localBounds.Width / 2 * (int)direction;
            // x2 is the body's leading edge (the halving is integer division); subtracting
            // direction makes tileX + direction below equal the column that edge is in.
            int tileX = (int)Math.Floor(x2 / Tile.Width) - (int)direction;
            int tileY = (int)Math.Floor(Position.Y / Tile.Height);

            // Player one is tested first and player two only when player one is not seen, so when
            // both are visible the shot goes to player one.
            if (FOV.Intersects(Level.Player.BoundingRectangle) && Level.Player.isStealth == false && Level.Player.IsAlive)
            {
                iSeeYou = true;
                // Sighting is not gated by the cooldown, so iSeeYou stays true while attackTime is
                // still positive.
                if (attackTime < 0)
                {
                    FireBullet(level.Player);
                }
            }
            else if (Level.Player2 != null && FOV.Intersects(Level.Player2.BoundingRectangle) && Level.Player2.isStealth == false && Level.Player2.IsAlive)
            {
                iSeeYou = true;
                if(attackTime < 0)
                {
                    FireBullet(level.Player2);
                }
            }
            else
            {
                iSeeYou = false;
            }

            // While waiting at a wall or ledge, seeing a player freezes the wait timer, so the
            // enemy keeps facing and shooting instead of turning.
            if (waitTime > 0)
            {
                //If we are seeing player, don't change dir. Keep shooting.
                if (iSeeYou)
                {
                    return;
                }
                // Wait for some amount of time.
                waitTime = Math.Max(0.0f, waitTime - (float)gameTime.ElapsedGameTime.TotalSeconds);
                // After turning the enemy does not move this frame; next frame the tile check runs
                // in the new direction.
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
                    // An impassable tile one row above Position.Y's row in the leading-edge column
                    // counts as a wall, and a passable tile in Position.Y's own row counts as a
                    // drop; either starts a full pause.
                    waitTime = MaxWaitTime;
                }
                else
                {
                    // Move in the current direction.
                    Vector2 velocity = new Vector2((int)direction * MoveSpeed * elapsed, 0.0f);
                    // At 128 pixels per second and a 1/60 second frame, one step is about 2.13
                    // pixels.
                    position = position + velocity;
                }
            }
        }

        #region Attack an Player

        /// <summary>
        /// Returns minus atan2(dx, dy), with the arguments in swapped order; the quarter turn added
        /// in FireBullet makes cos give dx and sin give dy over the distance.
        /// </summary>
        private static float RadianAngleBetween2DPlayerTarget(Vector2 aPlayer, Vector2 aTarget)
        {
            return -(float)System.Math.Atan2(aTarget.X - aPlayer.X, aTarget.Y - aPlayer.Y);
        }

        /// <summary>
        /// Takes the first bullet that is not alive, restarts the cooldown, places it beside the
        /// body and aims it. With every slot in flight nothing happens and attackTime is not reset,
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

                    if(direction == FaceDirection.Right)
                    {
                        // Facing right the shot starts 20 pixels right of position, facing left
                        // one body width to its left; both start 15 pixels below one body height
                        // above position.
                        b.position = new Vector2(position.X + 20, position.Y - localBounds.Height + 15);
                    }
                    else
                    {
                        b.position = new Vector2(position.X - localBounds.Width, position.Y - localBounds.Height + 15);
                    }

                    //shoot towards player
                    float angle = RadianAngleBetween2DPlayerTarget(position, player.Position);
                    // A unit vector toward the player times 10, added once per UpdateBullets call
                    // with no frame-time scaling; aim is from position, not the spawn point, so a
                    // player 30 right and 40 below gives (6, 8).
                    b.velocity = new Vector2((float)Math.Cos(angle + MathHelper.PiOver2), (float)Math.Sin(angle + MathHelper.PiOver2)) * 10f;
                    break;
                }
            }
        }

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
                        b.position = new Vector2(position.X + 20, position.Y - localBounds.Height + 15);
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
        /// Retires a live bullet when its top-left point leaves Level.screenRect, when it hits a
        /// visible living player, or when a solid tile lies under its small centre box.
        /// </summary>
        public void UpdateBullets()
        {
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

                        // A bullet hits at most one player per frame, with player one taking
                        // priority; stealthed or dead players are passed through.
                        if (bulletRect.Intersects(Level.Player.BoundingRectangle) && Level.Player.isStealth == false && Level.Player.IsAlive)
                        {
                            Level.Player.regenTimer = 0;
                            // Each hit costs 1 health and resets regenTimer; hitByAttack and timer
                            // are set through the type name, and health below 1 kills the player.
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
                        // Tile test box is a quarter of the sprite's size with its corner 6 pixels
                        // up and left of the centre; a 24 by 24 sprite gives a 6 by 6 box ending
                        // at the centre. It runs even after a player hit this frame.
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
        /// Marks the enemy dead, plays the kill sound and may drop one loot Item; a new Random is
        /// made on each call.
        /// </summary>
        public void OnKilled()
        {
            IsAlive = false;
            killedSound.Play();

            Random randomItem = new Random();
            // item is 0 through 9 and values 0 through 5 drop loot, 6 chances in 10.
            int item = randomItem.Next(10);

            int medalsNum = randomItem.Next(100);
            int platinumNum = randomItem.Next(100);
            int steelNum = randomItem.Next(100);
            // medalsNum, steelNum and platinumNum are each 0 through 99, rolled separately: medals
            // is set in 91 of 100 kills, steel in 86 and platinum in 6.
            if(medalsNum <= 90)
            {
                medals = 5;
            }
            if (steelNum <= 85)
            {
                // Upper bound is exclusive, so steel is 2 or 3; money below is 11 or 12.
                steel = randomItem.Next(2, 4);
            }
            if (platinumNum <= 5)
            {
                platinum = 1;
            }
            int money = randomItem.Next(11, 13);

            // Level 18 ignores the rolls and drops fixed amounts in the same argument order: 5, 2,
            // 1 and 14.
            if (GameplayScreen.currentLevelNum == 18)
            {
                if (item <= 5)
                {
                    // The drop sits at the body box's left edge, 22 pixels above its bottom.
                    Level.items.Add(new Item(level, new Vector2(BoundingRectangle.X, BoundingRectangle.Bottom - 22), 5, 2, 1, 14));
                }
            }
            else
            {
                if (item <= 5)
                {
                    Level.items.Add(new Item(level, new Vector2(BoundingRectangle.X, BoundingRectangle.Bottom - 22), medals, steel, platinum, money));
                }
            }

            // The kill is counted on Level.Player even when a second player is present.
            Level.Player.killCount += 1;
        }

        /// <summary>
        /// Animation priority: dying, then idle (either player dead, exit reached or pausing), then
        /// attack while the cooldown runs, then run.
        /// </summary>
        public void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            if (!IsAlive)
            {
                // Counts down from the value Update last left in deathTime; once below zero
                // nothing, bullets included, is drawn.
                deathTime -= (float)gameTime.ElapsedGameTime.TotalSeconds;
                sprite.PlayAnimation(dieAnimation);

                if (deathTime < 0.0f)
                {
                    return;
                }
            }
            else if (!Level.Player.IsAlive || (Level.Player2 != null && !Level.Player2.IsAlive) ||  Level.ReachedExit || waitTime > 0)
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

            // A live bullet is drawn only while the enemy is alive too.
            foreach (GameObject b in bullets)
            {
                if (b.alive && IsAlive)
                {
                    spriteBatch.Draw(b.sprite, b.position, Color.White);
                }
            }
        }
    }
}
