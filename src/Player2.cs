/*
 * Runs the second, gamepad-driven character that shares a Level with level.Player. Each Update
 * reads player-two input, runs the health, stealth and breath timers, applies physics and tile
 * collisions, counts down the melee attack, then moves a fixed pool of 36 projectiles and tests
 * them against each enemy list the Level holds. Many limits are copied from level.Player every
 * frame: max health, max stealth time, max ammo, weapon levels and unlocked items. GetInput sets
 * movement, isJumping and isClimbing, ApplyPhysics uses them through DoJump and HandleCollisions,
 * and Update clears them at the end. Draw and DrawHud render the body, arm, shots, particles, an
 * off-screen arrow and the HUD beside the camera, and OnKilled passes life accounting to
 * level.Player.
 */
using System;
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using GarlaRa;

namespace GarlaRa
{
    #region Player Initialization

    /// <summary>
    /// A second playable character driven by the gamepad of logical gamer Two and by the keyboard.
    /// Several damage and jump fields are static, so every instance shares them and any code can
    /// set them.
    /// </summary>
    internal class Player2
    {
        /// <summary>
        /// Seconds of breath left. It drains only while isInWater is true and the WaterBreather
        /// item is not selected, kills the player at zero, and refills to maxWaterTimer at once out
        /// of water.
        /// </summary>
        private float waterTimer;
        /// <summary>
        /// Set by HandleCollisions when any overlapped tile is Water. UpdateGuiElements, GetInput
        /// and DrawHud read the value from the last collision pass.
        /// </summary>
        public bool isInWater;
        private float maxWaterTimer = 8;
        /// <summary>
        /// Set by HandleCollisions for Lava or LavaTop tiles. UpdateGuiElements calls OnKilled
        /// whenever it is true.
        /// </summary>
        public bool isInLava;

        /// <summary>
        /// Value that Reset copies into respawnTimer.
        /// </summary>
        public float respawnTimerMax = 5;

        // player transport animations
        public Animation idleAnimation;
        Animation runAnimation;
        Animation ladderUpAnimation;
        Animation ladderDownAnimation;
        Animation jumpAnimation;
        Animation dieAnimation;
        Animation attackAnimation;
        Animation damageAnimation;
        Animation damageLaserAnimation;
        Animation iceSlideAnimation;
        Animation lavaAnimation;
        /// <summary>
        /// Facing direction: FlipHorizontally means facing right (positive X) and None means facing
        /// left. GetInput sets it from the aim and Draw sets it from velocity, and the arm offset,
        /// muzzle, melee box and breath meter all read it.
        /// </summary>
        SpriteEffects flip;
        /// <summary>
        /// Plays whichever Animation was passed to PlayAnimation last; Update, DoJump, DoAttack and
        /// OnKilled all choose animations through it within one frame.
        /// </summary>
        private AnimationPlayer sprite;

        // used for gamepad input
        GamePadState previousGamePadState = GamePad.GetState(LogicalGamer.GetPlayerIndex(LogicalGamerIndex.Two));

        Texture2D arrowTexture;
        /// <summary>
        /// Shared damage flags and countdowns. Update shows the damage or laser-damage animation
        /// while a flag is set and its timer is still positive. Draw hides the arm until both
        /// timers are below zero.
        /// </summary>
        public static bool hitByAttack;
        public static bool hitByLaser;
        public static float timer;
        public static float laserTimer;

        /// <summary>
        /// When true, GetInput reads no input at all and Draw tints the sprite gray.
        /// </summary>
        private bool IsRespawning;

        /// <summary>
        /// The aiming arm. Update moves it with the body, GetInput sets its rotation from the right
        /// stick, and every shot from either weapon leaves from its muzzle along its rotation.
        /// </summary>
        private GameObject arm;
        /// <summary>
        /// Drawn in place of the arm's own sprite once pistolLevel is above zero.
        /// </summary>
        Texture2D laserArm;
        /// <summary>
        /// Only its sprite is used: Draw shows it on the arm's position and rotation while the
        /// shotgun is selected.
        /// </summary>
        private GameObject shotgunArm;

        #region Player Properties

        /// <summary>
        /// Get the game level the player is in.
        /// </summary>
        public Level Level
        {
            get { return level; }
        }
        private Level level;

        public PlayerIndex? ControllingPlayer
        {
            get { return controllingPlayer; }
            internal set { controllingPlayer = value; }
        }
        private PlayerIndex? controllingPlayer;

        public float respawnTimer;

        /// <summary>
        /// Fixed pool of projectiles shared by both weapons. A slot whose alive flag is false is
        /// free. FireCannonBall claims the first free slot, and UpdateCannonBalls frees it when it
        /// leaves the screen, strikes a wall or hits a target without killing it.
        /// </summary>
        private GameObject[] cannonBalls;
        /// <summary>
        /// Cycled by the right shoulder button, wrapping from Shotgun back to Pistol. Damage and
        /// the one-shot roll read this field, so bullets already in flight take the damage of the
        /// weapon selected now.
        /// </summary>
        private CurrentWeapon currentWeapon;
        /// <summary>
        /// Chosen item. It changes how ice, water and double jumps behave, and the left shoulder
        /// button cycles it within the range level.Player.itemsUnlocked allows.
        /// </summary>
        public CurrentItem currentItem;
        /// <summary>
        /// Clamped to 0..maxAmmo every Update. Pistol shots spend it inside FireCannonBall, while
        /// shotgun blasts spend it in GetInput after all their pellets have been spawned.
        /// </summary>
        public int currentAmmo;
        /// <summary>
        /// Overwritten from level.Player.maxAmmo by UpdateGuiElements every frame, so the initial
        /// 12 holds only until the first update.
        /// </summary>
        public int maxAmmo = 12;
        /// <summary>
        /// Size of the projectile pool. No shot can spawn while all slots are alive.
        /// </summary>
        const int maxCannonBalls = 36;

        /// <summary>
        /// Effects owned by this player. Update queues finished systems in Garbage and Collect
        /// removes them after the loop, so the list does not shrink while it is being indexed.
        /// </summary>
        public CollectCollection<ParticleSystem> particleSystems;

        private Texture2D particleSmokeTexture;
        private Texture2D particleFireTexture;
        private Texture2D particleLightningTexture;
        private Texture2D particleCheckpointTexture;
        private Texture2D particleRespawnTexture;

        /// <summary>
        /// Gets or sets the player's position in the world.
        /// </summary>
        public Vector2 Position
        {
            get { return position; }
            set { position = value; }
        }
        private Vector2 position;

        /// <summary>
        /// Bottom edge of the bounds at the end of the previous HandleCollisions. A tile counts as
        /// landed on only if this value was at or above the tile's top.
        /// </summary>
        private float previousBottom;

        /// <summary>
        /// Gets or sets the player's velocity.
        /// </summary>
        public Vector2 Velocity
        {
            get { return velocity; }
            set { velocity = value; }
        }
        private Vector2 velocity;

        /// <summary>
        /// Gets whether or not the player's feet are on the ground.
        /// </summary>
        public bool IsOnGround
        {
            get { return isOnGround; }
        }
        private bool isOnGround;

        public bool IsClimbing
        {
            get { return isClimbing; }
        }
        private bool isClimbing;
        /// <summary>
        /// Holds isClimbing from the previous frame, because Update clears isClimbing each frame.
        /// ApplyPhysics uses it to zero vertical speed on the frame a climb ends, so gravity
        /// restarts from rest.
        /// </summary>
        private bool wasClimbing;

        /// <summary>
        /// Current user movement input.
        /// </summary>
        private Vector2 movement;

        // input configuration

        private const float MoveAcceleration = 14000.0f;
        /// <summary>
        /// Worked example at 60 updates a second: full input adds 14000 / 60 ≈ 233 to velocity.X
        /// each frame, and ground drag then keeps 58 percent. Speed settles where v = (v + 233) *
        /// 0.58, about 322 pixels per second; with air drag 0.65 it settles near 433. Both stay
        /// well below MaxMoveSpeed.
        /// </summary>
        private const float MaxMoveSpeed = 2500.0f;
        private const float GroundDragFactor = 0.58f;
        private const float AirDragFactor = 0.65f;

        /// <summary>
        /// Public and rewritten by HandleCollisions: 200 when the last tile it scans is Water, 600
        /// otherwise. With GravityAcceleration 3500, a fall reaches 600 pixels per second in about
        /// 0.17 seconds.
        /// </summary>
        public float MaxFallSpeed = 600;
        /// <summary>
        /// Largest distance in pixels from a tile's horizontal centre at which IsAlignedToLadder
        /// will snap the player onto a ladder.
        /// </summary>
        private const int LadderAlignment = 12;

        // Constants for controlling vertical movement
        private const float MaxJumpTime = 0.35f;
        /// <summary>
        /// Seconds that must pass before a jump may begin. OnKilled sets it to 0.1 and Update
        /// counts it down to 0. Because it is static, every instance shares it.
        /// </summary>
        public static float jumpDelay = 0.1f;
        /// <summary>
        /// During the first MaxJumpTime seconds, DoJump sets vertical speed to JumpLaunchVelocity *
        /// (1 - (t / MaxJumpTime)^JumpControlPower). At one 60 Hz frame, t ≈ 0.0167, so t / 0.35 ≈
        /// 0.048, and 0.048^0.14 ≈ 0.65, giving about -1390. The speed rises to 0 at t = 0.35.
        /// </summary>
        private const float JumpLaunchVelocity = -4000.0f;
        private const float GravityAcceleration = 3500.0f;
        private const float JumpControlPower = 0.14f;
        private const float MoveStickScale = 1.0f;
        private const Buttons JumpButton = Buttons.A;
        /// <summary>
        /// Air jumps used since last standing. The double jump needs this below 1, and Update
        /// clears it whenever isOnGround is true at the end of the frame.
        /// </summary>
        private int numberOfJumps;

        // Jumping state
        private bool isJumping;
        /// <summary>
        /// isJumping as it stood at the end of the last DoJump. Starting a jump from the ground, or
        /// a double jump, needs a fresh press, which means wasJumping must be false.
        /// </summary>
        private bool wasJumping;
        /// <summary>
        /// Seconds into the current jump. Zero means no jump is in progress, and the first frame of
        /// a jump plays the jump sound.
        /// </summary>
        private float jumpTime;

        // Attacking state
        public bool isAttacking;
        /// <summary>
        /// Melee countdown. Pressing X sets it to MaxAttackTime, DoAttack runs it down, and it is
        /// zeroed whenever isAttacking is false.
        /// </summary>
        private float AttackTime;
        private const float MaxAttackTime = 0.33f;

        /// <summary>
        /// Copied from level.Player every frame by UpdateGuiElements.
        /// </summary>
        public float maxStealthTime = 2;
        public bool isStealth;
        /// <summary>
        /// Seconds of stealth left. It drains while isStealth is true, recharges otherwise, and is
        /// clamped to 0..maxStealthTime. Reset empties it.
        /// </summary>
        private float stealthTime = 2;

        /// <summary>
        /// Collision box inside one sprite frame, measured from the frame's top-left corner.
        /// LoadContent computes it once from the idle animation, and every animation then shares
        /// it.
        /// </summary>
        private Rectangle localBounds;

        /// <summary>
        /// Gets a rectangle which bounds this player in world space.
        /// </summary>
        public Rectangle BoundingRectangle
        {
            get
            {
                // Moves the frame's top-left into world space by subtracting the sprite origin
                // from Position, then adds the localBounds offset. Rounding keeps the box on whole
                // pixels, matching the rounded Position that ApplyPhysics keeps.
                int left = (int)Math.Round(Position.X - sprite.Origin.X) + localBounds.X;
                int top = (int)Math.Round(Position.Y - sprite.Origin.Y) + localBounds.Y;

                return new Rectangle(left, top, localBounds.Width, localBounds.Height);
            }
        }

        /// <summary>
        /// A box the same size as the body, shifted one body width toward the facing side: to the
        /// right when flip is FlipHorizontally, and to the left otherwise.
        /// </summary>
        public Rectangle MeleeRectangle
        {
            get
            {
                int left = (int)Math.Round(Position.X - sprite.Origin.X) + localBounds.X;
                int top = (int)Math.Round(Position.Y - sprite.Origin.Y) + localBounds.Y;

                if (flip == SpriteEffects.FlipHorizontally)
                {
                    return new Rectangle(left + localBounds.Width, top, localBounds.Width, localBounds.Height);
                }
                else
                {
                    return new Rectangle(left - localBounds.Width, top, localBounds.Width, localBounds.Height);
                }
            }

        }

