/*
 * A patrolling enemy that turns left and right on a timer, watches a box in front of it, and
 * throws one coconut at a visible, non-stealthed, living player. Update drives each frame: it
 * moves the live coconut, rebuilds the view box and shortens it when solid tiles lie inside, picks
 * a target (the first player before the second) and fires once the cooldown has run out.
 * UpdateBullets deals one point of damage on a hit and retires the coconut when it leaves the
 * screen or meets solid tiles. OnKilled marks the enemy dead and may drop a loot item, and Draw
 * picks an animation from the state Update leaves behind.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Input;

namespace GarlaRa
{
    class Monkee
    {
        /// <summary>
        /// With one slot, a new coconut can be thrown only after the previous one has hit something
        /// or left the screen.
        /// </summary>
        private const int maxBullets = 1;

        /// <summary>
        /// Length in seconds of one full patrol cycle; Update faces left for the first half and
        /// right for the second.
        /// </summary>
        protected const float MaxWaitTime = 3.0f;

        protected const float MoveSpeed = 128.0f;

        /// <summary>
        /// Seconds the death animation stays on screen; Update refills deathTime to this every
        /// living frame, so Draw's countdown always starts full.
        /// </summary>
        protected const float MaxDeathTime = 0.75f;

        SpriteFont font;
        protected Level level;

        public Level Level
        {
            get { return level; }
        }

        protected Vector2 position;

        public Vector2 Position
        {
            get
            {
                return position;
            }
        }

        public GameObject[] bullets;

        /// <summary>
        /// Cooldown in seconds, set into attackTime each time a coconut is actually launched.
        /// </summary>
        float maxAttackTime = 1.0f;

        int platinum, steel;

        /// <summary>
        /// Overwritten at the start of every Update, so this initial value never takes part in the
        /// tile count.
        /// </summary>
        int previousTileNum=6;

        protected int contactDamage;

        protected int currentHealth;

        protected int maxHealth;

        float attackTime;

        private int tileNum;

        /// <summary>
        /// View box rebuilt by Update each frame; only it, not SpotlightRectangle, decides whether
        /// a player is seen.
        /// </summary>
        Rectangle FOV;



        public int ContactDamage
        {
            get { return contactDamage; }
            set { contactDamage = value; }
        }

        protected FaceDirection direction = FaceDirection.Left;

        protected Rectangle localBounds;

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
        /// Hit box in world space: the sprite's top-left corner (position minus origin) shifted by
        /// the localBounds offset.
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
        /// Same anchor as BoundingRectangle, but a full spotlight-texture-sized box placed against
        /// the side the enemy faces.
        /// </summary>
        public Rectangle SpotlightRectangle
        {
            get
            {
                int left = (int)Math.Round(Position.X - sprite.Origin.X) + localBounds.X;
                int top = (int)Math.Round(Position.Y - sprite.Origin.Y) + localBounds.Y;

                if (direction == FaceDirection.Right)
                {
                    return new Rectangle(left + localBounds.Width, top, level.spotlightTexture.Width, level.spotlightTexture.Height);
                }
                else
                {
                    return new Rectangle(left - level.spotlightTexture.Width, top, level.spotlightTexture.Width, level.spotlightTexture.Height);
                }
            }
        }

        public bool IsAlive { get; private set; }

        Animation runAnimation;
        Animation idleAnimation;
        Animation dieAnimation;
        Animation attackAnimation;
        AnimationPlayer sprite;

        SoundEffect killedSound;

        protected float waitTime;

        protected float deathTime;

        public bool iSeeYou;

        /// <summary>
        /// Level must be stored before LoadContent runs, because loading goes through
        /// Level.Content.
        /// </summary>
        public Monkee(Level level, Vector2 position, string spriteSet, int contactDamage)
        {
            this.level = level;
            this.position = position;

            IsAlive = true;
            this.contactDamage = contactDamage;
            
            // Starts at 6 to match the MaxHealth that LoadContent sets.
            currentHealth = 6;
            LoadContent(spriteSet);
        }

        public void LoadContent(string spriteSet)
        {
            font = 
                this.Level.Content.Load<SpriteFont>("font24");
            spriteSet = "Sprites/" + spriteSet + "/";
            runAnimation = new Animation(
                Level.Content.Load<Texture2D>(spriteSet + "Run"), 0.1f, true);
            idleAnimation = new Animation(
                Level.Content.Load<Texture2D>(spriteSet + "Idle"), 0.15f, true);
            dieAnimation = new Animation(
                Level.Content.Load<Texture2D>(spriteSet + "Die"), 0.1f, false);
            attackAnimation = new Animation(
                Level.Content.Load<Texture2D>(spriteSet + "Attack"), 0.5f, true);

            sprite.PlayAnimation(idleAnimation);

            // The hit box is 35% of the frame wide and centred, with height 70% of the frame
            // width, sitting on the frame's bottom edge; a 64x64 frame gives width 22, left 21,
            // height 44, top 20.
            int width = (int)(idleAnimation.FrameWidth * 0.35);
            int left = (idleAnimation.FrameWidth - width) / 2;
            int height = (int)(idleAnimation.FrameWidth * 0.7);
            int top = idleAnimation.FrameHeight - height;
            localBounds = new Rectangle(left, top, width, height);

            killedSound = Level.Content.Load<SoundEffect>("Sounds/MonsterKilled");

            // Each call replaces the coconut pool, so any coconut in flight is lost.
            bullets = new GameObject[maxBullets];

            for (int i = 0; i < maxBullets; i++)
            {
                bullets[i] = new GameObject(Level.Content.Load<Texture2D>("Sprites/Monkee/coconut"));
            }
            MaxHealth = 6;
            

        }

        public void Update(GameTime gameTime)
        {
            float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;

            // A dead enemy neither patrols, sees nor moves its coconut; Draw alone runs the death
            // countdown.
            if (!IsAlive)
            {
                return;
            }
            deathTime = MaxDeathTime;
            // attackTime keeps dropping below zero while no target is seen, so the first sighting
            // after a quiet spell fires at once.
            attackTime -= elapsed;

            // The coconut moves before the view box and target are worked out, so a coconut fired
            // this frame first moves next frame.
            UpdateBullets();

            int left = (int)Math.Round(Position.X - sprite.Origin.X) + localBounds.X;
            int top = (int)Math.Round(Position.Y - sprite.Origin.Y) + localBounds.Y;

            // The view box is half the spotlight texture in each dimension and starts at the hit
            // box's edge on the facing side.
            if (direction == FaceDirection.Right)
            {
                FOV = new Rectangle(left + localBounds.Width, top, level.spotlightTexture.Width / 2, level.spotlightTexture.Height / 2);
            }
            else
            {
                FOV = new Rectangle(left - level.spotlightTexture.Width / 2, top, level.spotlightTexture.Width / 2, level.spotlightTexture.Height / 2);
            }

            // r keeps the unshortened box for the tile scan, while FOV itself is narrowed inside
            // the loop.
            Rectangle r = FOV;
            tileNum = 0;
            previousTileNum = int.MinValue;
            // Right and Bottom are exclusive, so the last tile is the ceiling minus one; with
            // 64-pixel tiles, Left 100 and Right 228 scan tile columns 1 to 3.
            int leftTile = (int)Math.Floor((float)r.Left / Tile.Width);
            int rightTile = (int)Math.Ceiling((float)r.Right / Tile.Width) - 1;
            int topTile = (int)Math.Floor((float)r.Top / Tile.Height);
            int bottomTile = (int)Math.Ceiling((float)r.Bottom / Tile.Height) - 1;

            for (int y = topTile; y <= bottomTile; ++y)
            {
                for (int x = leftTile; x <= rightTile; ++x)
                {
                    TileCollision collision = Level.GetCollision(x, y);
                    if (collision == TileCollision.Impassable || collision == TileCollision.Platform)
                    {
                        if (FOV.Intersects(r))
                        {
                            // Both are reset each frame and leftTile is the same for every hit
                            // of it, so a blocking tile in the cone narrows it by one tile.
                            if (leftTile != previousTileNum)

                            {
                                tileNum++;
                            }
                            previousTileNum = leftTile;

                            if (direction == FaceDirection.Right)
                            {

                                // Facing right, each counted tile removes 64 pixels from the far
                                // end of the cone; with a half-texture width of 256 and tileNum 1
                                // the width becomes 192.
                                FOV.Width = (level.spotlightTexture.Width / 2) - tileNum * Tile.Width;

                            }
                            else
                            {
                                // Facing left, the far end is the left edge, so X moves right by
                                // the same amount the width shrinks, keeping the near edge against
                                // the body.
                                FOV.Width = (level.spotlightTexture.Width / 2) - tileNum * Tile.Width;
                                FOV.X = left - (level.spotlightTexture.Width / 2) + tileNum * Tile.Width;
                            }
                        }
                    }
                }
            }

            // The first player is checked first; the second is only considered when the first is
            // not seen, so with both in view the first is the target.
            if (FOV.Intersects(this.Level.Player.BoundingRectangle) && !Level.Player.isStealth && Level.Player.IsAlive)
            {
                iSeeYou = true;
                if (attackTime < 0)
                {
                    FireBullet(Level.Player);
                }
            }
            else if (this.Level.Player2 != null && FOV.Intersects(this.Level.Player2.BoundingRectangle) && !Level.Player2.isStealth && Level.Player2.IsAlive)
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
            
            // waitTime also runs down while a player is seen, but the facing is held and the reset
            // below is skipped until sight is lost.
            waitTime -= (float)gameTime.ElapsedGameTime.TotalSeconds;

            if (!iSeeYou)
            {
                // From a full 3.0 s: above 1.5 s it faces left, at or below it faces right, then
                // refills at zero, giving 1.5 s each way; starting from 0 the first frame faces
                // right and refills.
                if (waitTime > MaxWaitTime / 2)
                {
                    direction = FaceDirection.Left;

                }
                else
                {
                    direction = FaceDirection.Right;
                }

                if (waitTime <= 0.0f)
                    waitTime = MaxWaitTime;
            }
        }

        /// <summary>
        /// Returns minus atan2(dx, dy); FireBullet adds a quarter turn, which makes the cosine and
        /// sine equal dx and dy divided by the distance, a unit vector toward the target.
        /// </summary>
        static float RadianAngleBetween2DPlayerTarget(Vector2 aPlayer, Vector2 aTarget)
        {
            return -(float)Math.Atan2(
                (double)aTarget.X - aPlayer.X,   // ProjectileTarget - ProjectilePlayer Delta X
                (double)aTarget.Y - aPlayer.Y);  // ProjectileTarget - ProjectilePlayer Delta Y
        }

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
                        // The spawn point depends on facing, but the aim below is taken from the
                        // enemy's own position, not from where the coconut appears.
                        bullet.position = new Vector2(position.X + 20, position.Y - localBounds.Height + 15);
                    }
                    else
                    {
                        bullet.position = new Vector2(position.X - localBounds.Width, position.Y - localBounds.Height + 15);
                    }
                    // For a target straight to the right (dx 100, dy 0), atan2 gives pi/2, the
                    // angle is -pi/2, and adding pi/2 yields velocity (10, 0).
                    float angle = RadianAngleBetween2DPlayerTarget(position, player.Position);
                    bullet.velocity =
                        new Vector2((float)Math.Cos(angle + MathHelper.PiOver2), (float)Math.Sin(angle + MathHelper.PiOver2)) * 10.0f;

                    // Only the first free slot is used; if none is free the call does nothing and
                    // the cooldown is not reset.
                    break;
                }
            }
        }

        /// <summary>
        /// Same as the Player overload, aiming at the second player.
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
                    bullet.velocity =
                        new Vector2((float)Math.Cos(angle + MathHelper.PiOver2), (float)Math.Sin(angle + MathHelper.PiOver2)) * 10.0f;

                    break;
                }
            }
        }

        public void UpdateBullets()
        {
            foreach (GameObject bullet in bullets)
            {
                if (bullet.alive)
                {
                    bullet.position += bullet.velocity;
                    // Only the coconut's top-left point is tested against the screen rectangle, so
                    // it is retired when that corner leaves it.
                    if (!this.Level.screenRect.Contains(new Point((int)bullet.position.X, (int)bullet.position.Y)))
                    {
                        bullet.alive = false;
                    }
                    else
                    {
                        Rectangle br = new Rectangle((int)bullet.position.X, (int)bullet.position.Y, bullet.sprite.Width, bullet.sprite.Height);
                        // Each hit takes one point, restarts the player's regeneration timer and
                        // sets the static hitByAttack flag and a 0.33 s timer on the player class;
                        // at under one health OnKilled(true) is called.
                        if (br.Intersects(this.Level.Player.BoundingRectangle) && !Level.Player.isStealth && Level.Player.IsAlive)
                        {
                            this.Level.Player.regenTimer = 0.0f;
                            this.Level.Player.CurrentHealth -= 1;
                            Player.hitByAttack = true;
                            Player.timer = 0.33f;
                            if (this.Level.Player.CurrentHealth < 1)
                            {
                                this.Level.Player.OnKilled(true);
                            }

                            bullet.alive = false;
                        } 
                        else if(this.Level.Player2 != null && br.Intersects(this.Level.Player2.BoundingRectangle) && !Level.Player2.isStealth && Level.Player2.IsAlive)
                        {
                            this.Level.Player2.regenTimer = 0.0f;
                            this.Level.Player2.CurrentHealth -= 1;
                            Player2.hitByAttack = true;
                            Player2.timer = 0.33f;
                            if (this.Level.Player2.CurrentHealth < 1)
                            {
                                this.Level.Player2.OnKilled(true);
                            }

                            bullet.alive = false;
                        }
                            // A small box near the coconut's centre is used to find tiles, so
                            // grazing a wall with its edge does not stop it.
                            Rectangle r = new Rectangle(br.Center.X - 6, br.Center.Y - 6, br.Width / 4, br.Height / 4);
                        int left = (int)Math.Floor((float)r.Left / Tile.Width);
                        int right = (int)Math.Ceiling((float)r.Right / Tile.Width) - 1;
                        int top = (int)Math.Floor((float)r.Top / Tile.Height);
                        int bottom = (int)Math.Ceiling((float)r.Bottom / Tile.Height) - 1;


                        for (int y = top; y <= bottom; ++y)
                        {
                            for (int x = left; x <= right; ++x)
                            {
                                TileCollision collision = Level.GetCollision(x, y);
                                // Impassable and platform tiles both stop the coconut; this check
                                // also runs after a player hit in the same frame.
                                if (collision == TileCollision.Impassable || collision == TileCollision.Platform)
                                {
                                    if (br.Intersects(r))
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
        /// Called from outside; it counts the enemy off the level, plays the death sound and rolls
        /// for loot.
        /// </summary>
        public void OnKilled()
        {
            IsAlive = false;
            killedSound.Play();
            level.enemyCount--;

            Random rand = new Random();
            // roll 0 to 9, and the drop needs 5 or less, so 6 of 10 values drop an item.
            int roll = rand.Next(10);
            int platRoll = rand.Next(100);
            int steelRoll = rand.Next(100);
            // Next(3, 4) excludes the upper bound, so this is always 3; money ranges from 7 to 12.
            int medals = rand.Next(3, 4);
            int money = rand.Next(7, 13);

            // 51 of the 100 values (0 to 50) set steel to 2; on a miss the field keeps its earlier
            // value, 0 unless set before.
            if (steelRoll <= 50)
            {
                steel = 2;
            }
            if (platRoll <= 50)
            {
                platinum = 2;
            }

            // On level 12 the drop chance is the same, but the item carries zero of every reward.
            if (GameplayScreen.currentLevelNum != 12)
            {
                if (roll <= 5)
                {
                    // The item is placed at the hit box's left edge, 22 pixels above its bottom.
                    this.Level.items.Add(new Item(level, new Vector2(BoundingRectangle.X, BoundingRectangle.Bottom - 22), medals, steel, platinum, money));
                }
            }
                else
                {
                if (roll <= 5)
                {
                    this.Level.items.Add(new Item(level, new Vector2(BoundingRectangle.X, BoundingRectangle.Bottom - 22), 0, 0, 0, 0));
                }
            }


            // The kill is always credited to the first player's count.
            this.Level.Player.killCount++;
        }

        public void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            // After death the die animation plays until deathTime drops below zero; from then on
            // nothing, coconuts included, is drawn.
            if (!IsAlive)
            {
                deathTime -= (float)gameTime.ElapsedGameTime.TotalSeconds;
                sprite.PlayAnimation(dieAnimation);

                if (deathTime < 0)
                {
                    return;
                }
            }
            else if (!Level.Player.IsAlive || (Level.Player2 != null && !Level.Player2.IsAlive) ||
              Level.ReachedExit || waitTime > 0.0f)
            {

                sprite.PlayAnimation(runAnimation);
            }
            else if (attackTime > 0)
            {
                sprite.PlayAnimation(attackAnimation);
            }
            else
            {
                sprite.PlayAnimation(runAnimation);
            }

            // Flips the sprite when direction casts to a positive value.
            SpriteEffects flip = ((int)direction) > 0 ? SpriteEffects.FlipHorizontally : SpriteEffects.None;

            sprite.Draw(gameTime, spriteBatch, Position, flip);

            foreach (GameObject bullet in bullets)
            {
                // Coconuts are drawn only while their owner is alive.
                if (bullet.alive && IsAlive)
                {
                    spriteBatch.Draw(bullet.sprite, bullet.position, Color.White);
                }
            }



        }
    }


}
