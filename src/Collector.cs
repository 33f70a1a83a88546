/*
 * Runs one patrolling enemy that walks a platform, pauses at walls and ledges, watches a view
 * rectangle ahead of it and throws a single projectile at a player it can see. The constructor
 * assigns level, then calls LoadContent, which fills the animations, localBounds and the bullets
 * pool that Update and Draw read. Each frame, Update moves the live bullet through UpdateBullets
 * and rebuilds FOV from position, facing and level.spotlightTexture. It shortens FOV when solid
 * tiles fall inside, fires through FireBullet once a visible player overlaps it and the cooldown
 * has run out, then walks or waits. OnKilled marks the enemy dead, lowers level.enemyCount and may
 * add an Item. Draw picks an animation from that state.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace GarlaRa
{
    class Collector
    {
        /// <summary>
        /// Sizes the bullets pool. With one slot, FireBullet cannot launch another projectile until
        /// UpdateBullets retires the one in flight, whatever attackTime says.
        /// </summary>
        const int maxBullets = 1;
        private SpriteFont font;
        /// <summary>
        /// Seconds the enemy stands still at a wall or ledge before turning around.
        /// </summary>
        protected const float MaxWaitTime = 1.0f;
        /// <summary>
        /// Pixels per second. Update multiplies it by the elapsed seconds, so a 1/60 s frame moves
        /// the enemy about 1.07 pixels.
        /// </summary>
        protected const float MoveSpeed = 64f;
        /// <summary>
        /// Update writes this into deathTime on every live frame. After death, Draw counts it down
        /// and stops drawing once it drops below zero, which leaves the die animation 0.75 s on
        /// screen.
        /// </summary>
        protected const float MaxDeathTime = 0.75f;
        protected Level level;
        protected Vector2 position;
        /// <summary>
        /// Reusable projectiles created in LoadContent. A slot's alive flag marks it as in flight.
        /// </summary>
        public GameObject[] bullets;
        /// <summary>
        /// Amounts handed to the dropped Item. They stay 0 unless the rolls in OnKilled succeed.
        /// </summary>
        private int platinum;
        private int steel;
        public Level Level
        {
            get { return level; }
        }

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

        protected int contactDamage;
        protected int currentHealth;
        protected int maxHealth;

        // How long to wait before firing
        float attackTime =   0f;
        /// <summary>
        /// Cooldown that FireBullet writes into attackTime. Update counts attackTime down and fires
        /// only once it is below zero, so shots are at least one second apart.
        /// </summary>
        float maxAttackTime = 1;

        /// <summary>
        /// Hitbox relative to the animation frame, computed in LoadContent from the idle frame
        /// size. BoundingRectangle, SpotlightRectangle, FOV and the bullet spawn point all build on
        /// it.
        /// </summary>
        protected Rectangle localBounds;
        /// <summary>
        /// Gets a rectangle which bounds this enemy in world space.
        /// </summary>
        public Rectangle BoundingRectangle
        {
            get
            {
                // Subtracts sprite.Origin from Position and adds the local offset. For example,
                // Position (200, 300), Origin (32, 64) and localBounds at (21, 19) give left 189
                // and top 255.
                int left = (int)Math.Round(Position.X - sprite.Origin.X) + localBounds.X;
                int top = (int)Math.Round(Position.Y - sprite.Origin.Y) + localBounds.Y;

                return new Rectangle(left, top, localBounds.Width, localBounds.Height);
            }
        }

        // update spotlight rectangle
        public bool iSeeYou = false;
        /// <summary>
        /// Number of Tile.Width steps cut from the far end of FOV during the current frame's tile
        /// scan.
        /// </summary>
        int tileNum = 0;
        /// <summary>
        /// Uses the full spotlightTexture width with no tile cut. FOV in Update uses half of that
        /// width and is trimmed by blocking tiles.
        /// </summary>
        public Rectangle SpotlightRectangle
        {
            get
            {
                int left = (int)Math.Round(Position.X - sprite.Origin.X) + localBounds.X;
                int top = (int)Math.Round(Position.Y - sprite.Origin.Y) + localBounds.Y;

                // draw the rectangle in the direction the enemy is facing
                if (direction == FaceDirection.Right)
                {
                    // Facing right, the rectangle starts at the hitbox's right edge. Facing left,
                    // it ends at the hitbox's left edge.
                    return new Rectangle(left + localBounds.Width, top,
                                     level.spotlightTexture.Width,
                                     level.spotlightTexture.Height / 2);
                }
                else
                {
                    return new Rectangle(left - level.spotlightTexture.Width, top,
                                     level.spotlightTexture.Width,
                                     level.spotlightTexture.Height / 2);
                }
            }
        }

        /// <summary>
        /// Rebuilt on every live Update. It is half the spotlight texture in each dimension, minus
        /// any tile cut, and it alone decides whether a player is seen.
        /// </summary>
        private Rectangle FOV;

        // Animations
        private Animation runAnimation;
        private Animation idleAnimation;
        private Animation dieAnimation;
        private Animation attackAnimation;
        /// <summary>
        /// Draw switches its animation through PlayAnimation, and its Origin feeds every world
        /// rectangle in this class.
        /// </summary>
        private AnimationPlayer sprite;

        // Sounds
        private SoundEffect killedSound;

        /// <summary>
        /// Seconds left in the current pause. Any positive value sends Update down the waiting
        /// branch instead of walking.
        /// </summary>
        protected float waitTime;
        protected float deathTime;

        private bool isAlive;

        /// <summary>
        /// Gets whether or not the enemy is alive.
        /// </summary>
        public bool IsAlive
        {
            get { return isAlive; }
            private set { isAlive = value; }
        }


        /// <summary>
        /// Its integer value is used as a sign. Update multiplies it into velocity and tile offsets
        /// and negates it to turn, and Draw flips the sprite when it is positive.
        /// </summary>
        protected FaceDirection direction = FaceDirection.Left;
        /// <summary>
        /// Constructs a new collector.
        /// </summary>
        public Collector(Level level, Vector2 position, String spriteSet, int contactDamage)
        {
            this.level = level;
            this.position = position;
            isAlive = true;
            this.contactDamage = contactDamage;

            // Starts at full health, matching the MaxHealth of 14 that LoadContent sets.
            this.currentHealth = 14;
            // Reads Level.Content, so level must already be assigned above.
            LoadContent(spriteSet);
        }

        /// <summary>
        /// Reset with tileNum every frame to a column no scan can have, so the first blocking tile
        /// in view raises tileNum.
        /// </summary>
        private int previousTileNum = 6;
        /// <summary>
        /// Loads a particular enemy sprite sheet and sounds.
        /// </summary>
        public void LoadContent(String spriteSet)
        {
            this.font = Level.Content.Load<SpriteFont>("font24");
            // Load animations.
            spriteSet = "Sprites/" + spriteSet + "/";
            runAnimation =  new Animation(Level.Content.Load<Texture2D>(spriteSet + "Run"), 0.1f, true);
            idleAnimation = new Animation(Level.Content.Load<Texture2D>(spriteSet + "Idle"), 0.15f, true);
            dieAnimation =  new Animation(Level.Content.Load<Texture2D>(spriteSet + "Die"), 0.07f, false);
            attackAnimation = new Animation(Level.Content.Load<Texture2D>(spriteSet + "Attack"), 0.5f, true);
            sprite.PlayAnimation(idleAnimation);

            // The hitbox is 35% of the frame width wide and centred. Its height is 70% of the
            // frame width, and it is aligned to the frame bottom. A 64x64 frame gives width 22,
            // left 21, height 44 and top 20.
            int width = (int)(idleAnimation.FrameWidth * 0.35);
            int left = (idleAnimation.FrameWidth - width) / 2;
            int height = (int)(idleAnimation.FrameWidth * 0.7);
            int top = idleAnimation.FrameHeight - height;

            localBounds = new Rectangle(left, top, width, height);

            // Load sounds.
            killedSound = Level.Content.Load<SoundEffect>("Sounds/LOLZ1");

            // Each slot gets its own GameObject, loaded from the same texture asset.
            bullets = new GameObject[maxBullets];
            for (int i = 0; i < maxBullets; i++)
            {
                bullets[i] = new GameObject(Level.Content.Load<Texture2D>("Sprites/Collector/trash"));
            }
            MaxHealth = 14;
        }

        /// <summary>
        /// Paces back and forth along a platform, waiting at either end.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            // A dead collector returns here, so its bullet also stops moving because UpdateBullets
            // is not reached.
            if (isAlive == false)
            {
                return;
            }
            float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;
            // Calculate tile position based on the side we are walking towards.
            float posX = Position.X + localBounds.Width / 2 * (int)direction;
            // posX is the hitbox edge on the facing side, and subtracting direction steps back one
            // column. With Tile.Width 40, X 200 and width 22 facing right: posX is 211,
            // floor(5.27) is 5, and tileX is 4. The checks below then look at column 5.
            int tileX = (int)Math.Floor(posX / Tile.Width) - (int)direction;
            // The ledge test treats a Passable tile in this row, one column ahead, as a drop. The
            // wall test looks one row above.
            int tileY = (int)Math.Floor(Position.Y / Tile.Height);
            // Refilled every live frame, so Draw's death countdown always starts from
            // MaxDeathTime.
            deathTime = MaxDeathTime;
            // Keeps falling below zero between shots. Any negative value means a shot is allowed.
            attackTime -= elapsed;

            // The bullet moves before any new shot this frame, so a freshly fired bullet first
            // moves on the next Update.
            UpdateBullets();

            // update FOV rectangle
            int left = (int)Math.Round(Position.X - sprite.Origin.X) + localBounds.X;
            int top = (int)Math.Round(Position.Y - sprite.Origin.Y) + localBounds.Y;
            // Facing right, the view starts at the hitbox's right edge. Facing left, it ends at
            // the hitbox's left edge.
            if (direction == FaceDirection.Right)
                FOV = new Rectangle(left + localBounds.Width, top, level.spotlightTexture.Width/2, level.spotlightTexture.Height/2);
            else
                FOV = new Rectangle(left - level.spotlightTexture.Width / 2, top, level.spotlightTexture.Width / 2, level.spotlightTexture.Height / 2);


            // cut off the spotlight if it hits a tile
            var rect = FOV;
            tileNum = 0;
            previousTileNum = int.MinValue;
            
            // Right is exclusive, so the ceiling minus one gives the last column touched. Left 120
            // and Right 200 with Tile.Width 40 scan columns 3 to 4.
            int leftTile = (int)Math.Floor(rect.Left / (float)Tile.Width);
            int rightTile = (int)Math.Ceiling(rect.Right / (float)Tile.Width) - 1;
            int boundTopTile = (int)Math.Floor(rect.Top / (float)Tile.Height);
            int boundBottomTile = (int)Math.Ceiling(rect.Bottom / (float)Tile.Height) - 1;
            for (int y = boundTopTile; y <= boundBottomTile; ++y)
            {
                for (int x = leftTile; x <= rightTile; ++x)
                {
                    TileCollision collision = Level.GetCollision(x, y);
                    // Only Impassable and Platform tiles block the view. Passable tiles are
                    // ignored.
                    if (collision == TileCollision.Impassable || collision == TileCollision.Platform)

                        if (FOV.Intersects(rect))
                        {
                            
                            // Every blocking tile in one frame shares leftTile, and both are
                            // reset each frame. So tileNum reaches 1 however many blocking tiles
                            // are in view, which cuts one Tile.Width off the far end.
                            if (leftTile != previousTileNum)
                                tileNum++;
                            previousTileNum = leftTile;

                            // Facing right keeps the near edge and narrows the width. Facing left
                            // moves the left edge inward by the same amount, so the view still
                            // ends at the hitbox. With spotlight width 320 and Tile.Width 40, one
                            // step leaves width 120.
                            if (direction == FaceDirection.Right)
                                FOV = new Rectangle(left + localBounds.Width, top, level.spotlightTexture.Width / 2 - (tileNum * Tile.Width), level.spotlightTexture.Height / 2);
                            else
                                FOV = new Rectangle(left - level.spotlightTexture.Width / 2 + (tileNum * Tile.Width), top, level.spotlightTexture.Width / 2 - (tileNum * Tile.Width), level.spotlightTexture.Height / 2);


                        }

                }
            }

               // if the enemy sees the player, shoot at them.


            if (FOV.Intersects(Level.Player.BoundingRectangle) && Level.Player.isStealth == false && Level.Player.IsAlive == true)
            {
                // Seeing a player sets iSeeYou even during the cooldown. The shot itself waits
                // until attackTime is negative.
                iSeeYou = true;
                if (attackTime < 0)
                {
                    FireBullet(level.Player);
                }
            }
            else if (Level.Player2 != null && FOV.Intersects(Level.Player2.BoundingRectangle) && Level.Player2.isStealth == false && Level.Player2.IsAlive == true)
            {
                // Player2 is checked only when Player is not seen, and only when Player2 exists.
                // If both are in view, Player is the target.
                iSeeYou = true;
                if (attackTime < 0)
                {
                    FireBullet(level.Player2);
                }
            }
            else
            {
                // Clearing the flag lets the waiting countdown below resume.
                iSeeYou = false;
            }


            // Wait until waitTime reaches zero before turning around.
            if (waitTime > 0)
            {
                // During a pause the countdown stops while iSeeYou is set, so the enemy does not
                // turn away from a target.
                if (iSeeYou == true)
                    return;


                // Wait for some amount of time.
                waitTime = Math.Max(0.0f, (waitTime - (float)gameTime.ElapsedGameTime.TotalSeconds));
                // The pause has just ended, so the enemy reverses and begins walking on the next
                // frame.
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
                    // Starts a one-second pause. The following frames take the waiting branch
                    // instead of moving.
                    waitTime = MaxWaitTime;

                }
                else
                {
                    // Move in the current direction.
                    Vector2 velocity = new Vector2((int)direction * MoveSpeed *
                        elapsed, 0.0f);
                    position = position + velocity;
                }
            }
        }

        /// <summary>
        /// Passing dx first and dy second to Atan2 measures the angle from the downward +Y axis,
        /// and the result is negated. A target straight to the right (dx 10, dy 0) gives -π/2.
        /// </summary>
        private static float RadianAngleBetween2DPlayerTarget(Vector2 aPlayer, Vector2 aTarget)
        {
             return -(float)Math.Atan2(aTarget.X - aPlayer.X, aTarget.Y - aPlayer.Y);
        }
                
        /// <summary>
        /// Uses the first idle slot. With none free, nothing happens and attackTime is not reset,
        /// so Update tries again on the next frame.
        /// </summary>
        public void FireBullet(Player player)
        {
            foreach (GameObject bullet in bullets)
            {
                if (!bullet.alive)
                {
                    // The cooldown restarts only when a slot actually launches.
                    attackTime = maxAttackTime;
                    bullet.alive = true;
                    // Facing right, the spawn point is at position.X. Facing left, it moves back
                    // by the hitbox width. Both start 5 pixels above the hitbox height.
                    if (direction == FaceDirection.Right)
                        bullet.position = new Vector2(position.X, position.Y - localBounds.Height - 5f);
                    else
                        bullet.position = new Vector2(position.X - localBounds.Width, position.Y - localBounds.Height - 5f);

                    // computing angle, 0 degrees == 6 o'clock, 90 degrees = 3 o'clock
                    //RADIANS
                    var angle = RadianAngleBetween2DPlayerTarget(position, player.Position);
                  
                    // setting up bullet properties
                    bullet.velocity = new Vector2((float)Math.Cos(angle + MathHelper.PiOver2), (float)Math.Sin(angle + MathHelper.PiOver2)) * 10.0f;  
                                        // Only one bullet is launched per call.
                                        break;
                }
            }
        }
        /// <summary>
        /// Same launch as the Player overload, aimed at a Player2.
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
                        bullet.position = new Vector2(position.X, position.Y - localBounds.Height - 5f);
                    else
                        bullet.position = new Vector2(position.X - localBounds.Width, position.Y - localBounds.Height - 5f);

                    // computing angle, 0 degrees == 6 o'clock, 90 degrees = 3 o'clock
                    //RADIANS
                    var angle = RadianAngleBetween2DPlayerTarget(position, player.Position);

                    // setting up bullet properties
                    bullet.velocity = new Vector2((float)Math.Cos(angle + MathHelper.PiOver2), (float)Math.Sin(angle + MathHelper.PiOver2)) * 10.0f;
                    break;
                }
            }
        }
        /// <summary>
        /// Velocity is added once per call and is not scaled by time, so a bullet moves 10 pixels
        /// per Update.
        /// </summary>
        public void UpdateBullets()
        {
            
            foreach (GameObject bullet in bullets)
            {
                // checks if bullet is alive

                if (bullet.alive)
                {
                    // updates the bullets position
                    bullet.position += bullet.velocity;

                    // Retires the bullet once its top-left point leaves Level.screenRect.
                    if (!Level.screenRect.Contains(new Point((int)bullet.position.X, (int)bullet.position.Y)))
                    {
                        bullet.alive = false;
                    }
                    else
                    {
                        //update collision with player
                        Rectangle bulletRectangle = new Rectangle((int)bullet.position.X, (int)bullet.position.Y, bullet.sprite.Width, bullet.sprite.Height);

                        // Stealth or death lets the bullet through. A bullet touching both
                        // players hits only Level.Player. Losing 2 health to below 1 calls
                        // OnKilled.
                        if (bulletRectangle.Intersects(Level.Player.BoundingRectangle) && Level.Player.isStealth == false && Level.Player.IsAlive == true)
                        {
                            // The hit resets regeneration and removes 2 health. hitByAttack and
                            // timer are set through the Player type name, so they are static on
                            // that type.
                            Level.Player.regenTimer = 0f;
                            Level.Player.CurrentHealth -= 2;
                            Player.hitByAttack = true;
                            Player.timer = 0.33f;
                            if (Level.Player.CurrentHealth < 1)
                            {
                                Level.Player.OnKilled(true);
                            }
                            bullet.alive = false;
                        }
                        else if (Level.Player2 != null && bulletRectangle.Intersects(Level.Player2.BoundingRectangle) && Level.Player2.isStealth == false && Level.Player2.IsAlive == true)
                        {
                            Level.Player2.regenTimer = 0f;
                            Level.Player2.CurrentHealth -= 2;
                            Player2.hitByAttack = true;
                            Player2.timer = 0.33f;
                            if (Level.Player2.CurrentHealth < 1)
                            {
                                Level.Player2.OnKilled(true);
                            }
                            bullet.alive = false;
                        }

                        // A box a quarter of the sprite size, starting 6 pixels left of and above
                        // the bullet's centre. A 24x24 bullet at (100, 100) gives (106, 106, 6,
                        // 6).
                        Rectangle bulletCollisionRect = new Rectangle(bulletRectangle.Center.X-6, bulletRectangle.Center.Y-6, 
                            bulletRectangle.Width / 4, bulletRectangle.Height / 4);
                        // check collision with walls
                        int leftTile = (int)Math.Floor(bulletCollisionRect.Left / (float)Tile.Width);
                        int rightTile = (int)Math.Ceiling(bulletCollisionRect.Right / (float)Tile.Width) - 1;
                        int topTile = (int)Math.Floor(bulletCollisionRect.Top / (float)Tile.Height);
                        int bottomTile = (int)Math.Ceiling(bulletCollisionRect.Bottom / (float)Tile.Height) - 1;

                        for (int y = topTile; y <= bottomTile; ++y)
                        {
                            for (int x = leftTile; x <= rightTile; ++x)
                            {
                                TileCollision collision = Level.GetCollision(x, y);
                                
                                // Any Impassable or Platform tile under the small box retires the
                                // bullet, even if it has already hit a player this frame.
                                if (collision == TileCollision.Impassable || collision == TileCollision.Platform)

                                    if (bulletRectangle.Intersects(bulletCollisionRect))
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
        /// Called when this collector is killed.
        /// </summary>
        public void OnKilled()
        {
            // Update now returns at its first check, and Draw switches to the die animation.
            isAlive = false;

            killedSound.Play();
            level.enemyCount--;
            // A fresh Random is created for each kill.
            Random rand = new Random();
            // An item drops for itemPool 0 to 5, 6 in 10. steelInt 0 to 70 gives 3 steel, 71 in
            // 100. platInt 0 to 40 gives one platinum, 41 in 100. The medal count is always 2, and
            // money is 14 to 17.
            int itemPool = rand.Next(10);
            int steelInt = rand.Next(100);
            int platInt = rand.Next(100);
            int medals = 2;
            
            if (steelInt <= 70)
                steel = 3;
            if (platInt <= 40)
                platinum = 1;

            int money = rand.Next(14, 18);
            // The Item is placed at the hitbox's left edge, 22 pixels above its bottom.
            if (itemPool <= 5)
                Level.items.Add(new Item(level, new Vector2(BoundingRectangle.X, BoundingRectangle.Bottom - 22), medals, steel, platinum, money));

            // The kill is always credited to Level.Player.
            Level.Player.killCount++;
        }
        
        /// <summary>
        /// Draws the animated collector.
        /// </summary>
        public void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {

            // Stop running when the game is paused or before turning around.
            if (!isAlive)
            {
                // Counts down from the MaxDeathTime value that Update last wrote. Once it is
                // negative, Draw returns early, hiding both the body and its bullet.
                deathTime -= (float)gameTime.ElapsedGameTime.TotalSeconds;
                sprite.PlayAnimation(dieAnimation);
                if (deathTime < 0)
                {
                    return;
                }
            }
            else if (!Level.Player.IsAlive ||
                (Level.Player2 != null && !Level.Player2.IsAlive) ||
                     Level.ReachedExit || waitTime > 0)
            {
                // Idle is shown while either player is dead, the exit has been reached or a pause
                // is running.
                sprite.PlayAnimation(idleAnimation);
            }
            else if(attackTime > 0)
            {
                // The attack animation plays for the one-second cooldown after each shot.
                sprite.PlayAnimation(attackAnimation);
            }
            else
            {         
                sprite.PlayAnimation(runAnimation);
            }
            
            // Draw facing the way the collector is moving.
            SpriteEffects flip = (int)direction > 0 ? SpriteEffects.FlipHorizontally : SpriteEffects.None;
            // The sprite is flipped horizontally when direction is positive.
            sprite.Draw(gameTime, spriteBatch, Position, flip);
            
            //Drawing Bullets
            foreach (GameObject bullet in bullets)
            {
                // Bullets are drawn only while the collector is alive, even if a slot is still
                // marked alive.
                if (bullet.alive && isAlive)
                {
                    spriteBatch.Draw(bullet.sprite, bullet.position, Color.White);

                }
            }
        }      
    }
}
