/*
 * Runs one patrolling enemy that walks a platform, stops at walls and ledges, scans a view
 * rectangle in front of it and launches a single projectile at a visible player. The constructor
 * stores level and calls LoadContent, which creates the animations, localBounds and bullets array
 * used later. Each frame, Update moves the bullet via UpdateBullets and rebuilds FOV, trimming it
 * where solid tiles intrude. It calls FireBullet when a visible player overlaps FOV and attackTime
 * is negative, then walks or counts down a pause. OnKilled clears isAlive and may add an Item to
 * Level.items. Draw chooses the animation and draws the live bullet.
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
    class Gasmask
    {
        /// <summary>
        /// One slot means FireBullet can launch nothing new until UpdateBullets retires the current
        /// projectile.
        /// </summary>
        const int maxBullets = 1;
        private SpriteFont font;
        /// <summary>
        /// Length in seconds of the stop at each turning point.
        /// </summary>
        protected const float MaxWaitTime = 1.0f;
        /// <summary>
        /// Pixels per second, scaled by elapsed time in Update. At 1/60 s that is about 2.13 pixels
        /// per frame.
        /// </summary>
        protected const float MoveSpeed = 128f;
        /// <summary>
        /// Written into deathTime every live frame. Draw then spends it on the die animation before
        /// it stops drawing.
        /// </summary>
        protected const float MaxDeathTime = 0.75f;
        protected Level level;
        protected Vector2 position;
        /// <summary>
        /// Projectile pool filled in LoadContent. The alive flag marks a slot that is in flight.
        /// </summary>
        public GameObject[] bullets;
        /// <summary>
        /// Drop amounts passed to the Item. Each stays 0 when its roll in OnKilled fails.
        /// </summary>
        private int medals;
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
        /// Seconds written into attackTime by FireBullet. Update will not fire again until
        /// attackTime drops below zero.
        /// </summary>
        float maxAttackTime = 1;

        /// <summary>
        /// Hitbox in frame coordinates, derived in LoadContent from the idle frame. Every world
        /// rectangle here and the bullet spawn use it.
        /// </summary>
        protected Rectangle localBounds;
        /// <summary>
        /// Gets a rectangle which bounds this enemy in world space.
        /// </summary>
        public Rectangle BoundingRectangle
        {
            get
            {
                // World position minus sprite.Origin, plus the local offset. Position (200, 300),
                // Origin (32, 64) and offset (21, 19) give (189, 255).
                int left = (int)Math.Round(Position.X - sprite.Origin.X) + localBounds.X;
                int top = (int)Math.Round(Position.Y - sprite.Origin.Y) + localBounds.Y;

                return new Rectangle(left, top, localBounds.Width, localBounds.Height);
            }
        }

        // update spotlight rectangle
        public bool iSeeYou = false;
        /// <summary>
        /// Tile.Width steps trimmed off FOV in the current scan.
        /// </summary>
        int tileNum = 0;
        /// <summary>
        /// Spans the whole spotlightTexture width without any tile trimming. FOV in Update is half
        /// as wide and trimmed.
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
                    // Placed against the right side of the hitbox when facing right, and ending at
                    // its left side otherwise.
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
        /// Recomputed on each live Update. Half the spotlight texture in both dimensions, it alone
        /// decides whether a player is spotted.
        /// </summary>
        private Rectangle FOV;

        // Animations
        private Animation runAnimation;
        private Animation idleAnimation;
        private Animation dieAnimation;
        private Animation attackAnimation;
        /// <summary>
        /// PlayAnimation selects what Draw shows, and Origin enters every rectangle calculation in
        /// this class.
        /// </summary>
        private AnimationPlayer sprite;

        // Sounds
        private SoundEffect killedSound;

        /// <summary>
        /// Remaining pause time. While positive, Update counts down instead of walking.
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
        /// Treated as a sign. Update multiplies it into velocity and tile offsets and negates it to
        /// turn, and Draw flips the sprite when it is positive.
        /// </summary>
        protected FaceDirection direction = FaceDirection.Left;
        /// <summary>
        /// Constructs a new gasmask.
        /// </summary>
        public Gasmask(Level level, Vector2 position, String spriteSet, int contactDamage)
        {
            this.level = level;
            this.position = position;
            isAlive = true;
            this.contactDamage = contactDamage;

            // Full health, equal to the MaxHealth of 7 set in LoadContent.
            this.currentHealth = 7;
            // Needs level already set, because it loads through Level.Content.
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
            dieAnimation =  new Animation(Level.Content.Load<Texture2D>(spriteSet + "Die"), 0.1f, false);
            attackAnimation = new Animation(Level.Content.Load<Texture2D>(spriteSet + "Attack"), 0.5f, true);
            sprite.PlayAnimation(idleAnimation);

            // The hitbox is 35% of the frame width and centred. Its height is 70% of the frame
            // width, measured up from the frame bottom. A 64x64 frame gives (21, 20, 22, 44).
            int width = (int)(idleAnimation.FrameWidth * 0.35);
            int left = (idleAnimation.FrameWidth - width) / 2;
            int height = (int)(idleAnimation.FrameWidth * 0.7);
            int top = idleAnimation.FrameHeight - height;

            localBounds = new Rectangle(left, top, width, height);

            // Load sounds.
            killedSound = Level.Content.Load<SoundEffect>("Sounds/MonsterKilled");

            // Every slot holds its own GameObject built from the same texture asset.
            bullets = new GameObject[maxBullets];
            for (int i = 0; i < maxBullets; i++)
            {
                bullets[i] = new GameObject(Level.Content.Load<Texture2D>("Sprites/Gasmask/fireball"));
            }
            MaxHealth = 7;
        }

        /// <summary>
        /// Paces back and forth along a platform, waiting at either end.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            // Calculate tile position based on the side we are walking towards.
            float posX = Position.X + localBounds.Width/2 * (int)direction;
            // The facing-side hitbox edge, stepped back one column. With Tile.Width 40, X 200,
            // width 22 facing left: posX is 189, floor(4.72) is 4, and adding 1 gives tileX 5. The
            // checks then look at column 4.
            int tileX = (int)Math.Floor(posX / Tile.Width) - (int)direction;
            // The row at Position.Y, one column ahead, must not be Passable or the enemy stops as
            // at a ledge.
            int tileY = (int)Math.Floor(Position.Y / Tile.Height);        

            float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;
            
            // Tile positions are computed above even for a dead enemy, but nothing after this
            // return runs, including bullet movement.
            if (isAlive == false)
            {
                return;
            }
            // Kept at MaxDeathTime while alive, so the death countdown in Draw begins at 0.75 s.
            deathTime = MaxDeathTime;
            // Goes negative between shots. Any value below zero allows a shot.
            attackTime -= elapsed;

            // Moves the existing bullet before a new one can be launched, so a new shot first
            // moves next frame.
            UpdateBullets();

            // update FOV rectangle
            int left = (int)Math.Round(Position.X - sprite.Origin.X) + localBounds.X;
            int top = (int)Math.Round(Position.Y - sprite.Origin.Y) + localBounds.Y;
            // The view begins at the hitbox's right edge when facing right and ends at its left
            // edge when facing left.
            if (direction == FaceDirection.Right)
                FOV = new Rectangle(left + localBounds.Width, top, level.spotlightTexture.Width/2, level.spotlightTexture.Height/2);
            else
                FOV = new Rectangle(left - level.spotlightTexture.Width / 2, top, level.spotlightTexture.Width / 2, level.spotlightTexture.Height / 2);


            // cut off the spotlight if it hits a tile
            var rect = FOV;
            tileNum = 0;
            previousTileNum = int.MinValue;
            
            // Converts the rectangle to a tile range. Right is exclusive, hence the ceiling minus
            // one. Left 120 and Right 200 with Tile.Width 40 cover columns 3 and 4.
            int leftTile = (int)Math.Floor(rect.Left / (float)Tile.Width);
            int rightTile = (int)Math.Ceiling(rect.Right / (float)Tile.Width) - 1;
            int boundTopTile = (int)Math.Floor(rect.Top / (float)Tile.Height);
            int boundBottomTile = (int)Math.Ceiling(rect.Bottom / (float)Tile.Height) - 1;
            for (int y = boundTopTile; y <= boundBottomTile; ++y)
            {
                for (int x = leftTile; x <= rightTile; ++x)
                {
                    TileCollision collision = Level.GetCollision(x, y);
                    // Impassable and Platform tiles block sight. Other collision kinds do not.
                    if (collision == TileCollision.Impassable || collision == TileCollision.Platform)

                        if (FOV.Intersects(rect))
                        {
                            
                            // leftTile is the same for every blocking tile in one frame, and
                            // both are reset each frame. So tileNum reaches 1 however many
                            // blocking tiles are in view, which trims one Tile.Width from the far
                            // end of the view.
                            if (leftTile != previousTileNum)
                                tileNum++;
                            previousTileNum = leftTile;

                            // Facing right narrows the width from the far side. Facing left also
                            // shifts the left edge inward so the near side stays at the hitbox. A
                            // 320-wide spotlight and 40-pixel tiles with one step give width 120.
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
                // The target counts as seen even while cooling down. The shot waits until
                // attackTime is negative.
                iSeeYou = true;
                if (attackTime < 0)
                {
                    FireBullet(Level.Player);
                }
            }
            else if (Level.Player2 != null && FOV.Intersects(Level.Player2.BoundingRectangle) && Level.Player2.isStealth == false && Level.Player2.IsAlive == true)
            {
                // Reached only when Level.Player is not visible and Player2 exists. With both in
                // view, Level.Player is chosen.
                iSeeYou = true;
                if (attackTime < 0)
                {
                    FireBullet(Level.Player2);
                }
            }
            else
            {
                // Clearing the flag lets a paused enemy continue counting down to its turn.
                iSeeYou = false;
            }
                
            
            // Wait until waitTime reaches zero before turning around.
            if (waitTime > 0)
            {
                // While pausing at a ledge, the countdown holds as long as iSeeYou is set, so the
                // enemy keeps facing its target instead of turning.
                if (iSeeYou == true)
                    return;


                // Wait for some amount of time.
                waitTime = Math.Max(0.0f, (waitTime - (float)gameTime.ElapsedGameTime.TotalSeconds));
                // The pause is over, so direction flips and walking resumes next frame.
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
                    // Begins a one-second stop. The following frames go through the waiting
                    // branch.
                    waitTime = MaxWaitTime;

                }
                else
                {
                    // Move in the current direction.
                    Vector2 velocity = new Vector2((int)direction * MoveSpeed *
                        elapsed, 0.0f);
                    // The step is applied to the position directly, with no collision check beyond
                    // the wall and ledge test above.
                    position = position + velocity;
                }
            }
        }

        /// <summary>
        /// Atan2 with dx first and dy second gives the angle from +Y, then negates it. Target below
        /// (dx 0, dy 10) gives 0. After FireBullet adds π/2, cos and sin give (0, 1), a downward
        /// shot.
        /// </summary>
        private static float RadianAngleBetween2DPlayerTarget(Vector2 aPlayer, Vector2 aTarget)
        {
             return -(float)Math.Atan2(aTarget.X - aPlayer.X, aTarget.Y - aPlayer.Y);
        }
                
        /// <summary>
        /// Takes the first idle slot. If the only bullet is still flying, nothing changes and the
        /// next Update tries again.
        /// </summary>
        public void FireBullet(Player player)
        {
            foreach (GameObject bullet in bullets)
            {
                if (!bullet.alive)
                {
                    attackTime = maxAttackTime;
                    bullet.alive = true;
                    // Facing right, the spawn is 20 pixels right of position.X. Facing left, it is
                    // back by the hitbox width. Both sit 15 pixels below the top computed from the
                    // hitbox height.
                    if (direction == FaceDirection.Right)
                        bullet.position = new Vector2(position.X + 20f, position.Y - localBounds.Height + 15f);
                    else
                        bullet.position = new Vector2(position.X - localBounds.Width, position.Y - localBounds.Height + 15f);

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
        /// Identical launch logic, aimed at a Player2.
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
                        bullet.position = new Vector2(position.X + 20f, position.Y - localBounds.Height + 15f);
                    else
                        bullet.position = new Vector2(position.X - localBounds.Width, position.Y - localBounds.Height + 15f);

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
        /// Each call adds the velocity once, with no time scaling, so bullets travel 10 pixels per
        /// Update.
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

                    // The bullet is removed once its top-left point is outside Level.screenRect.
                    if (!Level.screenRect.Contains(new Point((int)bullet.position.X, (int)bullet.position.Y)))
                    {
                        bullet.alive = false;
                    }
                    else
                    {
                        //update collision with player
                        Rectangle bulletRectangle = new Rectangle((int)bullet.position.X, (int)bullet.position.Y, bullet.sprite.Width, bullet.sprite.Height);

                        // A stealthed or dead player lets the bullet pass. A bullet overlapping
                        // both players hits only Level.Player. Health below 1 after the 1-point
                        // hit calls OnKilled.
                        if (bulletRectangle.Intersects(Level.Player.BoundingRectangle) && Level.Player.isStealth == false && Level.Player.IsAlive == true)
                        {
                            // A hit clears regeneration and costs 1 health. hitByAttack and timer
                            // are reached through the Player type name, so they are static on that
                            // type.
                            Level.Player.regenTimer = 0f;
                            Level.Player.CurrentHealth -= 1;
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
                            Level.Player2.CurrentHealth -= 1;
                            Player2.hitByAttack = true;
                            Player2.timer = 0.33f;
                            if (Level.Player2.CurrentHealth < 1)
                            {
                                Level.Player2.OnKilled(true);
                            }
                            bullet.alive = false;
                        }

                        // Quarter-size box starting 6 pixels left of and above the bullet centre.
                        // A 24x24 bullet at (100, 100) gives (106, 106, 6, 6).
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
                                
                                // Any Impassable or Platform tile under the small box kills the
                                // bullet, even one already spent on a player.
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
        /// Called when this gasmask is killed.
        /// </summary>
        public void OnKilled()
        {
            // Update stops at its alive check from now on, and Draw shows the die animation.
            isAlive = false;

            killedSound.Play();
            // A new Random is created for each kill.
            Random rand = new Random();
            // itemPool 0 to 5 drops an item, 6 in 10. platInt 0 to 15 adds one platinum, 16 in
            // 100. money ranges from 11 to 15.
            int itemPool = rand.Next(10);
            int medalInt = rand.Next(100);
            int platInt = rand.Next(100);
            int steelInt = rand.Next(100);
            
            // medalInt 0 to 85, 86 in 100, gives 2 medals.
            if (medalInt <= 85)
                medals = 2;
            // steelInt 0 to 85, 86 in 100, gives 2 or 3 steel, since the upper bound of Next is
            // exclusive.
            if (steelInt <= 85)
                steel = rand.Next(2, 4);
            if (platInt <= 15)
                platinum = 1;

            int money = rand.Next(11, 16);
            // The Item is placed at the hitbox's left edge, 22 pixels above its bottom.
            if (itemPool <= 5)
                Level.items.Add(new Item(level, new Vector2(BoundingRectangle.X, BoundingRectangle.Bottom - 22), medals, steel, platinum, money));

            // Every kill is added to Level.Player, and level.enemyCount is not changed here.
            Level.Player.killCount++;
        }
        
        /// <summary>
        /// Draws the animated gasmask.
        /// </summary>
        public void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {

            // Stop running when the game is paused or before turning around.
            if (!isAlive)
            {
                // Spends the deathTime that Update last set. Once it is negative, Draw returns
                // before drawing the body or bullet.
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
                // Idle shows while any player is dead, the exit is reached or a pause is running.
                sprite.PlayAnimation(idleAnimation);
            }
            else if (attackTime > 0)
            {
                // The attack animation lasts the one-second cooldown after each shot.
                sprite.PlayAnimation(attackAnimation);
            }
            else
            {         
                sprite.PlayAnimation(runAnimation);
            }
            
            // Draw facing the way the gasmask is moving.
            SpriteEffects flip = (int)direction > 0 ? SpriteEffects.FlipHorizontally : SpriteEffects.None;
            // The sprite is flipped horizontally when direction is positive.
            sprite.Draw(gameTime, spriteBatch, Position, flip);
            
            //Drawing Bullets
            foreach (GameObject bullet in bullets)
            {
                // A dead gasmask draws no bullets, even if a slot is still flagged alive.
                if (bullet.alive && isAlive)
                {
                    spriteBatch.Draw(bullet.sprite, bullet.position, Color.White);

                }
            }
        }      
    }
}
