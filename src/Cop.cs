using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;

namespace GarlaRa
{
    /// <summary>
    /// Represents a Cop who walks back and forth along a platform.
    /// </summary>
    class Cop
    {

        #region Members

        private SpriteFont font;
        protected Level level;

        protected Vector2 position;

        public GameObject[] bullets;
        /// <summary>
        /// One bullet means the cop can have only one shot in flight at a time.
        /// </summary>
        const int maxBullets = 1;

        protected int contactDamage;

        protected int currentHealth;

        protected int maxHealth;

        private float attackTime;

        private float maxAttackTime = 1;

        /// <summary>
        /// The amount of time the cop waits when it reaches a wall before turning around.
        /// </summary>
        protected const float MaxWaitTime = 1.0f;

        /// <summary>
        /// The speed at which the cop moves horizontally.
        /// </summary>
        protected const float MoveSpeed = 128.0f;

        protected const float MaxDeathTime = 0.75f;

        /// <summary>
        /// The direction the cop is facing and moving along the X axis.
        /// </summary>
        protected FaceDirection direction = FaceDirection.Left;


        protected Rectangle localBounds;

        public bool iSeeYou = false;
        /// <summary>
        /// Both are reset every frame before the view is scanned, so the first blocked tile adds
        /// to tileNum.
        /// </summary>
        private int previousTileNum = 6, tileNum = 0;

        Rectangle FOV;
        #endregion

        #region Properties

        /// <summary>
        /// Gets the level this cop is associated with;
        /// </summary>
        public Level Level
        {
            get { return level; }
        }

        /// <summary>
        /// Gets the position of this cop.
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
        
		public Rectangle BoundingRectangle
		{
			get
			{
				// This is the cop's collision box in world space: the sprite's top-left is found
				// from its origin, then offset by localBounds.
				int left = (int)Math.Round(Position.X - sprite.Origin.X) + localBounds.X;
				int top = (int)Math.Round(Position.Y - sprite.Origin.Y) + localBounds.Y;

				return new Rectangle(left, top, localBounds.Width, localBounds.Height);
			}
		}

        public Rectangle SpotlightRectangle
        {
            get
            {
                int left = (int)Math.Round(Position.X - sprite.Origin.X) + localBounds.X;
                int top = (int)Math.Round(Position.Y - sprite.Origin.Y) + localBounds.Y;
                // The spotlight extends from the front edge in the facing direction, using the
                // full texture width and half its height.
                if (direction == FaceDirection.Right)
                    return new Rectangle(left + localBounds.Width, top, level.spotlightTexture.Width, level.spotlightTexture.Height/2);
                else
                    return new Rectangle(left - level.spotlightTexture.Width, top, level.spotlightTexture.Width, level.spotlightTexture.Height / 2);
            }
        }

        #endregion

        #region Animation

        Animation runAnimation;
        Animation idleAnimation;
        Animation dieAnimation;
        Animation attackAnimation;
        AnimationPlayer sprite;

        #endregion

        #region Sound Effect

        private SoundEffect killedSound;

        #endregion

        #region State
        /// <summary>
        /// How long this cop has been waiting before turning around.
        /// </summary>
        protected float waitTime;

        /// <summary>
        /// Gets whether or not the cop is alive.
        /// </summary>
        public bool IsAlive
        {
            get;
            private set;
        }
        protected float deathTime;
        #endregion

        #region Initialization


        /// <summary>
        /// Constructors a new cop.
        /// </summary>
        public Cop(Level level, Vector2 position, string spriteSet, int contactDamage)
        {
            this.level = level;
            this.position = position;
            this.IsAlive = true;
            this.contactDamage = contactDamage;
            // Level 18 gives a tougher cop with 12 health instead of 2; LoadContent sets MaxHealth
            // to match.
            if(GameplayScreen.currentLevelNum == 18)
                currentHealth = 12;
            else
                currentHealth = 2;
            LoadContent(spriteSet);
        }

