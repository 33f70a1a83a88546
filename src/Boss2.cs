/*
 * Runs a boss fight with four iced pipes on the side walls and a boss head between them. The boss
 * never loses health from direct hits: once some other code drops a pipe's health to zero, that
 * pipe's fireball flies across and costs the boss 10 health. That fireball movement and damage
 * happen inside Draw, so Draw must run each frame. Update counts down the attack cooldown, fires
 * an ice shard when a living player stands in the left or right trigger zone, and moves that
 * shard, killing any visible player it touches. OnKilled plays the death sound and drops a reward
 * item, while Draw also picks the head sprite and health-bar width from the current health.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;


namespace GarlaRa
{
    #region Boss2
    class Boss2
    {
        /// <summary>
        /// Loaded in LoadContent.
        /// </summary>
        SpriteFont font;
        /// <summary>
        /// The four pipes are public so that other code can lower their health. A pipe at zero or
        /// less is drawn blank, and its fireball is released.
        /// </summary>
        public GameObject pipeTopLeft;
        public GameObject pipeTopRight;
        public GameObject pipeBottomLeft;
        public GameObject pipeBottomRight;
        /// <summary>
        /// Drawn in place of any pipe whose health has reached zero.
        /// </summary>
        Texture2D blankPipe;
        /// <summary>
        /// Each fireball starts at its pipe's position and stays still until that pipe is
        /// destroyed. Its alive flag makes sure it deals its 10 damage only once.
        /// </summary>
        GameObject topLeftFireball;
        GameObject bottomLeftFireball;
        GameObject topRightFireball;
        GameObject bottomRightFireball;
        /// <summary>
        /// While above zero, the live pipes are tinted red in Draw. Update counts it down and keeps
        /// it within 0 to redTimerMax.
        /// </summary>
        public float redTimer;
        public float redTimerMax = 0.05f;
        Texture2D healthBar;
        Texture2D healthBarBorder;
        /// <summary>
        /// Seconds since death, used to spawn death particles only during the first second.
        /// </summary>
        float particleTimer;
        /// <summary>
        /// The boss's single projectile. Only one shard can be in flight, because FireBullet and
        /// the trigger checks require shard.alive to be false.
        /// </summary>
        public GameObject shard;
        /// <summary>
        /// Cooldown between shard attacks. It is clamped to 0..3 in Update and reset to 3 on every
        /// FireBullet call.
        /// </summary>
        float attackTime = 3.0f;
        /// <summary>
        /// Elapsed time since the last shot. It picks the shard animation frame and is advanced in
        /// both Update and Draw.
        /// </summary>
        float timer = 0.0f;
        /// <summary>
        /// Set by FireBullet so the shard faces its direction of travel: no flip for left,
        /// horizontal flip for right.
        /// </summary>
        SpriteEffects flip;
        /// <summary>
        /// One head sprite per ten-point health band, chosen in Draw, plus head5 for zero or below.
        /// </summary>
        Texture2D head1Texture, head2Texture, head3Texture, head4Texture, head5Texture;
        /// <summary>
        /// Background overlay drawn twice side by side at the top of the screen.
        /// </summary>
        Texture2D icesickle;

        public Level Level
        {
            get { return level; }
        } protected Level level;

        public Vector2 Position
        {
            get { return position; }
        } protected Vector2 position;

        public int CurrentHealth
        {
            get { return currentHealth; }
            set { currentHealth = value; }
        } protected int currentHealth;

        public int MaxHealth
        {
            get { return maxHealth; }
            set { maxHealth = value; }
        } protected int maxHealth;

        public bool IsAlive { get; protected set; }

        /// <summary>
        /// Set once in LoadContent from the head texture. Fireballs damage the boss only when they
        /// intersect this rectangle, and the shard's spawn point is measured from it.
        /// </summary>
        public Rectangle BoundingRectangle;
        SoundEffect killedSound;


        /// <summary>
        /// Fixed screen-space trigger zone for the left-moving shard. A living player intersecting
        /// it lets Update fire with direction -7.
        /// </summary>
        public Rectangle LeftRectangle
        {
            get
            {
                int left = 64; 
                int top = 288;

                return new Rectangle(left, top, 192, 96);
            }
        }

        /// <summary>
        /// Mirror of LeftRectangle at x = 1024, which triggers a right-moving shard.
        /// </summary>
        public Rectangle RightRectangle
        {
            get
            {
                int left = 1024;
                int top = 288;

                return new Rectangle(left, top, 192, 96);
            }
        }

        public Boss2(Level level, Vector2 position, string spriteSet)
        {
            this.level = level;
            this.position = position;

            IsAlive = true;
            // Matches MaxHealth, which LoadContent sets to 40. Four fireballs at 10 damage each
            // take exactly this much.
            currentHealth = 40;

            LoadContent(spriteSet);
        }

        /// <summary>
        /// Loads all assets and sets up the pipes, fireballs and shard. It also computes
        /// BoundingRectangle, which Update and Draw rely on, so it has to run before either.
        /// </summary>
        public void LoadContent(string spriteSet)
        {
            font = this.Level.Content.Load<SpriteFont>("font24");

            // Pipes sit in tile columns 0 and 17, on rows 3 and 5, so the left pair and right pair
            // face each other across the arena.
            Vector2 positionTl = new Vector2(0, 3) * Tile.Size;
            Vector2 positionBl = new Vector2(0, 5) * Tile.Size;
            Vector2 positionTr = new Vector2(17, 3) * Tile.Size; 
            Vector2 positionBr = new Vector2(17, 5) * Tile.Size;

            healthBar = this.Level.Content.Load<Texture2D>("Gui/healthBar");
            healthBarBorder = this.Level.Content.Load<Texture2D>("Sprites/Level1Boss/boss_lifebar");

            this.shard = new GameObject(this.Level.Content.Load<Texture2D>("Sprites/Level2boss/shard"));
            this.shard.position = new Vector2(this.BoundingRectangle.Center.X, 
                this.BoundingRectangle.Bottom);
            this.shard.alive = false;

            this.pipeTopLeft = new GameObject(this.Level.Content.Load<Texture2D>("Sprites/Level2boss/pipe_iced"));
            this.pipeBottomLeft = new GameObject(this.Level.Content.Load<Texture2D>("Sprites/Level2boss/pipe_iced"));
            this.pipeTopRight = new GameObject(this.Level.Content.Load<Texture2D>("Sprites/Level2boss/pipe_iced"));
            this.pipeBottomRight = new GameObject(this.Level.Content.Load<Texture2D>("Sprites/Level2boss/pipe_iced"));

            blankPipe = level.Content.Load<Texture2D>("Sprites/Level2boss/pipe_blank");
            
            this.pipeTopLeft.position = positionTl;
            this.pipeBottomLeft.position = positionBl;
            this.pipeTopRight.position = positionTr;
            this.pipeBottomRight.position = positionBr;

            this.pipeTopLeft.health = 10;
            this.pipeBottomLeft.health = 10;
            this.pipeTopRight.health = 10;
            this.pipeBottomRight.health = 10;

            this.pipeTopLeft.alive = true;
            this.pipeBottomLeft.alive = true;
            this.pipeTopRight.alive = true;
            this.pipeBottomRight.alive = true;

            this.topLeftFireball = new GameObject(this.Level.Content.Load<Texture2D>("Sprites/Level2boss/flame"));
            this.bottomLeftFireball = new GameObject(this.Level.Content.Load<Texture2D>("Sprites/Level2boss/flame"));
            this.topRightFireball = new GameObject(this.Level.Content.Load<Texture2D>("Sprites/Level2boss/flame"));
            this.bottomRightFireball = new GameObject(this.Level.Content.Load<Texture2D>("Sprites/Level2boss/flame"));

            this.topLeftFireball.alive = true;
            this.bottomLeftFireball.alive = true;
            this.topRightFireball.alive = true;
            this.bottomRightFireball.alive = true;

            this.topLeftFireball.position = positionTl;
            this.bottomLeftFireball.position = positionBl;
            this.topRightFireball.position = positionTr;
            this.bottomRightFireball.position = positionBr;

            head1Texture = level.Content.Load<Texture2D>("Sprites/Level2boss/bossHead1");
            head2Texture = level.Content.Load<Texture2D>("Sprites/Level2boss/bossHead2");
            head3Texture = level.Content.Load<Texture2D>("Sprites/Level2boss/bossHead3");
            head4Texture = level.Content.Load<Texture2D>("Sprites/Level2boss/bossHead4");
            head5Texture = level.Content.Load<Texture2D>("Sprites/Level2boss/bossHead5");

            // The rectangle is one third of the head texture's width wide, starts 32 px left of
            // position, and its bottom edge sits at position.Y.
            this.BoundingRectangle = new Rectangle((int)position.X - 32, (int)position.Y - head1Texture.Height, 
                head1Texture.Width / 3, head1Texture.Height);

            this.killedSound = this.Level.Content.Load<SoundEffect>("Sounds/RegularBossDeath");
            this.icesickle = this.Level.Content.Load<Texture2D>("Large/Frostbite/bossSickles");
            this.MaxHealth = 40;
        }

        /// <summary>
        /// Advances timers and checks the shard attack each frame. Dying only clears IsAlive here;
        /// the death sound and reward belong to OnKilled.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            double elapsed = gameTime.ElapsedGameTime.TotalSeconds;

            if (!IsAlive)
            {
                // After death only the particle effect runs. Particles spawn every frame for the
                // first second, at random points from 100 px left to 300 px right and from 350 to
                // 50 px above the boss position.
                particleTimer += (float)gameTime.ElapsedGameTime.TotalSeconds;
                if (particleTimer <= 1)
                {
                    this.Level.Player.AddEnemyParticles(new Vector2(
                        level.random.Next((int)position.X - 100, (int)position.X + 300),
                        level.random.Next((int)position.Y - 350, (int)position.Y - 50)), 0);
                }
            }

            else
            {
                // Health can fall below 1 only through the fireball hits applied in Draw, so death
                // shows up on the Update after that Draw.
                if (currentHealth < 1)
                    IsAlive = false;

                redTimer -= (float)gameTime.ElapsedGameTime.TotalSeconds;
                redTimer = MathHelper.Clamp(redTimer, 0f, this.redTimerMax);
                attackTime -= (float)gameTime.ElapsedGameTime.TotalSeconds;
                attackTime = MathHelper.Clamp(attackTime, 0.0f, 3.0f);
                this.timer += (float)gameTime.ElapsedGameTime.TotalSeconds;

                UpdateBullets();

                // Player 2 is checked only when player 1 is not a living player inside the zone.
                // One firing check per side is therefore enough.
                if (LeftRectangle.Intersects(this.Level.Player.BoundingRectangle) && 
                    level.Player.IsAlive)
                {
                    // A shot needs both the shard out of flight and the cooldown at 0. Because
                    // FireBullet resets attackTime to 3, both zones cannot fire in the same frame.
                    if (!this.shard.alive && attackTime <= 0)
                        FireBullet(-7);
                }
                else if (this.Level.Player2 != null)
                {
                    if (LeftRectangle.Intersects(this.Level.Player2.BoundingRectangle) && 
                        level.Player2.IsAlive)
                    {
                        if (!this.shard.alive && attackTime <= 0)
                            FireBullet(-7);
                    }
                }

                if (RightRectangle.Intersects(this.Level.Player.BoundingRectangle) &&
                    level.Player.IsAlive)
                {
                    if (!this.shard.alive && attackTime <= 0)
                        FireBullet(7);
                }
                else if (level.Player2 != null)
                {
                    if (RightRectangle.Intersects(this.Level.Player2.BoundingRectangle) &&
                    level.Player2.IsAlive)
                    {
                        if (!this.shard.alive && attackTime <= 0)
                            FireBullet(7);
                    }
                }
            }
        }

        /// <summary>
        /// Starts a shard moving at `direction` pixels per frame, where a negative value means
        /// leftward. The cooldown and sprite flip are set even when a shard is already in flight;
        /// only the launch itself is skipped.
        /// </summary>
        public void FireBullet(int direction)
        {
            attackTime = 3.0f;

            if (direction < 0)
                flip = SpriteEffects.None;
            else
                flip = SpriteEffects.FlipHorizontally;

            if (!this.shard.alive)
            {
                this.shard.alive = true;
                // Restarting the timer puts the shard animation back at its first frame.
                this.timer = 0.0f;

                // The spawn point is 200 px left of and 450 px above the bottom centre of
                // BoundingRectangle. A right-moving shot starts 150 px further right.
                Vector2 bArmOffset = new Vector2(this.BoundingRectangle.Center.X - 200,
                    this.BoundingRectangle.Bottom - 450);

                if (direction < 0)
                {
                    this.shard.position = bArmOffset;
                }
                else
                {
                    this.shard.position = new Vector2(bArmOffset.X + 150, bArmOffset.Y);
                }

                this.shard.velocity = new Vector2(direction, 0);
            }
        }

        /// <summary>
        /// Moves a live shard by its velocity, a fixed amount per frame rather than per second. It
        /// retires the shard once it leaves the screen and kills any player it hits.
        /// </summary>
        public void UpdateBullets()
        {
            if (this.shard.alive)
            {
                this.shard.position += this.shard.velocity;

                // The on-screen test uses the point 120 px right of and below the shard's
                // position, not its corner. The shard therefore lives until that inner point
                // crosses the screen edge.
                if (!(this.Level.screenRect.Contains(new Point((int)this.shard.position.X + 120,
                    (int)this.shard.position.Y + 120))))
                {
                    this.shard.alive = false;
                }

                Rectangle shardHitRectangle;
                // The hit box is a narrow strip of the shard's rectangle: a tenth of its width and
                // a quarter of its height, starting a third of the way down. It sits 25 px in from
                // the left for a left-moving shard and 50 px in for a right-moving one.
                if (this.shard.velocity.X < 0)
                {
                    shardHitRectangle = new Rectangle((int)this.shard.position.X + 25,
                    (int)this.shard.position.Y + (this.shard.rectangle.Height / 3), this.shard.rectangle.Width / 10,
                    this.shard.rectangle.Height / 4);
                }
                else
                {
                    shardHitRectangle = new Rectangle((int)this.shard.position.X + 50,
                    (int)this.shard.position.Y + (this.shard.rectangle.Height / 3), this.shard.rectangle.Width / 10,
                    this.shard.rectangle.Height / 4);
                }

                // Players in stealth or already dead are ignored. A hit kills the player and
                // retires the shard.
                if (shardHitRectangle.Intersects(this.level.Player.BoundingRectangle) &&
                    !this.level.Player.isStealth && 
                    this.level.Player.IsAlive)
                {
                    this.Level.Player.OnKilled(true);
                    this.shard.alive = false;
                }

                // Player 2 is checked separately, and only if it exists. Within one frame the same
                // shard can therefore kill both players.
                if ((this.level.Player2 != null) && shardHitRectangle.Intersects(this.level.Player2.BoundingRectangle) &&
                    !this.level.Player2.isStealth &&
                    this.level.Player2.IsAlive)
                {
                    this.Level.Player2.OnKilled(true);
                    this.shard.alive = false;
                }
            }
        }

        /// <summary>
        /// Marks the boss dead, plays the death sound and drops a reward item at (600, 400) worth
        /// 12 medals, 4 steel, 1 platinum and 150 money. Only player 1's kill count goes up.
        /// </summary>
        public void OnKilled()
        {
            this.IsAlive = false;
            this.killedSound.Play();
            int medals = 12;
            int steel = 4;
            int platinum = 1;
            int money = 150;
            this.level.specialItems.Add(new SpecialItem(
                level, this.level.Content.Load<Texture2D>("Gui/snowCleats"), new Vector2(600, 400), medals,
                steel, platinum, money));
            this.Level.Player.killCount++;
        }

        /// <summary>
        /// Draws the arena and also moves the released fireballs and applies their damage. The boss
        /// therefore loses health only on frames where this method runs.
        /// </summary>
        public void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            Color color = Color.White;
            // The red tint is applied only to pipes still standing; blank pipes and fireballs are
            // always drawn white.
            if (this.redTimer > 0)
            {
                color = Color.Red;
            }

            spriteBatch.Draw(icesickle, Vector2.Zero, Color.White);
            spriteBatch.Draw(icesickle, new Vector2(icesickle.Width, 0), Color.White);

            if (this.pipeBottomLeft.health > 0)
            {
                spriteBatch.Draw(pipeBottomLeft.sprite, pipeBottomLeft.position, color);
            }
            else
            {
                spriteBatch.Draw(this.blankPipe, this.pipeBottomLeft.position, Color.White);
                // A left fireball moves right at 512 px per second. At 60 fps that is about 8.5 px
                // per frame.
                this.bottomLeftFireball.position.X += (float)gameTime.ElapsedGameTime.TotalSeconds * 512;
                if (this.bottomLeftFireball.rectangle.Intersects(this.BoundingRectangle))
                {
                    // The alive check makes the 10 damage land once. The fireball is then hidden,
                    // but it keeps moving every frame.
                    if (this.bottomLeftFireball.alive)
                        this.currentHealth -= 10;
                    this.bottomLeftFireball.alive = false;
                }
                if (this.bottomLeftFireball.alive)
                    spriteBatch.Draw(this.bottomLeftFireball.sprite, this.bottomLeftFireball.position, Color.White);
            }

            if (this.pipeTopLeft.health > 0)
            {
                spriteBatch.Draw(pipeTopLeft.sprite, pipeTopLeft.position, color);
            }
            else
            {
                spriteBatch.Draw(this.blankPipe, this.pipeTopLeft.position, Color.White);
                this.topLeftFireball.position.X += (float)gameTime.ElapsedGameTime.TotalSeconds * 512;
                if (this.topLeftFireball.rectangle.Intersects(this.BoundingRectangle))
                {
                    if (this.topLeftFireball.alive)
                        this.currentHealth -= 10;
                    this.topLeftFireball.alive = false;
                }
                if (this.topLeftFireball.alive)
                    spriteBatch.Draw(this.topLeftFireball.sprite, this.topLeftFireball.position, Color.White);
            }

            if (this.pipeBottomRight.health > 0)
            {
                // Right-side pipes use the same texture flipped horizontally so they face the
                // arena.
                spriteBatch.Draw(pipeBottomRight.sprite, pipeBottomRight.position, null, color, 0.0f,
                    Vector2.Zero, 1, SpriteEffects.FlipHorizontally, 0.0f);
            }
            else
            {
                spriteBatch.Draw(this.blankPipe, this.pipeBottomRight.position, null, Color.White, 0.0f, 
                    Vector2.Zero, 1, SpriteEffects.FlipHorizontally, 0.0f);
                // Right fireballs move left, toward the boss, at the same 512 px per second.
                this.bottomRightFireball.position.X -= (float)gameTime.ElapsedGameTime.TotalSeconds * 512;
                if (this.bottomRightFireball.rectangle.Intersects(this.BoundingRectangle))
                {
                    if (this.bottomRightFireball.alive)
                        this.currentHealth -= 10;
                    this.bottomRightFireball.alive = false;
                }
                if (this.bottomRightFireball.alive)
                    spriteBatch.Draw(this.bottomRightFireball.sprite, this.bottomRightFireball.position, 
                        null, Color.White, 0.0f, Vector2.Zero, Vector2.One, SpriteEffects.FlipHorizontally, 0.0f);
            }

            if (this.pipeTopRight.health > 0)
            {
                spriteBatch.Draw(pipeTopRight.sprite, pipeTopRight.position, null, color, 0.0f,
                    Vector2.Zero, 1, SpriteEffects.FlipHorizontally, 0.0f);
            }
            else
            {
                spriteBatch.Draw(this.blankPipe, this.pipeTopRight.position, null, Color.White, 0.0f,
                    Vector2.Zero, 1, SpriteEffects.FlipHorizontally, 0.0f);
                this.topRightFireball.position.X -= (float)gameTime.ElapsedGameTime.TotalSeconds * 512;
                if (this.topRightFireball.rectangle.Intersects(this.BoundingRectangle))
                {
                    if (this.topRightFireball.alive)
                        this.currentHealth -= 10;
                    this.topRightFireball.alive = false;
                }

                if (this.topRightFireball.alive)
                {
                    spriteBatch.Draw(this.topRightFireball.sprite, this.topRightFireball.position, 
                        null, Color.White, 0.0f, Vector2.Zero, Vector2.One, SpriteEffects.FlipHorizontally, 0.0f);
                }
            }

            // Centres the head horizontally on position, with its bottom at position.Y.
            Vector2 headPos = new Vector2(this.position.X - head1Texture.Width / 2, this.position.Y - head1Texture.Height);

            // The head is chosen by rounding health up to tens. For example, 40 gives 4 and head1,
            // 31 to 40 give head1, and 25 rounds up to 3 for head2. Zero or negative health falls
            // through to head5.
            if (Math.Ceiling(currentHealth / 10f) == 4)
                spriteBatch.Draw(this.head1Texture, headPos, Color.White);
            else if (Math.Ceiling(currentHealth / 10f) == 3)
                spriteBatch.Draw(this.head2Texture, headPos, Color.White);
            else if (Math.Ceiling(currentHealth / 10f) == 2)
                spriteBatch.Draw(this.head3Texture, headPos, Color.White);
            else if (Math.Ceiling(currentHealth / 10f) == 1)
                spriteBatch.Draw(this.head4Texture, headPos, Color.White);
            else
                spriteBatch.Draw(this.head5Texture, headPos, Color.White);

            // This adds to the same timer as Update, so the animation advances at the combined
            // rate of both calls.
            timer += (float)gameTime.ElapsedGameTime.TotalSeconds;

            // Splits the shard texture's rectangle into four equal columns, one per animation
            // frame.
            Rectangle[] shardRects = new Rectangle[4];

            shardRects[0] = new Rectangle(0, 0, this.shard.rectangle.Width / 4, this.shard.rectangle.Height);
            shardRects[1] = new Rectangle(this.shard.rectangle.Width / 4, 0, this.shard.rectangle.Width / 4, this.shard.rectangle.Height);
            shardRects[2] = new Rectangle((this.shard.rectangle.Width / 4) * 2, 0, this.shard.rectangle.Width / 4, this.shard.rectangle.Height);
            shardRects[3] = new Rectangle((this.shard.rectangle.Width / 4) * 3, 0, this.shard.rectangle.Width / 4, this.shard.rectangle.Height);

            // The shard is always drawn into a 200 by 200 box, whatever its source frame size.
            Rectangle dstRect = new Rectangle((int)this.shard.position.X, (int)this.shard.position.Y, 200, 200);
            if (IsAlive && this.shard.alive)
            {
                // Each quarter second of timer shows the next frame, and the last frame holds once
                // timer passes 0.75. When timer is exactly zero, no frame is drawn.
                if (this.timer > 0.00f && this.timer <= 0.25)
                    spriteBatch.Draw(this.shard.sprite, dstRect, shardRects[0], Color.White, 0.0f,
                        Vector2.Zero, this.flip, 0.0f);
                else if (this.timer > 0.25f && this.timer <= 0.50)
                    spriteBatch.Draw(this.shard.sprite, dstRect, shardRects[1], Color.White, 0.0f,
                        Vector2.Zero, this.flip, 0.0f);
                else if (this.timer > 0.50f && this.timer <= 0.75)
                    spriteBatch.Draw(this.shard.sprite, dstRect, shardRects[2], Color.White, 0.0f,
                        Vector2.Zero, this.flip, 0.0f);
                else if (this.timer > 0.75f)
                    spriteBatch.Draw(this.shard.sprite, dstRect, shardRects[3], Color.White, 0.0f,
                        Vector2.Zero, this.flip, 0.0f);
            }

            // Anchors the health bar to the camera and the title-safe area so it stays fixed on
            // screen. It is drawn a further 400 px to the right.
            Vector2 hbarPos = new Vector2(this.Level.cameraPositionX + this.Level.ScreenManager.TitleSafe.X
                + 60, this.Level.cameraPositionY + this.Level.ScreenManager.TitleSafe.Y + 30);

            float healthWidth = 0f;
            // The math is integer before conversion to float, so the width snaps to whole pixels.
            // For example, 30 health gives 400 * 30 / 40 = 300 px, and 25 gives 250.
            healthWidth = (400 * this.currentHealth / MaxHealth);

            Rectangle source = new Rectangle(0, 0, (int)healthWidth, 50);
            // The bar is hidden once health rounds up to zero or below, even before Update clears
            // IsAlive.
            if (IsAlive && Math.Ceiling(currentHealth / 10f) > 0)
            {
                spriteBatch.Draw(this.healthBar, new Vector2(hbarPos.X + 400, 
                    hbarPos.Y), source, Color.Red);
                spriteBatch.Draw(this.healthBarBorder, new Vector2(hbarPos.X + 400,
                    hbarPos.Y), Color.Red);
            }
        }
    }
    #endregion
}