        /// <summary>
        /// Gets whether the player is dead
        /// </summary>
        public bool IsAlive
        {
            get { return isAlive; }
        }
        /// <summary>
        /// Cleared by OnKilled and set again by Reset.
        /// </summary>
        private bool isAlive;

        /// <summary>
        /// Replaced with level.Player.MaxHealth every frame in UpdateGuiElements. DrawHud divides
        /// by it.
        /// </summary>
        private int maxHealth = 3;
        private int currentHealth;
        /// <summary>
        /// Progress toward the next health point. UpdateGuiElements restores one point when it
        /// passes 10.
        /// </summary>
        public float regenTimer;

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

        #endregion

        #region Initialization

        /// <summary>
        /// Constructs a new player.
        /// </summary>
        public Player2(Level level, Vector2 position)
        {
            // level.Player is read here and in LoadContent and Reset, so the first player must
            // already be set on the level before this one is built.
            this.level = level;
            currentAmmo = level.Player.maxAmmo;
            // LoadContent must run before Reset, because Reset plays idleAnimation and adds to
            // particleSystems using the respawn texture.
            LoadContent();

            Reset(position);
        }

        /// <summary>
        /// Loads the player sprite sheet and sounds.
        /// </summary>
        public void LoadContent()
        {
            // Every asset is loaded through Level.Content, the level's content manager.
            arm = new GameObject(Level.Content.Load<Texture2D>("Sprites/Player2/gun_arm"));
            laserArm = Level.Content.Load<Texture2D>("Sprites/Player2/gun_arm_laser");
            shotgunArm = new GameObject(Level.Content.Load<Texture2D>("Sprites/Player2/shotgunArm"));

            cannonBalls = new GameObject[maxCannonBalls];

            // Each of the 36 slots gets its own GameObject with the bullet texture. FireCannonBall
            // reuses these slots and creates no new projectiles.
            for (int i = 0; i < maxCannonBalls; ++i)
            {
                cannonBalls[i] = new GameObject(Level.Content.Load<Texture2D>("Sprites\\Bullet"));
            }

            arrowTexture = Level.Content.Load<Texture2D>("Sprites/Player2/arrow");

            // Load animated textures.
            idleAnimation = new Animation(Level.Content.Load<Texture2D>("Sprites/Player2/Idle"), 0.1f, true);
            // Movement animations run at 0.1 seconds per frame and damage animations at 0.25.
            // Idle, run, ladder-up and ice-slide loop; the others play once.
            runAnimation = new Animation(Level.Content.Load<Texture2D>("Sprites/Player2/Run"), 0.1f, true);
            jumpAnimation = new Animation(Level.Content.Load<Texture2D>("Sprites/Player2/Jump"), 0.1f, false);
            dieAnimation = new Animation(Level.Content.Load<Texture2D>("Sprites/Player2/Die"), 0.1f, false);
            attackAnimation = new Animation(Level.Content.Load<Texture2D>("Sprites/Player2/Attack"), 0.1f, false);
            damageAnimation = new Animation(Level.Content.Load<Texture2D>("Sprites/Player2/Damage"), 0.25f, false);
            damageLaserAnimation = new Animation(Level.Content.Load<Texture2D>("Sprites/Player2/damageLaser"), 0.25f, false);
            ladderUpAnimation = new Animation(Level.Content.Load<Texture2D>("Sprites/Player2/ladderUp"), 0.15f, true);
            ladderDownAnimation = new Animation(Level.Content.Load<Texture2D>("Sprites/Player2/ladderDown"), 0.25f, false);
            iceSlideAnimation = new Animation(Level.Content.Load<Texture2D>("Sprites/Player2/iceSlide"), 0.15f, true);
            lavaAnimation = new Animation(Level.Content.Load<Texture2D>("Sprites/Player2/lava"), 0.07f, false);

            // Calculate bounds within texture size.
            int width = (int)(idleAnimation.FrameWidth * 0.4);
            // Example with a 64-pixel-wide idle frame: width = 25 (40 percent, truncated), left =
            // (64 - 25) / 2 = 19, height = 51 (80 percent of the frame width, not its height), and
            // top = FrameHeight - 51. The box is centred horizontally and rests on the bottom of
            // the frame.
            int left = (idleAnimation.FrameWidth - width) / 2;
            int height = (int)(idleAnimation.FrameWidth * 0.8);
            int top = idleAnimation.FrameHeight - height;
            localBounds = new Rectangle(left, top, width, height);

            // Load sounds.      
            killedSound = Level.Content.Load<SoundEffect>("Sounds/luckeDeath");
            jumpSound = Level.Content.Load<SoundEffect>("Sounds/PlayerJump");
            jumpSound2 = Level.Content.Load<SoundEffect>("Sounds/PlayerJump2");
            fallSound = Level.Content.Load<SoundEffect>("Sounds/luckeFall");
            pistolSound = Level.Content.Load<SoundEffect>("Sounds/pistol");
            shotgunSound = Level.Content.Load<SoundEffect>("Sounds/shotgun");
            itemSwitchSound = Level.Content.Load<SoundEffect>("Sounds/itemSwitch");
            weaponSwitchSound = Level.Content.Load<SoundEffect>("Sounds/weaponSwitch");
            dryFireSound = Level.Content.Load<SoundEffect>("Sounds/DryFire");
            checkpointSound = Level.Content.Load<SoundEffect>("Sounds/Checkpoint");

            particleSmokeTexture = level.Content.Load<Texture2D>("Sprites/smoke");
            particleFireTexture = level.Content.Load<Texture2D>("Sprites/particles_fire");
            particleLightningTexture = level.Content.Load<Texture2D>("Sprites/particles_lightning");
            particleCheckpointTexture = level.Content.Load<Texture2D>("Sprites/particles_checkpoint");
            particleRespawnTexture = level.Content.Load<Texture2D>("Sprites/particles_respawn");

            // Must exist before Reset, which adds the respawn effect to it.
            particleSystems = new CollectCollection<ParticleSystem>();

            // The starting item is the highest one unlocked, except that 4 or more unlocked items
            // still start on DoubleJump. With none unlocked, currentItem keeps the value it
            // already held.
            if (level.Player.itemsUnlocked == 1)
            {
                currentItem = CurrentItem.WaterBreather;
            }
            else if (level.Player.itemsUnlocked == 2)
            {
                currentItem = CurrentItem.SnowCleats;
            }
            else if (level.Player.itemsUnlocked >= 3)
            {
                currentItem = CurrentItem.DoubleJump;
            }
        }

        #region Sounds

        private SoundEffect killedSound;
        private SoundEffect jumpSound;
        private SoundEffect jumpSound2;
        private SoundEffect fallSound;
        private SoundEffect pistolSound;
        private SoundEffect shotgunSound;
        private SoundEffect weaponSwitchSound;
        private SoundEffect itemSwitchSound;
        private SoundEffect dryFireSound;
        private SoundEffect checkpointSound;

        #endregion

        /// <summary>
        /// Resets the player to life.
        /// </summary>
        /// <param name="position">The position to come to life at.</param>
        public void Reset(Vector2 position)
        {
            // Returns the player to life at the given spot. It clears motion, restarts the breath,
            // respawn and damage timers, and refills health from level.Player.
            Position = position;
            Velocity = Vector2.Zero;
            isAlive = true;
            sprite.PlayAnimation(idleAnimation);
            IsRespawning = false;
            respawnTimer = respawnTimerMax;
            waterTimer = maxWaterTimer;
            isInLava = false;
            // Stealth starts empty after a respawn and recharges at maxStealthTime / 8 per second.
            stealthTime = 0;
            // Health is refilled to the first player's maximum, not this instance's own maxHealth.
            CurrentHealth = level.Player.MaxHealth;
            // Zeroing the shared damage timers ends any damage animation for every instance.
            timer = 0;
            laserTimer = 0;
            IsRespawning = false;
            // The respawn effect appears 48 pixels above the given position.
            particleSystems.Add(new ParticleSystem(particleRespawnTexture, new Vector2(position.X, position.Y - 48), Vector2.Zero, 1, 128, 128, 2, 0.75f, 15, Color.White));
        }

        #endregion

        #region Update

        /// <summary>
        /// Handles input, performs physics, and animates the player sprite.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            // GetInput must run first: it fills movement, isJumping and isClimbing, which
            // ApplyPhysics consumes and the end of Update clears. UpdateGuiElements runs before
            // ApplyPhysics, so its water and lava checks see the flags from the previous frame's
            // collision pass.
            GetInput();
            UpdateGuiElements(gameTime);

            ApplyPhysics(gameTime);
            // DoAttack runs after physics so that, during an attack, its PlayAnimation call
            // replaces the jump animation DoJump may have chosen.
            DoAttack(gameTime);
            // Bullets move once per Update after the player, using the arm position set by the
            // previous Update.
            UpdateCannonBalls();

            // Finished systems are collected after the loop instead of being removed inside it, so
            // indices stay valid while updating.
            for (int i = 0; i < particleSystems.Count; i++)
            {
                particleSystems[i].Update((float)gameTime.ElapsedGameTime.TotalSeconds);
                if (!particleSystems[i].IsActive)
                {
                    particleSystems.Garbage.Add(particleSystems[i]);
                }
            }
            particleSystems.Collect();

            // Keeps the player at least 96 pixels inside both horizontal edges of the level. The
            // level's width in pixels is the first tile dimension times Tile.Width.
            position.X = MathHelper.Clamp(position.X, 96, (Level.tiles.GetLength(0) * Tile.Width) - 96);

            // Brings ammo back into range after any spending or restocking done elsewhere.
            currentAmmo = MathHelper.Clamp(currentAmmo, 0, maxAmmo);


            // The arm pivot sits 60 pixels above Position and 5 pixels toward the facing side.
            if (flip == SpriteEffects.FlipHorizontally)
            {
                arm.position = new Vector2(position.X + 5, position.Y - 60);
            }
            else
                arm.position = new Vector2(position.X - 5, position.Y - 60);

            // Later PlayAnimation calls in this block win over earlier ones. The order of priority
            // is laser damage, then damage, then attack or movement.
            if (IsAlive)
            {
                if (isAttacking)
                {
                    sprite.PlayAnimation(attackAnimation);
                }

                // On the ground, horizontal speed above 0.02 shows running, unless the tile below
                // is Ice and SnowCleats are not selected, which shows the slide. Standing still on
                // such ice also shows the slide.
                if (IsOnGround && !isAttacking)
                {
                    if (Math.Abs(Velocity.X) - 0.02f > 0)
                    {
                        if (Level.GetTileCollisionBelowPlayer(Level.Player2.Position) != TileCollision.Ice || (currentItem == CurrentItem.SnowCleats))
                        {
                            sprite.PlayAnimation(runAnimation);
                        }
                        else
                        {
                            sprite.PlayAnimation(iceSlideAnimation);
                        }
                    }
                    else if (Level.GetTileCollisionBelowPlayer(Level.Player2.Position) == TileCollision.Ice && (currentItem != CurrentItem.SnowCleats))
                    {
                        sprite.PlayAnimation(iceSlideAnimation);
                    }
                    else
                    {
                        sprite.PlayAnimation(idleAnimation);
                    }
                }
                else if (isClimbing)
                {
                    // On a ladder, vertical speed beyond 0.02 either way picks the down or up
                    // animation, and anything slower shows idle.
                    if (Velocity.Y - 0.02f > 0)
                        sprite.PlayAnimation(ladderDownAnimation);
                    else if (Velocity.Y - 0.02f < 0)
                        sprite.PlayAnimation(ladderUpAnimation);
                    else
                        sprite.PlayAnimation(idleAnimation);
                }

                // These shared timers keep falling below zero. Draw shows the arm only once both
                // are negative.
                timer -= (float)gameTime.ElapsedGameTime.TotalSeconds;
                laserTimer -= (float)gameTime.ElapsedGameTime.TotalSeconds;

                if (hitByAttack && timer > 0)
                {
                    sprite.PlayAnimation(damageAnimation);
                }

                if (hitByLaser && laserTimer > 0)
                {
                    sprite.PlayAnimation(damageLaserAnimation);
                }
                // Counts jumpDelay down to 0 and holds it there, so a jump may start about 0.1
                // seconds after OnKilled resets it.
                jumpDelay -= (float)gameTime.ElapsedGameTime.TotalSeconds;
                jumpDelay = MathHelper.Clamp(jumpDelay, 0f, 0.1f);
            }