        /// <summary>
        /// Loads the cop sprite sheet and sounds.
        /// </summary>
        public void LoadContent(string spriteSet)
        {
            // Load sprites.
            font = Level.Content.Load<SpriteFont>("font24");
            spriteSet = "Sprites/" + spriteSet + "/";
            runAnimation = new Animation(Level.Content.Load<Texture2D>(spriteSet + "Run"), 0.1f, true);
            idleAnimation = new Animation(Level.Content.Load<Texture2D>(spriteSet + "Idle"), 0.15f, true);
            dieAnimation = new Animation(Level.Content.Load<Texture2D>(spriteSet + "Die"), 0.07f, false);
            attackAnimation = new Animation(Level.Content.Load<Texture2D>(spriteSet + "Attack"), 0.5f, true);
            
            // The idle animation must be set before the bounds below are measured, since they come
            // from its frame size.
            sprite.PlayAnimation(idleAnimation);
            
            // Calculate bounds within texture size.
            int width = (int)(idleAnimation.FrameWidth * 0.35);
            int left = (idleAnimation.FrameWidth - width) / 2;
            // Height is taken from FrameWidth, not FrameHeight. For a 64-pixel frame: width 22,
            // left 21, height 44.
            int height = (int)(idleAnimation.FrameWidth * 0.7);
            int top = idleAnimation.FrameHeight - height;
            localBounds = new Rectangle(left, top, width, height);

            // Load sounds.

            killedSound = Level.Content.Load<SoundEffect>("Sounds/MonsterKilled");
            bullets = new GameObject[maxBullets];
            for (int i = 0; i < maxBullets; i++ )
            {
                bullets[i] = new GameObject(Level.Content.Load<Texture2D>("Sprites\\Bullet"));
            }
            if (GameplayScreen.currentLevelNum == 18)
                MaxHealth = 12;
            else
                MaxHealth = 2;
        }

        #endregion Initialization

        #region Update

        /// <summary>
        /// Paces back and forth along a platform, waiting at either end.
        /// </summary>
        public void Update(GameTime gameTime)
        {


            if (!IsAlive)
                return;

            float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;

            // deathTime is reset to full on every live update, so the death animation always gets
            // the whole 0.75 seconds once the cop dies.
            deathTime = MaxDeathTime;
            attackTime -= elapsed;

            UpdateBullets();
            int left = (int)Math.Round(Position.X - sprite.Origin.X) + localBounds.X;
            int top = (int)Math.Round(Position.Y - sprite.Origin.Y) + localBounds.Y;
            // The sight box is half as wide as the spotlight texture and sits just past the cop's
            // front edge.
            if (direction == FaceDirection.Right)
                FOV = new Rectangle(left + localBounds.Width, top, level.spotlightTexture.Width / 2, level.spotlightTexture.Height / 2);
            else
                FOV = new Rectangle(left - level.spotlightTexture.Width / 2, top, level.spotlightTexture.Width / 2, level.spotlightTexture.Height / 2);
            // src keeps the full-length box, so the tiles scanned below cover the whole view even
            // after FOV has been shortened.
            Rectangle src = FOV;
            tileNum = 0;
            previousTileNum = int.MinValue;
            int leftTile = (int)Math.Floor((float)src.Left / Tile.Width);
            int rightTile = (int)Math.Ceiling((float)src.Right / Tile.Width) - 1;
            int topTile = (int)Math.Floor((float)src.Top / Tile.Height);
            int bottomTile = (int)Math.Ceiling((float)src.Bottom / Tile.Height) - 1;

            for (int y = topTile; y <= bottomTile; ++y)
            {
                for (int x = leftTile; x <= rightTile; ++x)
                {
                    // If this tile is collidable,
                    TileCollision collision = Level.GetCollision(x, y);
                    if (collision == TileCollision.Impassable ||
                        collision == TileCollision.Platform)
                    {
                        if (FOV.Intersects(src))
                        {
                            // leftTile is the same for every tile of one frame, so the view is
                            // shortened by one tile width however many solid tiles it holds.
                            if (leftTile != previousTileNum)
                                tileNum++;
                            previousTileNum = leftTile;

                            if (direction == FaceDirection.Right)
                                FOV = new Rectangle(left + localBounds.Width, top, level.spotlightTexture.Width / 2 - tileNum * Tile.Width, level.spotlightTexture.Height / 2);
                            else
                                FOV = new Rectangle(left - level.spotlightTexture.Width / 2 + tileNum * Tile.Width, top, level.spotlightTexture.Width / 2 - tileNum * Tile.Width, level.spotlightTexture.Height / 2);
                        }
                    }
                }
            }
            // Calculate tile position based on the side we are walking towards.
            float posX = Position.X + localBounds.Width / 2 * (int)direction;
            // This subtraction brings the tile back to the one under the leading edge, which is
            // then compared at tileX + direction below.
            int tileX = (int)Math.Floor(posX / Tile.Width) - (int)direction;
            int tileY = (int)Math.Floor(Position.Y / Tile.Height);

            // Player one is checked first; player two is looked at only when player one is not
            // seen.
            if (FOV.Intersects(Level.Player.BoundingRectangle) && !Level.Player.isStealth && Level.Player.IsAlive)
            {
                iSeeYou = true;
                if (attackTime < 0)
                    FireBullet(Level.Player);
            }
            else if (Level.Player2 != null && FOV.Intersects(Level.Player2.BoundingRectangle) && !Level.Player2.isStealth && Level.Player2.IsAlive)
            {
                iSeeYou = true;
                if (attackTime < 0)
                    FireBullet(Level.Player2);
            }
            else
            {
                iSeeYou = false;
            }

            
            if (waitTime > 0)
            {
                // While a visible target is in view, the wait timer is frozen, so the cop keeps
                // facing it and does not turn.
                if (iSeeYou)
                    return;
                // Wait for some amount of time.
                waitTime = Math.Max(0.0f, waitTime - (float)gameTime.ElapsedGameTime.TotalSeconds);
                
                if (waitTime <= 0.0f)
                {
                    // Then turn around.
                    direction = (FaceDirection)(-(int)direction);
                    // The stored view shortening applies only to the old direction, so it is
                    // cleared on turning around.
                    tileNum = 0;
                }
            }
            else
            {
                // If we are about to run into a wall or off a cliff, start waiting.
                if (Level.GetCollision(tileX + (int)direction, tileY - 1) == TileCollision.Impassable ||
                    Level.GetCollision(tileX + (int)direction, tileY) == TileCollision.Passable)
                {
                    waitTime = MaxWaitTime;
                }
                else
                {
                    // Move in the current direction.
                    Vector2 velocity = new Vector2((int)direction * MoveSpeed * elapsed, 0.0f);
                    position = position + velocity;
                }
            }
        }

