/*
 * Runs one patrolling, shooting enemy in a tile level. Update walks it along a platform, pausing
 * at a wall or a drop before turning, and rebuilds a field-of-view rectangle on its facing side.
 * It then fires at whichever player is in view, while Draw picks the animation and renders the
 * enemy and its bullets. UpdateBullets runs at the start of every live Update, so bullets move,
 * hit players and die on tiles only while the enemy lives. Update, FireBullet and Draw share
 * attackTime: firing resets it, Update counts it down, and Draw shows the attack animation while
 * it is positive. OnKilled stops all of this, may drop an item and leaves deathTime for Draw to
 * run out.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace GarlaRa
{
    class Flybot
    {
        /// <summary>
        /// Size of the bullet pool; FireBullet only reuses a dead bullet, so with one slot a new
        /// shot waits until the previous bullet dies.
        /// </summary>
        private const int maxBullets = 1;

        /// <summary>
        /// Loot amounts set by the rolls in OnKilled; a failed roll leaves the field unchanged,
        /// which is 0 unless OnKilled ran before.
        /// </summary>
        int medals;
        int platinum;
        int steel;
        /// <summary>
        /// Cooldown in seconds that FireBullet writes into attackTime; Update fires again only once
        /// attackTime has dropped below zero.
        /// </summary>
        float maxAttackTime = 1f;

        SpriteFont font;

        // The base movement speed of the enemy.
        protected const float MaxWaitTime = 1.0f;
        /// <summary>
        /// Pixels per second; Update scales it by frame time, so at 60 updates a second the enemy
        /// moves about 2.13 pixels per frame.
        /// </summary>
        protected const float MoveSpeed = 128.0f;
        /// <summary>
        /// Seconds the death animation stays on screen: every live Update refills deathTime to
        /// this, and after death Draw counts it down, then stops drawing.
        /// </summary>
        protected const float MaxDeathTime = 0.75f;

        protected Level level;

        protected int contactDamage;
        public int ContactDamage { get { return contactDamage; } set { contactDamage = value; } }

        protected int currentHealth;
        /// <summary>
        /// Starts at 12 from the constructor; LoadContent sets MaxHealth to the same 12.
        /// </summary>
        public int CurrentHealth { get { return currentHealth; } set { currentHealth = value; } }

        protected int maxHealth;
        public int MaxHealth { get { return maxHealth; } set { maxHealth = value; } }

        /// <summary>
        /// Seconds until the next shot is allowed; counted down by every live Update, so it can
        /// fall far below zero while no player is seen, and reset by FireBullet.
        /// </summary>
        float attackTime;

        // The position, in world space, of the bottom center of this enemy.
        protected Vector2 position;
        public Level Level { get { return level; } }
        /// <summary>
        /// Returns the stored position, which sits 96 pixels above the spawn point passed to the
        /// constructor.
        /// </summary>
        public Vector2 Position { get { return position; } }

        /// <summary>
        /// Fixed pool of maxBullets objects created in LoadContent; a bullet's alive flag marks it
        /// as in flight.
        /// </summary>
        public GameObject[] bullets;
        /// <summary>
        /// Reset with tileNum every frame to a column no scan can have, so the first blocked tile
        /// of each scan counts.
        /// </summary>
        int previousTileNum = 6;
        /// <summary>
        /// Collision box within one sprite frame, computed in LoadContent; BoundingRectangle
        /// offsets it from the sprite's top-left.
        /// </summary>
        protected Rectangle localBounds;

        /// <summary>
        /// World-space collision box: Position minus the sprite origin, rounded, plus the
        /// localBounds offset. OnKilled also uses it to place the dropped item.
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

        public bool IsAlive { get; private set; }

        /// <summary>
        /// True for a frame when the FOV touches a visible, living player; while it is set, a
        /// running wait timer is frozen.
        /// </summary>
        public bool iSeeYou = false;

        // default is facing left because of sprites
        protected FaceDirection direction = FaceDirection.Left;
        /// <summary>
        /// Number of tile columns cut from the front of the FOV; reset to 0 every frame.
        /// </summary>
        int tileNum = 0;

        /// <summary>
        /// Sight rectangle, rebuilt every Update beside the enemy on its facing side. It is
        /// spotlightTexture wide and half as tall, then shortened when solid tiles lie inside it.
        /// </summary>
        Rectangle FOV;

        // Animations
        private Animation runAnimation;
        private Animation idleAnimation;
        private Animation dieAnimation;
        private Animation attackAnimation;
        private AnimationPlayer sprite;

        private SoundEffect killedSound;

        // How long this enemy has been waiting before turning around.
        protected float waitTime;

        /// <summary>
        /// Remaining seconds of the death animation; only Draw decreases it, and only after IsAlive
        /// turns false.
        /// </summary>
        protected float deathTime;

        /// <summary>
        /// Raises the stored position by 96 pixels, starts alive with 12 health and loads content
        /// at once, so level.Content must be usable before construction.
        /// </summary>
        public Flybot(Level level, Vector2 position, string spriteSet, int contactDamage)
        {
            this.level = level;
            this.position = new Vector2(position.X, position.Y-96);

            this.IsAlive = true;

            this.contactDamage = contactDamage;
            this.currentHealth = 12;

            LoadContent(spriteSet);
        }

        /// <summary>
        /// Loads a particular enemy sprite sheet and sounds.
        /// </summary>
        public void LoadContent(string spriteSet)
        {
            font = level.Content.Load<SpriteFont>("font24");

            // Load animated textures.
            spriteSet = "Sprites/" + spriteSet + "/";
            // All four sheets come from the same Sprites/ subfolder named by spriteSet, so that
            // folder must hold Run, Idle, Die and Attack textures.
            runAnimation = new Animation(level.Content.Load<Texture2D>(spriteSet + "Run"), 0.1f, true);
            idleAnimation = new Animation(level.Content.Load<Texture2D>(spriteSet + "Idle"), 0.15f, true);
            dieAnimation = new Animation(level.Content.Load<Texture2D>(spriteSet + "Die"), 0.1f, false);
            attackAnimation = new Animation(level.Content.Load<Texture2D>(spriteSet + "Attack"), 0.5f, true);
            sprite.PlayAnimation(idleAnimation);

            // Calculate bounds within texture size.     
            int width = (int)(idleAnimation.FrameWidth * 0.35);
            // Box is 35% of the frame width, centred, 70% of the frame width tall and aligned to
            // the frame bottom. A 96 by 96 frame gives width 33, left 31, height 67, top 29.
            int left = (idleAnimation.FrameWidth - width) / 2;
            int height = (int)(idleAnimation.FrameWidth * 0.7);
            int top = idleAnimation.FrameHeight - height;
            localBounds = new Rectangle(left, top, width, height);

            killedSound = level.Content.Load<SoundEffect>("Sounds/MonsterKilled");

            // Every bullet uses the fireball texture from a fixed path, whatever spriteSet is.
            bullets = new GameObject[maxBullets];
            for (int i = 0; i < maxBullets; i++)
            {
                bullets[i] = new GameObject(level.Content.Load<Texture2D>(@"Sprites/Gasmask/fireball"));
            }
            this.MaxHealth = 12;
        }

        /// <summary>
        /// Paces back and forth along a platform, waiting at either end.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            // A dead enemy neither moves, looks nor updates its bullets, so bullets still in
            // flight at death stop, and Draw no longer shows them.
            if (!IsAlive)
                return;

            float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;
            // Kept full while alive, so the death countdown in Draw always starts from
            // MaxDeathTime.
            deathTime = MaxDeathTime;
            this.attackTime -= elapsed;
            // Bullets move before any new shot, so a bullet fired this frame first moves on the
            // next Update.
            UpdateBullets();

            // definition of the FOV with the opposite direction in canse of left-facing Sprites
            int enemyX = (int)Math.Round(Position.X - sprite.Origin.X) + localBounds.X;
            int enemyY = (int)Math.Round(Position.Y - sprite.Origin.Y) + localBounds.Y+96;
            // Facing right, the FOV starts at the box's right edge; facing left, it ends at the
            // box's left edge.
            if (this.direction == FaceDirection.Right)
            { FOV = new Rectangle(enemyX + localBounds.Width, enemyY , this.level.spotlightTexture.Width, this.level.spotlightTexture.Height / 2); }
            else { FOV = new Rectangle(enemyX - this.level.spotlightTexture.Width, enemyY , this.level.spotlightTexture.Width, this.level.spotlightTexture.Height / 2); }
            
            
            Rectangle FOVbrick;
            FOVbrick = FOV;
            // Both counters are reset before the scan, so each frame's cut is measured from the
            // full FOV and not from the previous frame's result.
            tileNum = 0;
            previousTileNum = int.MinValue;

            // Tile range covered by the full FOV; Right and Bottom are exclusive, hence ceiling
            // minus one. With 40-pixel tiles, a span from x 50 to 130 scans columns 1 to 3, and
            // one ending exactly at 120 stops at column 2.
            int leftTile = (int)Math.Floor((float)FOVbrick.Left / Tile.Width);
            int rightTile = (int)Math.Ceiling(((float)FOVbrick.Right / Tile.Width)) - 1;
            int topTile = (int)Math.Floor((float)FOVbrick.Top / Tile.Height);
            int bottomTile = (int)Math.Ceiling(((float)FOVbrick.Bottom / Tile.Height)) - 1;


            // For each potentially colliding tile,
            for (int y = topTile; y <= bottomTile; ++y)
            {
                for (int x = leftTile; x <= rightTile; ++x)
                {
                    // If this tile is collidable,
                    TileCollision collision = Level.GetCollision(x, y);
                    if (collision == TileCollision.Impassable ||
                        collision == TileCollision.Platform)
                    {
                        // FOVbrick keeps the full, uncut FOV, so this test compares the shrinking
                        // FOV with the original rather than with the tile being checked.
                        if (FOV.Intersects(FOVbrick))
                        {
                            // leftTile is the same for every solid tile of one frame, so tileNum
                            // reaches 1 however many solid tiles are in the FOV.
                            if (leftTile != previousTileNum)
                            { tileNum = tileNum + 1; }
                            
                            previousTileNum = leftTile;
                            // Both branches trim tileNum tile widths from the far end. Facing
                            // right only the width shrinks; facing left the left edge also moves
                            // right, so the near edge stays at the enemy.
                            if (this.direction == FaceDirection.Right)
                            {
                                FOV = new Rectangle(enemyX  + localBounds.Width, enemyY, this.level.spotlightTexture.Width - tileNum * Tile.Width, this.level.spotlightTexture.Height / 2);
                            }
                            else
                            {
                                FOV = new Rectangle(enemyX - this.level.spotlightTexture.Width + tileNum * Tile.Width, enemyY, this.level.spotlightTexture.Width - tileNum * Tile.Width, this.level.spotlightTexture.Height / 2);
                            }
                        }
                    }
                }
            }

            

            // posX is the leading edge: half the box width ahead of Position in the facing
            // direction, with FaceDirection used as a signed multiplier. localBounds.Width / 2 is
            // integer division.
            float posX = position.X + localBounds.Width / 2 *
                (int)direction;
            // Subtracting direction here and adding it back in the walk test makes that test look
            // at the column under posX, one and two rows below tileY.
            int tileX = (int)Math.Floor(posX / Tile.Width)
                - (int)direction;
            int tileY = (int)Math.Floor(Position.Y / Tile.Height);

            // Test if Player is in FOV
            if (this.FOV.Intersects(level.Player.BoundingRectangle) && !level.Player.isStealth && level.Player.IsAlive)
            {
                // Player one is checked first; Player2 counts only when player one is not in view.
                // A shot at either also needs attackTime below zero.
                this.iSeeYou = true;
                if (this.attackTime < 0)
                {
                    this.FireBullet(level.Player);
                }
            }
            else if (this.level.Player2!=null && FOV.Intersects(level.Player2.BoundingRectangle) && !level.Player2.isStealth && level.Player2.IsAlive)
            {
                iSeeYou = true;
                if (this.attackTime < 0)
                {
                    this.FireBullet(level.Player2);
                }
            }
            else { this.iSeeYou = false; }

            

            // While waiting, a seen player freezes the timer, so the enemy keeps facing that
            // player until sight is lost. The walking branch does not check iSeeYou, so it keeps
            // moving while it shoots.
            if (waitTime > 0)
            {
                // Wait for some amount of time.
                if (iSeeYou)
                { return; }
                // Clamped at zero, so a long frame cannot leave a negative wait.
                waitTime = Math.Max(0.0f, waitTime -
                    (float)gameTime.ElapsedGameTime.TotalSeconds);

                if (waitTime <= 0.0f)
                {
                    // Then turn around.
                    direction =
                        (FaceDirection)(-(int)direction);
                    tileNum = 0;
                }
            }
            else
            {
                // walk
                if (Level.GetCollision(tileX + (int)direction, tileY + 1) == TileCollision.Impassable ||
                    Level.GetCollision(tileX + (int)direction, tileY + 2) == TileCollision.Passable)
                { 
                    // Reached a wall or abyss, so wait.
                    waitTime = MaxWaitTime;
                }
                else
                {
                    // Move in the current direction.
                    Vector2 velocity = new
                        Vector2((int)direction * MoveSpeed * elapsed, 0.0f);
                    // Movement here is horizontal only; the walk check stops it at an Impassable
                    // tile one row down or a Passable tile two rows down and starts a MaxWaitTime
                    // wait.
                    position += velocity;
                }
            }



        }

        /// <summary>
        /// Returns -atan2(dx, dy). Adding PiOver2 in FireBullet turns this back into the direction
        /// from aPlayer to aTarget, so cos gives dx/r and sin gives dy/r. For a target 30 right and
        /// 40 below, that yields cos 0.6 and sin 0.8.
        /// </summary>
        private static float RadianAngleBetween2DPlayerTarget(Vector2 aPlayer, Vector2 aTarget)
        {
            return -(float)Math.Atan2(aTarget.X - aPlayer.X,
                aTarget.Y - aPlayer.Y); // 90 grad rotated CCW, don't ask, just accept it
        }

        /// <summary>
        /// Claims the first dead bullet and restarts the cooldown. If every bullet is alive,
        /// nothing happens and attackTime stays below zero, so Update tries again next frame.
        /// </summary>
        public void FireBullet(Player player)
        {
            foreach (GameObject bullet in bullets)
            {
                if (!bullet.alive)
                {
                    attackTime = maxAttackTime;
                    bullet.alive = true;
                    // Spawn offsets depend on facing and on localBounds; they differ from those in
                    // the Player2 overload.
                    if (this.direction == FaceDirection.Right)
                        bullet.position = new Vector2(this.position.X, this.position.Y-localBounds.Height+45);
                    else { bullet.position = new Vector2(this.position.X-localBounds.Width+20, this.position.Y - localBounds.Height+45); }

                    float angle = RadianAngleBetween2DPlayerTarget(this.position, player.Position);
                    // Unit vector toward the player times 10, in pixels per Update and not scaled
                    // by frame time. The aim uses the enemy's position, not the bullet's spawn
                    // point, and is fixed at launch.
                    bullet.velocity = new Vector2((float)Math.Cos(angle + MathHelper.PiOver2), (float)Math.Sin(angle + MathHelper.PiOver2)) * 10f;
                    break;
                }
            }
        }
        /// <summary>
        /// Same as the Player overload except for the spawn offsets; the two overloads let Update
        /// aim at either player type.
        /// </summary>
        public void FireBullet(Player2 player)
        {
            foreach (GameObject bullet in bullets)
            {
                if (!bullet.alive)
                {
                    attackTime = maxAttackTime;
                    bullet.alive = true;
                    if (this.direction == FaceDirection.Right)
                        bullet.position = new Vector2(this.position.X+20, this.position.Y - localBounds.Height+15);
                    else { bullet.position = new Vector2(this.position.X - localBounds.Width, this.position.Y - localBounds.Height+15); }

                    float angle = RadianAngleBetween2DPlayerTarget(this.position, player.Position);
                    bullet.velocity = new Vector2((float)Math.Cos(angle + MathHelper.PiOver2), (float)Math.Sin(angle + MathHelper.PiOver2)) * 10f;
                    break;
                }
            }
        }

        /// <summary>
        /// Called every frame before any shot. A bullet moves first and dies when its top-left
        /// leaves screenRect, when it hits an unhidden living player, or when it is over a solid
        /// tile.
        /// </summary>
        public void UpdateBullets()
        {
            foreach (GameObject bullet in bullets)
            {
                if (bullet.alive)
                {
                    // Velocity is added once per call, so bullet speed follows the update rate.
                    bullet.position += bullet.velocity;

                    // Only the top-left point is tested, so a bullet dies once that corner leaves
                    // screenRect, even if the rest of it is still visible.
                    if (!this.level.screenRect.Contains(new Point((int)bullet.position.X, (int)bullet.position.Y)))
                    {
                        bullet.alive = false;
                        continue;
                    }
                    Rectangle bulletRectangle = new Rectangle((int)(bullet.position.X), (int)(bullet.position.Y), bullet.sprite.Width, bullet.sprite.Height);
                    // A hit costs one health, zeroes the player's regenTimer, and sets the static
                    // hit flag and a 0.33-second timer on the player class; health below 1 calls
                    // OnKilled(true). Player one is tested first, so one bullet damages at most
                    // one player.
                    if (bulletRectangle.Intersects(level.Player.BoundingRectangle) && !level.Player.isStealth && level.Player.IsAlive)
                    {
                        level.Player.regenTimer = 0;
                        level.Player.CurrentHealth -= 1;
                        Player.hitByAttack = true;
                        Player.timer = 0.33f;
                        if (level.Player.CurrentHealth < 1)
                            this.level.Player.OnKilled(true);
                        bullet.alive = false;
                    }
                    else if (level.Player2 != null && bulletRectangle.Intersects(level.Player2.BoundingRectangle) && !level.Player2.isStealth && level.Player2.IsAlive)
                    {
                        level.Player2.regenTimer = 0;
                        level.Player2.CurrentHealth -= 1;
                        Player2.hitByAttack = true;
                        Player2.timer = 0.33f;
                        if (level.Player2.CurrentHealth < 1)
                            this.level.Player2.OnKilled(true);
                        bullet.alive = false;
                    }

                    // Tile probe: a box a quarter of the sprite's size whose top-left is 6 pixels
                    // up and left of the sprite centre. A 24 by 24 bullet at (100, 100) probes
                    // (106, 106, 6, 6).
                    Rectangle localBullet = new Rectangle(
                        bulletRectangle.Center.X - 12 / 2,
                           bulletRectangle.Center.Y - 12 / 2,
                           bulletRectangle.Width / 4,
                           bulletRectangle.Height / 4);

                    // Same exclusive-edge tile range as the FOV scan, but over the small probe
                    // box.
                    int leftTile = (int)Math.Floor((float)localBullet.Left / Tile.Width);
                    int rightTile = (int)Math.Ceiling(((float)localBullet.Right / Tile.Width)) - 1;
                    int topTile = (int)Math.Floor((float)localBullet.Top / Tile.Height);
                    int bottomTile = (int)Math.Ceiling(((float)localBullet.Bottom / Tile.Height)) - 1;

                    // For each potentially colliding tile,
                    for (int y = topTile; y <= bottomTile; ++y)
                    {
                        for (int x = leftTile; x <= rightTile; ++x)
                        {
                            // If this tile is collidable,
                            TileCollision collision = Level.GetCollision(x, y);
                            if (collision == TileCollision.Impassable ||
                                collision == TileCollision.Platform)
                            {
                                // A solid tile under the probe kills the bullet, even one already
                                // marked dead by a player hit in this call.
                                if (bulletRectangle.Intersects(localBullet))
                                { bullet.alive = false; }
                            }

                        }

                    }





                }

            }
        }

        /// <summary>
        /// Plays the kill sound, lowers the level's enemy count and may drop one item; the kill is
        /// counted for player one only.
        /// </summary>
        public void OnKilled()
        {
            IsAlive = false;
            killedSound.Play();
            level.enemyCount--;

            // A fresh Random per kill; four rolls decide the drop and its loot amounts.
            Random r = new Random();
            int rand = r.Next(10);
            int m1 = r.Next(100);
            int m2 = r.Next(100);
            int m3 = r.Next(100);

            // Next(100) yields 0 to 99, so <= 85 passes on 86 values and <= 65 on 66.
            if (m1 <= 85) //85% Chance for 3 medals
                medals = 3;

            // Next(2, 5) excludes 5, giving 2, 3 or 4 steel.
            if (m3 <= 85) //85% Chance for 2 - 4 steel
                steel = r.Next(2, 5);

            if (m2 <= 65) //65% Chance for 1 platinum
                platinum = 1;

            // Upper bound is exclusive, so money is 10 to 14.
            int money = r.Next(10, 15);

            // Level 18 drops fixed amounts, 4, 3, 1 and 15, instead of the rolled ones; the drop
            // chance is the same on every level.
            if (GameplayScreen.currentLevelNum == 18)
            {
                // Next(10) gives 0 to 9, so rand <= 5 drops an item 6 times in 10. The item sits
                // at the box's left edge, 22 pixels above its bottom plus the 96-pixel constructor
                // offset.
                if (rand <= 5)
                    this.Level.items.Add(new Item(level, new Vector2(this.BoundingRectangle.X, this.BoundingRectangle.Bottom - 22 + 96), 4, 3, 1, 15));
            }
            else
            {
                if (rand <= 5)
                    this.Level.items.Add(new Item(level, new Vector2(this.BoundingRectangle.X, this.BoundingRectangle.Bottom - 22 + 96), medals, steel, platinum, money));
            }
            this.Level.Player.killCount++;
        }

        /// <summary>
        /// Draws the animated enemy.
        /// </summary>
        public void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            // Stop running when the game is paused or before turning around.
            if (!IsAlive)
            {
                // Counts down from MaxDeathTime, which every live Update refilled; once it falls
                // below zero the enemy is no longer drawn.
                deathTime -= (float)gameTime.ElapsedGameTime.TotalSeconds;
                sprite.PlayAnimation(dieAnimation);
                if (deathTime < 0)
                    return;
            }
            else if (!level.Player.IsAlive || (this.level.Player2 != null && !level.Player2.IsAlive) || this.level.ReachedExit ||
                waitTime > 0)
            {
                // Idle wins over attack and run when either player is dead, the exit is reached or
                // the enemy is waiting.
                sprite.PlayAnimation(idleAnimation);
            }
            else if(attackTime > 0)
            {
                // attackTime stays positive for maxAttackTime after a shot, so the attack
                // animation plays for that long unless idle takes precedence.
                sprite.PlayAnimation(attackAnimation);
            }
            else
            {
                sprite.PlayAnimation(runAnimation);
            }

            // Draw facing the way the enemy is moving.
            SpriteEffects flip = (int)direction > 0 ? SpriteEffects.FlipHorizontally : SpriteEffects.None;
            // Sprites face left by default, so a positive direction is drawn flipped.
            sprite.Draw(gameTime, spriteBatch, Position, flip);
            foreach (GameObject bullet in bullets)
            {
                // Bullets are drawn only while the enemy lives, matching Update, which stops
                // moving them after death.
                if (bullet.alive && this.IsAlive)
                    spriteBatch.Draw(bullet.sprite, bullet.position, Color.White);

            }
        }
    }
}