            // Clear input.
            movement = Vector2.Zero;
            // isClimbing and isJumping are cleared every frame, so the next GetInput must assert
            // them again. wasClimbing keeps this frame's value for ApplyPhysics.
            wasClimbing = isClimbing;
            isClimbing = false;
            isJumping = false;
            // Touching the ground at the end of a frame restores the double jump.
            if (isOnGround)
            {
                numberOfJumps = 0;
            }
        }

        /// <summary>
        /// Syncs limits from level.Player, then advances health regeneration, the stealth meter and
        /// the breath timer, and kills the player for drowning or lava. It runs before physics each
        /// Update.
        /// </summary>
        public void UpdateGuiElements(GameTime gameTime)
        {
            maxHealth = level.Player.MaxHealth;
            maxStealthTime = level.Player.maxStealthTime;
            maxAmmo = level.Player.maxAmmo;

            // Regeneration runs at (maxHealth - 2) units per second and only while health is below
            // the maximum. With maxHealth 3, a point returns every 10 seconds; with 5, the rate is
            // 3 per second, about one point every 3.3 seconds.
            if (regenTimer < 10 && currentHealth != maxHealth)
            {
                regenTimer += (float)gameTime.ElapsedGameTime.TotalSeconds * (maxHealth - 2);
            }
            // Passing 10 restores one point, never above maxHealth, and restarts the count from 0.
            if (regenTimer > 10)
            {
                if (currentHealth < maxHealth)
                    currentHealth += 1;
                regenTimer = 0;
            }

            // Stealth drains one unit per second until empty, which switches it off. Out of
            // stealth, the meter refills at dt / 4 * maxStealthTime / 2, which is maxStealthTime /
            // 8 per second. It takes 8 seconds from empty to full whatever the maximum; with
            // maxStealthTime 2 that is 0.25 per second.
            if (isStealth)
            {
                if (stealthTime > 0)
                {
                    stealthTime -= (float)gameTime.ElapsedGameTime.TotalSeconds;
                }
                else
                {
                    isStealth = false;
                }
            }
            else
                stealthTime += ((((float)gameTime.ElapsedGameTime.TotalSeconds) / 4) * (maxStealthTime / 2));

            stealthTime = MathHelper.Clamp(stealthTime, 0, maxStealthTime);

            // Breath drains one unit per second while submerged without the WaterBreather, so with
            // maxWaterTimer 8 the player drowns after 8 seconds. Leaving the water, or selecting
            // the item, refills the timer at once.
            if (isInWater && currentItem != CurrentItem.WaterBreather)
            {
                waterTimer -= (float)gameTime.ElapsedGameTime.TotalSeconds;
                if (waterTimer <= 0)
                {
                    // Drowning counts as an enemy or hazard death, so the killed sound plays
                    // instead of the fall sound.
                    OnKilled(true);
                }
            }
            else
            {
                waterTimer = maxWaterTimer;
            }

            // Keeps the value in 0..maxWaterTimer for the breath meter DrawHud draws from it.
            waterTimer = MathHelper.Clamp(waterTimer, 0f, maxWaterTimer);

            // isInLava comes from the previous collision pass, so lava kills on the frame after it
            // is touched.
            if (isInLava)
            {
                OnKilled(true);
            }
        }
        