        /// <summary>
        /// Find the angle between 2 positions, stored in vectors aPlayer and aTarget in order
        /// </summary>
        /// <param name="aPlayer"></param>
        /// <param name="aTarget"></param>
        /// <returns></returns>
        private static float RadianAngleBetween2DPlayerTarget(Vector2 aPlayer, Vector2 aTarget)
        {
            // Atan2 is given (dx, dy), not (dy, dx), and the result is negated; the 90 degrees
            // added in FireBullet turn this into a heading toward the target.
            return -(float)Math.Atan2(aTarget.X - aPlayer.X, aTarget.Y - aPlayer.Y);
        }
        /// <summary>
        /// Function to fire a bullet
        /// </summary>
        public void FireBullet(Player player)
        {
            //loop through all bullets, and then check if it is avaliable to fire
            foreach (GameObject bullet in bullets)
            {
                if (!bullet.alive) //if the bullet is not alive (found available bullet check isn't it)
                {
                    // The cooldown restarts only when a bullet is actually fired; if none is free,
                    // attackTime stays negative and firing is tried again next frame.
                    attackTime = maxAttackTime;
                    bullet.alive = true; //now set it so that its alive
                    if (direction == FaceDirection.Right)
                        bullet.position = new Vector2(position.X, position.Y - localBounds.Height - 5 ); //place the bullet above sprite so doesn't kill self
                    else
                        bullet.position = new Vector2(position.X - localBounds.Width, position.Y - localBounds.Height - 5); //place the bullet above sprite so doesn't kill self

                    float angle = RadianAngleBetween2DPlayerTarget(position, player.Position);
                    // using bullet data, specifically use velocity.
                     
                    //velocity is direction multiplied by its speed (in this case speed is arbitrary 10), always 10 no matter the part of the sprite sheet
                    bullet.velocity = new Vector2((float)Math.Cos(angle + MathHelper.ToRadians(90)), (float)Math.Sin(angle + MathHelper.ToRadians(90))) * 10;
                    break; //break out of the loop now, otherwise it'll fire more than one bullet.
                }
            }
        }

        public void FireBullet(Player2 player)
        {
            //loop through all bullets, and then check if it is avaliable to fire
            foreach (GameObject bullet in bullets)
            {
                if (!bullet.alive) //if the bullet is not alive (found available bullet check isn't it)
                {
                    attackTime = maxAttackTime;
                    bullet.alive = true; //now set it so that its alive
                    if (direction == FaceDirection.Right)
                        bullet.position = new Vector2(position.X, position.Y - localBounds.Height - 5 ); //place the bullet above sprite so doesn't kill self
                    else
                        bullet.position = new Vector2(position.X - localBounds.Width, position.Y - localBounds.Height - 5); //place the bullet above sprite so doesn't kill self

                    float angle = RadianAngleBetween2DPlayerTarget(position, player.Position);
                    // using bullet data, specifically use velocity.
                     
                    //velocity is direction multiplied by its speed (in this case speed is arbitrary 10), always 10 no matter the part of the sprite sheet
                    bullet.velocity = new Vector2((float)Math.Cos(angle + MathHelper.ToRadians(90)), (float)Math.Sin(angle + MathHelper.ToRadians(90))) * 10;
                    break; //break out of the loop now, otherwise it'll fire more than one bullet.
                }
            }
        }

