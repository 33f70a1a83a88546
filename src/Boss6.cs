/*
 * Runs one boss enemy. Update aims an arm at the nearer player, advances an 8-second cycle of
 * attack, pre-teleport and post-teleport phases, and fires five-bullet spreads from a pool of five
 * while attacking. UpdateBullets moves the live bullets, takes one health from a player a bullet
 * touches, and retires bullets that leave the screen rect or reach an impassable tile. Draw reads
 * the currentAction that Update last set to choose the animation and whether to show the arm.
 * After OnKilled clears IsAlive, Update only sets the die phase, so bullets stop moving and are no
 * longer drawn.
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
    /// <summary>
    /// Boss on a fixed 8-second cycle: attack, pre-teleport animation, move to one of three fixed
    /// spots, reset. It aims at whichever player is nearer and fires five-bullet spreads from a
    /// pool.
    /// </summary>
    class Boss6
    {
        public Level Level    { get { return level; } }
        public Vector2 Position { get { return position; } }
        private Animation idleAnimation;
        private Animation dieAnimation;
        private Animation beforeTeleportAnimation;
        private Animation afterTeleportAnimation;
        /// <summary>
        /// Phase that Update picks each frame from teleportTimer, and that Draw reads to pick an
        /// animation; Die is set once IsAlive is false.
        /// </summary>
        private enum CurrentAction
        {
            Attack,
            BeforeTeleport,
            AfterTeleport,
            Die
        };

        private CurrentAction currentAction;

        /// <summary>
        /// Which player the arm last aimed at: Simon stands for level.Player and Lucke for
        /// level.Player2, and firing checks that player's IsAlive.
        /// </summary>
        private enum CurrentTarget
        {
            Simon,
            Lucke
        };

        private CurrentTarget currentTarget;

        private SpriteFont font;

        /// <summary>
        /// Size of the bullet pool, so at most five bullets are in flight; a full spread needs all
        /// five slots free.
        /// </summary>
        private const int maxBullets = 5;

        protected Level level;

        protected const float MaxWaitTime = 1.0f;

        protected const float MoveSpeed = 128.0f;

        protected Vector2 position;

        /// <summary>
        /// Update counts this down and clamps it into 0..redTimerMax, and Draw tints red while it
        /// is above zero, so a value written here shows for at most 0.05 s.
        /// </summary>
        public float redTimer;
        public float redTimerMax = 0.05f;

        AnimationPlayer sprite;

        /// <summary>
        /// Reused bullet slots; a slot whose alive is false is free for FireBullet to claim.
        /// </summary>
        public GameObject[] bullets;

        /// <summary>
        /// Its rotation is the aim angle, and its position is the pivot that FireBullet measures
        /// the muzzle from.
        /// </summary>
        GameObject arm;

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
        /// World hit box: the sprite's top-left (Position minus the animation origin, rounded)
        /// shifted by localBounds, so it follows Position and keeps the size set in LoadContent.
        /// </summary>
        public Rectangle BoundingRectangle
        {
            get
            {
                int left = (int)Math.Round(Position.X - sprite.Origin.X) +
                    localBounds.X;
                int top = (int)Math.Round(Position.Y - sprite.Origin.Y) +
                    localBounds.Y;

                return new Rectangle(left, top, localBounds.Width, localBounds.Height);
            }
        }

        /// <summary>
        /// Area next to the hit box on the facing side, starting at its top edge, as wide as the
        /// level's spotlight texture and half as tall.
        /// </summary>
        public Rectangle SpotlightRectangle
        {
            get
            {
                int left = (int)Math.Round(Position.X - sprite.Origin.X) +
                    localBounds.X;
                int top = (int)Math.Round(Position.Y - sprite.Origin.Y) +
                    localBounds.Y;

                if (direction == FaceDirection.Right)
                {
                    return new Rectangle((left + this.localBounds.Width),
                        top, level.spotlightTexture.Width, level.spotlightTexture.Height / 2);
                }
                else
                {
                    return new Rectangle((left - level.spotlightTexture.Width),
                        top, level.spotlightTexture.Width, level.spotlightTexture.Height / 2);
                }
            }
        }

        SpriteEffects flip = SpriteEffects.None;

        private float teleportTimer = 0f;

        /// <summary>
        /// attackTime counts down from this value; a spread can only fire on the frame it is reset
        /// to the full value, so about once per second.
        /// </summary>
        private float maxAttackTime = 1.0f;
            
        private float attackTime = 0;

        /// <summary>
        /// Three fixed world spots for teleporting; the boss starts at the last one.
        /// </summary>
        private Vector2[] teleportLocation;

        private int medals;

        private int platinum;

        private int steel;

        protected int contactDamage;

        protected int currentHealth;

        protected int maxHealth;

        public bool IsAlive { get; private set; }

        protected Rectangle localBounds;

        protected FaceDirection direction = FaceDirection.Left;

        private Texture2D healthBar;
        private Texture2D healthBarBorder;
        
        private SoundEffect killedSound;
        SoundEffect sound_Laugh, sound_TooLate, sound_NeverStopMe, sound_NiceTry, sound_Pathetic;
        
        /// <summary>
        /// Arms the taunt and teleport for the current cycle; it is cleared when they happen and
        /// set again when teleportTimer wraps at 8 s.
        /// </summary>
        private bool playSound = true;

        public Boss6(Level level, Vector2 position, string spriteSet, int contactDamage)
        {
            this.level = level;
            this.position = Position;

            IsAlive = true;
            currentHealth = 100;
            this.contactDamage = contactDamage;

            LoadContent(spriteSet);
        }

        public void LoadContent(string spriteSet)
        {
            // Load font
            font = level.Content.Load<SpriteFont>("font24");

            arm = new GameObject(level.Content.Load<Texture2D>("Sprites/ShadowBoss/Arm"));

            // Turns spriteSet into a folder prefix, so each animation loads from
            // Sprites/<spriteSet>/<name>.
            spriteSet = "Sprites/" + spriteSet + "/";

            idleAnimation = new Animation(Level.Content.Load<Texture2D>(spriteSet + "Idle"), 0.15f, true);
            dieAnimation = new Animation(Level.Content.Load<Texture2D>(spriteSet + "Die"), 0.1f, false);
            beforeTeleportAnimation = new Animation(Level.Content.Load<Texture2D>(spriteSet + "BeforeTeleport"), 0.07f, false);
            afterTeleportAnimation = new Animation(Level.Content.Load<Texture2D>(spriteSet + "AfterTeleport"), 0.07f, false);

            sprite.PlayAnimation(idleAnimation);

            // The hit box is 35% of the idle frame width, centred, and as tall as 70% of the frame
            // width, with its bottom on the frame's bottom edge. For a 200x200 frame that gives
            // width 70, left 65, height 140 and top 60.
            int width = (int)(idleAnimation.FrameWidth * 0.35);
            int left = (idleAnimation.FrameWidth - width) / 2;
            int height = (int)(idleAnimation.FrameWidth * 0.7);
            int top = idleAnimation.FrameHeight - height;
            localBounds = new Rectangle(left, top, width, height);

            killedSound = Level.Content.Load<SoundEffect>("Sounds/ShadowBoss/Death");

            sound_Laugh = Level.Content.Load<SoundEffect>("Sounds/ShadowBoss/Boss01");
            sound_TooLate = Level.Content.Load<SoundEffect>("Sounds/ShadowBoss/Boss02");
            sound_NeverStopMe = Level.Content.Load<SoundEffect>("Sounds/ShadowBoss/Boss03");
            sound_NiceTry = Level.Content.Load<SoundEffect>("Sounds/ShadowBoss/Boss04");
            sound_Pathetic = Level.Content.Load<SoundEffect>("Sounds/ShadowBoss/Boss05");

            bullets = new GameObject[maxBullets];

            for (int i = 0; i < maxBullets; i++)
            {
                bullets[i] = new GameObject(level.Content.Load<Texture2D>("Sprites\\Bullet"));
            }

            healthBar = level.Content.Load<Texture2D>("Gui/healthBar");
            healthBarBorder = level.Content.Load<Texture2D>("Sprites/Level1Boss/boss_lifebar");

            this.MaxHealth = 100;

            teleportLocation = new Vector2[3];
            teleportLocation[0] = new Vector2(928, 672);
            teleportLocation[1] = new Vector2(1632, 480);
            teleportLocation[2] = new Vector2(2080, 672);

            position = teleportLocation[2];

            // The laugh plays only here; PlaySound never picks it.
            sound_Laugh.Play();

        }

        public void Update(GameTime gameTime)
        {
            // The spread timer and the teleport cycle use seconds, while UpdateBullets moves
            // bullets a fixed amount per call.
            float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;

            float distanceP, distanceC = 0;

            // After death Update stops here, so the aim, the cycle and the bullets freeze.
            if (!IsAlive)
            {
                currentAction = CurrentAction.Die;

                return;
            }

            // With no second player, distanceC stays 0 and is never compared.
            distanceP = DistanceBetween2DPlayerTarget(position, level.Player.Position);

            if (level.Player2 != null)
            {
                distanceC = DistanceBetween2DPlayerTarget(position, level.Player2.Position);
            }

            redTimer -= (float)gameTime.ElapsedGameTime.TotalSeconds;
            redTimer = MathHelper.Clamp(redTimer, 0f, this.redTimerMax);

            // With no Player2 the only player is the target; otherwise the strictly nearer one is,
            // so a tie goes to Player2. Each branch flips the sprite when the boss is right of its
            // target and aims the arm at it.
            if (level.Player2 == null)
            {
                float tempDistanceX = this.Position.X - level.Player.Position.X;

                if (tempDistanceX > 0)
                {
                    flip = SpriteEffects.FlipHorizontally;
                }
                else
                {
                    flip = SpriteEffects.None;
                }

                arm.rotation = RadianAngleBetween2DPlayerTarget(position, level.Player.Position);
                currentTarget = CurrentTarget.Simon;
            }
            else if (distanceP < distanceC)
            {
                float tempDistanceX = this.Position.X - level.Player.Position.X;

                if (tempDistanceX > 0)
                {
                    flip = SpriteEffects.FlipHorizontally;
                }
                else
                {
                    flip = SpriteEffects.None;
                }

                arm.rotation = RadianAngleBetween2DPlayerTarget(position, level.Player.Position);
                currentTarget = CurrentTarget.Simon;
            }
            else
            {
                float tempDistanceX = this.Position.X - level.Player2.Position.X;

                if (tempDistanceX > 0)
                {
                    flip = SpriteEffects.FlipHorizontally;
                }
                else
                {
                    flip = SpriteEffects.None;
                }

                arm.rotation = RadianAngleBetween2DPlayerTarget(position, level.Player2.Position);
                currentTarget = CurrentTarget.Lucke;
            }

            // The arm pivot sits 60 pixels above Position and 10 pixels toward the facing side.
            if (flip == SpriteEffects.FlipHorizontally)
            {
                arm.position = new Vector2(Position.X - 10, Position.Y - 60);
            }
            else
            {
                arm.position = new Vector2(Position.X + 10, Position.Y - 60);
            }

            // On the very first update attackTime goes from 0 to below 0 and is reset, so the boss
            // can fire at once.
            attackTime = attackTime - elapsed;

            if (attackTime <= 0)
            {
                attackTime = maxAttackTime;
            }

            // Up to 5 s is Attack, 5–6.5 s BeforeTeleport, 6.5–8 s AfterTeleport with a single
            // taunt and jump, then a reset at 8 s. A timer of exactly 5 or 6.5, and the resetting
            // frame, stay in Attack.
            teleportTimer += (float)gameTime.ElapsedGameTime.TotalSeconds;

            currentAction = CurrentAction.Attack;

            if (teleportTimer > 5 && teleportTimer < 6.5)
            {
                currentAction = CurrentAction.BeforeTeleport;
            }
            else if (teleportTimer > 6.5 && teleportTimer < 8)
            {
                // Next(3) picks one of the three spots, possibly the current one, and Next(4)
                // picks a taunt index 0–3.
                Random random = new Random();
                int number = random.Next(3);
                int randomSound = random.Next(4);

                // playSound limits the taunt and the teleport to one per cycle. It is re-enabled
                // only when the timer resets at 8 s.
                if (playSound && teleportTimer > 6.5f)
                {
                    PlaySound(randomSound);

                    playSound = false;

                    position = teleportLocation[number];
                }

                currentAction = CurrentAction.AfterTeleport;
            }
            else if (teleportTimer >= 8)
            {
                teleportTimer = 0;

                playSound = true;
            }

            // Bullets keep moving in every phase while the boss lives, not only during Attack.
            UpdateBullets();

            // The first free slot found triggers five FireBullet calls, which claim free slots in
            // order. With five free slots, that first pass fills the pool and later passes see
            // live bullets and skip them; calls that find no free slot do nothing.
            if (currentAction == CurrentAction.Attack && attackTime >= maxAttackTime)
            {
                foreach (GameObject element in bullets)
                {
                    if (!element.alive)
                    {
                        // With one player, it fires only while that player lives; with two, only
                        // at the chosen target, and only if that target lives.
                        if ((level.Player2 == null) && (level.Player.IsAlive == true))
                        {
                            currentTarget = CurrentTarget.Simon;

                            FireBullet(-0.10f);
                            FireBullet(-0.025f);
                            FireBullet(0.00f);
                            FireBullet(0.025f);
                            FireBullet(0.10f);
                        }
                        else if (level.Player2 != null)
                        {
                            if (currentTarget == CurrentTarget.Simon && (level.Player.IsAlive == true))
                            {
                                FireBullet(-0.10f);
                                FireBullet(-0.025f);
                                FireBullet(0.00f);
                                FireBullet(0.025f);
                                FireBullet(0.10f);
                            }

                            if (currentTarget == CurrentTarget.Lucke && (level.Player2.IsAlive == true))
                            {
                                FireBullet(-0.10f);
                                FireBullet(-0.025f);
                                FireBullet(0.00f);
                                FireBullet(0.025f);
                                FireBullet(0.10f);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Maps 0, 1 and 2 to three taunts; any other value, including the 3 that Update can pass,
        /// plays the last one.
        /// </summary>
        private void PlaySound(int randomSound)
        {
            if (randomSound == 0)
            {
                sound_NeverStopMe.Play();
            }
            else if (randomSound == 1)
            {
                sound_NiceTry.Play();
            }
            else if (randomSound == 2)
            {
                sound_TooLate.Play();
            }
            else
            {
                sound_Pathetic.Play();
            }
        }

        /// <summary>
        /// Atan2 takes X and Y swapped and the result is negated, so the angle is zero toward a
        /// target straight below. FireBullet adds PiOver2: a target straight right gives -PiOver2,
        /// plus PiOver2 is 0, which is the +X direction.
        /// </summary>
        float RadianAngleBetween2DPlayerTarget(Vector2 aPlayer, Vector2 aTarget)
        {
            return (float)-Math.Atan2(aTarget.X - aPlayer.X, aTarget.Y - aPlayer.Y);
        }

        /// <summary>
        /// Returns the straight-line distance and is used only to compare the two players against
        /// each other.
        /// </summary>
        float DistanceBetween2DPlayerTarget(Vector2 aPlayer, Vector2 aTarget)
        {
            return Vector2.Distance(aPlayer, aTarget);
        }

        /// <summary>
        /// Claims the first free slot and places it 50 pixels from the pivot along the aim. Its
        /// velocity is 10 pixels per update along the aim turned by spreadOffset radians (0.10 is
        /// about 5.7 degrees). A full pool leaves this call with no effect.
        /// </summary>
        public void FireBullet(float spreadOffset)
        {
            foreach (GameObject element in bullets)
            {
                if (!element.alive)
                {
                    attackTime = maxAttackTime;
                    element.alive = true;
                    element.position = new Vector2(arm.position.X + 50 * (float)Math.Cos(arm.rotation + MathHelper.PiOver2),
                        arm.position.Y + 50 * (float)Math.Sin(arm.rotation + MathHelper.PiOver2));
                    element.velocity = new Vector2((float)Math.Cos((arm.rotation + spreadOffset + MathHelper.PiOver2)),
                        (float)Math.Sin((arm.rotation + spreadOffset + MathHelper.PiOver2))) * 10;
                    break;
                }
            }
        }

        /// <summary>
        /// A live bullet is retired once its top-left point is outside level.screenRect, it touches
        /// a player, or it overlaps an impassable tile.
        /// </summary>
        public void UpdateBullets()
        {
            foreach (GameObject element in bullets)
            {
                if (element.alive)
                {
                    element.position = element.position + element.velocity;

                    if (!level.screenRect.Contains(new Point((int)element.position.X, (int)element.position.Y)))
                    {
                        element.alive = false;
                    }
                    else
                    {
                        // The first player is tested before the second, so a bullet damages at
                        // most one player per call; stealthed or dead players are passed through.
                        Rectangle bulletRectangle = new Rectangle((int)element.position.X, (int)element.position.Y, element.sprite.Width, element.sprite.Height);

                        if (level.Player.BoundingRectangle.Intersects(bulletRectangle) &&
                            level.Player.isStealth == false && level.Player.IsAlive)
                        {
                            // A hit costs one health, resets the regen timer, and sets the hit
                            // flag and the 0.33 s timer through the type name; health below 1
                            // calls OnKilled(true).
                            level.Player.regenTimer = 0;
                            level.Player.CurrentHealth -= 1;
                            Player.hitByAttack = true;
                            Player.timer = 0.33f;

                            if (level.Player.CurrentHealth < 1)
                            {
                                level.Player.OnKilled(true);
                            }

                            element.alive = false;
                        }
                        else if (level.Player2 != null &&
                            level.Player2.BoundingRectangle.Intersects(bulletRectangle) &&
                            level.Player2.isStealth == false && level.Player2.IsAlive)
                        {
                            level.Player2.regenTimer = 0;
                            level.Player2.CurrentHealth -= 1;
                            Player2.hitByAttack = true;
                            Player2.timer = 0.33f;

                            if (level.Player2.CurrentHealth < 1)
                            {
                                level.Player2.OnKilled(true);
                            }

                            element.alive = false;
                        }

                        // The tile test uses a smaller box that starts 6 pixels up and left of the
                        // bullet centre and is a quarter of the sprite size. With 40-pixel tiles,
                        // a box spanning x 85..95 gives left 2 and right ceil(95/40)-1 = 2.
                        Rectangle bulletRect = new Rectangle(bulletRectangle.Center.X - 6, bulletRectangle.Center.Y - 6,
                            bulletRectangle.Width / 4, bulletRectangle.Height / 4);

                        int left = (int)Math.Floor((float)bulletRect.Left / Tile.Width);
                        int right = (int)Math.Ceiling(((float)bulletRect.Right / Tile.Width)) - 1;
                        int top = (int)Math.Floor((float)bulletRect.Top / Tile.Height);
                        int bottom = (int)Math.Ceiling(((float)bulletRect.Bottom / Tile.Height)) - 1;

                        // Any impassable tile in that range retires the bullet, even after a
                        // player hit in the same call.
                        for (int y = top; y <= bottom; y++)
                        {
                            for (int x = left; x <= right; x++)
                            {
                                TileCollision collision = level.GetCollision(x, y);
                                // If this tile is collidable,
                                if (collision == TileCollision.Impassable && bulletRectangle.Intersects(bulletRect))
                                {
                                    element.alive = false;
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
            redTimer = 0;
            Random random = new Random();
            // Next(10) returns 0–9 and values up to 5 drop loot, so six deaths in ten leave an
            // Item at the hit box's left edge, 22 pixels above its bottom.
            int chance = random.Next(10);
            medals = 25;
            steel = 15;
            platinum = 6;

            int money = 325;

            if (chance <= 5)
            {
                level.items.Add(new Item(level, new Vector2(
                    this.BoundingRectangle.X, this.BoundingRectangle.Bottom - 22),
                    medals, steel, platinum, money));
            }

            // The kill goes to level.Player whichever player dealt the last hit.
            level.Player.killCount++;

            level.Player.AddEnemyParticles(this.position, 3);
        }

        public void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            Color color = Color.White;

            if (redTimer > 0f)
            {
                color = Color.Red;
            }

            if (currentAction == CurrentAction.Die)
            {
                sprite.PlayAnimation(dieAnimation);
            }
            else if (currentAction == CurrentAction.BeforeTeleport)
            {
                sprite.PlayAnimation(beforeTeleportAnimation);
            }
            else if (currentAction == CurrentAction.AfterTeleport)
            {
                sprite.PlayAnimation(afterTeleportAnimation);
            }
            else
            {
                sprite.PlayAnimation(idleAnimation);
            }

            // The arm shows only while a living boss is attacking, with the body's flip and tint.
            if (IsAlive && currentAction == CurrentAction.Attack)
            {
                spriteBatch.Draw(arm.sprite, arm.position, null, color, arm.rotation, arm.center, 1, flip, 0f);
            }

            sprite.Draw(gameTime, spriteBatch, Position, flip, color);

            // Bullets are hidden once the boss dies, but their alive flags are left as they are.
            foreach (GameObject element in bullets)
            {
                if (element.alive && IsAlive)
                {
                    spriteBatch.Draw(element.sprite, element.position, Color.White);
                }
            }

            // Adding the camera position keeps the bar fixed on screen, at the title-safe origin
            // plus 60,30; the bar is then drawn 400 pixels further right.
            Vector2 healthPosition = new Vector2(
                level.cameraPositionX +
                this.Level.ScreenManager.TitleSafe.X + 60,
                level.cameraPositionY + 
                this.Level.ScreenManager.TitleSafe.Y + 30);

            float healthWidth = 0;

            // The bar scales to 400 pixels: 60 of 100 health gives a 240-pixel source strip, so
            // the texture is cropped, not stretched.
            healthWidth = 400f * currentHealth / maxHealth;
            
            Rectangle source = new Rectangle(0, 0, (int)healthWidth, 50);

            if (IsAlive)
            {
                spriteBatch.Draw(healthBar, new Vector2(
                    healthPosition.X + 400.0f, healthPosition.Y), source, Color.Red);
                spriteBatch.Draw(healthBarBorder, new Vector2(
                    healthPosition.X + 400.0f, healthPosition.Y), Color.Red);
            }
        }
    }
}