        /// <summary>
        /// Spawns one projectile from the arm muzzle. spreadOffset, in radians, tilts its direction
        /// away from the arm's aim. GetInput calls this once for a pistol shot and once per shotgun
        /// pellet.
        /// </summary>
        public void FireCannonBall(float spreadOffset)
        {
            // The sound is chosen before the pool search and plays even when no slot is free.
            // Pistol with ammo plays the pistol sound, and pistol without ammo falls through to
            // dry fire. Shotgun plays its sound only when ammo covers the cost for the current
            // shotgunLevel (3, 4 or 2, matching GetInput), and once per pellet.
            if (currentWeapon == CurrentWeapon.Pistol && currentAmmo > 0)
            {
                pistolSound.Play();
            }
            else if (currentWeapon == CurrentWeapon.Shotgun)
            {
                if ((level.Player.shotgunLevel <= 1 && currentAmmo >= 3) ||
                    (level.Player.shotgunLevel == 2 && currentAmmo >= 4) ||
                    (level.Player.shotgunLevel >= 3 && currentAmmo >= 2))
                {
                    shotgunSound.Play();
                }
            }
            else
            {
                dryFireSound.Play();
            }

            foreach (GameObject cannonBall in cannonBalls)
            {
                if (currentWeapon == CurrentWeapon.Pistol)
                {
                    // Claims the first free slot, and only while ammo remains. Ammo is spent here
                    // for the pistol.
                    if (!cannonBall.alive && currentAmmo > 0)
                    {
                        // From pistolLevel 3, a shot spends ammo only when Next(20) returns 3 or
                        // more, which is 17 chances in 20. The other 3 in 20, or 15 percent, are
                        // free.
                        if (level.Player.pistolLevel >= 3)
                        {
                            Random rng = new Random();
                            int number = rng.Next(20);
                            if (number >= 3)
                                currentAmmo -= 1;
                        }
                        else
                        {
                            currentAmmo -= 1;
                        }


                        currentAmmo = MathHelper.Clamp(currentAmmo, 0, maxAmmo);

                        // The weapon is stored on the slot and picks its trail particles in
                        // UpdateCannonBalls.
                        cannonBall.alive = true;
                        cannonBall.weapon = CurrentWeapon.Pistol;
                        // The muzzle sits 40 pixels from the arm pivot along the arm and 5 pixels
                        // higher. Facing left with the arm level (rotation -π/2), cos(0) = 1 puts
                        // the shot at arm.X - 40; facing right (rotation π/2) puts it at arm.X +
                        // 40.
                        if (flip == SpriteEffects.None)
                        {
                            cannonBall.position = new Vector2(arm.position.X - 40 * (float)Math.Cos(arm.rotation + MathHelper.PiOver2), arm.position.Y - 5 - 40 * (float)Math.Sin(arm.rotation + MathHelper.PiOver2));
                        }
                        else
                        {
                            cannonBall.position = new Vector2(arm.position.X + 40 * (float)Math.Cos(arm.rotation - MathHelper.PiOver2), arm.position.Y - 5 + 40 * (float)Math.Sin(arm.rotation - MathHelper.PiOver2));
                        }
                        // Speed is 15 pixels per update along rotation ± π/2 plus the spread.
                        // Facing right, rotation π/2 gives angle 0 and velocity (15, 0). Facing
                        // left, rotation -π/2 gives -(cos 0, sin 0) * 15 = (-15, 0). With flip
                        // set, rotation 0 (stick straight up) gives angle -π/2 and velocity (0,
                        // -15), upward on screen.
                        if (flip == SpriteEffects.FlipHorizontally)
                        {
                            cannonBall.velocity = new Vector2((float)Math.Cos(arm.rotation + spreadOffset - MathHelper.PiOver2), (float)Math.Sin(arm.rotation + spreadOffset - MathHelper.PiOver2)) * 15;
                        }
                        else
                        {
                            cannonBall.velocity = new Vector2(-(float)Math.Cos(arm.rotation + spreadOffset + MathHelper.PiOver2), -(float)Math.Sin(arm.rotation + spreadOffset + MathHelper.PiOver2)) * 15;
                        }

                        // One call fills at most one slot.
                        break;
                    }
                }

                // Ammo is not subtracted here. GetInput subtracts the whole blast's cost after its
                // calls, so each pellet only needs currentAmmo above zero and a free slot.
                if (currentWeapon == CurrentWeapon.Shotgun)
                {
                    if (!cannonBall.alive && currentAmmo > 0)
                    {
                        currentAmmo = MathHelper.Clamp(currentAmmo, 0, maxAmmo);

                        cannonBall.alive = true;
                        cannonBall.weapon = CurrentWeapon.Shotgun;
                        if (flip == SpriteEffects.None)
                        {
                            cannonBall.position = new Vector2(arm.position.X - 40 * (float)Math.Cos(arm.rotation + MathHelper.PiOver2), arm.position.Y - 5 - 40 * (float)Math.Sin(arm.rotation + MathHelper.PiOver2));
                        }
                        else
                        {
                            cannonBall.position = new Vector2(arm.position.X + 40 * (float)Math.Cos(arm.rotation - MathHelper.PiOver2), arm.position.Y - 5 + 40 * (float)Math.Sin(arm.rotation - MathHelper.PiOver2));
                        }
                        if (flip == SpriteEffects.FlipHorizontally)
                        {
                            cannonBall.velocity = new Vector2((float)Math.Cos(arm.rotation + spreadOffset - MathHelper.PiOver2), (float)Math.Sin(arm.rotation + spreadOffset - MathHelper.PiOver2)) * 15;
                        }
                        else
                        {
                            cannonBall.velocity = new Vector2(-(float)Math.Cos(arm.rotation + spreadOffset + MathHelper.PiOver2), -(float)Math.Sin(arm.rotation + spreadOffset + MathHelper.PiOver2)) * 15;
                        }
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Moves live projectiles, leaves trail particles, and resolves hits against enemies,
        /// bosses and solid tiles. Nothing runs while the player is dead, so live projectiles are
        /// then neither moved nor tested.
        /// </summary>
        public void UpdateCannonBalls()
        {
            if (isAlive)
            {
                foreach (GameObject cannonBall in cannonBalls)
                {
                    if (cannonBall.alive)
                    {
                        // Velocity is added once per update and is not scaled by elapsed time, so
                        // speed depends on the update rate.
                        cannonBall.position += cannonBall.velocity;

                        // Each live bullet adds one short particle system per frame: fire for
                        // pistol shots and lightning for shotgun pellets. Lifetime is a random
                        // value capped at 0.25 seconds.
                        if (cannonBall.weapon == CurrentWeapon.Pistol)
                        {
                            particleSystems.Add(new ParticleSystem(particleFireTexture, new Vector2(cannonBall.position.X + particleFireTexture.Width / 2, cannonBall.position.Y + particleFireTexture.Height / 2), Vector2.Zero, 4, 16, 32, Math.Min(0.25f, (float)level.random.NextDouble()), 1, 1, Color.White));
                        }
                        else
                        {
                            particleSystems.Add(new ParticleSystem(particleLightningTexture, new Vector2(cannonBall.position.X + particleLightningTexture.Width / 2, cannonBall.position.Y + particleLightningTexture.Height / 2), Vector2.Zero, 4, 8, 16, Math.Min(0.25f, (float)level.random.NextDouble()), 1, 1, Color.White));
                        }

                        // Only the bullet's top-left point is tested against the screen rectangle.
                        // Leaving the screen frees the slot, and no hits are checked that frame.
                        if (!this.Level.screenRect.Contains(new Point((int)cannonBall.position.X, (int)cannonBall.position.Y)))

                            cannonBall.alive = false;
                        else
                        {
                            // The hit box is four times the sprite in each dimension, centred on
                            // position. An 8x8 sprite, for example, gives a 32x32 box from
                            // position - 16.
                            Rectangle cannonBallRectangle = new Rectangle((int)cannonBall.position.X - (cannonBall.sprite.Width * 2), (int)cannonBall.position.Y - (cannonBall.sprite.Height * 2), cannonBall.sprite.Width * 4, cannonBall.sprite.Height * 4);

                            // Rule for each ordinary enemy list below: a pistol bullet may kill
                            // outright through OneShotKill; otherwise BulletDamage is subtracted,
                            // and below 1 health the enemy dies and level.Player spawns its
                            // particles. A kill breaks out of that list but leaves the bullet
                            // alive, so it goes on to the next lists and later frames. A hit that
                            // does not kill frees the bullet.
                            foreach (Hammerbot hammerbot in this.Level.hammerbot)
                            {
                                if (cannonBallRectangle.Intersects(hammerbot.BoundingRectangle) && hammerbot.IsAlive)
                                {
                                    // Reads currentWeapon, the weapon selected now, rather than
                                    // the bullet's own weapon field.
                                    if (currentWeapon == CurrentWeapon.Pistol && OneShotKill())
                                    {
                                        hammerbot.OnKilled();
                                        level.Player.AddEnemyParticles(hammerbot.Position, 0);
                                        break;
                                    }

                                    hammerbot.CurrentHealth -= BulletDamage(currentWeapon);

                                    if (hammerbot.CurrentHealth < 1)
                                    {
                                        hammerbot.OnKilled();
                                        level.Player.AddEnemyParticles(hammerbot.Position, 0);
                                        break;
                                    }
                                    else
                                    {
                                        cannonBall.alive = false;
                                    }
                                }
                            }

                            // Same hit rule as the list above, applied to sniperbots.
                            foreach (Sniperbot sniperbot in this.Level.sniperbot)
                            {
                                if (cannonBallRectangle.Intersects(sniperbot.BoundingRectangle) && sniperbot.IsAlive)
                                {
                                    if (currentWeapon == CurrentWeapon.Pistol && OneShotKill())
                                    {
                                        sniperbot.OnKilled();
                                        level.Player.AddEnemyParticles(sniperbot.Position, 0);
                                        break;
                                    }

                                    sniperbot.CurrentHealth -= BulletDamage(currentWeapon);

                                    if (sniperbot.CurrentHealth < 1)
                                    {
                                        sniperbot.OnKilled();
                                        level.Player.AddEnemyParticles(sniperbot.Position, 0);
                                        break;
                                    }
                                    else
                                    {
                                        cannonBall.alive = false;
                                    }
                                }
                            }

                            // Same hit rule, applied to wrenchbots.
                            foreach (Wrenchbot wrenchbot in this.Level.wrenchbot)
                            {
                                if (cannonBallRectangle.Intersects(wrenchbot.BoundingRectangle) && wrenchbot.IsAlive)
                                {
                                    if (currentWeapon == CurrentWeapon.Pistol && OneShotKill())
                                    {
                                        wrenchbot.OnKilled();
                                        level.Player.AddEnemyParticles(wrenchbot.Position, 0);
                                        break;
                                    }

                                    wrenchbot.CurrentHealth -= BulletDamage(currentWeapon);

                                    if (wrenchbot.CurrentHealth < 1)
                                    {
                                        wrenchbot.OnKilled();
                                        level.Player.AddEnemyParticles(wrenchbot.Position, 0);
                                        break;
                                    }
                                    else
                                        cannonBall.alive = false;
                                }
                            }

                            // Same hit rule, applied to cops.
                            foreach (Cop cop in this.Level.cop)
                            {
                                if (cannonBallRectangle.Intersects(cop.BoundingRectangle) && cop.IsAlive)
                                {
                                    if (currentWeapon == CurrentWeapon.Pistol && OneShotKill())
                                    {
                                        cop.OnKilled();
                                        level.Player.AddEnemyParticles(cop.Position, 0);
                                        break;
                                    }

                                    cop.CurrentHealth -= BulletDamage(currentWeapon);

                                    if (cop.CurrentHealth < 1)
                                    {
                                        cop.OnKilled();
                                        level.Player.AddEnemyParticles(cop.Position, 0);
                                        break;
                                    }
                                    else
                                        cannonBall.alive = false;
                                }
                            }

                            // Bosses have no one-shot chance. Each hit restarts redTimer,
                            // subtracts BulletDamage and frees the bullet, and a killed boss gets
                            // no particles here.
                            foreach (Boss1 boss in this.Level.boss1)
                            {
                                if (cannonBallRectangle.Intersects(boss.BoundingRectangle) && boss.IsAlive)
                                {
                                    boss.redTimer = boss.redTimerMax;
                                    boss.CurrentHealth -= BulletDamage(currentWeapon);

                                    if (boss.CurrentHealth < 1)
                                    {
                                        boss.OnKilled();
                                    }

                                    cannonBall.alive = false;
                                }
                            }

                            // This boss is hit only through its four pipes, tested in an else-if
                            // chain, so a bullet damages at most one pipe per frame. Once all four
                            // pipes are down, the boss is killed; this is checked every frame
                            // while it is alive, even without a hit.
                            foreach (Boss2 boss in this.Level.boss2)
                            {
                                if (boss.IsAlive)
                                {
                                    // Hit boxes are trimmed from the pipe rectangles. Left pipes
                                    // lose 64 pixels of width. Right pipes shift 64 pixels right
                                    // and lose 32. Top pipes lose 64 pixels of height and bottom
                                    // pipes 48.
                                    Rectangle pipeTopLeftRectangle = new Rectangle(boss.pipeTopLeft.rectangle.X, boss.pipeTopLeft.rectangle.Y, boss.pipeTopLeft.rectangle.Width - 64, boss.pipeTopLeft.rectangle.Height - 64);
                                    Rectangle pipeBottomLeftRectangle = new Rectangle(boss.pipeBottomLeft.rectangle.X, boss.pipeBottomLeft.rectangle.Y, boss.pipeBottomLeft.rectangle.Width - 64, boss.pipeBottomLeft.rectangle.Height - 48);
                                    Rectangle pipeTopRightRectangle = new Rectangle(boss.pipeTopRight.rectangle.X + 64, boss.pipeTopRight.rectangle.Y, boss.pipeTopRight.rectangle.Width - 32, boss.pipeTopRight.rectangle.Height - 64);
                                    Rectangle pipeBottomRightRectangle = new Rectangle(boss.pipeBottomRight.rectangle.X + 64, boss.pipeBottomRight.rectangle.Y, boss.pipeBottomRight.rectangle.Width - 32, boss.pipeBottomRight.rectangle.Height - 48);

                                    if (cannonBallRectangle.Intersects(pipeTopLeftRectangle) && boss.pipeTopLeft.alive)
                                    {
                                        boss.redTimer = boss.redTimerMax;
                                        boss.pipeTopLeft.health -= BulletDamage(currentWeapon);

                                        if (boss.pipeTopLeft.health < 1)
                                        {
                                            boss.pipeTopLeft.alive = false;
                                        }

                                        cannonBall.alive = false;
                                    }

                                    else if (cannonBallRectangle.Intersects(pipeBottomLeftRectangle) && boss.pipeBottomLeft.alive)
                                    {
                                        boss.redTimer = boss.redTimerMax;
                                        boss.pipeBottomLeft.health -= BulletDamage(currentWeapon);

                                        if (boss.pipeBottomLeft.health < 1)
                                        {
                                            boss.pipeBottomLeft.alive = false;
                                        }

                                        cannonBall.alive = false;
                                    }

                                    else if (cannonBallRectangle.Intersects(pipeTopRightRectangle) && boss.pipeTopRight.alive)
                                    {
                                        boss.redTimer = boss.redTimerMax;
                                        boss.pipeTopRight.health -= BulletDamage(currentWeapon);

                                        if (boss.pipeTopRight.health < 1)
                                        {
                                            boss.pipeTopRight.alive = false;
                                        }

                                        cannonBall.alive = false;
                                    }

                                    else if (cannonBallRectangle.Intersects(pipeBottomRightRectangle) && boss.pipeBottomRight.alive)
                                    {
                                        boss.redTimer = boss.redTimerMax;
                                        boss.pipeBottomRight.health -= BulletDamage(currentWeapon);

                                        if (boss.pipeBottomRight.health < 1)
                                        {
                                            boss.pipeBottomRight.alive = false;
                                        }

                                        cannonBall.alive = false;
                                    }

                                    if (!boss.pipeBottomLeft.alive && !boss.pipeBottomRight.alive && !boss.pipeTopLeft.alive && !boss.pipeTopRight.alive)
                                    {
                                        boss.OnKilled();
                                    }
                                }
                            }

                            // Same hit rule as the ordinary enemies above, applied to snowplows.
                            foreach (Snowplow snowplow in this.Level.snowplow)
                            {
                                if (cannonBallRectangle.Intersects(snowplow.BoundingRectangle) && snowplow.IsAlive)
                                {
                                    if (currentWeapon == CurrentWeapon.Pistol && OneShotKill())
                                    {
                                        snowplow.OnKilled();
                                        level.Player.AddEnemyParticles(snowplow.Position, 0);
                                        break;
                                    }

                                    snowplow.CurrentHealth -= BulletDamage(currentWeapon);

                                    if (snowplow.CurrentHealth < 1)
                                    {
                                        snowplow.OnKilled();
                                        level.Player.AddEnemyParticles(snowplow.Position, 0);
                                        break;
                                    }
                                    else
                                    {
                                        cannonBall.alive = false;
                                    }
                                }
                            }

                            // Same hit rule, applied to eskimos.
                            foreach (Eskimo eskimo in this.Level.eskimo)
                            {
                                if (cannonBallRectangle.Intersects(eskimo.BoundingRectangle) && eskimo.IsAlive)
                                {
                                    if (currentWeapon == CurrentWeapon.Pistol && OneShotKill())
                                    {
                                        eskimo.OnKilled();
                                        level.Player.AddEnemyParticles(eskimo.Position, 0);
                                        break;
                                    }

                                    eskimo.CurrentHealth -= BulletDamage(currentWeapon);

                                    if (eskimo.CurrentHealth < 1)
                                    {
                                        eskimo.OnKilled();
                                        level.Player.AddEnemyParticles(eskimo.Position, 0);
                                        break;
                                    }
                                    else
                                        cannonBall.alive = false;
                                }
                            }

                            // Same hit rule, applied to monsters.
                            foreach (Monster monster in this.Level.monster)
                            {
                                if (cannonBallRectangle.Intersects(monster.BoundingRectangle) && monster.IsAlive)
                                {
                                    if (currentWeapon == CurrentWeapon.Pistol && OneShotKill())
                                    {
                                        monster.OnKilled();
                                        level.Player.AddEnemyParticles(monster.Position, 0);
                                        break;
                                    }

                                    monster.CurrentHealth -= BulletDamage(currentWeapon);

                                    if (monster.CurrentHealth < 1)
                                    {
                                        monster.OnKilled();
                                        level.Player.AddEnemyParticles(monster.Position, 0);
                                        break;
                                    }
                                    else
                                        cannonBall.alive = false;
                                }
                            }

                            // Same hit rule, applied to gasmasks.
                            foreach (Gasmask gasmask in this.Level.gasmask)
                            {
                                if (cannonBallRectangle.Intersects(gasmask.BoundingRectangle) && gasmask.IsAlive)
                                {
                                    if (currentWeapon == CurrentWeapon.Pistol && OneShotKill())
                                    {
                                        gasmask.OnKilled();
                                        level.Player.AddEnemyParticles(gasmask.Position, 0);
                                        break;
                                    }

                                    gasmask.CurrentHealth -= BulletDamage(currentWeapon);

                                    if (gasmask.CurrentHealth < 1)
                                    {
                                        gasmask.OnKilled();
                                        level.Player.AddEnemyParticles(gasmask.Position, 0);
                                        break;
                                    }
                                    else
                                        cannonBall.alive = false;
                                }
                            }

                            // Same hit rule, applied to minecarts.
                            foreach (Minecart minecart in this.Level.minecart)
                            {
                                if (cannonBallRectangle.Intersects(minecart.BoundingRectangle) && minecart.IsAlive)
                                {
                                    if (currentWeapon == CurrentWeapon.Pistol && OneShotKill())
                                    {
                                        minecart.OnKilled();
                                        level.Player.AddEnemyParticles(minecart.Position, 0);
                                        break;
                                    }

                                    minecart.CurrentHealth -= BulletDamage(currentWeapon);

                                    if (minecart.CurrentHealth < 1)
                                    {
                                        minecart.OnKilled();
                                        level.Player.AddEnemyParticles(minecart.Position, 0);
                                        break;
                                    }
                                    else
                                        cannonBall.alive = false;
                                }
                            }

                            // This boss takes damage through its barricade rectangle rather than a
                            // bounding box.
                            foreach (Boss3 boss in this.Level.boss3)
                            {
                                if (cannonBallRectangle.Intersects(boss.barricade.rectangle) && boss.IsAlive)
                                {
                                    boss.redTimer = boss.redTimerMax;
                                    boss.CurrentHealth -= BulletDamage(currentWeapon);

                                    if (boss.CurrentHealth < 1)
                                    {
                                        boss.OnKilled();
                                    }

                                    cannonBall.alive = false;
                                }
                            }

                            // Same hit rule as the ordinary enemies, applied to tikis.
                            foreach (Tiki tiki in this.Level.tiki)
                            {
                                if (cannonBallRectangle.Intersects(tiki.BoundingRectangle) && tiki.IsAlive)
                                {
                                    if (currentWeapon == CurrentWeapon.Pistol && OneShotKill())
                                    {
                                        tiki.OnKilled();
                                        level.Player.AddEnemyParticles(tiki.Position, 0);
                                        break;
                                    }

                                    tiki.CurrentHealth -= BulletDamage(currentWeapon);

                                    if (tiki.CurrentHealth < 1)
                                    {
                                        tiki.OnKilled();
                                        level.Player.AddEnemyParticles(tiki.Position, 0);
                                        break;
                                    }
                                    else
                                        cannonBall.alive = false;
                                }
                            }

                            // Same hit rule, applied to pygmies.
                            foreach (Pygmy pygmy in this.Level.pygmy)
                            {
                                if (cannonBallRectangle.Intersects(pygmy.BoundingRectangle) && pygmy.IsAlive)
                                {
                                    if (currentWeapon == CurrentWeapon.Pistol && OneShotKill())
                                    {
                                        pygmy.OnKilled();
                                        level.Player.AddEnemyParticles(pygmy.Position, 0);
                                        break;
                                    }

                                    pygmy.CurrentHealth -= BulletDamage(currentWeapon);

                                    if (pygmy.CurrentHealth < 1)
                                    {
                                        pygmy.OnKilled();
                                        level.Player.AddEnemyParticles(pygmy.Position, 0);
                                        break;
                                    }
                                    else
                                        cannonBall.alive = false;
                                }
                            }

                            // Same hit rule, applied to monkees.
                            foreach (Monkee monkee in this.Level.monkee)
                            {
                                if (cannonBallRectangle.Intersects(monkee.BoundingRectangle) && monkee.IsAlive)
                                {
                                    if (currentWeapon == CurrentWeapon.Pistol && OneShotKill())
                                    {
                                        monkee.OnKilled();
                                        level.Player.AddEnemyParticles(monkee.Position, 0);
                                        break;
                                    }

                                    monkee.CurrentHealth -= BulletDamage(currentWeapon);

                                    if (monkee.CurrentHealth < 1)
                                    {
                                        monkee.OnKilled();
                                        level.Player.AddEnemyParticles(monkee.Position, 0);
                                        break;
                                    }
                                    else
                                        cannonBall.alive = false;
                                }
                            }

                            // The head frees a bullet without damage, and the gas rectangle takes
                            // damage. The two tests are independent, so a bullet overlapping both
                            // in one frame still deals damage.
                            foreach (Boss4 boss in this.Level.boss4)
                            {
                                if (cannonBallRectangle.Intersects(boss.HeadRectangle) && boss.IsAlive)
                                {
                                    cannonBall.alive = false;
                                }

                                if (cannonBallRectangle.Intersects(boss.GasRectangle) && boss.IsAlive)
                                {
                                    boss.redTimer = boss.redTimerMax;
                                    boss.CurrentHealth -= BulletDamage(currentWeapon);

                                    if (boss.CurrentHealth < 1)
                                    {
                                        boss.OnKilled();
                                    }

                                    cannonBall.alive = false;
                                }
                            }

                            // Same hit rule as the ordinary enemies, applied to climbers.
                            foreach (Climber climber in this.Level.climber)
                            {
                                if (cannonBallRectangle.Intersects(climber.BoundingRectangle) && climber.IsAlive)
                                {
                                    if (currentWeapon == CurrentWeapon.Pistol && OneShotKill())
                                    {
                                        climber.OnKilled();
                                        level.Player.AddEnemyParticles(climber.Position, 0);
                                        break;
                                    }

                                    climber.CurrentHealth -= BulletDamage(currentWeapon);

                                    if (climber.CurrentHealth < 1)
                                    {
                                        climber.OnKilled();
                                        level.Player.AddEnemyParticles(climber.Position, 0);
                                        break;
                                    }
                                    else
                                        cannonBall.alive = false;
                                }
                            }

                            // Same hit rule, applied to rockets.
                            foreach (Rocket rocket in this.Level.rocket)
                            {
                                if (cannonBallRectangle.Intersects(rocket.BoundingRectangle) && rocket.IsAlive)
                                {
                                    if (currentWeapon == CurrentWeapon.Pistol && OneShotKill())
                                    {
                                        rocket.OnKilled();
                                        level.Player.AddEnemyParticles(rocket.Position, 0);
                                        break;
                                    }

                                    rocket.CurrentHealth -= BulletDamage(currentWeapon);

                                    if (rocket.CurrentHealth < 1)
                                    {
                                        rocket.OnKilled();
                                        level.Player.AddEnemyParticles(rocket.Position, 0);
                                        break;
                                    }
                                    else
                                        cannonBall.alive = false;
                                }
                            }

                            // Same hit rule, applied to sherpas.
                            foreach (Sherpa sherpa in this.Level.sherpa)
                            {
                                if (cannonBallRectangle.Intersects(sherpa.BoundingRectangle) && sherpa.IsAlive)
                                {
                                    if (currentWeapon == CurrentWeapon.Pistol && OneShotKill())
                                    {
                                        sherpa.OnKilled();
                                        level.Player.AddEnemyParticles(sherpa.Position, 0);
                                        break;
                                    }

                                    sherpa.CurrentHealth -= BulletDamage(currentWeapon);

                                    if (sherpa.CurrentHealth < 1)
                                    {
                                        sherpa.OnKilled();
                                        level.Player.AddEnemyParticles(sherpa.Position, 0);
                                        break;
                                    }
                                    else
                                        cannonBall.alive = false;
                                }
                            }

                            // Same hit rule, applied to snorkels.
                            foreach (Snorkel snorkel in this.Level.snorkel)
                            {
                                if (cannonBallRectangle.Intersects(snorkel.BoundingRectangle) && snorkel.IsAlive)
                                {
                                    if (currentWeapon == CurrentWeapon.Pistol && OneShotKill())
                                    {
                                        snorkel.OnKilled();
                                        level.Player.AddEnemyParticles(snorkel.Position, 0);
                                        break;
                                    }

                                    snorkel.CurrentHealth -= BulletDamage(currentWeapon);

                                    if (snorkel.CurrentHealth < 1)
                                    {
                                        snorkel.OnKilled();
                                        level.Player.AddEnemyParticles(snorkel.Position, 0);
                                        break;
                                    }
                                    else
                                        cannonBall.alive = false;
                                }
                            }

                            // Besides redTimer, this boss also restarts hitTimer on every hit.
                            foreach (Boss5 boss in this.Level.boss5)
                            {
                                if (cannonBallRectangle.Intersects(boss.BoundingRectangle) && boss.IsAlive)
                                {
                                    boss.redTimer = boss.redTimerMax;
                                    boss.hitTimer = boss.hitTimerMax;
                                    boss.CurrentHealth -= BulletDamage(currentWeapon);

                                    if (boss.CurrentHealth < 1)
                                    {
                                        boss.OnKilled();
                                    }

                                    cannonBall.alive = false;
                                }
                            }

                            // Same hit rule as the ordinary enemies, applied to trashbots.
                            foreach (Trashbot trashbot in this.Level.trashbot)
                            {
                                if (cannonBallRectangle.Intersects(trashbot.BoundingRectangle) && trashbot.IsAlive)
                                {
                                    if (currentWeapon == CurrentWeapon.Pistol && OneShotKill())
                                    {
                                        trashbot.OnKilled();
                                        level.Player.AddEnemyParticles(trashbot.Position, 0);
                                        break;
                                    }

                                    trashbot.CurrentHealth -= BulletDamage(currentWeapon);

                                    if (trashbot.CurrentHealth < 1)
                                    {
                                        trashbot.OnKilled();
                                        level.Player.AddEnemyParticles(trashbot.Position, 0);
                                        break;
                                    }
                                    else
                                        cannonBall.alive = false;
                                }
                            }

                            // Same hit rule, applied to collectors.
                            foreach (Collector collector in this.Level.collector)
                            {
                                if (cannonBallRectangle.Intersects(collector.BoundingRectangle) && collector.IsAlive)
                                {
                                    if (currentWeapon == CurrentWeapon.Pistol && OneShotKill())
                                    {
                                        collector.OnKilled();
                                        level.Player.AddEnemyParticles(collector.Position, 0);
                                        break;
                                    }

                                    collector.CurrentHealth -= BulletDamage(currentWeapon);

                                    if (collector.CurrentHealth < 1)
                                    {
                                        collector.OnKilled();
                                        level.Player.AddEnemyParticles(collector.Position, 0);
                                        break;
                                    }
                                    else
                                        cannonBall.alive = false;
                                }
                            }

                            // Same hit rule, applied to flybots.
                            foreach (Flybot flybot in this.Level.flybot)
                            {
                                if (cannonBallRectangle.Intersects(flybot.BoundingRectangle) && flybot.IsAlive)
                                {
                                    if (currentWeapon == CurrentWeapon.Pistol && OneShotKill())
                                    {
                                        flybot.OnKilled();
                                        level.Player.AddEnemyParticles(flybot.Position, 0);
                                        break;
                                    }

                                    flybot.CurrentHealth -= BulletDamage(currentWeapon);

                                    if (flybot.CurrentHealth < 1)
                                    {
                                        flybot.OnKilled();
                                        level.Player.AddEnemyParticles(flybot.Position, 0);
                                        break;
                                    }
                                    else
                                        cannonBall.alive = false;
                                }
                            }

                            // Same boss rule: flash, damage, and the bullet is always freed.
                            foreach (Boss6 boss in this.Level.boss6)
                            {
                                if (cannonBallRectangle.Intersects(boss.BoundingRectangle) && boss.IsAlive)
                                {
                                    boss.redTimer = boss.redTimerMax;
                                    boss.CurrentHealth -= BulletDamage(currentWeapon);

                                    if (boss.CurrentHealth < 1)
                                    {
                                        boss.OnKilled();
                                    }

                                    cannonBall.alive = false;
                                }
                            }

                            // A smaller box for wall tests: one quarter of the hit box in each
                            // dimension, which is one sprite, placed 6 pixels up and left of the
                            // hit box centre.
                            Rectangle cannonRectangle = new Rectangle(cannonBallRectangle.Center.X - 6, cannonBallRectangle.Center.Y - 6, cannonBallRectangle.Width / 4, cannonBallRectangle.Height / 4);
                            
                            // Converts the box to tile indices. The right and bottom use Ceiling -
                            // 1 so an edge exactly on a boundary does not take in the next tile.
                            // If Tile.Width were 40, left 70 and right 110 would give tiles 1
                            // through ceil(2.75) - 1 = 2.
                            int lefttile = (int)Math.Floor((float)cannonRectangle.Left / Tile.Width);
                            int righttile = (int)Math.Ceiling((float)cannonRectangle.Right / Tile.Width) - 1;
                            int topTile = (int)Math.Floor((float)cannonRectangle.Top / Tile.Height);
                            int bottomTile = (int)Math.Ceiling((float)cannonRectangle.Bottom  / Tile.Height) - 1;

                            for (int y = topTile; y <= bottomTile; y++)
                            {
                                for (int x = lefttile; x <= righttile; x++)
                                {
                                    TileCollision collision = Level.GetCollision(x, y);

                                    // Only Impassable and Platform tiles stop bullets. Ice,
                                    // ladders, water and the rest let them pass.
                                    if (collision == TileCollision.Impassable || collision == TileCollision.Platform)
                                    {
                                        if (cannonBallRectangle.Intersects(cannonRectangle))
                                        {
                                            cannonBall.alive = false;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Damage per hit is 1 by default. The pistol deals 2 from pistolLevel 2, and the shotgun
        /// deals 2 from shotgunLevel 4. Callers pass currentWeapon.
        /// </summary>
        int BulletDamage(CurrentWeapon currentWeapon)
        {
            int damage = 1;
            if (currentWeapon == CurrentWeapon.Pistol)
            {
                if (level.Player.pistolLevel >= 2)
                    damage = 2;
            }
            else
            {
                if (level.Player.shotgunLevel >= 4)
                    damage = 2;
            }

            return damage;
        }

        /// <summary>
        /// Returns true with a 1 in 4 chance (Next(4) == 0), but only when the pistol is selected
        /// and pistolLevel is at least 4.
        /// </summary>
        bool OneShotKill()
        {
            bool shouldOneShot = false;

            if (currentWeapon == CurrentWeapon.Pistol && level.Player.pistolLevel >= 4)
            {
                Random rng = new Random();
                int number = rng.Next(4);
                if (number == 0)
                {
                    shouldOneShot = true;
                }
            }

            return shouldOneShot;
        }

        /// <summary>
        /// Gets player horizontal movement and jump commands from input.
        /// </summary>

        private void GetInput()
        {
            // While IsRespawning is true, nothing is read and previousGamePadState is left
            // unchanged.
            if (!IsRespawning)
            {
                // Reads the gamepad mapped to logical gamer Two with a circular dead zone. The
                // keyboard is read too, so its keys also move this player.
                GamePadState gamePadState = GamePad.GetState(LogicalGamer.GetPlayerIndex(LogicalGamerIndex.Two), GamePadDeadZone.Circular);
                KeyboardState keyboardState = Keyboard.GetState();

                // Atan2(X, Y) measures the right stick clockwise from straight up: up gives 0,
                // right gives π/2, left gives -π/2.
                arm.rotation = (float)Math.Atan2(gamePadState.ThumbSticks.Right.X, gamePadState.ThumbSticks.Right.Y);

                // Aiming to the other side turns the player. When the stick is released, Atan2(0,
                // 0) is 0 and the length is under 0.5, so the arm is laid level toward the current
                // facing.
                if (flip == SpriteEffects.FlipHorizontally)
                {
                    if (arm.rotation < 0)
                    {
                        flip = SpriteEffects.None;
                    }
                    if (arm.rotation == 0)
                    {
                        if (Math.Abs(gamePadState.ThumbSticks.Right.Length()) < 0.5f)
                            arm.rotation = MathHelper.PiOver2;
                    }
                }
                else
                {
                    if (arm.rotation > 0)
                    {
                        flip = SpriteEffects.FlipHorizontally;
                    }
                    if (arm.rotation == 0)
                    {
                        if (Math.Abs(gamePadState.ThumbSticks.Right.Length()) < 0.5f)
                            arm.rotation = -MathHelper.PiOver2;
                    }
                }

                // Each button acts on the frame it goes from up to down, compared with the last
                // frame in which input was read.
                if (previousGamePadState.IsButtonUp(Buttons.X) && gamePadState.IsButtonDown(Buttons.X))
                {
                    // A new attack may start only once the previous countdown has reached zero or
                    // below.
                    if (AttackTime != MaxAttackTime && AttackTime <= 0)
                    {
                        isAttacking = true;
                        AttackTime = MaxAttackTime;
                    }
                }

                if (previousGamePadState.IsButtonUp(Buttons.RightShoulder) && gamePadState.IsButtonDown(Buttons.RightShoulder))
                {
                    // Steps to the next weapon value and wraps back to Pistol past Shotgun.
                    currentWeapon = currentWeapon + 1;
                    if (currentWeapon > CurrentWeapon.Shotgun)
                    {
                        currentWeapon = CurrentWeapon.Pistol;
                    }
                    weaponSwitchSound.Play();
                }

                // The upper bound of the cycle depends on itemsUnlocked: 1 pins WaterBreather, 2
                // cycles WaterBreather and SnowCleats, 3 adds DoubleJump, and 4 or more adds
                // CashBot. Passing the top wraps to WaterBreather.
                if (previousGamePadState.IsButtonUp(Buttons.LeftShoulder) && gamePadState.IsButtonDown(Buttons.LeftShoulder))
                {
                    if (level.Player.itemsUnlocked == 1)
                    {
                        currentItem = CurrentItem.WaterBreather;
                    }
                    else if (level.Player.itemsUnlocked == 2)
                    {
                        currentItem = currentItem + 1;
                        if (currentItem > CurrentItem.SnowCleats)
                        {
                            currentItem = CurrentItem.WaterBreather;
                        }
                    }
                    else if (level.Player.itemsUnlocked == 3)
                    {
                        currentItem = currentItem + 1;
                        if (currentItem > CurrentItem.DoubleJump)
                        {
                            currentItem = CurrentItem.WaterBreather;
                        }
                    }
                    else if (level.Player.itemsUnlocked >= 4)
                    {
                        currentItem = currentItem + 1;
                        if (currentItem > CurrentItem.CashBot)
                        {
                            currentItem = CurrentItem.WaterBreather;
                        }
                    }

                    // The switch sound plays only when there is more than one item to switch
                    // between.
                    if (level.Player.itemsUnlocked >= 2)
                        itemSwitchSound.Play();
                }

                // Stealth

                if (previousGamePadState.IsButtonUp(Buttons.Y) && gamePadState.IsButtonDown(Buttons.Y))
                {
                    // Stealth can always be turned off. Turning it on needs some stealthTime left
                    // and releases three smoke systems at mid-body.
                    if (isStealth)
                    {
                        isStealth = false;
                    }
                    else
                    {
                        if (stealthTime > 0)
                        {
                            isStealth = true;
                            for (int i = 0; i < 3; i++)
                            {
                                particleSystems.Add(new ParticleSystem(particleSmokeTexture, new Vector2(position.X, position.Y - (localBounds.Height / 2)), new Vector2(0, 10), 8, 32, 64, 1 + (float)level.random.NextDouble(), 1, 0, Color.White));
                            }
                        }
                    }
                }

                // The trigger fires on the frame it crosses 0.5, so holding it down fires once.
                if (previousGamePadState.Triggers.Right < 0.5)
                {
                    if (gamePadState.Triggers.Right > 0.5)
                    {
                        if (currentWeapon == CurrentWeapon.Pistol)
                        {
                            FireCannonBall(0);
                        }
                        else if (currentWeapon == CurrentWeapon.Shotgun)
                        {

                            // At shotgunLevel 0, three pellets spread ±0.1 radians and cost 3
                            // ammo; with less ammo, only the dry-fire sound plays.
                            if (level.Player.shotgunLevel == 0)
                            {
                                if (currentAmmo >= 3)
                                {
                                    FireCannonBall(0);
                                    FireCannonBall(0.1f);
                                    FireCannonBall(-0.1f);
                                    currentAmmo -= 3;
                                }
                                else
                                    dryFireSound.Play();
                            }
                            else if (level.Player.shotgunLevel == 1)
                            {
                                // Level 1 keeps three pellets and the cost of 3 but narrows the
                                // spread to ±0.05.
                                if (currentAmmo >= 3)
                                {
                                    FireCannonBall(0);
                                    FireCannonBall(0.05f);
                                    FireCannonBall(-0.05f);
                                    currentAmmo -= 3;
                                }
                                else
                                    dryFireSound.Play();
                            }
                            else if (level.Player.shotgunLevel == 2)
                            {
                                // Level 2 fires four pellets at ±0.025 and ±0.1 radians for 4
                                // ammo.
                                if (currentAmmo >= 4)
                                {
                                    FireCannonBall(0.025f);
                                    FireCannonBall(-0.025f);
                                    FireCannonBall(0.10f);
                                    FireCannonBall(-0.10f);
                                    currentAmmo -= 4;
                                }
                                else
                                    dryFireSound.Play();
                            }
                            else if (level.Player.shotgunLevel >= 3)
                            {
                                // From level 3, the same four-pellet spread costs only 2 ammo.
                                if (currentAmmo >= 2)
                                {
                                    FireCannonBall(0.025f);
                                    FireCannonBall(-0.025f);
                                    FireCannonBall(0.10f);
                                    FireCannonBall(-0.10f);
                                    currentAmmo -= 2;
                                }
                                else
                                    dryFireSound.Play();
                            }

                            // Clamps against level.Player.maxAmmo, which UpdateGuiElements also
                            // copies into maxAmmo.
                            currentAmmo = MathHelper.Clamp(currentAmmo, 0, level.Player.maxAmmo);
                        }
                    }
                }

                // On Ice without SnowCleats, the stick steers only while velocity.X is exactly
                // zero, so a slide cannot be steered with the stick once it has started.
                TileCollision tileCollision = Level.GetTileCollisionBelowPlayer(Level.Player2.Position);

                if (tileCollision != TileCollision.Ice || (currentItem == CurrentItem.SnowCleats))
                {
                    movement.X = gamePadState.ThumbSticks.Left.X * MoveStickScale;
                }

                if (tileCollision == TileCollision.Ice && Math.Abs(velocity.X) == 0)
                {
                    movement.X = gamePadState.ThumbSticks.Left.X * MoveStickScale;
                }

                // Water divides stick input by 1.5 before the 0.5 dead zone below. A stick at 0.7
                // becomes 0.47 and is zeroed, so swimming with the stick needs a push above 0.75.
                if (isInWater)
                {
                    movement.X /= 1.5f;
                }

                movement.Y = gamePadState.ThumbSticks.Left.Y * MoveStickScale;

                if (Math.Abs(movement.X) < 0.5f)
                    movement.X = 0.0f;

                if (Math.Abs(movement.Y) < 0.5f)
                    movement.Y = 0.0f;

                // D-pad or arrow and letter keys override the stick with fixed values. In water,
                // left becomes -0.75 and right 0.5.
                if (gamePadState.IsButtonDown(Buttons.DPadLeft) || keyboardState.IsKeyDown(Keys.Left) || keyboardState.IsKeyDown(Keys.A))
                {
                    if (isInWater)
                    {
                        movement.X = -0.75f;
                    }
                    else
                    {
                        movement.X = -1;
                    }

                    // Pressing sideways on a Platform clears the ground, climbing and jump flags.
                    // HandleCollisions sets isOnGround again from the tiles.
                    if (Level.GetTileCollisionBelowPlayer(Level.Player2.Position) == TileCollision.Platform)
                    {
                        isClimbing = false;
                        isJumping = false;
                        isOnGround = false;
                    }
                }
                else if (gamePadState.IsButtonDown(Buttons.DPadRight) || keyboardState.IsKeyDown(Keys.Right) || keyboardState.IsKeyDown(Keys.D))
                {
                    if (isInWater)
                    {
                        movement.X = 0.5f;
                    }
                    else
                    {
                        movement.X = 1;
                    }

                    if (Level.GetTileCollisionBelowPlayer(Level.Player2.Position) == TileCollision.Platform)
                    {
                        isClimbing = false;
                        isJumping = false;
                        isOnGround = false;
                    }
                }

                // Same edge clamp as in Update, applied before ladder alignment can move X.
                position.X = MathHelper.Clamp(position.X, 96, (Level.tiles.GetLength(0) * Tile.Width) - 96);

                // climb on ladders
                if (gamePadState.IsButtonDown(Buttons.DPadUp) || (gamePadState.ThumbSticks.Left.Y > 0.8f) || keyboardState.IsKeyDown(Keys.Up) || keyboardState.IsKeyDown(Keys.W))
                {
                    // Climbing up needs alignment plus a Ladder tile behind the player; climbing
                    // down needs a Ladder below. movement.Y is -1 going up and 2 going down, so
                    // descent is twice as fast.
                    isClimbing = false;

                    if (IsAlignedToLadder() &&
                        Level.GetTileCollisionBehindPlayer(Level.Player2.Position) == TileCollision.Ladder)
                    {
                        isClimbing = true;
                        isJumping = false;
                        isOnGround = false;
                        movement.Y = -1;
                    }
                }
                else if (gamePadState.IsButtonDown(Buttons.DPadDown) || (gamePadState.ThumbSticks.Left.Y < -0.8f) || keyboardState.IsKeyDown(Keys.Down) || keyboardState.IsKeyDown(Keys.S))
                {
                    isClimbing = false;
                    if (IsAlignedToLadder() &&
                        Level.GetTileCollisionBelowPlayer(Level.Player2.Position) == TileCollision.Ladder)
                    {
                        isClimbing = true;
                        isJumping = false;
                        isOnGround = false;
                        movement.Y = 2;
                    }
                }

                // Check if the player wants to jump.
                isJumping = gamePadState.IsButtonDown(JumpButton) || keyboardState.IsKeyDown(Keys.Space) || (keyboardState.IsKeyDown(Keys.Up) && jumpDelay <= 0f);

                // Saved only here, at the end of input reading, so every edge test above compares
                // against the last frame in which input was read.
                previousGamePadState = gamePadState;
            }
        }

        private bool IsAlignedToLadder()
        {
            // Signed offset of X from the centre of its tile. If Tile.Width were 40: at X 135, 135
            // % 40 = 15 and 15 - 20 = -5, which is within range and snaps X to 140; at X 125, the
            // offset is -15 and the player is not aligned.
            int adjust = (int)position.X % Tile.Width - (Tile.Width / 2);

            // The player must be within LadderAlignment of the tile centre, with a ladder one
            // pixel below or one pixel above the feet.
            if (Math.Abs(adjust) <= LadderAlignment &&
                (Level.GetTileCollisionBelowPlayer(new Vector2(position.X, position.Y + 1)) == TileCollision.Ladder || Level.GetTileCollisionBelowPlayer(new Vector2(position.X, position.Y - 1)) == TileCollision.Ladder))
            {
                // Snapping to the tile centre is a side effect of the check itself, so calling it
                // moves the player.
                position.X -= adjust;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Updates the player's velocity and position based on input, gravity, etc.
        /// </summary>
        public void ApplyPhysics(GameTime gameTime)
        {
            // Builds velocity from gravity or climbing, movement and jumping, applies drag and
            // limits, moves and rounds the position, resolves collisions, and zeroes the speed on
            // any axis that collisions blocked.
            float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;

            Vector2 previousPosition = Position;

            // While climbing, vertical speed is set directly instead of accumulated: at 60 Hz, up
            // is -14000 / 60 ≈ -233 pixels per second and down about 467.
            if (!isClimbing)
            {
                // For the one frame after leaving a ladder, vertical speed is held at 0 instead of
                // gaining gravity.
                if (wasClimbing)
                    velocity.Y = 0;
                else
                    velocity.Y = MathHelper.Clamp(velocity.Y + GravityAcceleration * elapsed, -MaxFallSpeed, MaxFallSpeed);
            }
            else
                velocity.Y = movement.Y * MoveAcceleration * elapsed;

            // Horizontal input accelerates, while drag below limits the speed it reaches.
            velocity.X += movement.X * MoveAcceleration * elapsed;

            // DoJump runs after gravity so that, during the ascent, its curve replaces the gravity
            // result.
            velocity.Y = DoJump(velocity.Y, gameTime);

            // Apply pseudo-drag horizontally.
            if (IsOnGround)
            {
                velocity.X *= GroundDragFactor;
            }
            else
            {
                velocity.X *= AirDragFactor;
            }

            // Keeps horizontal speed within MaxMoveSpeed either way.
            velocity.X = MathHelper.Clamp(velocity.X, -MaxMoveSpeed, MaxMoveSpeed);

            Position += velocity * elapsed;
            // Rounding keeps the position on whole pixels, which also makes the equality tests
            // after HandleCollisions exact.
            Position = new Vector2((float)Math.Round(Position.X), (float)Math.Round(Position.Y));

            // If the player is now colliding with the level, separate them.
            HandleCollisions();

            // If the collision stopped us from moving, reset the velocity to zero.
            if (Position.X == previousPosition.X)
                velocity.X = 0;

            if (Position.Y == previousPosition.Y)
                velocity.Y = 0;
        }

        /// <summary>
        /// Returns the vertical speed after jump handling. A jump needs the button held, jumpDelay
        /// at 0, and either a fresh press on the ground or a jump already running.
        /// </summary>
        private float DoJump(float velocityY, GameTime gameTime)
        {
            // If the player wants to jump
            if (isJumping && jumpDelay <= 0f)
            {
                // Begin or continue a jump
                if ((!wasJumping && IsOnGround) || jumpTime > 0.0f)
                {
                    // Jumping off a ladder adds one more frame of horizontal acceleration.
                    if (isClimbing)
                    {
                        velocity.X += movement.X * MoveAcceleration * (float)gameTime.ElapsedGameTime.TotalSeconds;
                    }

                    isJumping = true;
                    isClimbing = false;
                    isOnGround = false;

                    // The sound plays only on the first frame of a jump, while jumpTime is still
                    // 0.
                    if (jumpTime == 0.0f)
                        jumpSound.Play();

                    jumpTime += (float)gameTime.ElapsedGameTime.TotalSeconds;
                    sprite.PlayAnimation(jumpAnimation);
                }

                // If we are in the ascent of the jump
                if (0.0f < jumpTime && jumpTime <= MaxJumpTime)
                {
                    // Fully override the vertical velocity with a power curve that gives players more control over the top of the jump
                    velocityY = JumpLaunchVelocity * (1.0f - (float)Math.Pow(jumpTime / MaxJumpTime, JumpControlPower));
                }
                else if (velocityY > -MaxFallSpeed * 0.5f && !wasJumping && numberOfJumps < 1 && currentItem == CurrentItem.DoubleJump)
                {
                    // A double jump needs a fresh press in the air, fall speed above -300, no air
                    // jump used yet, and DoubleJump selected. With jumpTime 0, Pow gives 0 and the
                    // speed is -4000 * 0.5 = -2000. jumpTime then becomes nonzero, so holding the
                    // button continues along the normal ascent curve.
                    jumpSound2.Play();
                    velocityY = JumpLaunchVelocity * (0.5f - (float)Math.Pow(jumpTime / MaxJumpTime, JumpControlPower));
                    jumpTime += (float)gameTime.ElapsedGameTime.TotalSeconds;
                    numberOfJumps += 1;
                }
                else
                {
                    // Reached the apex of the jump
                    jumpTime = 0.0f;
                }
            }
            else
            {
                // Continues not jumping or cancels a jump in progress
                jumpTime = 0.0f;
            }
            // wasJumping carries the held state to the next frame, which blocks a new jump until
            // the button is released.
            wasJumping = isJumping;

            return velocityY;
        }

        /// <summary>
        /// Counts AttackTime down and keeps the attack animation playing until it runs out, then
        /// clears isAttacking. When not attacking, it zeroes the timer so GetInput can start a new
        /// attack.
        /// </summary>
        private void DoAttack(GameTime gameTime)
        {
            if (isAttacking)
            {
                if (AttackTime > 0)
                {
                    AttackTime -= (float)gameTime.ElapsedGameTime.TotalSeconds;
                    sprite.PlayAnimation(attackAnimation);
                }
                else
                    isAttacking = false;
            }
            else
                AttackTime = 0;
        }

        /// <summary>
        /// Detects and resolves all collisions between the player and his neighboring
        /// tiles. When a collision is detected, the player is pushed away along one
        /// axis to prevent overlapping. There is some special logic for the Y axis to
        /// handle platforms which behave differently depending on direction of movement.
        /// </summary>
        private void HandleCollisions()
        {
            // Get the player's bounding rectangle and find neighboring tiles.
            Rectangle bounds = BoundingRectangle;
            // The right and bottom use Ceiling - 1 so an edge lying exactly on a tile boundary
            // does not take in the next tile.
            int leftTile = (int)Math.Floor((float)bounds.Left / Tile.Width);
            int rightTile = (int)Math.Ceiling(((float)bounds.Right / Tile.Width)) - 1;
            int topTile = (int)Math.Floor((float)bounds.Top / Tile.Height);
            int bottomTile = (int)Math.Ceiling(((float)bounds.Bottom / Tile.Height)) - 1;

            // Reset flag to search for ground collision.
            isOnGround = false;
            // Rebuilt from the tiles overlapped this frame. If no tile touched says otherwise, the
            // player is in the air and out of water and lava.
            isInWater = false;
            isInLava = false;

            // For each potentially colliding tile,
            for (int y = topTile; y <= bottomTile; ++y)
            {
                for (int x = leftTile; x <= rightTile; ++x)
                {
                    // If this tile is collidable,
                    TileCollision collision = Level.GetCollision(x, y);

                    // Set for each tile in the scan, so the last tile scanned decides the fall
                    // limit.
                    if (collision == TileCollision.Water)
                    {
                        isInWater = true;
                        MaxFallSpeed = 200;
                    }
                    else
                    {
                        MaxFallSpeed = 600;
                    }

                    if (collision == TileCollision.Lava)
                    {
                        isInLava = true;
                    }

                    if (Level.GetCollision(x, y) == TileCollision.LavaTop)
                    {
                        isInLava = true;
                    }

                    // Ice without SnowCleats forces horizontal speed to 600 in the current
                    // direction, and a speed of zero counts as leftward.
                    if (collision == TileCollision.Ice && currentItem != CurrentItem.SnowCleats)
                    {
                        {
                            if (velocity.X > 0)
                            {
                                velocity.X = 600;
                            }
                            else
                                velocity.X = -600;
                        }
                    }

                    // Stores the checkpoint in pixels. Particles and the sound fire only when the
                    // tile differs from the checkpoint already recorded, so standing on it repeats
                    // nothing.
                    if (collision == TileCollision.Checkpoint)
                    {
                        level.checkpoint = new Vector2(x, y) * Tile.Size;
                        if (level.checkpointTile * Tile.Size != level.checkpoint)
                        {
                            particleSystems.Add(new ParticleSystem(particleCheckpointTexture, new Vector2(level.checkpoint.X + 24, level.checkpoint.Y), new Vector2(0f, -150f), 32, 16f, 64f, 1 + (float)level.random.NextDouble(), 1f, 0f, Color.White));
                            checkpointSound.Play();
                        }
                        level.checkpointTile = new Vector2(x, y);
                    }




                    // These tiles only set flags above and never push the player.
                    if (collision == TileCollision.Passable ||
                        collision == TileCollision.Water ||
                        collision == TileCollision.Popup ||
                        collision == TileCollision.Checkpoint)
                        continue;

                    // Determine collision depth (with direction) and magnitude.
                    Rectangle tileBounds = Level.GetBounds(x, y);
                    Vector2 depth = RectangleExtensions.GetIntersectionDepth(bounds, tileBounds);

                    if (depth != Vector2.Zero)
                    {
                        // The player is pushed out along the axis with the smaller overlap, except
                        // that platforms are always resolved vertically.
                        float absDepthX = Math.Abs(depth.X);
                        float absDepthY = Math.Abs(depth.Y);

                        // Resolve the collision along the shallow axis.
                        if (absDepthY < absDepthX || collision == TileCollision.Platform)
                        {
                            // If we crossed the top of a tile, we are on the ground.
                            if (previousBottom <= tileBounds.Top)
                            {
                                // The top of a ladder acts as ground only when not climbing or
                                // jumping, so the player can stand on it yet still climb down
                                // through it.
                                if (collision == TileCollision.Ladder)
                                {
                                    if (!isClimbing && !isJumping)
                                    {
                                        isOnGround = true;
                                    }
                                }
                                else
                                {
                                    // Landing on any other tile ends climbing and jumping.
                                    isOnGround = true;
                                    isClimbing = false;
                                    isJumping = false;
                                }
                            }

                            // Ignore platforms, unless we are on the ground.
                            if (collision == TileCollision.Impassable || IsOnGround || collision == TileCollision.Ice)
                            {
                                // Resolve the collision along the Y axis.
                                Position = new Vector2(Position.X, Position.Y + depth.Y);

                                // Perform further collisions with the new bounds.
                                bounds = BoundingRectangle;
                            }
                        }
                        else if (collision == TileCollision.Impassable || collision == TileCollision.Ice) // Ignore platforms.
                        {
                            // Resolve the collision along the X axis.

                            Position = new Vector2(Position.X + depth.X, Position.Y);



                            // Perform further collisions with the new bounds.
                            bounds = BoundingRectangle;
                        }
                        else if (collision == TileCollision.Ladder && !isClimbing)
                        {
                            // Resolve the collision along the X axis.
                            Position = new Vector2(Position.X, Position.Y);

                            // Perform further collisions with the new bounds.
                            bounds = BoundingRectangle;
                        }
                    }
                }
            }

            // Save the new bounds bottom.
            previousBottom = bounds.Bottom;
        }


        /// <summary>
        /// Called when the player has been killed.
        /// </summary>
        /// <param name="isEnemy">
        /// True if the player was killed by an enemy or hazard; false if the player
        /// fell into a hole.
        /// </param>
        public void OnKilled(bool isEnemy)
        {
            // Marks the player dead, plays a death animation and sound, restarts jumpDelay, and
            // takes a life from level.Player. When that player is alive, this one moves just above
            // them.
            isAlive = false;
            if (isInLava)
            {
                // isInLava comes from the last collision pass, so lava deaths get the lava
                // animation.
                sprite.PlayAnimation(lavaAnimation);
            }
            else
            {
                sprite.PlayAnimation(dieAnimation);
            }

            if (isEnemy)
                killedSound.Play();
            else
                fallSound.Play();

            // Restarts the shared delay, so no jump can begin for about 0.1 seconds.
            jumpDelay = 0.1f;

            level.Player.currentLives -= 1;
            // Dropping below zero lives starts the level's text timer, sets the first player's
            // alpha to 255 and takes 10 medals. Lives are then clamped back into 0..10.
            if (Level.Player.currentLives < 0)
            {
                GarlaRa.Level.textTime = 2;
                Level.Player.alphaValue = 255;

                Level.Player.medals -= 10;
            }                

            level.Player.currentLives = MathHelper.Clamp(level.Player.currentLives, 0, 10);

            // Moves this player 48 pixels above the first player's position, but only when that
            // player is still alive.
            if (level.Player.IsAlive)
            {
                position = new Vector2(level.Player.Position.X, level.Player.Position.Y - 48);
            }
        }

        /// <summary>
        /// Called when this player reaches the level's exit.
        /// </summary>
        public void OnReachedExit()
        {
            // Shows idle and hands the rest of exit handling to level.Player.
            sprite.PlayAnimation(idleAnimation);
            level.Player.OnReachedExit();
        }

        #endregion

        #region Draw

        /// <summary>
        /// Draws the animated player.
        /// </summary>
        public void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            // Moving sideways overrides the facing that the aim set in GetInput.
            if (Velocity.X > 0)
            {
                flip = SpriteEffects.FlipHorizontally;
            }
            else if (Velocity.X < 0)
            {
                flip = SpriteEffects.None;
            }

            Color color;

            // Stealth draws the player black and respawning draws gray. Stealth wins if both are
            // set.
            if (isStealth)
                color = Color.Black;
            else if (IsRespawning)
                color = Color.Gray;
            else
                color = Color.White;

            // The arm is drawn only while alive, not attacking, not sliding on ice, not climbing,
            // with both damage timers below zero and no ladder animation playing.
            if (isAlive)
            {
                if (!isAttacking)
                {
                    if (Level.GetTileCollisionBelowPlayer(position) != TileCollision.Ice || (currentItem == CurrentItem.SnowCleats))
                    {
                        if (!isClimbing)
                        {
                            if (timer < 0 && laserTimer < 0)
                            {
                                if (sprite.Animation != ladderDownAnimation && sprite.Animation != ladderUpAnimation)
                                {
                                    if (currentWeapon == CurrentWeapon.Pistol)
                                    {
                                        // The plain arm is used only at pistolLevel 0; any higher
                                        // level shows the laser arm.
                                        if (level.Player.pistolLevel == 0)
                                            spriteBatch.Draw(arm.sprite, arm.position, null, color, arm.rotation, arm.center, 1f, flip, 0);
                                        else
                                            spriteBatch.Draw(laserArm, arm.position, null, color, arm.rotation, arm.center, 1f, flip, 0);
                                    }
                                    else if (currentWeapon == CurrentWeapon.Shotgun)
                                    {
                                        spriteBatch.Draw(shotgunArm.sprite, arm.position, null, color, arm.rotation, arm.center, 1f, flip, 0);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Bullets are drawn with their position as the top-left corner of the texture, before
            // the body, so the body covers them.
            foreach (GameObject cannonBall in cannonBalls)
            {
                if (cannonBall.alive)
                    spriteBatch.Draw(cannonBall.sprite, cannonBall.position, Color.White);
            }

            // Particles are drawn after the body, so effects appear in front of it.
            sprite.Draw(gameTime, spriteBatch, Position, flip, color);

            for (int i = 0; i < particleSystems.Count; i++)
            {
                particleSystems[i].Draw(spriteBatch);
            }

            // The arrow stays at least one arrow size inside the screen rectangle.
            Vector2 arrowPos = position;
            arrowPos.X = MathHelper.Clamp(arrowPos.X, level.screenRect.Left + arrowTexture.Width, level.screenRect.Right - arrowTexture.Width);
            arrowPos.Y = MathHelper.Clamp(arrowPos.Y, level.screenRect.Top + arrowTexture.Height, level.screenRect.Bottom - arrowTexture.Height);

            float rotation = RadianAngleBetween2DPlayerTarget(position, new Vector2(level.screenRect.Center.X, level.screenRect.Center.Y));
            
            // The arrow appears whenever the body's box is not wholly inside the screen rectangle.
            if (!level.screenRect.Contains(BoundingRectangle))
            {
                spriteBatch.Draw(arrowTexture, arrowPos, null, Color.White, rotation, new Vector2(arrowTexture.Width / 2, arrowTexture.Height / 2), 1f, SpriteEffects.None, 0);
            }
        }

        /// <summary>
        /// Angle for a sprite that points down when unrotated. Atan2(dx, dy) is 0 for a target
        /// straight below and π/2 for one to the right, and negating it gives -π/2 for that
        /// right-hand target.
        /// </summary>
        static float RadianAngleBetween2DPlayerTarget(Vector2 aPlayer, Vector2 aTarget)
        {
            float angle = (float)Math.Atan2(aTarget.X - aPlayer.X, aTarget.Y - aPlayer.Y);
            return -angle;
        }

        /// <summary>
        /// Draws the player's HUD.
        /// </summary>
        public void DrawHud(GameTime gameTime, SpriteBatch spriteBatch)
        {
            // Draws the health, regeneration and stealth bars, breath meter, health border,
            // weapon, item and ammo text at camera-relative positions.
            float healthWidth = 0;
 
            // Integer arithmetic: with 2 of 3 health, 255 * 2 / 3 = 170 pixels.
            healthWidth = 255 * currentHealth / maxHealth;

            Rectangle healthSource = new Rectangle(0, 0, (int)healthWidth, level.Player.healthBar.Height / 2);

            // With 1 of 2 seconds of stealth, floor(1 * 130) = 130 of 260 pixels.
            float stealthBarWidth = (float)Math.Floor(stealthTime * (260f / level.Player.maxStealthTime));

            Rectangle stealthSource = new Rectangle(0, 0, (int)stealthBarWidth, level.Player.healthBar.Height / 5);

            // 11 pixels per second of breath: a full 8 seconds gives 88 pixels.
            float breatheBarHeight = (float)Math.Floor(waterTimer * 11);

            Rectangle breatheSource = new Rectangle(0, 0, 20, (int)breatheBarHeight);

            // 24 / maxHealth is integer division: with maxHealth 3 it is 8, so regenTimer 5 adds
            // 40 pixels past the health bar. The result is capped at 255.
            float regentimerwidth = (int)(healthWidth + (this.regenTimer * (24 / this.maxHealth)));
            regentimerwidth = MathHelper.Clamp(regentimerwidth, 0, 255);
            Rectangle regenSource = new Rectangle(0, 0, (int)regentimerwidth, level.Player.healthBar.Height / 2);

            // Position in world coordinates: the camera offset plus a spot near the top-right of
            // the screen rectangle.
            Vector2 hudLocation = new Vector2(this.Level.cameraPositionX + level.screenRect.Width - level.Player.healthBar.Width - 55, this.Level.cameraPositionY + 40);

            // The translucent regeneration bar is drawn first and the solid health bar over it, so
            // only the regeneration progress shows past the health.
            spriteBatch.Draw(level.Player.healthBar, new Vector2(hudLocation.X + 20, hudLocation.Y + 10), regenSource, Color.Red * (100 / 255f));
            spriteBatch.Draw(level.Player.healthBar, new Vector2(hudLocation.X + 20, hudLocation.Y + 10), healthSource, Color.Red);
            spriteBatch.Draw(level.Player.stealthBar, new Vector2(hudLocation.X + 15, hudLocation.Y + 80), stealthSource, Color.YellowGreen);

            // Breath Meter
            if (isInWater)
            {
                // The breath meter is drawn on the side away from the facing: left of the body
                // when facing right.
                if (flip == SpriteEffects.FlipHorizontally)
                {
                    spriteBatch.Draw(level.Player.stealthBar, new Vector2(position.X - localBounds.Width - 15, position.Y - localBounds.Height), breatheSource, Color.DarkBlue);
                    spriteBatch.Draw(level.Player.watergaugeTexture, new Vector2(position.X - localBounds.Width - 30, position.Y - localBounds.Height - 15), Color.White);
                }
                else
                {
                    spriteBatch.Draw(level.Player.stealthBar, new Vector2(position.X + localBounds.Width, position.Y - localBounds.Height), breatheSource, Color.DarkBlue);
                    spriteBatch.Draw(level.Player.watergaugeTexture, new Vector2(position.X + localBounds.Width - 15, position.Y - localBounds.Height - 15), Color.White);
                }
            }

            // Healthbar Border Change
            if (level.Player.MaxHealth == 3)
            {
                // The border is chosen by the first player's MaxHealth; any value other than 3, 4
                // or 5 uses the six-point border.
                spriteBatch.Draw(level.Player.healthBarBorder3, new Vector2(hudLocation.X - 2, hudLocation.Y - 3), Color.White);
            }
            else if (level.Player.MaxHealth == 4)
            {
                spriteBatch.Draw(level.Player.healthBarBorder4, new Vector2(hudLocation.X - 2, hudLocation.Y - 3), null, Color.White);
            }
            else if (level.Player.MaxHealth == 5)
            {
                spriteBatch.Draw(level.Player.healthBarBorder5, new Vector2(hudLocation.X - 2, hudLocation.Y - 3), null, Color.White);
            }
            else
            {
                spriteBatch.Draw(level.Player.healthBarBorder6, new Vector2(hudLocation.X - 2, hudLocation.Y - 3), null, Color.White);
            }

            // Which Weapon
            if (currentWeapon == CurrentWeapon.Pistol)
            {
                // The weapon icon is drawn at a fixed offset inside the HUD.
                spriteBatch.Draw(level.Player.pistolTexture, new Vector2(hudLocation.X + 30, hudLocation.Y + 40), null, Color.White);
            }
            else if (currentWeapon == CurrentWeapon.Shotgun)
            {
                spriteBatch.Draw(level.Player.shotgunTexture, new Vector2(hudLocation.X + 30, hudLocation.Y + 40), null, Color.White);
            }

            // Which Item
            if (currentItem == CurrentItem.WaterBreather)
            {
                // The item icon is drawn for the selected item only.
                spriteBatch.Draw(level.Player.waterBreatherTexture, new Vector2(hudLocation.X + 120, hudLocation.Y + 30), null, Color.White);
            }
            else if (currentItem == CurrentItem.SnowCleats)
            {
                spriteBatch.Draw(level.Player.snowCleatsTexture, new Vector2(hudLocation.X + 120, hudLocation.Y + 30), null, Color.White);
            }
            else if (currentItem == CurrentItem.DoubleJump)
            {
                spriteBatch.Draw(level.Player.doubleJumpTexture, new Vector2(hudLocation.X + 120, hudLocation.Y + 30), null, Color.White);
            }
            else if (currentItem == CurrentItem.CashBot)
            {
                spriteBatch.Draw(level.Player.cashBotTexture, new Vector2(hudLocation.X + 120, hudLocation.Y + 30), null, Color.White);
            }

            // Ammo Count
            spriteBatch.DrawString(level.Player.fontSmall, "Ammo:" + currentAmmo.ToString(), new Vector2(hudLocation.X + 167, hudLocation.Y + 40), Color.Black);
        }
        #endregion
    }

    #endregion
}
