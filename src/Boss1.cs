/*
 * Runs a boss that fires lasers at whichever player enters one of two zones to its left, hurts
 * players with pixel-tested or box-tested hits, and drops a reward when killed. Update advances
 * the timers, moves the pooled bullets through UpdateBullets and decides whether to fire. Draw
 * picks the animation from the same timers and zones, then draws the boss, its live bullets and a
 * health bar. The high and low shots share one cooldown, attackTime, and each pool holds
 * maxBullets objects. LoadContent must run after level.Player exists, because it copies the
 * player's idle pixels for collision.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;

namespace GarlaRa
{
    class Boss1
    {
        /// <summary>
        /// Size of each bullet pool. With 1, FireBullet and FireBulletLow find no free slot while
        /// their previous shot is still alive.
        /// </summary>
        const int maxBullets = 1;
        protected const float MaxWaitTime = 1.0f;
        protected const float MoveSpeed = 128.0f;
        protected const float MaxDeathTime = 0.75f;

        SpriteFont font;

        protected Level level;
        protected Vector2 position;
        public GameObject[] bullets;
        public GameObject[] highBullets;
        
        /// <summary>
        /// Seconds since death. It is used only to limit the death particle burst to the first
        /// second.
        /// </summary>
        float particleTimer;
        /// <summary>
        /// Remaining red-tint time after a hit. Update clamps it into 0..redTimerMax, and Draw
        /// tints the boss red while it is above zero.
        /// </summary>
        public float redTimer;
        public float redTimerMax = 0.05f;

        Color[] laserTextureData;
        Texture2D laserTexture;

        /// <summary>
        /// Alpha mask of the first player's idle hit box, with the row width of that player's
        /// BoundingRectangle. IntersectPixels uses it for both players.
        /// </summary>
        Color[] simonTextureData;

        Color[] laserStraightTextureData;
        Texture2D laserStraightTexture;

        Texture2D healthBar;
        Texture2D healthBarBorder;

        public Level Level
        {
            get { return level; }
        }

        public Vector2 Position
        {
            get { return position; }
        }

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

        /// <summary>
        /// Shared fire cooldown. Whichever shot fires resets it to maxAttackTime, and no shot of
        /// either kind fires again until it drops below zero.
        /// </summary>
        private float attackTime = 0.0f;
        private float maxAttackTime = 3.0f;
        /// <summary>
        /// Set to maxSmashTime when a player is caught by the second frame of the arm smash, then
        /// counted down in Update.
        /// </summary>
        public float smashTime = 0.0f;
        private float maxSmashTime = 1.0f;

        protected Rectangle localBounds;
        public Rectangle BoundingRectangle
        {
            get
            {
                // The body hit box is localBounds moved right 100 and up 50, made 100 narrower and
                // a third as tall. With a 400-pixel idle frame, localBounds is 140×280, so this
                // box is 40×93.
                int left = (int)Math.Round(Position.X - sprite.Origin.X) + localBounds.X + 100;
                int top = (int)Math.Round(Position.Y - sprite.Origin.Y) + localBounds.Y - 50;

                return new Rectangle(left, top, localBounds.Width - 100, localBounds.Height/3);
            }
        }

        /// <summary>
        /// Detection band for the high laser. It ends 100 pixels left of localBounds, reaches the
        /// spotlight width plus 200 pixels further left, and is half the spotlight's height tall.
        /// </summary>
        public Rectangle HighRectangle
        {
            get
            {
                int left = (int)Math.Round(Position.X - sprite.Origin.X) + localBounds.X - 100;
                int top = (int)Math.Round(Position.Y - sprite.Origin.Y) + localBounds.Y;

                return new Rectangle(left - level.spotlightTexture.Width - 200, top, level.spotlightTexture.Width + 200, level.spotlightTexture.Height/2);
            }
        }

        /// <summary>
        /// The same band as HighRectangle moved 250 pixels down. A player inside it triggers the
        /// diagonal low shot.
        /// </summary>
        public Rectangle LowRectangle
        {
            get
            {
                int left = (int)Math.Round(Position.X - sprite.Origin.X) + localBounds.X - 100;
                int top = (int)Math.Round(Position.Y - sprite.Origin.Y) + localBounds.Y;

                return new Rectangle(left - level.spotlightTexture.Width - 200, top + 250, level.spotlightTexture.Width + 200, level.spotlightTexture.Height/2);
            }
        }

        /// <summary>
        /// Zone where the first player makes Draw choose the arm smash animation, and where either
        /// player is caught by its second frame. Its size comes from the level's spotlight texture.
        /// </summary>
        public Rectangle SmashRectangle
        {
            get
            {
                int left = (int)Math.Round(Position.X - sprite.Origin.X) + 500;
                int top = (int)Math.Round(Position.Y - sprite.Origin.Y) + localBounds.Y + 300;

                return new Rectangle(left - level.spotlightTexture.Width, top, level.spotlightTexture.Width/2, level.spotlightTexture.Height+100);
            }
        }

        /// <summary>
        /// Same shape as SmashRectangle, 400 pixels further right. Draw uses it to choose the clamp
        /// animation.
        /// </summary>
        public Rectangle ClampRectangle
        {
            get
            {
                int left = (int)Math.Round(Position.X - sprite.Origin.X) + 900;
                int top = (int)Math.Round(Position.Y - sprite.Origin.Y) + localBounds.Y + 300;

                return new Rectangle(left - level.spotlightTexture.Width, top, level.spotlightTexture.Width / 2, level.spotlightTexture.Height + 100);
            }
        }

        public bool IsAlive
        {
            get;
            protected set;
        }

        protected Animation idleAnimation;
        protected Animation dieAnimation;
        Animation attackAnimation;
        Animation armSmashAnimation;
        Animation clampAnimation;
        protected AnimationPlayer sprite;

        protected FaceDirection direction = FaceDirection.Left;

        private SoundEffect killedSound;

        protected float deathTime = 0.0f;

        /// <summary>
        /// Health starts at 30, and LoadContent then sets MaxHealth to 30, so the bar starts full.
        /// </summary>
        public Boss1(Level level, Vector2 position, string spriteSet, int contactDamage)
        {
            this.level = level;
            this.position = position;
            this.IsAlive = true;
            this.contactDamage = contactDamage;
            currentHealth = 30;

            LoadContent(spriteSet);
        }

        public virtual void LoadContent(string spriteSet)
        {
            font = Level.Content.Load<SpriteFont>("font24");

            // Load animations.
            spriteSet = "Sprites/" + spriteSet + "/";
            idleAnimation = new Animation(Level.Content.Load<Texture2D>(spriteSet + "Idle"), 0.15f, true);
            dieAnimation = new Animation(Level.Content.Load<Texture2D>(spriteSet + "die"),
                MaxDeathTime, false);
            attackAnimation = new Animation(Level.Content.Load<Texture2D>(spriteSet + "Attack"), 1.5f, true);
            armSmashAnimation = new Animation(Level.Content.Load<Texture2D>(spriteSet + "armSmash"), 0.5f, true);
            clampAnimation = new Animation(Level.Content.Load<Texture2D>(spriteSet + "clamp"), 0.5f, true);

            // Calculate bounds within texture size.            
            sprite.PlayAnimation(idleAnimation);
            // localBounds is centred horizontally and bottom-aligned, 35% of the frame width wide
            // and 70% of it tall. Example: a 400-pixel frame gives width 140, left 130, height 280
            // and top 120.
            int width = (int)(idleAnimation.FrameWidth * 0.35);
            int left = (idleAnimation.FrameWidth - width) / 2;
            int height = (int)(idleAnimation.FrameWidth * 0.7);
            int top = idleAnimation.FrameHeight - height;
            localBounds = new Rectangle(left, top, width, height);

            killedSound = Level.Content.Load<SoundEffect>("Sounds/RobotBossDeath");

            // Pools are filled once here. Firing only revives a dead slot, so no bullets are
            // created during play.
            bullets = new GameObject[maxBullets];
            for (int index = 0; index < maxBullets; index++)
            {
                bullets[index] = new GameObject(Level.Content.Load<Texture2D>("Sprites/Level1Boss/laserDiagonal"));
            }

            highBullets = new GameObject[maxBullets];
            for (int index = 0; index < maxBullets; index++)
            {
                highBullets[index] = new GameObject(Level.Content.Load<Texture2D>("Sprites/Level1Boss/laser"));
            }

            // The same laser textures are loaded again so their pixels can be read.
            // laserTextureData matches the low bullets' sprite because both come from the same
            // asset, and IntersectPixels relies on that for its row stride.
            laserTexture = Level.Content.Load<Texture2D>("Sprites/Level1Boss/laserDiagonal");
            laserStraightTexture = Level.Content.Load<Texture2D>("Sprites/Level1Boss/laser");

            laserTextureData = new Color[laserTexture.Width * laserTexture.Height];
            laserTexture.GetData(laserTextureData);

            laserStraightTextureData = new Color[laserStraightTexture.Width * laserStraightTexture.Height];
            laserStraightTexture.GetData(laserStraightTextureData);

            // Requires level.Player to exist with its idle animation loaded before the boss is
            // constructed. Only the hit box of the first idle frame is read (bottom-centred, as
            // Player places it), so the rows are as long as the player's BoundingRectangle.
            Rectangle simonBounds = level.Player.BoundingRectangle;
            simonTextureData = new Color[simonBounds.Width * simonBounds.Height];
            level.Player.idleAnimation.Texture.GetData(0, new Rectangle((level.Player.idleAnimation.FrameWidth - simonBounds.Width) / 2,
                level.Player.idleAnimation.FrameHeight - simonBounds.Height, simonBounds.Width, simonBounds.Height), simonTextureData, 0, simonTextureData.Length);

            MaxHealth = 30;

            healthBar = Level.Content.Load<Texture2D>("Gui/healthBar");
            healthBarBorder = Level.Content.Load<Texture2D>("Sprites/Level1Boss/boss_lifebar");
        }

        public virtual void Update(GameTime gameTime)
        {
            // After death only the particle burst runs. Bullets stop moving, timers stop, and Draw
            // hides the bullets.
            if (!IsAlive)
            {
                particleTimer += (float)gameTime.ElapsedGameTime.TotalSeconds;

                if (particleTimer <= 1.0f)
                {
                    // Each particle lands at a random point in a box the size of localBounds,
                    // starting 100 pixels left of and 500 pixels above the boss position.
                    // Random.Next excludes its upper bound.
                    Level.Player.AddEnemyParticles(new Vector2(level.random.Next((int)position.X - 100, (int)position.X - 100 + localBounds.Width),
                        level.random.Next((int)position.Y - 500, (int)position.Y - 500 + localBounds.Height)), 0);
                }
                return;
            }

            float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;

            deathTime = MaxDeathTime;
             
            // Cooldowns count down in seconds and may go negative. A negative attackTime means a
            // shot is ready.
            attackTime -= elapsed;

            smashTime -= elapsed;

            redTimer -= (float)gameTime.ElapsedGameTime.TotalSeconds;
            // Clamping keeps a long hit flash from exceeding redTimerMax and stops the timer from
            // going below zero.
            redTimer = MathHelper.Clamp(redTimer, 0, redTimerMax);
            // Bullets move before new shots are fired, so a shot fired this frame first moves on
            // the next update.
            UpdateBullets();

            // The second player is checked only when the first does not qualify. Both cases fire
            // through the same cooldown.
            if (HighRectangle.Intersects(Level.Player.BoundingRectangle) && !Level.Player.isStealth && Level.Player.IsAlive)
            {
                if (attackTime < 0.0f)
                {
                    FireBullet();   
                }
            }
            else if(Level.Player2 != null)
            {
                if (HighRectangle.Intersects(Level.Player2.BoundingRectangle))
                {
                    if (!Level.Player2.isStealth && Level.Player2.IsAlive)
                    {
                        if (attackTime < 0.0f)
                        {
                            FireBullet();
                        }
                    }
                }
            }

            // sprite.Animation is chosen in Draw, so this catch depends on Draw having played
            // armSmashAnimation, which it does only for the first player's position. FrameIndex 1
            // is the second frame of that strip.
            if (SmashRectangle.Intersects(level.Player.BoundingRectangle) && sprite.Animation.Texture == armSmashAnimation.Texture && sprite.FrameIndex == 1)
            {
                smashTime = maxSmashTime;
            }

            if (Level.Player2 != null)
            {
                if (SmashRectangle.Intersects(level.Player2.BoundingRectangle) && sprite.Animation.Texture == armSmashAnimation.Texture && sprite.FrameIndex == 1)
                {
                    smashTime = maxSmashTime;
                }
            }

            // This runs after the high check in the same frame. If the high shot just fired,
            // attackTime is back at 3 seconds and this check is skipped, so only one shot leaves
            // per cooldown.
            if (LowRectangle.Intersects(Level.Player.BoundingRectangle) && !Level.Player.isStealth && Level.Player.IsAlive)
            {
                if (attackTime < 0.0f)
                {
                    FireBulletLow();
                }
            }
            else if (Level.Player2 != null)
            {
                if (LowRectangle.Intersects(Level.Player2.BoundingRectangle))
                {
                    if (!Level.Player2.isStealth && Level.Player2.IsAlive)
                    {
                        if (attackTime < 0.0f)
                        {
                            FireBulletLow();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Revives the first dead slot in highBullets. It starts the bullet up and to the left of
        /// the boss by localBounds' size and sends it left 10 pixels per update. The cooldown
        /// restarts only if a slot was free.
        /// </summary>
        public void FireBullet()
        {
            foreach (GameObject gameObj in highBullets)
            {
                if (!gameObj.alive)
                {
                    attackTime = maxAttackTime;

                    gameObj.alive = true;
                    gameObj.position = new Vector2(position.X - localBounds.Width + 32.0f, position.Y - localBounds.Height);
                    gameObj.velocity = new Vector2(-10.0f, 0.0f);
                    break;
                }
            }
        }

        /// <summary>
        /// Low counterpart of FireBullet. It takes a slot from bullets, starts it 100 pixels
        /// higher, and moves it 12 pixels left and 4 pixels down per update.
        /// </summary>
        public void FireBulletLow()
        {
            foreach (GameObject gameObj in bullets)
            {
                if (!gameObj.alive)
                {
                    attackTime = maxAttackTime;

                    gameObj.alive = true;
                    gameObj.position = new Vector2(position.X - localBounds.Width + 64.0f, position.Y - localBounds.Height - 100.0f);
                    gameObj.velocity = new Vector2(-12.0f, 4.0f);
                    break;
                }
            }
        }

        /// <summary>
        /// Pixel-perfect test: it scans the overlap of the two rectangles and reports a hit on the
        /// first pixel opaque in both. Each data array must be laid out row by row with its
        /// rectangle's width. Example: A at (10,10) and B at (12,12), both 4×4, overlap over 12..13
        /// in x and y. Pixel (12,12) reads A index 2 + 2×4 = 10 and B index 0. Disjoint rectangles
        /// give an empty loop and false.
        /// </summary>
        static bool IntersectPixels(Microsoft.Xna.Framework.Rectangle rectangleA, Color[] dataA, Microsoft.Xna.Framework.Rectangle rectangleB, Color[] dataB)
        {
            // Find the bounds of the rectangle intersection
            int top = Math.Max(rectangleA.Top, rectangleB.Top);
            int bottom = Math.Min(rectangleA.Bottom, rectangleB.Bottom);
            int left = Math.Max(rectangleA.Left, rectangleB.Left);
            int right = Math.Min(rectangleA.Right, rectangleB.Right);

            //Loop through pixels
            for (int y = top; y < bottom; y++)
            {
                for (int x = left; x < right; x++)
                {
                    //get colours from each one
                    Color colourA = dataA[(x - rectangleA.Left) +
                        (y - rectangleA.Top) * rectangleA.Width];
                    Color colourB = dataB[(x - rectangleB.Left) +
                        (y - rectangleB.Top) * rectangleB.Width];

                    //if both pixels aren't transparent, collision
                    if (colourA.A != 0 && colourB.A != 0)
                    {
                        return true;
                    }
                }
            }

            //no collision if we got this far
            return false;
        }

        /// <summary>
        /// Moves each live bullet by its velocity once per call, regardless of frame time. A bullet
        /// is retired when its top-right point leaves level.screenRect; otherwise it is tested
        /// against the players. A hit costs 1 health, restarts the player's regeneration timer,
        /// sets laserTimer to 0.33, and kills the player when health drops below 1.
        /// </summary>
        public void UpdateBullets()
        {
            foreach (GameObject gameObj in bullets)
            {
                if (gameObj.alive)
                {
                    gameObj.position += gameObj.velocity;
                    if (!level.screenRect.Contains(
                       new Point((int)gameObj.position.X + gameObj.sprite.Width, (int)gameObj.position.Y)))
                    {
                        gameObj.alive = false;
                    }
                    else
                    {
                        //Bounds of the bullet
                        Rectangle bulletRect = new Rectangle((int)gameObj.position.X, (int)gameObj.position.Y, gameObj.sprite.Width, gameObj.sprite.Height);
                        //if the bullet hits a player, it takes life and isn't alive anymore
                        if (IntersectPixels(bulletRect, laserTextureData, level.Player.BoundingRectangle, simonTextureData) && !level.Player.isStealth && Level.Player.IsAlive)
                        {
                            // Low bullets use the pixel test with the first player's mask for
                            // either player. The second player is tested only if the first
                            // player's test fails, because that check sits in the else branch.
                            Level.Player.regenTimer = 0;
                            Level.Player.CurrentHealth -= 1;
                            // hitByLaser and laserTimer are set through the type name, not through
                            // the Level.Player instance.
                            Player.hitByLaser = true;
                            Player.laserTimer = 0.33f;
                            if (Level.Player.CurrentHealth < 1)
                            { Level.Player.OnKilled(true); }
                            // Retiring the bullet on a hit stops one shot from draining health on
                            // every update while it overlaps.
                            gameObj.alive = false;
                        }
                        else if (level.Player2 != null)
                        {
                            if (IntersectPixels(bulletRect, laserTextureData, level.Player2.BoundingRectangle, simonTextureData))
                            {
                                if (!level.Player2.isStealth && Level.Player2.IsAlive)
                                {
                                    Level.Player2.regenTimer = 0;
                                    Level.Player2.CurrentHealth -= 1;
                                    Player2.hitByLaser = true;
                                    Player2.laserTimer = 0.33f;
                                    if (Level.Player2.CurrentHealth < 1)
                                    { Level.Player2.OnKilled(true); }
                                    gameObj.alive = false;
                                }
                            }
                        }
                    }
                }
            }

            // High bullets follow the same steps but use a plain rectangle overlap, sized from the
            // straight laser texture, instead of the pixel test.
            foreach (GameObject gameObj in highBullets)
            {
                if (gameObj.alive)
                {
                    gameObj.position += gameObj.velocity;
                    if (!level.screenRect.Contains(
                       new Point((int)gameObj.position.X + gameObj.sprite.Width, (int)gameObj.position.Y)))
                    {
                        gameObj.alive = false;
                    }
                    else
                    {
                        //Bounds of the bullet
                        Rectangle bulletRect = new Rectangle((int)gameObj.position.X, (int)gameObj.position.Y, laserStraightTexture.Width, laserStraightTexture.Height);
                        //if the bullet hits a player, it takes life and isn't alive anymore
                        if (bulletRect.Intersects(level.Player.BoundingRectangle) && !level.Player.isStealth && Level.Player.IsAlive)
                        {
                            Level.Player.regenTimer = 0;
                            Level.Player.CurrentHealth -= 1;
                            Player.hitByLaser = true;
                            Player.laserTimer = 0.33f;
                            if (Level.Player.CurrentHealth < 1)
                            { Level.Player.OnKilled(true); }
                            gameObj.alive = false;
                        }
                        else if (level.Player2 != null)
                        {
                            if (bulletRect.Intersects(level.Player2.BoundingRectangle))
                            {
                                if (!level.Player2.isStealth && Level.Player2.IsAlive)
                                {
                                    Level.Player2.regenTimer = 0;
                                    Level.Player2.CurrentHealth -= 1;
                                    Player2.hitByLaser = true;
                                    Player2.laserTimer = 0.33f;
                                    if (Level.Player2.CurrentHealth < 1)
                                    { Level.Player2.OnKilled(true); }
                                    gameObj.alive = false;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Marks the boss dead, plays its death sound, and drops one SpecialItem 400 pixels above
        /// the boss with 8 medals, 5 steel, 0 platinum and 125 money. The kill is credited to the
        /// first player only.
        /// </summary>
        public virtual void OnKilled()
        {
            // Clearing the hit flash makes the death animation draw untinted.
            redTimer = 0;
            IsAlive = false;
            killedSound.Play();

            Random random = new Random();
            int dropHeart = random.Next(0, 10);

            int medals = 8;
            int steel = 5;
            int platinum = 0;

            int money = 125;

            Level.specialItems.Add(new SpecialItem(level, level.Content.Load<Texture2D>("Gui/waterBreather"), new Vector2(position.X, position.Y - 400), medals, steel,
                 platinum, money));

            this.Level.Player.killCount++;

        }

        /// <summary>
        /// Picks the animation in priority order: dying, then within 3 seconds of a shot, then the
        /// first player in the smash zone, otherwise clamp. This choice also drives Update, which
        /// reads the current animation for the smash catch.
        /// </summary>
        public virtual void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            if (!IsAlive)
            {
                sprite.PlayAnimation(dieAnimation);
            }
            else if (attackTime > 0)
            {
                sprite.PlayAnimation(attackAnimation);
            }
            else if (level.Player.BoundingRectangle.Intersects(SmashRectangle))
            {
                sprite.PlayAnimation(armSmashAnimation);
            }
            else if (level.Player.BoundingRectangle.Intersects(ClampRectangle))
            {
                sprite.PlayAnimation(clampAnimation);
            }
            else
            {
                sprite.PlayAnimation(clampAnimation);
            }

            // Draw facing the way the enemy is moving.
            Color color = Color.White;

            if (redTimer > 0)
            {
                color = Color.Red;
            }

            // The boss faces left by default and is mirrored only when direction compares above
            // zero.
            SpriteEffects flip = direction > 0 ? SpriteEffects.FlipHorizontally : SpriteEffects.None;
            sprite.Draw(gameTime, spriteBatch, Position, flip, color);

            foreach (GameObject gameObj in bullets)
            {
                // Bullets are hidden once the boss dies, since Update no longer moves them.
                if (gameObj.alive && IsAlive)
                {
                    spriteBatch.Draw(gameObj.sprite, gameObj.position, Color.White);
                }
            }

            foreach (GameObject gameObj in highBullets)
            {
                if (gameObj.alive && IsAlive)
                {
                    spriteBatch.Draw(gameObj.sprite, gameObj.position, Color.White);
                }
            }

            float bar = 0;
            // The integer division happens before the value is stored as a float. Example: 15 of
            // 30 health gives 400 × 15 / 30 = 200 pixels of bar.
            bar = (400 * currentHealth / maxHealth);

            Rectangle live = new Rectangle(0, 0, (int)bar, 50);

            // The source rectangle crops the bar texture to the filled width, while the border is
            // drawn whole at the same spot.
            spriteBatch.Draw(healthBar, new Vector2(400, 50), live, Color.Red);
            spriteBatch.Draw(healthBarBorder, new Vector2(400, 50), Color.Red);
        }
    }
}