        /// <summary>
        /// Function to update the position and availability of the bullet
        /// </summary>
        public void UpdateBullets()
        {
            foreach (GameObject bullet in bullets)
            {
                if (bullet.alive)
                {
                    // A bullet that is out of the screen rectangle is removed before any hit test.
                    bullet.position += bullet.velocity;


                    //availability check
                    if (!Level.screenRect.Contains(new Point((int)(bullet.position.X), (int)bullet.position.Y))) //make sure the bullet is alive and also within the screen
                    {
                        bullet.alive = false; //make bullet not alive (as it is out of bounds
                    }
                    else
                    {
                        Rectangle bulletRect = new Rectangle((int)bullet.position.X, (int)bullet.position.Y, bullet.sprite.Width, bullet.sprite.Height);

                        //check collision with the player - make sure you're not in stealth
                        if (bulletRect.Intersects(Level.Player.BoundingRectangle) && !Level.Player.isStealth && Level.Player.IsAlive) //the bullet has hit the player
                        {
                            //player damage here - accomodate health
                            Level.Player.regenTimer = 0;
                            Level.Player.CurrentHealth -= 1;
                            // hitByAttack and timer are static on Player, so they are shared and
                            // not tied to one player.
                            Player.hitByAttack = true;

                            //start earthquake after being hit - player flashing is done in player draw class
                            Player.timer = 0.33f;

                            if (Level.Player.CurrentHealth < 1)
                            {
                                Level.Player.OnKilled(true);
                            }

                            bullet.alive = false; //says bullet isn't alive so it is not in draw cycle or has any allocated resources
                        }
                        else if (Level.Player2 != null && bulletRect.Intersects(Level.Player2.BoundingRectangle) && !Level.Player2.isStealth && Level.Player2.IsAlive)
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

                        //change bullet dimensions for the sake of tile collisions
                        Rectangle smallerBulletRect = new Rectangle(bulletRect.Center.X - 6, bulletRect.Center.Y - 6, bulletRect.Width / 4, bulletRect.Height / 4);

                        int left = (int)Math.Floor((float)smallerBulletRect.Left / Tile.Width);
                        int right = (int)Math.Ceiling((float)smallerBulletRect.Right / Tile.Width) - 1; //-1 for the far right position
                        int top = (int)Math.Floor((float)smallerBulletRect.Top / Tile.Height);
                        int bottom = (int)Math.Ceiling((float)smallerBulletRect.Bottom / Tile.Height) - 1; //-1 for the far down position

                        //go throguh all possible bounding boxes that the bullet could intersect (due to grid tile format of collisions)
                        for (int y = top; y <= bottom; ++y)
                        {
                            for (int x = left; x <= right; ++x)
                            {
                                // If this tile is colliding
                                TileCollision collision = Level.GetCollision(x, y);
                                if (collision == TileCollision.Impassable || collision == TileCollision.Platform)
                                {
                                    // This box was built from bulletRect's centre, so the test is
                                    // normally true and any solid tile ends the bullet.
                                    if (bulletRect.Intersects(smallerBulletRect))
                                    {
                                        bullet.alive = false; //says bullet isn't alive so it is not in draw cycle or has any allocated resources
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
            Random ra = new Random();
            int medals = 1;
            int steel = 1;
            int platinum = 0;
            // Next(2, 4) gives 2 or 3; the upper bound is exclusive.
            int money = ra.Next(2, 4);

            // Level 18 drops a fixed, better item instead of the random one.
            if (GameplayScreen.currentLevelNum == 18)
            {
                Level.items.Add(new Item(level, new Vector2(BoundingRectangle.X, BoundingRectangle.Bottom - 22), 3, 2, 1, 12));
            }
            else
            {
                Level.items.Add(new Item(level, new Vector2(BoundingRectangle.X, BoundingRectangle.Bottom - 22), medals, steel, platinum, money));
            }
            Level.Player.killCount++;
        }


        #endregion Update

        #region Draw

        /// <summary>
        /// Draws the animated cop.
        /// </summary>
        public void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            if (!IsAlive)
            {
                deathTime -= (float)gameTime.ElapsedGameTime.TotalSeconds;
                sprite.PlayAnimation(dieAnimation);
                // Once deathTime runs out nothing is drawn, bullets included.
                if (deathTime < 0)
                    return;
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

            // Draw facing the way the cop is moving.
            SpriteEffects flip = (int)direction > 0 ? SpriteEffects.FlipHorizontally : SpriteEffects.None;
            sprite.Draw(gameTime, spriteBatch, Position, flip);
            
            foreach (GameObject bullet in bullets)
            {
                if (bullet.alive && IsAlive)
                    spriteBatch.Draw(bullet.sprite, bullet.position, Color.White);
            }
        }

        #endregion Draw
    }
}
