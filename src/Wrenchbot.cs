/*
 * Drives a patrolling enemy that walks along a ledge, looks ahead through a rectangular field of
 * view, and shoots a single wrench projectile at whichever player it spots first. Update runs each
 * frame: it moves any live bullet and resolves its hits, then rebuilds the view rectangle beside
 * the body and narrows it when a solid tile lies inside. It then fires if a visible, non-stealthed
 * player is inside and the cooldown has run out, and finally either walks or waits and turns at
 * walls and ledge ends. Draw chooses the animation from the same state (IsAlive, waitTime,
 * attackTime) and draws live bullets. LoadContent must run before Update or Draw, as the
 * constructor ensures, because it fills the animations, hitbox and bullet pool.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Linq;

namespace GarlaRa
{
    class Wrenchbot
    {
        SpriteFont font;
        /// <summary>
        /// Size of the bullet pool; with one slot, a new shot can start only after the last one has
        /// left the screen or hit something.
        /// </summary>
        const int maxBullets = 1;
        protected Level level;
        public Level Level { get { return level; } }
        protected Vector2 position;
        public Vector2 Position { get { return position; } }
        /// <summary>
        /// Projectile slots created in LoadContent; alive marks a slot in use, and FireBullet,
        /// UpdateBullets and Draw all skip dead slots.
        /// </summary>
        public GameObject[] bullets;
        /// <summary>
        /// Loot counts passed into the dropped Item; steel starts at 0 and OnKilled only ever sets
        /// it to 1, while platinum is reset to 0 there.
        /// </summary>
        private int platinum;
        private int steel;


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
        /// Shot cooldown in seconds: Update lowers it every frame with no floor, a shot needs it
        /// below zero, and FireBullet sets it to maxAttackTime; Draw shows the attack animation
        /// while it is above zero, so for one second after each shot.
        /// </summary>
        private float attackTime;

        private float maxAttackTime = 1f;

        /// <summary>
        /// Hitbox relative to the sprite frame, set in LoadContent; BoundingRectangle,
        /// SpotlightRectangle, the view rectangle and bullet spawn points all offset from it.
        /// </summary>
        protected Rectangle localBounds;
        /// <summary>
        /// Gets a rectangle which bounds this enemy in world space.
        /// </summary>
        public Rectangle BoundingRectangle
        {
            get
            {
                // Converts Position to the frame's top-left corner through the sprite origin, then
                // adds the local hitbox offset; e.g. a 100-pixel-wide frame gives a box 35 wide
                // starting 32 pixels in.
                int left = (int)Math.Round(Position.X - sprite.Origin.X) + localBounds.X;
                int top = (int)Math.Round(Position.Y - sprite.Origin.Y) + localBounds.Y;

                return new Rectangle(left, top, localBounds.Width, localBounds.Height);
            }
        }

        /// <summary>
        /// Uses the full spotlight texture width and half its height, placed against the facing
        /// side of the hitbox; the view rectangle Update tests players against is only half the
        /// texture width.
        /// </summary>
        public Rectangle SpotlightRectangle
        {
            get
            {
                int left = (int)Math.Round(Position.X - sprite.Origin.X) + localBounds.X;
                int top = (int)Math.Round(Position.Y - sprite.Origin.Y) + localBounds.Y;

                if(direction == FaceDirection.Right)
                {
                    return new Rectangle(left + localBounds.Width, top, level.spotlightTexture.Width, level.spotlightTexture.Height/2);
                }
                else
                {
                    return new Rectangle(left - level.spotlightTexture.Width, top, level.spotlightTexture.Width, level.spotlightTexture.Height/2);
                }
            }
        }

        /// <summary>
        /// Set whenever a visible player is inside the view rectangle; it also pauses the wait
        /// countdown, so the enemy keeps facing a spotted player.
        /// </summary>
        public bool iSeeYou = false;

        /// <summary>
        /// Reset with tileNum every frame to a column no scan can have, before the scan.
        /// </summary>
        int previousTileNum = 6;
        int tileNum = 0;
        Rectangle FOV;

        Animation runAnimation;
        Animation idleAnimation;
        Animation dieAnimation;
        Animation attackAnimation;
        AnimationPlayer sprite;
        SoundEffect killedSound;
        /// <summary>
        /// The code negates the integer value to turn and multiplies speed and tile offsets by it,
        /// so its sign gives the walking side; Draw flips the art when it is positive.
        /// </summary>
        protected FaceDirection direction = FaceDirection.Left;
        protected float waitTime;
        protected const float MaxWaitTime = 1.0f;
        protected const float MoveSpeed = 128.0f;
        public bool IsAlive { get; private set; }

        /// <summary>
        /// Update keeps this at MaxDeathTime while alive, so after death Draw counts down from 0.75
        /// seconds and then stops drawing.
        /// </summary>
        protected float deathTime;
        protected const float MaxDeathTime = 0.75f;

        public Wrenchbot(Level level, Vector2 position, string spriteSet, int contactDamage)
        {
            this.level = level;
            this.position = position;
            IsAlive = true;
            this.contactDamage = contactDamage;
            this.currentHealth = 4;
            LoadContent(spriteSet);
        }

        public void LoadContent(string spriteSet)
        {
            font = Level.Content.Load<SpriteFont>("font24");
            spriteSet = "Sprites/" + spriteSet + "/";


            runAnimation = new Animation(Level.Content.Load<Texture2D>(spriteSet + "Run"), 0.1f, true);
            idleAnimation = new Animation(Level.Content.Load<Texture2D>(spriteSet + "Idle"), 0.15f, true);
            dieAnimation = new Animation(Level.Content.Load<Texture2D>(spriteSet + "Die"), 0.07f, false);
            attackAnimation = new Animation(Level.Content.Load<Texture2D>(spriteSet + "Attack"), 0.5f, true);

            sprite.PlayAnimation(idleAnimation);

            // The hitbox is 35% of the frame width, centred, and 70% of the frame width tall,
            // resting on the frame's bottom edge; e.g. a 100 by 120 frame gives width 35, left 32,
            // height 70, top 50.
            int width = (int)(idleAnimation.FrameWidth * 0.35);
            int left = (idleAnimation.FrameWidth - width) / 2;
            int height = (int)(idleAnimation.FrameWidth * 0.7);
            int top = idleAnimation.FrameHeight - height;
            localBounds = new Rectangle(left, top, width, height);

            killedSound = Level.Content.Load<SoundEffect>("Sounds/MonsterKilled");

            bullets = new GameObject[maxBullets];

            for (int i = 0; i < maxBullets; ++i)
            {
                bullets[i] = new GameObject(Level.Content.Load<Texture2D>("Sprites\\wrench_projectile"));
            }
            MaxHealth = 4;
        }

        public void Update(GameTime gameTime)
        {
            if (!IsAlive)
                return;

            deathTime = MaxDeathTime;
            attackTime -= (float)gameTime.ElapsedGameTime.TotalSeconds;

            // Bullets move before the view is rebuilt, so a bullet fired this frame first moves on
            // the next call.
            UpdateBullets();

            int left = (int)Math.Round(Position.X - sprite.Origin.X) + localBounds.X;
            int top = (int)Math.Round(Position.Y - sprite.Origin.Y) + localBounds.Y;

            // Facing right, the view starts at the hitbox's right edge; facing left, it ends at
            // the left edge. In both cases it is top-aligned with the hitbox and sized half the
            // spotlight texture in each dimension.
            if(direction == FaceDirection.Right)
            {
                FOV = new Rectangle(left + localBounds.Width, top, level.spotlightTexture.Width / 2, level.spotlightTexture.Height / 2);
            } else
            {
                FOV = new Rectangle(left - level.spotlightTexture.Width/2, top, level.spotlightTexture.Width / 2, level.spotlightTexture.Height / 2);
            }
            
            Rectangle FOVBounds = this.FOV;
            tileNum = 0;
            previousTileNum = int.MinValue;


            // Right and Bottom are exclusive, hence ceiling minus one; e.g. with 40-pixel tiles,
            // Left 100 and Right 260 give columns 2 to 6.
            int tileX = (int)Math.Floor(FOVBounds.Left / (float)Tile.Width);
            int tileX2 = (int)Math.Ceiling(FOVBounds.Right / (float)Tile.Width) - 1;
            int tileY = (int)Math.Floor(FOVBounds.Top / (float)Tile.Height);
            int tileY2 = (int)Math.Ceiling(FOVBounds.Bottom / (float)Tile.Height) - 1;

            for (int y = tileY; y <= tileY2; ++y)
            {
                for (int x = tileX; x <= tileX2; ++x)
                {
                    TileCollision collision = Level.GetCollision(x, y);


                    if (collision == TileCollision.Impassable || collision == TileCollision.Platform)
                    {
                        if (FOV.Intersects(FOVBounds))
                        {

                            // Both are reset each frame and tileX is the same for every tile of
                            // it, so a solid tile in the cone shortens it by one tile.
                            if (tileX != previousTileNum)
                            {
                                tileNum++;
                            }

                            previousTileNum = tileX;

                            // Narrowing keeps the edge next to the body fixed: facing right only
                            // the width shrinks, while facing left X also moves right by the same
                            // amount, so the far edge is what gets cut.
                            if (direction == FaceDirection.Right)
                            {
                                FOV.Width = level.spotlightTexture.Width / 2 - (tileNum * Tile.Width);
                            }
                            else
                            {
                                FOV.Width = level.spotlightTexture.Width / 2 - (tileNum * Tile.Width);
                                FOV.X = (left - level.spotlightTexture.Width / 2) + (tileNum * Tile.Width);
                            }
                        }
                    }

                }
            }

            // posX is half the hitbox width ahead of Position on the facing side, and tileXpos
            // backs off one column so that tileXpos + direction below is the column holding posX
            // itself.
            float posX = Position.X + localBounds.Width / 2 * (int)direction;
            int tileXpos = (int)Math.Floor(posX / Tile.Width) - (int)direction;
            int tileYpos = (int)Math.Floor(Position.Y / Tile.Height);

            // Player is tested first, so when both players are visible only Player is targeted;
            // Player2 may be null and is checked before use.
            if (FOV.Intersects(Level.Player.BoundingRectangle) && !Level.Player.isStealth && Level.Player.IsAlive)
            {
                iSeeYou = true;
                if (attackTime < 0)
                {
                    // If the single bullet is still in flight, FireBullet finds no free slot and
                    // leaves attackTime unchanged, so a shot is retried every frame until the slot
                    // frees.
                    FireBullet(level.Player);
                }
            }
            else if (Level.Player2 != null && FOV.Intersects(Level.Player2.BoundingRectangle) && !Level.Player2.isStealth && Level.Player2.IsAlive)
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
                // Returning here skips the countdown, so the enemy stands still facing a spotted
                // player instead of turning away.
                if (iSeeYou)
                {
                    return;
                }
                waitTime = Math.Max(0.0f, waitTime - (float)gameTime.ElapsedGameTime.TotalSeconds);
                if (waitTime <= 0.0f)
                {
                    // Then turn around
                    direction = (FaceDirection)(-(int)direction);
                    tileNum = 0;
                }

            }
            else
            {
                // A solid tile one row above tileYpos in the next column (a wall) or a passable
                // tile in row tileYpos (no floor ahead) starts the wait; otherwise the enemy walks
                // MoveSpeed pixels per second, scaled by frame time.
                if (Level.GetCollision(tileXpos + (int)direction, tileYpos - 1) == TileCollision.Impassable
                    || Level.GetCollision(tileXpos + (int)direction, tileYpos) == TileCollision.Passable)
                {
                    waitTime = MaxWaitTime;
                }
                else
                {
                    Vector2 movement = new Vector2((int)direction * MoveSpeed * (float)gameTime.ElapsedGameTime.TotalSeconds, 0.0f);
                    position += movement;
                }
            }


        }

        /// <summary>
        /// Returns minus atan2(dx, dy); FireBullet adds PiOver2 and takes cos and sin, which yields
        /// (dx, dy) divided by its length. E.g. a target straight to the right gives -PiOver2, plus
        /// PiOver2 is 0, so the velocity is (10, 0).
        /// </summary>
        static float RadianAngleBetween2DPlayerTarget(Vector2 aPlayer, Vector2 aTarget)
        {
            return -(float)Math.Atan2(aTarget.X - aPlayer.X, aTarget.Y - aPlayer.Y);
        }

        /// <summary>
        /// Claims the first free slot, restarts the cooldown, and spawns the bullet above the head,
        /// shifted one hitbox width left when facing left. It aims from Position, not from the
        /// spawn point, toward the player's Position at 10 pixels per update.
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
                        bullet.position = new Vector2(position.X, position.Y - localBounds.Height - 5);
                    }
                    else
                    {
                        bullet.position = new Vector2(position.X - localBounds.Width, position.Y - localBounds.Height - 5);
                    }
                    float angle = RadianAngleBetween2DPlayerTarget(position, player.Position);
                    bullet.velocity = new Vector2((float)Math.Cos(angle + MathHelper.PiOver2), (float)Math.Sin(angle + MathHelper.PiOver2)) * 10;
                    break;
                }
            }
        }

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
                        bullet.position = new Vector2(position.X, position.Y - localBounds.Height - 5);
                    }
                    else
                    {
                        bullet.position = new Vector2(position.X - localBounds.Width, position.Y - localBounds.Height - 5);
                    }
                    float angle = RadianAngleBetween2DPlayerTarget(position, player.Position);
                    bullet.velocity = new Vector2((float)Math.Cos(angle + MathHelper.PiOver2), (float)Math.Sin(angle + MathHelper.PiOver2)) * 10;
                    break;
                }
            }
        }

        /// <summary>
        /// Each live bullet steps by its velocity once per call, unscaled by frame time. It ends
        /// when its top-left point leaves Level.screenRect, touches a visible living player, or its
        /// reduced box meets a solid or platform tile. Nothing runs once the enemy is dead, so
        /// bullets in flight stop where they are.
        /// </summary>
        public void UpdateBullets()
        {
            if (!IsAlive)
                return;

            foreach (GameObject bullet in bullets)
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
                        Rectangle bulletBounds = new Rectangle((int)bullet.position.X, (int)bullet.position.Y, bullet.sprite.Width, bullet.sprite.Height);
                        // A hit costs one health, resets the player's regeneration timer, and sets
                        // the hitByAttack flag and a 0.33 timer through the type name; health
                        // below 1 calls OnKilled(true). Because of the else-if, one bullet damages
                        // at most one player.
                        if (bulletBounds.Intersects(Level.Player.BoundingRectangle) && !Level.Player.isStealth && Level.Player.IsAlive)
                        { // Bullet hit Player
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
                        else if (Level.Player2 != null && bulletBounds.Intersects(Level.Player2.BoundingRectangle) && !Level.Player2.isStealth && Level.Player2.IsAlive)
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

                        // A box a quarter of the sprite size, placed 6 pixels up and left of the
                        // centre, decides wall hits. The tile scan still runs after a player hit,
                        // which only sets alive to false again.
                        Rectangle bounds = new Rectangle(bulletBounds.Center.X - 6, bulletBounds.Center.Y - 6, bulletBounds.Width / 4, bulletBounds.Height / 4);
                        int tileX = (int)Math.Floor(bounds.Left / (float)Tile.Width);
                        int tileX2 = (int)Math.Ceiling(bounds.Right / (float)Tile.Width) - 1;
                        int tileY = (int)Math.Floor(bounds.Top / (float)Tile.Height);
                        int tileY2 = (int)Math.Ceiling(bounds.Bottom / (float)Tile.Height) - 1;

                        for (int y = tileY; y <= tileY2; ++y)
                        {
                            for (int x = tileX; x <= tileX2; ++x)
                            {
                                TileCollision collision = Level.GetCollision(x, y);


                                if (collision == TileCollision.Impassable || collision == TileCollision.Platform)
                                {
                                    if (bulletBounds.Intersects(bounds))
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

        public void OnKilled()
        {
            IsAlive = false;
            killedSound.Play();

            // On level 3 each kill lowers the level's enemy count, and any drop there carries no
            // loot.
            if (GameplayScreen.currentLevelNum == 3)
            {
                level.enemyCount--;
            }

            Random rnd = new Random();
            // dropChance ranges 0 to 9, so dropChance <= 5 drops an item 6 times in 10.
            // steelChance <= 65 gives steel 66 times in 100. Next(2, 3) always returns 2, and money
            // ranges 3 to 5.
            int dropChance = rnd.Next(10);
            int steelChance = rnd.Next(100);
            int medals = rnd.Next(2, 3);

            if (steelChance <= 65)
            {
                steel = 1;
            }

            platinum = 0;

            int money = rnd.Next(3, 6);

            if (GameplayScreen.currentLevelNum != 3)
            {
                if (dropChance <= 5)
                {
                    // The item is placed at the hitbox's left edge, 22 pixels above its bottom.
                    Level.items.Add(new Item(level, new Vector2(BoundingRectangle.X, BoundingRectangle.Bottom - 22), medals, steel, platinum, money));
                }
            }
            else
            {
                if (dropChance <= 5)
                {
                    Level.items.Add(new Item(level, new Vector2(BoundingRectangle.X, BoundingRectangle.Bottom - 22), 0, 0, 0, 0));
                }
            }

            // Every kill adds to Player's killCount, even in two-player games.
            Level.Player.killCount++;
        }

        public void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            if (!IsAlive)
            {
                deathTime -= (float)gameTime.ElapsedGameTime.TotalSeconds;
                sprite.PlayAnimation(dieAnimation);
                if (deathTime < 0) return;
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



            SpriteEffects effects = (int)direction > 0 ? SpriteEffects.FlipHorizontally : SpriteEffects.None;

            sprite.Draw(gameTime, spriteBatch, Position, effects);

            // Bullets are hidden once the enemy dies, matching UpdateBullets, which also stops
            // moving them.
            foreach (GameObject bullet in bullets)
            {
                if (bullet.alive && IsAlive)
                {
                    spriteBatch.Draw(bullet.sprite, bullet.position, Color.White);
                }
            }
        }
    }
}
