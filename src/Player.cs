using System;
using System.IO;
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;
using EasyStorage;

namespace GarlaRa
{
    /// <summary>
    /// Several fields are static (hitByAttack, hitByLaser, timer, laserTimer, jumpDelay,
    /// loadTimer), so every Player instance, a second player included, reads and changes the same
    /// values.
    /// </summary>
    class Player
    {
        /// <summary>
        /// Size of the projectile pool built in LoadContent. At most this many shots are in flight
        /// at once, and a shot fired while all of them are alive finds no free slot and spawns
        /// nothing.
        /// </summary>
        const int maxCannonBalls = 36;
        /// <summary>
        /// Seconds the player can stay in water without the WaterBreather before UpdateGuiElements
        /// kills them. It is also the full oxygen gauge height in DrawHud: 8 × 11 = 88 pixels.
        /// </summary>
        private float maxWaterTimer = 8f;
        public bool isInWater;
        float waterTimer;
        /// <summary>
        /// Set by LoadGame when the save was loaded under trial mode. SerializeSaveData then writes
        /// base upgrade values, not the boosted ones trial mode applied.
        /// </summary>
        bool wasTrialMode = false;

        /// <summary>
        /// Built once per Player for SaveGameDataNew. SerializeSaveData uses it to write
        /// Engine.saveData, and DeserializeSaveData uses it to fill Engine.loadData.
        /// </summary>
        public readonly XmlSerializer serializer = new XmlSerializer(typeof(SaveGameDataNew));

        //After the player dies, we should give him time to view messages and items, then respawn them
        public bool IsRespawning = false;
        /// <summary>
        /// Respawn and Reset both load it with respawnTimerMax, 5 seconds; no method in this class
        /// counts it down.
        /// </summary>
        public float respawnTimer = 0f;
        public float respawnTimerMax = 5f;
        /// <summary>
        /// Health capacity. LoadGame replaces it with the saved value (a stored 0 becomes 3), or
        /// with 5 in trial mode. DrawHud picks the health border texture from it and divides by it,
        /// so it must not be 0.
        /// </summary>
        int maxHealth = 3;
        /// <summary>
        /// Bounds item cycling on the left shoulder and the item chosen by LoadGame: 1 allows only
        /// WaterBreather, 2 adds SnowCleats, 3 adds DoubleJump, and 4 or more adds CashBot.
        /// </summary>
        public int itemsUnlocked = 0;
        /// <summary>
        /// Recomputed from scratch in every HandleCollisions pass from the Lava and LavaTop tiles
        /// the player overlaps; UpdateGuiElements kills the player while it is true.
        /// </summary>
        public bool isInLava = false;

        /// <summary>
        /// Alpha for the fading HUD messages. UpdateGuiElements steps it by fadeIncrement once
        /// every fadeDelay seconds (0.035), and DrawHud clamps it to 0..255 before building the
        /// tint.
        /// </summary>
        public int alphaValue = 255;
        /// <summary>
        /// Step size for alphaValue. Its sign is flipped whenever the alpha sits at or past 0 or
        /// 255, so the next step turns the value back instead of running further.
        /// </summary>
        int fadeIncrement = 6;
        double fadeDelay = .035;

        public SpriteFont fontSmall;
        public SpriteFont fontLarge;

        /// <summary>
        /// Counts down from showMessageTimerMax (4 s), restarted by LoadContent. The
        /// upgrade-available messages show while it is positive and begin fading once it is below
        /// 2.
        /// </summary>
        float showMessageTimer;
        float showMessageTimerMax = 4f;
        /// <summary>
        /// Snapshot of medals, steel, platinum and money, in that order, filled only in
        /// LoadContent. DrawHud compares this snapshot, not the live totals, with the upgrade cost
        /// tables.
        /// </summary>
        int[] inventory;
        
        /// <summary>
        /// Purchased-map flags, copied from the save by LoadGame and written back by
        /// SerializeSaveData. Trial mode forces industrialMapPurchased to true both on load and on
        /// save.
        /// </summary>
        public bool industrialMapPurchased = false;
        public bool frostbiteMapPurchased = false;
        public bool blackashMapPurchased = false;
        public bool tropicalvillageMapPurchased = false;
        public bool highpassMapPurchased = false;
        public bool seafloorMapPurchased = false;
        public bool skyMapPurchased = false;
        public bool shadowMapPurchased = false;

        public Texture2D healthBar;
        public Texture2D healthBarBorder3;
        public Texture2D healthBarBorder4;
        public Texture2D healthBarBorder5;
        public Texture2D healthBarBorder6;
        public Texture2D livesTexture;
        public Texture2D stealthBar;
        public Texture2D watergaugeTexture;
        public Texture2D pistolTexture;
        public Texture2D shotgunTexture;

        /// <summary>
        /// Live particle effects for projectile trails, hits, smoke, checkpoints and respawns.
        /// Update advances them and retires inactive ones, and Draw renders whatever remains.
        /// </summary>
        public CollectCollection<ParticleSystem> particleSystems;
        Texture2D particleTexture;
        Texture2D particleExplosionTexture;
        Texture2D particleSmokeTexture;
        Texture2D particleSteamTexture;
        Texture2D particleBubbleTexture;
        Texture2D particleFireTexture;
        Texture2D particleLightningTexture;
        Texture2D particleCheckpointTexture;
        Texture2D particleRespawnTexture;
        Texture2D particleArtifactTexture;
        Texture2D particleAmmoTexture;
        Texture2D particleMedalTexture;
        Texture2D particleSteelTexture;
        Texture2D particlePlatinumTexture;
        Texture2D particleMoneyTexture;
        /// <summary>
        /// Public flag that shows the collected-junk panel in DrawHud. UpdateGuiElements clears it
        /// after particleTimer reaches 5 seconds and restarts particleTimer at 0.
        /// </summary>
        public bool showJunkContents = false;
        public float particleTimer = 0f;
        /// <summary>
        /// Per-currency amounts displayed on the junk panel beside each icon. They are only
        /// displayed; nothing here adds them to medals, steel, platinum or money.
        /// </summary>
        public int medalAmount = 0;
        public int steelAmount = 0;
        public int platinumAmount = 0;
        public int moneyAmount = 0;

        Texture2D junkBackground; 
        
        /// <summary>
        /// Carries the aiming state. GetInput sets its rotation from the right stick and Update
        /// sets its position. Draw uses its transform for every weapon's arm texture, and
        /// FireCannonBall uses it to place new projectiles.
        /// </summary>
        GameObject arm;
        Texture2D laserArm;
        GameObject shotgunArm;
        /// <summary>
        /// Reusable projectiles. A slot is live while its alive flag is set, so firing and expiry
        /// only toggle flags and nothing is allocated during play.
        /// </summary>
        GameObject[] cannonBalls;

        public Texture2D waterBreatherTexture;
        public Texture2D snowCleatsTexture;
        public Texture2D doubleJumpTexture;
        public Texture2D cashBotTexture;

        /// <summary>
        /// Loaded shots, clamped to 0..maxAmmo each Update. A pistol shot spends one (sometimes
        /// none at pistol level 3 or more), and a shotgun blast spends 2 to 4 depending on
        /// shotgunLevel.
        /// </summary>
        public int currentAmmo = 0;

        public int currentLevel = 0;
        /// <summary>
        /// Highest level finished. OnReachedExit raises it to GameplayScreen.currentLevelNum when
        /// that is larger, and the save keeps it.
        /// </summary>
        public int maxLevel = 0;
        /// <summary>
        /// Currency totals, clamped to 0..9999 at every Update and written to the save. Upgrade
        /// costs are compared against the inventory snapshot of them.
        /// </summary>
        public int medals = 0;
        public int steel = 0;
        public int platinum = 0;
        public int money = 0;
        /// <summary>
        /// Upgrade levels. Pistol level 2 or more doubles damage, 3 or more makes 3 shots in 20
        /// free, and 4 or more adds a 1-in-4 instant kill. Shotgun level picks the blast's spread
        /// and cost, and 4 or more doubles its damage.
        /// </summary>
        public int pistolLevel = 0;
        public int shotgunLevel = 0;
        /// <summary>
        /// Created and added to the game's components in LoadContent; UnlockAward passes award
        /// names to it.
        /// </summary>
        public AwardsComponent awards;

        /// <summary>
        /// Reaching 25 or more makes UpdateAwards unlock the kill award; it is saved and restored
        /// with the game.
        /// </summary>
        public int killCount = 0;
        /// <summary>
        /// Public flag; while it is true, UpdateAwards unlocks the upgrade award the first time.
        /// </summary>
        public bool AwardUpgradeOnce = false;
        public int deathCount = 0;

        /// <summary>
        /// Animations loaded in LoadContent. Update, DoJump, DoAttack, Reset and OnKilled choose
        /// between them by calling sprite.PlayAnimation.
        /// </summary>
        public Animation idleAnimation;
        Animation runAnimation;
        Animation jumpAnimation;
        Animation dieAnimation;
        Animation attackAnimation;
        Animation damageAnimation;
        Animation damageLaserAnimation;
        Animation ladderUpAnimation;
        Animation ladderDownAnimation;
        Animation iceSlideAnimation;
        Animation lavaAnimation;

        /// <summary>
        /// Shows whichever Animation was last passed to PlayAnimation, so within one frame the
        /// later calls in Update override the earlier ones from DoJump and DoAttack.
        /// </summary>
        AnimationPlayer sprite;

        SoundEffect killedSound;
        SoundEffect jumpSound;
        SoundEffect jumpSound2;
        SoundEffect fallSound;
        SoundEffect pistolSound;
        SoundEffect shotgunSound;
        SoundEffect weaponSwitchSound;
        SoundEffect itemSwitchSound;
        SoundEffect dryFireSound;
        SoundEffect specialItemSound;
        SoundEffect checkpointSound;

        Level level;
        ScreenManager screenManager;
        /// <summary>
        /// Facing: FlipHorizontally means facing right. Draw sets it from the sign of X speed, and
        /// GetInput sets it from the sign of the aim angle.
        /// </summary>
        SpriteEffects flip;

        /// <summary>
        /// Static damage flags. While hitByAttack is set and timer is positive, or hitByLaser is
        /// set and laserTimer is positive, Update shows the matching damage animation. Draw hides
        /// the arm until the relevant timer drops below 0.
        /// </summary>
        public static bool hitByAttack = false;
        public static bool hitByLaser = false;
        /// <summary>
        /// Seconds of damage display left. Update lowers both timers every frame while the player
        /// is alive, so they keep going negative after a hit has played out.
        /// </summary>
        public static float timer = 0f;
        public static float laserTimer = 0f;

        public Level Level { get { return level; } }
        public ScreenManager ScreenManager { get { return screenManager; } }

        /// <summary>
        /// Stored and exposed through ControllingPlayer; GetInput always reads the pad of
        /// LogicalGamerIndex.One whatever this holds.
        /// </summary>
        PlayerIndex? controllingPlayer;

        public PlayerIndex? ControllingPlayer
        {
            get { return controllingPlayer; }
            internal set { controllingPlayer = value; }
        }

        /// <summary>
        /// Cleared by OnKilled and set by Reset. While it is false, Update skips animation
        /// selection, the damage timers and the jump-delay countdown.
        /// </summary>
        bool isAlive;
        public bool IsAlive
        {
            get { return isAlive; }
        }

        /// <summary>
        /// Stealth state. GetInput toggles it with Y, UpdateGuiElements drains stealthTime while it
        /// is on, and Draw tints the player black.
        /// </summary>
        public bool isStealth = false;
        int currentHealth;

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
        /// Grows toward 10 while health is below maximum; passing 10 restores one health point.
        /// DrawHud draws this progress as the faint red bar ahead of the health bar.
        /// </summary>
        public float regenTimer = 0f;

        public CurrentItem currentItem;
        CurrentWeapon currentWeapon;

        Vector2 position;

        public Vector2 Position
        {
            get { return position; }
            set { position = value; }
        }

        /// <summary>
        /// Bottom edge of the bounds after the last collision pass. HandleCollisions compares it
        /// with a tile's top to tell a landing from above apart from a side hit.
        /// </summary>
        float previousBottom;

        Vector2 velocity;

        public Vector2 Velocity
        {
            get { return velocity; }
            set { velocity = value; }
        }
        /// <summary>
        /// Double jumps used since last standing on the ground. Update resets it whenever
        /// isOnGround is true at the end of a frame.
        /// </summary>
        int numberOfJumps = 0;

        bool isOnGround;

        public bool IsOnGround
        {
            get { return isOnGround; }
        }

        /// <summary>
        /// This frame's input direction. GetInput sets it and ApplyPhysics reads it, and Update
        /// clears it afterwards so a direction never carries into the next frame without fresh
        /// input.
        /// </summary>
        Vector2 movement;

        bool isJumping;
        /// <summary>
        /// Holds last frame's isJumping, so DoJump can tell a fresh press from a held button.
        /// </summary>
        bool wasJumping;
        /// <summary>
        /// Seconds into the current ascent, or 0 when no jump is under way. DoJump uses it both to
        /// continue a jump and to shape its velocity curve.
        /// </summary>
        float jumpTime;

        /// <summary>
        /// True only on frames where GetInput finds up or down held at a ladder. Update clears it
        /// each frame after copying it to wasClimbing.
        /// </summary>
        bool isClimbing;
        /// <summary>
        /// Previous frame's climbing state. ApplyPhysics zeroes vertical speed on the first frame
        /// after letting go of a ladder, so the player does not inherit climbing speed.
        /// </summary>
        bool wasClimbing;

        public bool IsClimbing
        {
            get { return isClimbing; }
        }

        /// <summary>
        /// Melee state. GetInput starts it with X by setting AttackTime to MaxAttackTime (0.33 s),
        /// and DoAttack counts that down and ends the attack at 0.
        /// </summary>
        public bool isAttacking = false;
        public float AttackTime = 0f;
        const float MaxAttackTime = 0.33f;
        const float MoveStickScale = 1.0f;
        const Buttons JumpButton = Buttons.A;
        /// <summary>
        /// Acceleration in px/s² applied to movement, both horizontally and when climbing. With
        /// GroundDragFactor at 60 updates per second, the steady ground speed solves v = (v +
        /// 233.3) × 0.58, which gives about 322 px/s. With AirDragFactor the steady air speed is
        /// 233.3 × 0.65 / 0.35 ≈ 433 px/s.
        /// </summary>
        const float MoveAcceleration = 14000.0f;
        /// <summary>
        /// Stealth capacity in seconds. It is loaded from the save (4 in trial mode) and also sets
        /// the refill rate and the stealth bar scale.
        /// </summary>
        public float maxStealthTime = 2f;
        float stealthTime = 2f;
        /// <summary>
        /// Vertical speed limit for falls and for the gravity clamp. HandleCollisions sets it to
        /// 200 when the last tile it scans is water and to 600 otherwise.
        /// </summary>
        public float MaxFallSpeed = 600f;
        /// <summary>
        /// Horizontal speed limit applied after drag. Ordinary walking stays far below it;
        /// HandleCollisions uses it to derive the fixed ±600 ice speed.
        /// </summary>
        const float MaxMoveSpeed = 2500.0f;
        const float GroundDragFactor = 0.58f;
        const float AirDragFactor = 0.65f;
        /// <summary>
        /// Largest distance in pixels from a tile's centre at which IsAlignedToLadder still snaps
        /// the player onto a ladder column.
        /// </summary>
        const int LadderAlignment = 12;

        /// <summary>
        /// Ascent duration in seconds. In DoJump the ascent velocity is −4000 × (1 − (t /
        /// 0.35)^0.14): at t = 1/60 s the ratio 0.048 raised to 0.14 is about 0.65, giving about
        /// −1390 px/s, and the value shrinks to 0 at t = 0.35.
        /// </summary>
        const float MaxJumpTime = 0.35f;
        const float JumpLaunchVelocity = -4000.0f;
        const float GravityAcceleration = 3500.0f;
        const float JumpControlPower = 0.14f;
        /// <summary>
        /// Static seconds left before a jump is allowed. OnKilled sets it to 0.1, and Update counts
        /// it down and holds it within 0..0.1.
        /// </summary>
        public static float jumpDelay = 0.1f;

        /// <summary>
        /// Static; LoadContent sets it back to 1.5 every time content is loaded.
        /// </summary>
        public static float loadTimer = 1.5f;

        /// <summary>
        /// Cleared by OnKilled and by FireCannonBall respectively. OnReachedExit unlocks the
        /// no-death and no-shot awards if they are still true when the exit is reached.
        /// </summary>
        public bool levelCompleteNoDeath = true;
        public bool levelCompleteNoShoot = true;

        /// <summary>
        /// Captured when the Player is built, so the first frame's edge checks compare against the
        /// state at construction rather than a blank state. A button already held at that moment
        /// does not count as a new press.
        /// </summary>
        KeyboardState previousKeyboardState = Keyboard.GetState();
        GamePadState previousGamePadState = GamePad.GetState(LogicalGamer.GetPlayerIndex(LogicalGamerIndex.One));

        /// <summary>
        /// Collision box offset and size within the animation frame, computed from the idle frame
        /// in LoadContent.
        /// </summary>
        Rectangle localBounds;

        /// <summary>
        /// World-space collision box: position minus the sprite origin, rounded to whole pixels,
        /// plus the local offset and size from LoadContent.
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
        /// A box the same size as the body, placed one body width in front of it: to the right when
        /// facing right (FlipHorizontally), otherwise to the left.
        /// </summary>
        public Rectangle MeleeRectangle
        {
            get
            {
                int left = (int)Math.Round(Position.X - sprite.Origin.X) + localBounds.X;
                int top = (int)Math.Round(Position.Y - sprite.Origin.Y) + localBounds.Y;

                if (flip == SpriteEffects.FlipHorizontally)
                    return new Rectangle(left + localBounds.Width, top, localBounds.Width, localBounds.Height);
                else
                    return new Rectangle(left - localBounds.Width, top, localBounds.Width, localBounds.Height);
            }
        }

        public Player(Level level, Vector2 position)
        {
            this.level = level;
            // maxAmmo and maxLives are field initializers, which run before this constructor body,
            // so ammo starts at 12 and lives at 10 here. LoadGame may then replace maxAmmo and
            // currentAmmo.
            currentAmmo = maxAmmo;
            currentLives = maxLives;
            // Initial value; LoadGame overwrites it with the saved level when a save is read.
            currentLevel = GameplayScreen.currentLevelNum;

            try
            {
                // A load failure opens the start screen instead of throwing. It goes to the
                // level's screen manager, since screenManager is assigned only at the end of
                // LoadContent, which runs after this call.
                LoadGame();
            }
            catch
            {
                level.ScreenManager.AddScreen(new PressStartScreen(), LogicalGamer.GetPlayerIndex(LogicalGamerIndex.One));
            }

            // Must follow LoadGame, because it copies the loaded medals, steel, platinum and money
            // into the inventory snapshot.
            LoadContent();

            // Must follow LoadContent, because it plays idleAnimation and adds to the particle
            // list that LoadContent creates.
            Reset(position);

            // Each signed-in gamer gets a numeric presence mode chosen by the current level
            // number. Level 0 gets one fixed mode, levels 3, 6, 9, 12, 15 and 19 share another,
            // and any other level also publishes its number through PresenceValue. The branch
            // taken when level.Player2 exists differs only in the mode used for those other
            // levels.
            foreach (SignedInGamer gamer in Gamer.SignedInGamers)
            {
                if (level.Player2 == null)
                {
                    if (GameplayScreen.currentLevelNum == 0)
                        gamer.Presence.PresenceMode = (GamerPresenceMode)21;
                    else if (GameplayScreen.currentLevelNum == 3 ||
                        GameplayScreen.currentLevelNum == 6 || GameplayScreen.currentLevelNum == 9 ||
                        GameplayScreen.currentLevelNum == 12 || GameplayScreen.currentLevelNum == 15 ||
                        GameplayScreen.currentLevelNum == 19)
                        gamer.Presence.PresenceMode = (GamerPresenceMode)34;
                    else
                    {
                        gamer.Presence.PresenceValue = GameplayScreen.currentLevelNum;
                        gamer.Presence.PresenceMode = (GamerPresenceMode)9;
                    }
                }
                else
                {
                    if (GameplayScreen.currentLevelNum == 0)
                        gamer.Presence.PresenceMode = (GamerPresenceMode)21;
                    else if (GameplayScreen.currentLevelNum == 3 ||
                        GameplayScreen.currentLevelNum == 6 || GameplayScreen.currentLevelNum == 9 ||
                        GameplayScreen.currentLevelNum == 12 || GameplayScreen.currentLevelNum == 15 ||
                        GameplayScreen.currentLevelNum == 19)
                        gamer.Presence.PresenceMode = (GamerPresenceMode)34;
                    else
                    {
                        gamer.Presence.PresenceValue = GameplayScreen.currentLevelNum;
                        gamer.Presence.PresenceMode = (GamerPresenceMode)11;
                    }
                }
            }
        }

        public void LoadContent()
        {
            // Restarting the message timer here makes the upgrade-available messages appear for 4
            // seconds each time content loads.
            loadTimer = 1.5f;
            showMessageTimer = showMessageTimerMax;

            // The snapshot uses the order medals, steel, platinum, money, which matches the
            // columns of the cost arrays from CurrentPistolUpgrades and CurrentShotgunUpgrades.
            inventory = new int[4];

            inventory[0] = medals;
            inventory[1] = steel;
            inventory[2] = platinum;
            inventory[3] = money;

            alphaValue = 255;

            fontLarge = Level.Content.Load<SpriteFont>("font24");
            fontSmall = Level.Content.Load<SpriteFont>("font18");

            particleTexture = level.Content.Load<Texture2D>("Sprites/Bullet");
            particleExplosionTexture = level.Content.Load<Texture2D>("Sprites/explosion");
            particleSmokeTexture = level.Content.Load<Texture2D>("Sprites/smoke");
            particleSteamTexture = level.Content.Load<Texture2D>("Sprites/steam");
            particleBubbleTexture = level.Content.Load<Texture2D>("Sprites/bubble");
            particleFireTexture = level.Content.Load<Texture2D>("Sprites/particles_fire");
            particleLightningTexture = level.Content.Load<Texture2D>("Sprites/particles_lightning");
            particleCheckpointTexture = level.Content.Load<Texture2D>("Sprites/particles_checkpoint");
            particleRespawnTexture = level.Content.Load<Texture2D>("Sprites/particles_respawn");
            particleArtifactTexture = level.Content.Load<Texture2D>("Sprites/particles_respawn_old");
            particleAmmoTexture = level.Content.Load<Texture2D>("Sprites/particles_ammo");
            particleMedalTexture = level.Content.Load<Texture2D>("Sprites/particles_medal");
            particleSteelTexture = level.Content.Load<Texture2D>("Sprites/particles_steel");
            particlePlatinumTexture = level.Content.Load<Texture2D>("Sprites/particles_platinum");
            particleMoneyTexture = level.Content.Load<Texture2D>("Sprites/particles_money");

            // A new, empty list, so effects from any earlier load are dropped. Reset adds the
            // first effect to it.
            particleSystems = new CollectCollection<ParticleSystem>();

            junkBackground = level.Content.Load<Texture2D>("Large/Menu/buttonBackground");

            // The pistol and shotgun arms are GameObjects with their own sprites; the laser arm is
            // a bare texture drawn with the pistol arm's transform.
            arm = new GameObject(Level.Content.Load<Texture2D>("Sprites/Player/gun_arm"));
            laserArm = Level.Content.Load<Texture2D>("Sprites/Player/gun_arm_laser");
            shotgunArm = new GameObject(Level.Content.Load<Texture2D>("Sprites/Player/shotgunArm"));

            // The pool is built once here; FireCannonBall and UpdateCannonBalls only toggle alive
            // on these objects afterwards.
            cannonBalls = new GameObject[maxCannonBalls];

            for (int i = 0; i < maxCannonBalls; ++i)
            {
                cannonBalls[i] = new GameObject(Level.Content.Load<Texture2D>(@"Sprites\Bullet"));
            }

            // Frame times are in seconds. Idle, run, ladder-up and ice-slide loop; the others play
            // through once.
            idleAnimation = new Animation(Level.Content.Load<Texture2D>("Sprites/Player/Idle"), 0.1f, true);
            runAnimation = new Animation(Level.Content.Load<Texture2D>("Sprites/Player/Run"), 0.1f, true);
            jumpAnimation = new Animation(Level.Content.Load<Texture2D>("Sprites/Player/Jump"), 0.1f, false);
            dieAnimation = new Animation(Level.Content.Load<Texture2D>("Sprites/Player/Die"), 0.1f, false);
            attackAnimation = new Animation(Level.Content.Load<Texture2D>("Sprites/Player/Attack"), 0.1f, false);
            damageAnimation = new Animation(Level.Content.Load<Texture2D>("Sprites/Player/Damage"), .25f, false);
            damageLaserAnimation = new Animation(Level.Content.Load<Texture2D>("Sprites/Player/damageLaser"), .25f, false);
            ladderUpAnimation = new Animation(Level.Content.Load<Texture2D>("Sprites/Player/ladderUp"), 0.15f, true);
            ladderDownAnimation = new Animation(Level.Content.Load<Texture2D>("Sprites/Player/ladderDown"), 0.25f, false);
            iceSlideAnimation = new Animation(Level.Content.Load<Texture2D>("Sprites/Player/iceSlide"), 0.15f, true);
            lavaAnimation = new Animation(Level.Content.Load<Texture2D>("Sprites/Player/lava"), 0.07f, false);

            // Collision box derived from the idle frame: 40% of the frame width wide and centred,
            // 80% of the frame width tall, resting on the frame's bottom edge. Example: a
            // 64-pixel-wide frame gives width 25, left (64 − 25) / 2 = 19, height 51, and top =
            // FrameHeight − 51.
            int width = (int)(idleAnimation.FrameWidth * 0.40);
            int left = (idleAnimation.FrameWidth - width) / 2;
            int height = (int)(idleAnimation.FrameWidth * 0.80);
            int top = idleAnimation.FrameHeight - height;
            localBounds = new Rectangle(left, top, width, height);

            killedSound = Level.Content.Load<SoundEffect>("Sounds/PlayerKilled");
            jumpSound = Level.Content.Load<SoundEffect>("Sounds/PlayerJump");
            jumpSound2 = Level.Content.Load<SoundEffect>("Sounds/PlayerJump2");
            fallSound = Level.Content.Load<SoundEffect>("Sounds/simonFall");
            pistolSound = Level.Content.Load<SoundEffect>("Sounds/pistol");
            shotgunSound = Level.Content.Load<SoundEffect>("Sounds/shotgun");
            weaponSwitchSound = Level.Content.Load<SoundEffect>("Sounds/weaponSwitch");
            itemSwitchSound = Level.Content.Load<SoundEffect>("Sounds/itemSwitch");
            dryFireSound = Level.Content.Load<SoundEffect>("Sounds/DryFire");
            specialItemSound = Level.Content.Load<SoundEffect>("Sounds/Artifact");
            checkpointSound = Level.Content.Load<SoundEffect>("Sounds/Checkpoint");
            healthBar = Level.Content.Load<Texture2D>("Gui/healthBar");

            healthBarBorder3 = Level.Content.Load<Texture2D>("Gui/healthBarBorder3");
            healthBarBorder4 = Level.Content.Load<Texture2D>("Gui/healthBarBorder4");
            healthBarBorder5 = Level.Content.Load<Texture2D>("Gui/healthBarBorder5");
            healthBarBorder6 = Level.Content.Load<Texture2D>("Gui/healthBarBorder6");

            // Same texture as the health bar. DrawHud draws both the stealth bar and the oxygen
            // bar from it through source rectangles.
            stealthBar = Level.Content.Load<Texture2D>("Gui/healthBar");
            watergaugeTexture = Level.Content.Load<Texture2D>("Gui/O2_GAUGE");
            livesTexture = Level.Content.Load<Texture2D>("Gui/life_box");
            pistolTexture = Level.Content.Load<Texture2D>("Gui/pistol_GUI");
            shotgunTexture = Level.Content.Load<Texture2D>("Gui/shotgun_gui");

            waterBreatherTexture = Level.Content.Load<Texture2D>("Gui/waterBreather");
            snowCleatsTexture = Level.Content.Load<Texture2D>("Gui/snowCleats");
            doubleJumpTexture = Level.Content.Load<Texture2D>("Gui/doubleJump");
            cashBotTexture = Level.Content.Load<Texture2D>("Gui/cashBot");
            // Adds another AwardsComponent to the game every time content loads, one per Player
            // built. It registers the six awards; the player only unlocks them, and the award
            // screen draws the textures of ScreenManager.awards.
            level.ScreenManager.Game.Components.Add(awards = new AwardsComponent(level.ScreenManager.Game));

            // A ScreenManager of this player's own. OnReachedExit uses it to show the start screen
            // when saving throws, and it is exposed through the ScreenManager property.
            screenManager = new ScreenManager(level.ScreenManager.Game);
        }
        /// <summary>
        /// Field initializers; although declared here, they are assigned before the constructor
        /// body runs.
        /// </summary>
        public int maxLives = 10;
        public int currentLives = 5;
        public int maxAmmo = 12;
        #region Update and Draw


        /// <summary>
        /// Updates the player.
        /// Does most of the operations here.
        /// </summary>
        /// <param name="gameTime"></param>
        public void Update(GameTime gameTime)
        {
            // Order matters. Input sets movement and flags, the timers use the previous frame's
            // water and lava state, and physics moves the player and refreshes those states. The
            // attack timer is then ticked, and projectiles move after the arm's new rotation is
            // known.
            GetInput();
            UpdateGuiElements(gameTime);
            ApplyPhysics(gameTime);
            DoAttack(gameTime);
            UpdateCannonBalls();

            // Inactive effects are queued in Garbage during the loop and handed to Collect
            // afterwards, so the list is not altered while it is being indexed.
            for (int i = 0; i < particleSystems.Count; ++i)
            {
                particleSystems[i].Update((float)(gameTime.ElapsedGameTime.TotalSeconds));
                if (!particleSystems[i].IsActive)
                {
                    particleSystems.Garbage.Add(particleSystems[i]);
                }
            }

            particleSystems.Collect();

            // Keeps lives in 0..maxLives and each currency in 0..9999. A life count of −1 set by
            // OnKilled therefore lasts only until this Update, and a medal penalty never leaves a
            // negative total.
            currentLives = (int)MathHelper.Clamp(currentLives, 0f, maxLives);
            medals = (int)MathHelper.Clamp(medals, 0f, 9999f);
            steel = (int)MathHelper.Clamp(steel, 0f, 9999f);
            platinum = (int)MathHelper.Clamp(platinum, 0f, 9999f);
            money = (int)MathHelper.Clamp(money, 0f, 9999f);
            currentAmmo = MathHelper.Clamp(currentAmmo, 0, maxAmmo);

            // Runs every frame; UnlockAward's guard keeps each award from being unlocked more than
            // once.
            UpdateAwards();

            // The arm pivots 60 px above the player's position, shifted 5 px toward the facing
            // side.
            if (flip == SpriteEffects.FlipHorizontally)
                arm.position = new Vector2(position.X + 5, position.Y - 60);
            else
                arm.position = new Vector2(position.X - 5, position.Y - 60);

            // Animation choice. Later PlayAnimation calls win, so an attack overrides run and
            // idle, and the damage animations, played last, override everything else.
            if (IsAlive)
            {
                if (AttackTime > 0)
                {
                    sprite.PlayAnimation(attackAnimation);
                }
                // |Velocity.X| above 0.02 counts as moving. On ice without SnowCleats the player
                // shows the slide animation instead of running, even while moving.
                if (isOnGround == true && isAttacking == false)
                {
                    if (Math.Abs(Velocity.X) - 0.02f > 0 &&
                        (level.GetTileCollisionBelowPlayer(level.Player.Position) != TileCollision.Ice ||
                        currentItem == CurrentItem.SnowCleats))
                    {
                        sprite.PlayAnimation(runAnimation);
                    }
                    else
                    {
                        if (level.GetTileCollisionBelowPlayer(level.Player.Position) == TileCollision.Ice &&
                            currentItem != CurrentItem.SnowCleats)
                        {
                            sprite.PlayAnimation(iceSlideAnimation);
                        }
                        else
                            sprite.PlayAnimation(idleAnimation);
                    }

                }
                else if (isClimbing)
                {
                    // Ladder animation follows the vertical speed: down when it is positive, up
                    // when it is negative, idle when the player is holding still on the ladder.
                    if (Velocity.Y - 0.02f > 0)
                    {
                        sprite.PlayAnimation(ladderDownAnimation);
                    }
                    else if (Velocity.Y - 0.02f < 0)
                    {
                        sprite.PlayAnimation(ladderUpAnimation);
                    }
                    else
                        sprite.PlayAnimation(idleAnimation);
                }

                // Both static timers keep falling below zero after the damage display ends; Draw
                // waits for them to go negative before showing the arm again.
                timer -= (float)gameTime.ElapsedGameTime.TotalSeconds;
                laserTimer -= (float)gameTime.ElapsedGameTime.TotalSeconds;

                if (hitByAttack == true && timer > 0)
                    sprite.PlayAnimation(damageAnimation);

                if (hitByLaser == true && laserTimer > 0)
                    sprite.PlayAnimation(damageLaserAnimation);
                // Counts the post-death jump block down and keeps it within 0..0.1 seconds.
                jumpDelay -= (float)gameTime.ElapsedGameTime.TotalSeconds;
                jumpDelay = MathHelper.Clamp(jumpDelay, 0f, 0.1f);
            }

            //Clear movement ints so you can't just hold a direction and not have to press it.

            movement = Vector2.Zero;
            // movement, isClimbing and isJumping last only for this frame. GetInput must set them
            // again next frame, which is why climbing needs up or down held.
            wasClimbing = isClimbing;
            isClimbing = false;
            isJumping = false;
            // Touching the ground restores the one double jump DoJump allows.
            if (isOnGround == true)
                numberOfJumps = 0;
        }
        /// <summary>
        /// Unlocks the awards for 25 kills and for buying an upgrade once they are earned. The
        /// awards for finishing a level are judged in OnReachedExit.
        /// </summary>
        public void UpdateAwards()
        {
            if (killCount >= 25)
                UnlockAward("25 Kills", ref Engine.saveData.awardKill);
            if (AwardUpgradeOnce)
                UnlockAward("Upgrade", ref Engine.saveData.awardUpgradeOnce);
        }

        /// <summary>
        /// Unlocks the named award the first time it is earned. Its flag in Engine.saveData goes
        /// into every later save, which keeps the award.
        /// </summary>
        void UnlockAward(string name, ref bool unlocked)
        {
            // Update calls this every frame, so the flag check makes sure
            // AwardsComponent.UnlockAward receives each name only once per saved flag.
            if (!unlocked)
            {
                unlocked = true;
                awards.UnlockAward(name);
            }
        }

        /// <summary>
        /// A lot of stuff here.
        /// Updates the alpha value of textures (for the fade effect of the on-screen messages),
        /// the health (for the regeneration).
        /// Checks for drowning and being in lava - if it is one, then the Player is killed.
        /// </summary>
        /// <param name="gameTime"></param>
        public void UpdateGuiElements(GameTime gameTime)
        {
            // Clamping to 0 afterwards leaves the timer at exactly 0, which the fade test uses to
            // stop dimming once the messages are over.
            if (showMessageTimer > 0)
                showMessageTimer -= (float)gameTime.ElapsedGameTime.TotalSeconds;

            showMessageTimer = MathHelper.Clamp(showMessageTimer, 0f, showMessageTimerMax);

            // Regeneration speed scales with capacity as MaxHealth − 2 per second. MaxHealth 3
            // fills the timer at 1 per second (10 s per point), and MaxHealth 5 fills it at 3 per
            // second (about 3.3 s per point). A MaxHealth of 2 or less would give a rate of zero
            // or less.
            if (regenTimer < 10f && currentHealth != MaxHealth)
                regenTimer += (float)gameTime.ElapsedGameTime.TotalSeconds * (MaxHealth - 2);

            // Passing 10 restores one point and restarts the timer from 0, discarding any
            // overshoot.
            if (regenTimer > 10f)
            {
                if (currentHealth < MaxHealth)
                    currentHealth++;

                regenTimer = 0f;
            }

            // Hides the junk panel 5 seconds after it was raised and readies particleTimer for the
            // next time.
            if (showJunkContents)
            {
                particleTimer += (float)gameTime.ElapsedGameTime.TotalSeconds;
                if (particleTimer >= 5f)
                {
                    showJunkContents = false;
                    particleTimer = 0f;
                }
            }

            //Do stealth here.
            if (isStealth == true)
            {
                // Drains one second of charge per second while stealthed. Stealth switches off on
                // the first frame that finds the charge at 0.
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
            {
                // Recharge rate is maxStealthTime / 8 per second, so an empty bar always takes 8
                // seconds to fill: with 2 s of capacity the rate is 0.25 per second, and with 4 s
                // it is 0.5.
                stealthTime += (float)gameTime.ElapsedGameTime.TotalSeconds / 4f * (maxStealthTime / 2f);
            }

            stealthTime = MathHelper.Clamp(stealthTime, 0f, maxStealthTime);

            //Do water/lava damage here.
            if (isInWater == true && currentItem != CurrentItem.WaterBreather)
            {
                // isInWater comes from the previous frame's HandleCollisions, because this runs
                // before ApplyPhysics. At 0 the player drowns through OnKilled with a non-enemy
                // cause.
                waterTimer -= (float)gameTime.ElapsedGameTime.TotalSeconds;
                if (waterTimer <= 0)
                {
                    OnKilled(false);
                }
            }
            else
            {
                // Leaving the water, or holding the WaterBreather, refills the full 8 seconds at
                // once rather than gradually.
                waterTimer = maxWaterTimer;
            }
            waterTimer = MathHelper.Clamp(waterTimer, 0f, maxWaterTimer);

            // Touching Lava or LavaTop in the last collision pass kills the player outright,
            // whatever items are held.
            if (isInLava == true)
            {
                OnKilled(false);
            }

            // Runs while the game-over text or the upgrade messages are showing. Level.textTime is
            // counted down here.
            if (Level.textTime > 0 || showMessageTimer > 0)
            {
                Level.textTime -= (float)gameTime.ElapsedGameTime.TotalSeconds;

                // Fades in steps of fadeIncrement every 0.035 s instead of every frame, so the
                // fade speed does not depend on the frame rate.
                fadeDelay -= gameTime.ElapsedGameTime.TotalSeconds;
                if (fadeDelay <= 0)
                {
                    fadeDelay = .035;

                    // Only dims once the message timer is under 2 seconds, leaving the first half
                    // of the 4-second display at the current alpha.
                    if (showMessageTimer != 0 && showMessageTimer < 2)
                        alphaValue -= fadeIncrement;

                    //Obviously, the alphValue cannot be greater than 255 or less than 0.
                    if (alphaValue >= 255 || alphaValue <= 0)
                        fadeIncrement *= -1;
                }
            }
        }

        public void FireCannonBall(float spreadOffset)
        {
            // Sound only. A pistol with ammo plays its shot, and a shotgun plays its blast when
            // ammo covers the level's cost; any other case, including a pistol with no ammo,
            // dry-fires. GetInput calls this once per pellet, so a shotgun blast plays its sound 3
            // or 4 times.
            if (currentWeapon == CurrentWeapon.Pistol && currentAmmo > 0)
            {
                pistolSound.Play();
            }
            else if (currentWeapon == CurrentWeapon.Shotgun)
            {
                if ((shotgunLevel <= 1 && currentAmmo >= 3) ||
                    (shotgunLevel == 2 && currentAmmo >= 4) ||
                    (shotgunLevel >= 3 && currentAmmo >= 2))
                {
                    shotgunSound.Play();
                }
            }
            else
            {
                dryFireSound.Play();
            }

            // Any call counts as shooting, even a dry fire, so the no-shot award is lost the
            // moment this runs.
            levelCompleteNoShoot = false;

            // Takes the first projectile in the pool that is not alive and then stops. If all 36
            // are alive, the loop ends without firing.
            foreach (GameObject cannonBall in cannonBalls)
            {
                if (currentWeapon == CurrentWeapon.Pistol)
                {
                    if (!cannonBall.alive && currentAmmo > 0)
                    {
                        // At pistol level 3 or more, rand.Next(20) returns 0..19 and only values
                        // of 3 or more spend ammo, so 3 shots in 20 are free.
                        if (pistolLevel >= 3)
                        {
                            Random rand = new Random();
                            int chance = rand.Next(20);

                            if (chance >= 3)
                            {
                                currentAmmo--;
                            }
                        }
                        else
                        {
                            currentAmmo--;
                        }

                        currentAmmo = MathHelper.Clamp(currentAmmo, 0, maxAmmo);

                        cannonBall.alive = true;
                        cannonBall.weapon = CurrentWeapon.Pistol;
                        if (flip == SpriteEffects.None)
                        {
                            // Both facing branches reduce to the same point. With r the arm angle,
                            // cos(r + π/2) = −sin r and sin(r + π/2) = cos r, so the ball starts
                            // 40 px out along (sin r, −cos r) and 5 px higher. Example: stick full
                            // right gives r = π/2 and a start 40 px right of the arm.
                            cannonBall.position = new Vector2(arm.position.X - 40 * (float)Math.Cos(arm.rotation + MathHelper.PiOver2), arm.position.Y - 5.0f - 40 * (float)Math.Sin(arm.rotation + MathHelper.PiOver2));
                        }
                        else
                        {
                            cannonBall.position = new Vector2(arm.position.X + 40 * (float)Math.Cos(arm.rotation - MathHelper.PiOver2), arm.position.Y - 5.0f + 40 * (float)Math.Sin(arm.rotation - MathHelper.PiOver2));
                        }
                        if (flip == SpriteEffects.FlipHorizontally)
                        {
                            // Both branches also give the same velocity, (sin(r + s), −cos(r + s))
                            // × 15, where s is spreadOffset in radians. UpdateCannonBalls adds it
                            // once per call, so the speed is 15 px per frame, not per second.
                            cannonBall.velocity = new Vector2((float)Math.Cos(arm.rotation + spreadOffset - MathHelper.PiOver2), (float)Math.Sin(arm.rotation + spreadOffset - MathHelper.PiOver2)) * 15f;
                        }
                        else
                        {
                            cannonBall.velocity = new Vector2(-(float)Math.Cos(arm.rotation + spreadOffset + MathHelper.PiOver2), -(float)Math.Sin(arm.rotation + spreadOffset + MathHelper.PiOver2)) * 15f;
                        }

                        break;
                    }
                }
                else if (currentWeapon == CurrentWeapon.Shotgun)
                {
                    // Shotgun pellets need at least one ammo to take a slot but spend none here.
                    // GetInput subtracts the blast's cost after all of its pellets are fired.
                    if (!cannonBall.alive && currentAmmo > 0)
                    {
                        // Keeps ammo within 0..maxAmmo even though no shotgun ammo is spent in
                        // this branch.
                        currentAmmo = MathHelper.Clamp(currentAmmo, 0, maxAmmo);

                        cannonBall.alive = true;
                        cannonBall.weapon = CurrentWeapon.Shotgun;
                        if (flip == SpriteEffects.None)
                        {
                            cannonBall.position = new Vector2(arm.position.X - 40 * (float)Math.Cos(arm.rotation + MathHelper.PiOver2), arm.position.Y - 5.0f - 40 * (float)Math.Sin(arm.rotation + MathHelper.PiOver2));
                        }
                        else
                        {
                            cannonBall.position = new Vector2(arm.position.X + 40 * (float)Math.Cos(arm.rotation - MathHelper.PiOver2), arm.position.Y - 5.0f + 40 * (float)Math.Sin(arm.rotation - MathHelper.PiOver2));
                        }
                        if (flip == SpriteEffects.FlipHorizontally)
                        {
                            cannonBall.velocity = new Vector2((float)Math.Cos(arm.rotation + spreadOffset - MathHelper.PiOver2), (float)Math.Sin(arm.rotation + spreadOffset - MathHelper.PiOver2)) * 15f;
                        }
                        else
                        {
                            cannonBall.velocity = new Vector2(-(float)Math.Cos(arm.rotation + spreadOffset + MathHelper.PiOver2), -(float)Math.Sin(arm.rotation + spreadOffset + MathHelper.PiOver2)) * 15f;
                        }

                        break;
                    }
                }
            }
        }

        /// <summary>
        /// particlesToUse selects the effect. 0, 1 and 2 give explosion, steam and bubbles 48 px
        /// above pos, with one argument drawn at random from 0.5 to 1.5. 3 uses the bullet texture
        /// at pos itself, and any other value adds nothing.
        /// </summary>
        public void AddEnemyParticles(Vector2 pos, int particlesToUse)
        {
            if (particlesToUse == 0)
                particleSystems.Add(new ParticleSystem(particleExplosionTexture, new Vector2((pos.X), (pos.Y - 48)),
                                                       Vector2.Zero, 16, 64, 128, .5f + (float)level.random.NextDouble(), 1f, 0f, new Color[] { Color.White }));

            if (particlesToUse == 1)
                particleSystems.Add(new ParticleSystem(particleSteamTexture, new Vector2((pos.X), (pos.Y - 48)),
                                                       Vector2.Zero, 16, 64, 128, .5f + (float)level.random.NextDouble(), 1f, 0f, new Color[] { Color.White }));

            if (particlesToUse == 2)
                particleSystems.Add(new ParticleSystem(particleBubbleTexture, new Vector2((pos.X), (pos.Y - 48)),
                                                       Vector2.Zero, 16, 64, 128, .5f + (float)level.random.NextDouble(), 1f, 0f, new Color[] { Color.White }));

            if (particlesToUse == 3)
                particleSystems.Add(new ParticleSystem(particleTexture, new Vector2(pos.X, pos.Y), Vector2.One,
                                                    256, 512, 512, 1, 1, 0, new Color[] { Color.White }));
        }

        /// <summary>
        /// Places the respawn effect 24 px right of and 24 px above pos, and passes the static
        /// timer as one of its arguments.
        /// </summary>
        public void AddEnemySpawnParticles(Vector2 pos)
        {
            particleSystems.Add(new ParticleSystem(particleRespawnTexture, new Vector2((pos.X + 24), (pos.Y - 24)),
                Vector2.Zero, 2, 16, 32, 0.5f + (float)level.random.NextDouble(), 1f, timer, new Color[] { Color.White }));
        }
        
        /// <summary>
        /// Returns 2 for a pistol at level 2 or more, or for any other weapon at shotgun level 4 or
        /// more; otherwise it returns 1.
        /// </summary>
        private int BulletDamage(CurrentWeapon currentWeapon)
        {
            int damage = 1;
            if (currentWeapon == CurrentWeapon.Pistol)
            {
                if (pistolLevel >= 2)
                    damage = 2;
            }
            else
            {
                if (shotgunLevel >= 4)
                    damage = 2;
            }
            return damage;
        }

        /// <summary>
        /// True once in four calls on average (rand.Next(4) == 0), and only for the pistol at level
        /// 4 or more; otherwise always false.
        /// </summary>
        private bool OneShotKill()
        {
            bool oneShotKill = false;

            if (currentWeapon == CurrentWeapon.Pistol && pistolLevel >= 4)
            {
                Random rand = new Random();
                int chance = rand.Next(4);

                if (chance == 0)
                {
                    oneShotKill = true;
                }
            }

            return oneShotKill;
        }
        
        public void UpdateCannonBalls()
        {
            foreach (GameObject cannonBall in cannonBalls)
            {
                if (cannonBall.alive)
                {
                    // Moves by velocity once per call with no elapsed-time scaling, so projectile
                    // speed follows the update rate.
                    cannonBall.position = cannonBall.position + cannonBall.velocity;

                    // Leaves a trail particle every frame: fire for pistol shots, lightning for
                    // anything else.
                    if (cannonBall.weapon == CurrentWeapon.Pistol)
                        particleSystems.Add(new ParticleSystem(particleFireTexture, new Vector2((cannonBall.position.X + particleFireTexture.Width / 2), (cannonBall.position.Y + particleFireTexture.Height / 2)),
                                                       Vector2.Zero, 4, 16, 32, Math.Min(.25f, (float)level.random.NextDouble()), 1f, 1f, new Color[] { Color.White })); 
                    else
                        particleSystems.Add(new ParticleSystem(particleLightningTexture, new Vector2((cannonBall.position.X + particleLightningTexture.Width / 2), (cannonBall.position.Y + particleLightningTexture.Height / 2)),
                                                       Vector2.Zero, 4, 8, 16, Math.Min(.25f, (float)level.random.NextDouble()), 1f, 1f, new Color[] { Color.White })); 

                    // A projectile whose position leaves Level.screenRect is freed and skips every
                    // hit test this frame.
                    if (!this.Level.screenRect.Contains(new Point((int)cannonBall.position.X, (int)cannonBall.position.Y)))
                    {
                        cannonBall.alive = false;
                        continue;
                    }

                    // Hit box 4× the sprite size, centred on the position. For example, an 8×8
                    // sprite gives a 32×32 box starting 16 px up and left of the position.
                    Rectangle myRect = new Rectangle((int)cannonBall.position.X - cannonBall.sprite.Width * 2,
                       (int)cannonBall.position.Y - cannonBall.sprite.Height * 2, cannonBall.sprite.Width * 4, cannonBall.sprite.Height * 4);

                    // For each living enemy the box touches, a pistol instant kill or damage that
                    // drops health below 1 calls OnKilled, adds explosion particles and stops
                    // scanning this list. A hit that leaves the enemy alive frees the projectile.
                    foreach (Hammerbot hammerbot in this.Level.hammerbot)
                    {
                        if (myRect.Intersects(hammerbot.BoundingRectangle) && hammerbot.IsAlive)
                        {
                            if (currentWeapon == CurrentWeapon.Pistol && OneShotKill())
                            {
                                hammerbot.OnKilled();
                                AddEnemyParticles(hammerbot.Position, 0);
                                break;
                            }
                            hammerbot.CurrentHealth -= BulletDamage(currentWeapon);
                            if (hammerbot.CurrentHealth < 1)
                            {
                                hammerbot.OnKilled();
                                AddEnemyParticles(hammerbot.Position, 0);
                                break;
                            }
                            cannonBall.alive = false;
                        }
                    }

                    // The regular enemy lists below follow the hammerbot pattern. The boss lists
                    // instead take one point per hit, ignore weapon level and the instant kill,
                    // and flash through redTimer.
                    foreach (Sniperbot sniperbot in this.Level.sniperbot)
                    {
                        if (myRect.Intersects(sniperbot.BoundingRectangle) && sniperbot.IsAlive)
                        {
                            if (currentWeapon == CurrentWeapon.Pistol && OneShotKill())
                            {
                                sniperbot.OnKilled();
                                AddEnemyParticles(sniperbot.Position, 0);
                                break;
                            }
                            sniperbot.CurrentHealth -= BulletDamage(currentWeapon);
                            if (sniperbot.CurrentHealth < 1)
                            {
                                sniperbot.OnKilled();
                                AddEnemyParticles(sniperbot.Position, 0);
                                break;
                            }
                            cannonBall.alive = false;
                        }
                    }

                    foreach (Wrenchbot wrenchbot in this.Level.wrenchbot)
                    {
                        if (myRect.Intersects(wrenchbot.BoundingRectangle) && wrenchbot.IsAlive)
                        {
                            if (currentWeapon == CurrentWeapon.Pistol && OneShotKill())
                            {
                                wrenchbot.OnKilled();
                                AddEnemyParticles(wrenchbot.Position, 0);
                                break;
                            }
                            wrenchbot.CurrentHealth -= BulletDamage(currentWeapon);
                            if (wrenchbot.CurrentHealth < 1)
                            {
                                wrenchbot.OnKilled();
                                AddEnemyParticles(wrenchbot.Position, 0);
                                break;
                            }
                            cannonBall.alive = false;
                        }
                    }

                    foreach (Cop cop in this.Level.cop)
                    {
                        if (myRect.Intersects(cop.BoundingRectangle) && cop.IsAlive)
                        {
                            if (currentWeapon == CurrentWeapon.Pistol && OneShotKill())
                            {
                                cop.OnKilled();
                                AddEnemyParticles(cop.Position, 0);
                                break;
                            }
                            cop.CurrentHealth -= BulletDamage(currentWeapon);
                            if (cop.CurrentHealth < 1)
                            {
                                cop.OnKilled();
                                AddEnemyParticles(cop.Position, 0);
                                break;
                            }
                            cannonBall.alive = false;
                        }
                    }

                    foreach (Boss1 boss1 in this.Level.boss1)
                    {
                        if (myRect.Intersects(boss1.BoundingRectangle) && boss1.IsAlive)
                        {
                            // Each boss hit refreshes redTimer to redTimerMax and costs exactly 1
                            // health, whatever the weapon.
                            boss1.redTimer = boss1.redTimerMax;

                            boss1.CurrentHealth -= 1;

                            if (boss1.CurrentHealth < 1)
                            {
                                boss1.OnKilled();
                            }

                            cannonBall.alive = false;
                        }
                    }

                    // Boss2 is hurt only through its four pipes. Each pipe is tested against a
                    // rectangle trimmed by 32 to 64 px, and the else-if chain lets a projectile
                    // hit at most one pipe per frame.
                    foreach (Boss2 boss2 in this.Level.boss2)
                    {
                        if (boss2.IsAlive)
                        {

                            Rectangle pipeTopLeftRectangle = new Rectangle(boss2.pipeTopLeft.rectangle.X, boss2.pipeTopLeft.rectangle.Y,
                                boss2.pipeTopLeft.rectangle.Width - 64, boss2.pipeTopLeft.rectangle.Height - 64);
                            Rectangle pipeBottomLeftRectangle = new Rectangle(boss2.pipeBottomLeft.rectangle.X, boss2.pipeBottomLeft.rectangle.Y,
                                boss2.pipeBottomLeft.rectangle.Width - 64, boss2.pipeBottomLeft.rectangle.Height - 48);
                            Rectangle pipeTopRightRectangle = new Rectangle(boss2.pipeTopRight.rectangle.X + 64, boss2.pipeTopRight.rectangle.Y,
                                boss2.pipeTopRight.rectangle.Width - 32, boss2.pipeTopRight.rectangle.Height - 64);
                            Rectangle pipeBottomRightRectangle = new Rectangle(boss2.pipeBottomRight.rectangle.X + 64, boss2.pipeBottomRight.rectangle.Y,
                                boss2.pipeBottomRight.rectangle.Width - 32, boss2.pipeBottomRight.rectangle.Height - 48);

                            // A dead pipe is skipped, so a projectile passes through it to the
                            // next test in the chain.
                            if (myRect.Intersects(pipeTopLeftRectangle) && boss2.pipeTopLeft.alive == true)
                            {
                                boss2.redTimer = boss2.redTimerMax;
                                boss2.pipeTopLeft.health--;
                                if (boss2.pipeTopLeft.health < 1)
                                    boss2.pipeTopLeft.alive = false;

                                cannonBall.alive = false;
                            }
                            else if (myRect.Intersects(pipeBottomLeftRectangle) && boss2.pipeBottomLeft.alive == true)
                            {
                                boss2.redTimer = boss2.redTimerMax;
                                boss2.pipeBottomLeft.health--;
                                if (boss2.pipeBottomLeft.health < 1)
                                    boss2.pipeBottomLeft.alive = false;

                                cannonBall.alive = false;
                            }
                            else if (myRect.Intersects(pipeTopRightRectangle) && boss2.pipeTopRight.alive == true)
                            {
                                boss2.redTimer = boss2.redTimerMax;
                                boss2.pipeTopRight.health--;
                                if (boss2.pipeTopRight.health < 1)
                                    boss2.pipeTopRight.alive = false;

                                cannonBall.alive = false;
                            }
                            else if (myRect.Intersects(pipeBottomRightRectangle) && boss2.pipeBottomRight.alive == true)
                            {
                                boss2.redTimer = boss2.redTimerMax;
                                boss2.pipeBottomRight.health--;
                                if (boss2.pipeBottomRight.health < 1)
                                    boss2.pipeBottomRight.alive = false;

                                cannonBall.alive = false;
                            }

                            // Checked every frame for each living Boss2, so the boss dies as soon
                            // as the last of its four pipes is dead.
                            if (boss2.pipeBottomLeft.alive == false && boss2.pipeBottomRight.alive == false &&
                                boss2.pipeTopLeft.alive == false && boss2.pipeTopRight.alive == false)
                            {
                                boss2.OnKilled();
                            }
                        }
                    }

                    foreach (Snowplow snowplow in this.Level.snowplow)
                    {
                        if (myRect.Intersects(snowplow.BoundingRectangle) && snowplow.IsAlive)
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
                            cannonBall.alive = false;
                        }
                    }

                    foreach (Eskimo eskimo in this.Level.eskimo)
                    {
                        if (myRect.Intersects(eskimo.BoundingRectangle) && eskimo.IsAlive)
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
                            cannonBall.alive = false;
                        }
                    }

                    foreach (Monster monster in this.Level.monster)
                    {
                        if (myRect.Intersects(monster.BoundingRectangle) && monster.IsAlive)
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
                            cannonBall.alive = false;
                        }
                    }

                    foreach (Gasmask gasmask in this.Level.gasmask)
                    {
                        if (myRect.Intersects(gasmask.BoundingRectangle) && gasmask.IsAlive)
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
                            cannonBall.alive = false;
                        }
                    }

                    foreach (Minecart minecart in this.Level.minecart)
                    {
                        if (myRect.Intersects(minecart.BoundingRectangle) && minecart.IsAlive)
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
                            cannonBall.alive = false;
                        }
                    }

                    foreach (Boss3 boss3 in this.Level.boss3)
                    {
                        // Boss3 is hit through its barricade rectangle, not through its own
                        // bounds.
                        if (myRect.Intersects(boss3.barricade.rectangle) && boss3.IsAlive)
                        {
                            boss3.redTimer = boss3.redTimerMax;

                            boss3.CurrentHealth -= 1;

                            if (boss3.CurrentHealth < 1)
                            {
                                boss3.OnKilled();
                            }

                            cannonBall.alive = false;
                        }
                    }

                    foreach (Tiki tiki in this.Level.tiki)
                    {
                        if (myRect.Intersects(tiki.BoundingRectangle) && tiki.IsAlive)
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
                            cannonBall.alive = false;
                        }
                    }

                    foreach (Pygmy pygmy in this.Level.pygmy)
                    {
                        if (myRect.Intersects(pygmy.BoundingRectangle) && pygmy.IsAlive)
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
                            cannonBall.alive = false;
                        }
                    }

                    foreach (Monkee monkee in this.Level.monkee)
                    {
                        if (myRect.Intersects(monkee.BoundingRectangle) && monkee.IsAlive)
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
                            cannonBall.alive = false;
                        }
                    }

                    foreach (Boss4 boss4 in this.Level.boss4)
                    {
                        // The head stops projectiles without doing damage; only the gas rectangle
                        // costs Boss4 health. A ball overlapping both still damages through the
                        // gas test.
                        if (myRect.Intersects(boss4.HeadRectangle) && boss4.IsAlive)
                        {
                            cannonBall.alive = false;
                        }
                        if (myRect.Intersects(boss4.GasRectangle) && boss4.IsAlive)
                        {
                            boss4.redTimer = boss4.redTimerMax;

                            boss4.CurrentHealth -= 1;

                            if (boss4.CurrentHealth < 1)
                            {
                                boss4.OnKilled();
                            }

                            cannonBall.alive = false;
                        }
                    }

                    foreach (Climber climber in this.Level.climber)
                    {
                        if (myRect.Intersects(climber.BoundingRectangle) && climber.IsAlive)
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
                            cannonBall.alive = false;
                        }
                    }

                    foreach (Rocket rocket in this.Level.rocket)
                    {
                        if (myRect.Intersects(rocket.BoundingRectangle) && rocket.IsAlive)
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
                            cannonBall.alive = false;
                        }
                    }

                    foreach (Sherpa sherpa in this.Level.sherpa)
                    {
                        if (myRect.Intersects(sherpa.BoundingRectangle) && sherpa.IsAlive)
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
                            cannonBall.alive = false;
                        }
                    }

                    foreach (Snorkel snorkel in this.Level.snorkel)
                    {
                        if (myRect.Intersects(snorkel.BoundingRectangle) && snorkel.IsAlive)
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
                            cannonBall.alive = false;
                        }
                    }

                    foreach (Boss5 boss5 in this.Level.boss5)
                    {
                        if (myRect.Intersects(boss5.BoundingRectangle) && boss5.IsAlive)
                        {
                            boss5.redTimer = boss5.redTimerMax;

                            // Besides the red flash, each hit also refreshes Boss5's hitTimer to
                            // hitTimerMax.
                            boss5.hitTimer = boss5.hitTimerMax;

                            boss5.CurrentHealth -= 1;

                            if (boss5.CurrentHealth < 1)
                            {
                                boss5.OnKilled();
                            }

                            cannonBall.alive = false;
                        }
                    }

                    foreach (Trashbot trashbot in this.Level.trashbot)
                    {
                        if (myRect.Intersects(trashbot.BoundingRectangle) && trashbot.IsAlive)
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
                            cannonBall.alive = false;
                        }
                    }

                    foreach (Collector collector in this.Level.collector)
                    {
                        if (myRect.Intersects(collector.BoundingRectangle) && collector.IsAlive)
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
                            cannonBall.alive = false;
                        }
                    }

                    foreach (Flybot flybot in this.Level.flybot)
                    {
                        if (myRect.Intersects(flybot.BoundingRectangle) && flybot.IsAlive)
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
                            cannonBall.alive = false;
                        }
                    }

                    foreach (Boss6 boss6 in this.Level.boss6)
                    {
                        if (myRect.Intersects(boss6.BoundingRectangle) && boss6.IsAlive)
                        {
                            boss6.redTimer = boss6.redTimerMax;

                            boss6.CurrentHealth -= 1;

                            if (boss6.CurrentHealth < 1)
                            {
                                boss6.OnKilled();
                            }

                            cannonBall.alive = false;
                        }
                    }

                    // Wall test box: myRect's width and height divided by 4, starting 6 px up and
                    // left of myRect's centre. An 8-pixel sprite gives an 8×8 box.
                    Rectangle smallerBounds = new Rectangle(myRect.Center.X - 6, myRect.Center.Y - 6, myRect.Width / 4, myRect.Height / 4);
                    // Converts the box to tile indices. Right and Bottom are exclusive, so Ceiling
                    // − 1 gives the last tile touched. If tiles were 40 px wide, a box from 100 to
                    // 140 would cover columns 2 to 3.
                    int leftTile = (int)Math.Floor((float)smallerBounds.Left / Tile.Width);
                    int rightTile = (int)Math.Ceiling(((float)smallerBounds.Right / Tile.Width)) - 1;
                    int topTile = (int)Math.Floor((float)smallerBounds.Top / Tile.Height);
                    int bottomTile = (int)Math.Ceiling(((float)smallerBounds.Bottom / Tile.Height)) - 1;

                    for (int y = topTile; y <= bottomTile; ++y)
                    {
                        for (int x = leftTile; x <= rightTile; ++x)
                        {
                            TileCollision collision = this.Level.GetCollision(x, y);

                            // Any Impassable or Platform tile under the wall test box ends the
                            // projectile.
                            if (collision == TileCollision.Impassable || collision == TileCollision.Platform)
                            {
                                if (myRect.Intersects(smallerBounds))
                                {
                                    cannonBall.alive = false;
                                }
                            }
                        }
                    }
                }
            }
        }
        public void ArtifactCollected(Vector2 pos)
        {
            // The artifact effect is tinted yellow, and the special-item sound plays with it.
            particleSystems.Add(new ParticleSystem(particleArtifactTexture, new Vector2(pos.X, pos.Y), Vector2.Zero,
                                                   1, 128, 128, 1f + (float)level.random.NextDouble(), 0.5f, 15, new Color[] { Color.Yellow }));

            specialItemSound.Play();
        }

        #endregion

        #region Handle Input

        /// <summary>
        /// Now for the input.
        /// </summary>
        private void GetInput()
        {
            // Only the pad of logical gamer one is read. IndependentAxes applies the dead zone to
            // each stick axis on its own.
            GamePadState gamePadState = GamePad.GetState(LogicalGamer.GetPlayerIndex(LogicalGamerIndex.One), GamePadDeadZone.IndependentAxes);
            KeyboardState keyboardState = Keyboard.GetState();

            // Aim angle from the right stick: atan2(x, y) is 0 for straight up, π/2 for right and
            // −π/2 for left.
            arm.rotation = (float)Math.Atan2(gamePadState.ThumbSticks.Right.X, gamePadState.ThumbSticks.Right.Y);

            // The angle's sign is the sign of the stick's X, so aiming across vertical turns the
            // player to face that side: negative faces left (None), positive faces right
            // (FlipHorizontally).
            if (flip == SpriteEffects.FlipHorizontally)
            {
                if (arm.rotation < 0)
                    flip = SpriteEffects.None;

                // atan2(0, 0) is 0, the same angle as aiming straight up, so the stick length test
                // tells a released stick from an upward aim. A released stick points the arm level
                // toward the facing side: π/2 when facing right.
                if (arm.rotation == 0 && Math.Abs(gamePadState.ThumbSticks.Right.Length()) < 0.5f)
                    arm.rotation = MathHelper.PiOver2;
            }
            else
            {
                if (arm.rotation > 0)
                    flip = SpriteEffects.FlipHorizontally;

                // Released-stick default for facing left: −π/2, level and pointing left.
                if (arm.rotation == 0 && Math.Abs(gamePadState.ThumbSticks.Right.Length()) < 0.5f)
                    arm.rotation = -MathHelper.PiOver2;
            }

            // Compared with last frame's pad state, so holding X starts only one attack per press.
            if (previousGamePadState.IsButtonUp(Buttons.X) && gamePadState.IsButtonDown(Buttons.X))
            {
                // A new melee starts only once the previous attack's timer has run out.
                if (AttackTime != MaxAttackTime && AttackTime <= 0)
                {
                    isAttacking = true;
                    AttackTime = MaxAttackTime;
                }
            }

            if (previousGamePadState.IsButtonUp(Buttons.RightShoulder) && gamePadState.IsButtonDown(Buttons.RightShoulder))
            {
                // Steps forward through the CurrentWeapon values and wraps back to Pistol once
                // past Shotgun.
                currentWeapon++;
                if (currentWeapon > CurrentWeapon.Shotgun)
                {
                    currentWeapon = CurrentWeapon.Pistol;
                }
                weaponSwitchSound.Play();
            }

            if (previousGamePadState.IsButtonUp(Buttons.LeftShoulder) && gamePadState.IsButtonDown(Buttons.LeftShoulder))
            {
                // The number of unlocked items bounds the cycle. With 1 item WaterBreather is
                // always selected; with 2, 3, or 4 and more, the selection steps forward and wraps
                // to WaterBreather after SnowCleats, DoubleJump or CashBot respectively. With 0
                // nothing changes.
                if (itemsUnlocked == 1)
                {
                    currentItem = CurrentItem.WaterBreather;
                }
                else if (itemsUnlocked == 2)
                {
                    currentItem++;
                    if (currentItem > CurrentItem.SnowCleats)
                    {
                        currentItem = CurrentItem.WaterBreather;
                    }
                }
                else if (itemsUnlocked == 3)
                {
                    currentItem++;
                    if (currentItem > CurrentItem.DoubleJump)
                    {
                        currentItem = CurrentItem.WaterBreather;
                    }
                }
                else if (itemsUnlocked >= 4)
                {
                    currentItem++;
                    if (currentItem > CurrentItem.CashBot)
                    {
                        currentItem = CurrentItem.WaterBreather;
                    }
                }
                
                // The switch sound plays only when there is more than one item to switch between.
                if(itemsUnlocked >= 2)
                { 
                    itemSwitchSound.Play();
                }
            }

            // Y toggles stealth on each new press.
            if (previousGamePadState.IsButtonUp(Buttons.Y) && gamePadState.IsButtonDown(Buttons.Y))
            {
                if (isStealth)
                {
                    isStealth = false;
                }
                else
                {
                    // Stealth can start whenever any charge remains, and three smoke puffs mark
                    // the moment. UpdateGuiElements then drains the charge and ends stealth at 0.
                    if (stealthTime > 0)
                    {
                        isStealth = true;
                        for (int i = 0; i < 3; i++)
                        {
                            particleSystems.Add(new ParticleSystem(particleSmokeTexture, new Vector2(position.X, position.Y - localBounds.Height / 2), new Vector2(0, 10), 8, 32, 64, 1f + (float)level.random.NextDouble(), 1f, 0f, new Color[] { Color.White }));
                        }
                    }
                }
            }

            // Fires once per pull. The previous reading must be under 0.5 and the current one over
            // it, so holding the trigger does not auto-fire.
            if (previousGamePadState.Triggers.Right < 0.5f)
            {
                if (gamePadState.Triggers.Right > 0.5f)
                {
                    if (currentWeapon == CurrentWeapon.Pistol)
                    {
                        FireCannonBall(0f);
                    }
                    else if (currentWeapon == CurrentWeapon.Shotgun)
                    {
                        // Shotgun blasts by level: 0 fires 3 pellets at 0 and ±0.1 rad for 3 ammo,
                        // and 1 fires 3 pellets at 0 and ±0.05 rad for 3 ammo. Without enough ammo
                        // the blast dry-fires and nothing is spent.
                        if (shotgunLevel == 0)
                        {
                            if (currentAmmo >= 3)
                            {
                                FireCannonBall(0f);
                                FireCannonBall(0.1f);
                                FireCannonBall(-0.1f);

                                // FireCannonBall spends no shotgun ammo, so the whole blast's cost
                                // is taken here after the pellets are out.
                                currentAmmo = currentAmmo - 3;
                            }
                            else
                            {
                                dryFireSound.Play();
                            }
                        }
                        else if (shotgunLevel == 1)
                        {
                            if (currentAmmo >= 3)
                            {
                                FireCannonBall(0f);
                                FireCannonBall(0.05f);
                                FireCannonBall(-0.05f);

                                currentAmmo = currentAmmo - 3;
                            }
                            else
                            {
                                dryFireSound.Play();
                            }
                        }
                        else if (shotgunLevel == 2)
                        {
                            // Levels 2 and above fire four pellets at ±0.025 and ±0.1 rad. Level 2
                            // costs 4 ammo and level 3 or more costs only 2.
                            if (currentAmmo >= 4)
                            {
                                FireCannonBall(0.025f);
                                FireCannonBall(-0.025f);
                                FireCannonBall(0.1f);
                                FireCannonBall(-0.1f);

                                currentAmmo = currentAmmo - 4;
                            }
                            else
                            {
                                dryFireSound.Play();
                            }
                        }
                        else if (shotgunLevel >= 3)
                        {
                            if (currentAmmo >= 2)
                            {
                                FireCannonBall(0.025f);
                                FireCannonBall(-0.025f);
                                FireCannonBall(0.1f);
                                FireCannonBall(-0.1f);

                                currentAmmo = currentAmmo - 2;
                            }
                            else
                            {
                                dryFireSound.Play();
                            }
                        }

                        // Keeps ammo within 0..maxAmmo after the blast's cost is subtracted.
                        currentAmmo = MathHelper.Clamp(currentAmmo, 0, maxAmmo);
                    }
                }
            }

            TileCollision currentCollision = level.GetTileCollisionBelowPlayer(level.Player.Position);

            // On ice without SnowCleats the stick steers only while X speed is exactly 0, so the
            // player can start a slide but not turn it. With cleats, or off ice, the stick always
            // applies.
            if (currentCollision != TileCollision.Ice || currentItem == CurrentItem.SnowCleats)
                movement.X = gamePadState.ThumbSticks.Left.X * MoveStickScale;

            if (currentCollision == TileCollision.Ice && Math.Abs(velocity.X) == 0)
                movement.X = gamePadState.ThumbSticks.Left.X * MoveStickScale;

            // Water divides stick input by 1.5: full tilt 1.0 becomes about 0.67.
            if (isInWater == true)
                movement.X = movement.X / 1.5f;

            // Stick Y is stored for climbing, but up and down only move the player when the ladder
            // checks below set isClimbing.
            movement.Y = gamePadState.ThumbSticks.Left.Y * MoveStickScale;

            // Stick values under 0.5 in magnitude are dropped, so light tilts do nothing instead
            // of creeping.
            if (Math.Abs(movement.X) < 0.5f)
                movement.X = 0;

            if (Math.Abs(movement.Y) < 0.5f)
                movement.Y = 0;

            // Digital directions override the stick with ±1, or ±0.75 in water. Left wins when
            // both directions are held.
            if (gamePadState.IsButtonDown(Buttons.DPadLeft) || keyboardState.IsKeyDown(Keys.Left) ||
                keyboardState.IsKeyDown(Keys.A))
            {
                if (isInWater == true)
                    movement.X = -0.75f;
                else
                    movement.X = -1.0f;
                // Moving over an empty tile below drops the ground and climbing flags at once, so
                // gravity applies this frame rather than waiting for HandleCollisions.
                if (level.GetTileCollisionBelowPlayer(level.Player.Position) == TileCollision.Empty)
                {
                    isClimbing = false;
                    isJumping = false;
                    isOnGround = false;
                }
            }
            else if (gamePadState.IsButtonDown(Buttons.DPadRight) || keyboardState.IsKeyDown(Keys.Right) ||
                keyboardState.IsKeyDown(Keys.D))
            {
                if (isInWater == true)
                    movement.X = 0.75f;
                else
                    movement.X = 1.0f;
                if (level.GetTileCollisionBelowPlayer(level.Player.Position) == TileCollision.Empty)
                {
                    isClimbing = false;
                    isJumping = false;
                    isOnGround = false;
                }
            }

            // Keeps the player at least 96 px from both side edges of the map; the tile array's
            // first dimension times Tile.Width is the map width in pixels.
            position.X = MathHelper.Clamp(position.X, 96f, level.tiles.GetLength(0) * Tile.Width - 96);

            // Up on the pad, the stick pushed past 0.75, Up or W starts climbing only when
            // IsAlignedToLadder succeeds and a ladder tile is behind the player; otherwise
            // isClimbing stays false.
            if ((gamePadState.IsButtonDown(Buttons.DPadUp) || gamePadState.ThumbSticks.Left.Y > 0.75f || keyboardState.IsKeyDown(Keys.Up)
                || keyboardState.IsKeyDown(Keys.W)))
            {
                isClimbing = false;
                if (IsAlignedToLadder() && level.GetTileCollisionBehindPlayer(level.Player.Position) == TileCollision.Ladder)
                {
                    isClimbing = true;
                    isJumping = false;
                    isOnGround = false;

                    // Climbing speed comes straight from movement.Y in ApplyPhysics: at 60 updates
                    // per second −1 gives about −233 px/s upward, and the down value 2 gives about
                    // 467 px/s.
                    movement.Y = -1f;
                }
            }
            else if ((gamePadState.IsButtonDown(Buttons.DPadDown) || gamePadState.ThumbSticks.Left.Y < -0.75f || keyboardState.IsKeyDown(Keys.Down)
                || keyboardState.IsKeyDown(Keys.S)))
            {
                isClimbing = false;
                // Climbing down needs a ladder tile below the player instead of behind.
                if (IsAlignedToLadder() && level.GetTileCollisionBelowPlayer(level.Player.Position) == TileCollision.Ladder)
                {
                    isClimbing = true;
                    isJumping = false;
                    isOnGround = false;

                    movement.Y = 2f;
                }
            }

            // Reads the held state, not an edge; DoJump compares it with wasJumping to spot a new
            // press. The Up key counts as jump only once jumpDelay has run out.
            isJumping = gamePadState.IsButtonDown(JumpButton) || (keyboardState.IsKeyDown(Keys.Space) || (keyboardState.IsKeyDown(Keys.Up)
                && jumpDelay <= 0.0f));

            // Saved so the next frame's button and trigger checks can detect new presses.
            previousGamePadState = gamePadState;
            previousKeyboardState = keyboardState;
        }

        /// <summary>
        /// Checks to see if the player is aligned to a ladder.
        /// </summary>
        /// <returns></returns>
        private bool IsAlignedToLadder()
        {
            // Offset of the player from the centre of the current tile column. If position.X mod
            // Tile.Width were 30 and Tile.Center 24, diffX would be 6, within the 12-pixel limit.
            int diffX = (int)position.X % Tile.Width - Tile.Center;
            // The alignment limit applies to both probes: a ladder one pixel below or one pixel
            // above the feet.
            if (Math.Abs(diffX) <= LadderAlignment && (level.GetTileCollisionBelowPlayer(new Vector2(level.Player.position.X, level.Player.position.Y + 1f)) == TileCollision.Ladder ||
                level.GetTileCollisionBelowPlayer(new Vector2(level.Player.position.X, level.Player.position.Y - 1f)) == TileCollision.Ladder))
            {
                // Snaps onto the ladder column: in the example, X moves 6 px left to the tile
                // centre, as a side effect of the check.
                position.X -= diffX;
                return true;
            }
            return false;
        }
        #endregion

        #region Physics

        /// <summary>
        /// Applies gravity, movement, jumping and drag, then resolves collisions.
        /// </summary>
        /// <param name="gameTime"></param>
        public void ApplyPhysics(GameTime gameTime)
        {
            float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;

            // Kept to detect after collision resolution whether the player actually moved on each
            // axis.
            Vector2 previousPosition = Position;

            if (!isClimbing)
            {
                // The first frame after leaving a ladder starts from zero vertical speed instead
                // of the climbing speed.
                if (wasClimbing)
                {
                    velocity.Y = 0;
                }
                else
                {
                    // Gravity adds 3500 × elapsed: about 58 px/s per frame at 60 updates per
                    // second. The clamp holds falls to 600 px/s, or 200 in water.
                    velocity.Y = MathHelper.Clamp(velocity.Y + GravityAcceleration * elapsed, -MaxFallSpeed, MaxFallSpeed);
                }
            }
            else
            {
                // While climbing, vertical speed is set directly from the input each frame, so
                // releasing the stick stops the player on the ladder without sliding.
                velocity.Y = movement.Y * MoveAcceleration * elapsed;
            }
            velocity.X += movement.X * MoveAcceleration * elapsed;

            // DoJump may override the vertical speed entirely during a jump's ascent or a double
            // jump.
            velocity.Y = DoJump(velocity.Y, gameTime);

            // Drag is applied once per frame, after acceleration, so speed settles where the added
            // acceleration and the drag loss balance.
            if (IsOnGround)
                velocity.X *= GroundDragFactor;
            else
                velocity.X *= AirDragFactor;

            velocity.X = MathHelper.Clamp(velocity.X, -MaxMoveSpeed, MaxMoveSpeed);
            Position += velocity * elapsed;
            // Positions are whole pixels, which keeps the collision rectangles and the position
            // comparison below exact.
            Position = new Vector2((float)Math.Round(Position.X), (float)Math.Round(Position.Y));

            // Pushes the player out of solid tiles and refreshes the ground, water, lava and
            // checkpoint state.
            HandleCollisions();

            // If collision returned the player to the previous whole-pixel X or Y, that velocity
            // component is zeroed, so speed does not build up against a wall, floor or ceiling.
            if (Position.X == previousPosition.X)
                velocity.X = 0;

            if (Position.Y == previousPosition.Y)
                velocity.Y = 0;
        }

        /// <summary>
        /// Calculates the Y velocity accounting for jumping and
        /// animates accordingly.
        /// </summary>
        /// <param name="velocityY">
        /// The player's current velocity along the Y axis.
        /// </param>
        /// <param name="gameTime">
        /// A snapshot of the Game's timing state.
        /// </param>
        /// <returns>
        /// A new Y velocity if beginning or continuing a jump.
        /// Otherwise, the existing Y velocity.
        /// </returns>
        private float DoJump(float velocityY, GameTime gameTime)
        {
            // If the player wants to jump
            if (isJumping && jumpDelay <= 0.0f)
            {
                // Begin or continue a jump
                if ((!wasJumping && IsOnGround) || jumpTime > 0.0f)
                {
                    // Jumping off a ladder also carries this frame's horizontal input into X
                    // speed.
                    if (isClimbing)
                    {
                        velocity.X += movement.X * MoveAcceleration * (float)gameTime.ElapsedGameTime.TotalSeconds;
                    }
                    isJumping = true;
                    isClimbing = false;
                    isOnGround = false;

                    // The sound plays only on the jump's first frame, when jumpTime is still 0.
                    if (jumpTime == 0.0f)
                    {
                        jumpSound.Play();
                    }
                    // Advances the ascent clock, which the power curve below uses and which ends
                    // the ascent after 0.35 s.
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
                    // Double jump: needs the DoubleJump item, a fresh press, no double jump since
                    // touching ground, and vertical speed above −300 px/s. With jumpTime at 0 this
                    // gives −4000 × 0.5 = −2000 px/s.
                    jumpSound2.Play();
                    velocityY = JumpLaunchVelocity * (0.5f - (float)Math.Pow(jumpTime / MaxJumpTime, JumpControlPower));
                    // Starting the clock makes the next held frame take the normal ascent branch,
                    // so the second jump continues along the usual curve.
                    jumpTime += (float)gameTime.ElapsedGameTime.TotalSeconds;
                    numberOfJumps++;
                }
                else // Otherwise, stop the jump
                {
                    // Releasing after the ascent or exceeding MaxJumpTime ends the jump, and
                    // gravity takes over.
                    jumpTime = 0.0f;
                }
            }
            else
            {
                // Reset the jump time
                jumpTime = 0.0f;
            }
            // Remembered so the next frame can tell a new press from a held button.
            wasJumping = isJumping;

            return velocityY;
        }

        /// <summary>
        /// Ticks the melee timer while an attack runs and replays the attack animation. When the
        /// attack is not running the timer is held at 0, which lets GetInput start a new one.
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
                {
                    isAttacking = false;
                }
            }
            else
                AttackTime = 0;
        }
        #endregion

        #region Collision Detection and Response

        /// <summary>
        /// Basically resolves collision tiles that may be part of every Unit of Space.
        /// </summary>
        private void HandleCollisions()
        {
            // Tile range covered by the bounds. Right and Bottom are exclusive, so Ceiling − 1
            // gives the last tile touched.
            Rectangle bounds = BoundingRectangle;
            int leftTile = (int)Math.Floor((float)bounds.Left / Tile.Width);
            int rightTile = (int)Math.Ceiling(((float)bounds.Right / Tile.Width)) - 1;
            int topTile = (int)Math.Floor((float)bounds.Top / Tile.Height);
            int bottomTile = (int)Math.Ceiling(((float)bounds.Bottom / Tile.Height)) - 1;

            // These flags are rebuilt from scratch each pass, so they describe only the tiles
            // touched this frame.
            isOnGround = false;
            isInWater = false;
            isInLava = false;

            for (int y = topTile; y <= bottomTile; ++y)
            {
                for (int x = leftTile; x <= rightTile; ++x)
                {
                    TileCollision collision = this.Level.GetCollision(x, y);

                    // Each tile scanned overwrites MaxFallSpeed, so the last tile in row-major
                    // order (bottom row, rightmost column) decides between 200 and 600.
                    if (collision == TileCollision.Water)
                    {
                        isInWater = true;

                        MaxFallSpeed = 200f;
                    }
                    else
                        MaxFallSpeed = 600f;

                    // Both Lava and LavaTop set isInLava, which UpdateGuiElements treats as
                    // instant death next frame.
                    if (collision == TileCollision.Lava)
                        isInLava = true;

                    if (this.Level.GetCollision(x, y) == TileCollision.LavaTop)
                        isInLava = true;

                    // Every Ice tile overlapped without SnowCleats forces X speed to 600 when it
                    // was positive and to −600 otherwise, the result of clamping ±2000 to ±(2500 −
                    // 1900).
                    if ((collision == TileCollision.Ice && currentItem != CurrentItem.SnowCleats))
                    {
                        if (velocity.X > 0)
                            velocity.X = MathHelper.Clamp(2000f, -MaxMoveSpeed + 1900f, MaxMoveSpeed - 1900f);
                        else
                            velocity.X = MathHelper.Clamp(-2000f, -MaxMoveSpeed + 1900f, MaxMoveSpeed - 1900f);
                    }

                    // Checkpoint tiles record their pixel position, tile coordinates times
                    // Tile.Size, as the level's checkpoint.
                    if (collision == TileCollision.Checkpoint)
                    {
                        level.checkpoint = new Vector2(x, y) * Tile.Size;
                        // The effect and sound play only when the tile differs from the stored
                        // checkpointTile, so standing on a checkpoint does not repeat them each
                        // frame.
                        if (level.checkpointTile * Tile.Size != level.checkpoint)
                        {
                            particleSystems.Add(new ParticleSystem(particleCheckpointTexture, new Vector2(level.checkpoint.X + 24, level.checkpoint.Y), new Vector2(0, -150), 32,
                                                    16, 64, 1.0f + (float)level.random.NextDouble(), 1f, 0f, new Color[] { Color.White }));
                            checkpointSound.Play();
                        }
                        level.checkpointTile = new Vector2(x, y);
                    }



                    // Do not resolve collision for passable, water, popup and checkpoint tiles
                    if (collision == TileCollision.Passable || collision == TileCollision.Water ||
                        collision == TileCollision.Popup ||
                        collision == TileCollision.Checkpoint)
                        continue;

                    // Only solid-type tiles reach here; their pixel bounds are compared with the
                    // player's box.
                    Rectangle tileBounds = Level.GetBounds(x, y);
                    Vector2 depth = RectangleExtensions.GetIntersectionDepth(bounds, tileBounds);

                    // A zero depth means no overlap, so the tile is skipped.
                    if (depth != Vector2.Zero)
                    {
                        float absDepthX = Math.Abs(depth.X);
                        float absDepthY = Math.Abs(depth.Y);

                        // Resolve along the shallow axis; landing on top of a tile puts the player on the ground.
                        if (absDepthY < absDepthX || collision == TileCollision.Platform)
                        {
                            // Coming down onto a tile from above lands on it. A ladder top counts
                            // as ground only when the player is neither climbing nor jumping,
                            // which lets the player climb down through it.
                            if (previousBottom <= tileBounds.Top)
                            {
                                if (collision == TileCollision.Ladder)
                                {
                                    if (!isClimbing && !isJumping)
                                        isOnGround = true;
                                }
                                else
                                {
                                    isOnGround = true;
                                    isClimbing = false;
                                    isJumping = false;
                                }
                            }
                            // Vertical push-out happens for Impassable and Ice, or for any tile
                            // once standing on it. A platform or ladder top entered from below or
                            // the side therefore does not stop the player.
                            if (collision == TileCollision.Impassable || IsOnGround || collision == TileCollision.Ice)
                            {
                                Position = new Vector2(Position.X, Position.Y + depth.Y);
                                // Rebuilding bounds after each push makes later tiles in the scan
                                // test the corrected position.
                                bounds = BoundingRectangle;

                            }
                        }
                        else if (collision == TileCollision.Impassable || collision == TileCollision.Ice)
                        {
                            // Side hits push the player out horizontally only for Impassable and
                            // Ice; other tile types are left passable from the side.
                            Position = new Vector2(Position.X + depth.X, Position.Y);
                            bounds = BoundingRectangle;
                        }
                        else if (collision == TileCollision.Ladder && !isClimbing)
                        {
                            // A side hit on a ladder while not climbing leaves the position
                            // unchanged.
                            Position = new Vector2(Position.X, Position.Y);
                            bounds = BoundingRectangle;
                        }
                    }
                }
            }
            // Stored for the next frame's landing test.
            previousBottom = bounds.Bottom;
        }
        #endregion

        #region Respawning

        public void Respawn()
        {
            // Only raises the flag and loads the timer; repositioning is done by Reset.
            IsRespawning = true;
            respawnTimer = respawnTimerMax;
        }

        /// <summary>
        /// Respawns the player and sets him back to normal.
        /// </summary>
        public void Reset(Vector2 position)
        {
            // Puts the player back at the given position with no speed, full health, full air, no
            // stealth charge and cleared damage timers. Lives, currencies and upgrades are left as
            // they are.
            Position = position;
            Velocity = Vector2.Zero;
            isAlive = true;
            IsRespawning = false;
            respawnTimer = respawnTimerMax;
            sprite.PlayAnimation(idleAnimation);
            waterTimer = maxWaterTimer;
            isInLava = false;
            // Stealth starts empty after a reset and needs 8 seconds to recharge fully.
            stealthTime = 0;
            CurrentHealth = MaxHealth;
            // Zero is not below zero, so Draw hides the arm until Update ticks these timers
            // negative on the next frame.
            timer = 0;
            laserTimer = 0;
            // The respawn effect appears 48 px above the player's position.
            particleSystems.Add(new ParticleSystem(particleRespawnTexture, new Vector2((position.X), (position.Y - 48)), Vector2.Zero,
                                               1, 128, 128, 2, .75f, 15, new Color[] { Color.White }));
        }

        /// <summary>
        /// Called when the player has been killed.
        /// </summary>
        public void OnKilled(bool isEnemy)
        {
            isAlive = false;

            // isInLava is the value from the last collision pass, so a lava death uses the lava
            // animation.
            if (isInLava == true)
            {
                sprite.PlayAnimation(lavaAnimation);
            }
            else
            {
                sprite.PlayAnimation(dieAnimation);
            }

            // Enemy deaths play the killed sound. Drowning and lava pass false and play the fall
            // sound.
            if (isEnemy == true)
            {
                killedSound.Play();
            }
            else
            {
                fallSound.Play();
            }


            // One death at any point loses the no-death award for this level.
            levelCompleteNoDeath = false;

            // Blocks jumping for 0.1 seconds after death.
            jumpDelay = 0.1f;
            deathCount++;
            currentLives--;

            // With 0 lives left, a death makes currentLives −1. The HUD then shows the medal-loss
            // message at full alpha for 2 seconds, 10 medals are taken (Update floors the total at
            // 0), and the next Update clamps lives back to 0.
            if (currentLives < 0)
            {
                Level.textTime = 2f;
                alphaValue = 255;
                medals -= 10;
            }


            // In two-player games a living partner becomes the revival point: this player is moved
            // 48 px above them.
            if (level.Player2 != null)
            {
                if (level.Player2.IsAlive == true)
                {
                    position = new Vector2((level.Player2.Position.X), (level.Player2.Position.Y - 48));
                }
            }
        }
        #endregion

        #region Door / Blow hole?

        public void OnReachedExit()
        {
            // The idle animation is played as the exit is reached.
            sprite.PlayAnimation(idleAnimation);
            // maxLevel only ever grows, so replaying an earlier level does not lower it.
            if (GameplayScreen.currentLevelNum > maxLevel)
                maxLevel = GameplayScreen.currentLevelNum;

            // Finishing the level earns its awards before the save below keeps them.
            UnlockAward("Complete", ref Engine.saveData.awardComplete);
            if (levelCompleteNoDeath)
                UnlockAward("No Deaths!", ref Engine.saveData.awardNoDeath);
            if (levelCompleteNoShoot)
                UnlockAward("No Shots", ref Engine.saveData.awardNoShoot);

            //Always save when a new stage was reached.
            if (Engine.SaveDevice != null)
                try
                {
                    // The save includes the award flags just set, because UnlockAward writes them
                    // into Engine.saveData.
                    SaveGame();
                }
                catch
                {
                    // Exceptions from the save open the start screen through this player's own
                    // ScreenManager.
                    screenManager.AddScreen(new PressStartScreen(), LogicalGamer.GetPlayerIndex(LogicalGamerIndex.One));
                }
        }
        #endregion

        #region Loading/Saving

        private void LoadGame()
        {
            // Without a save device nothing is loaded and Engine.saveData is left unchanged. With
            // a device but no file, a fresh SaveGameDataNew is used.
            if (Engine.SaveDevice != null)
                if (Engine.SaveDevice.FileExists(Engine.fileName))
                {
                    try
                    {
                        // Load hands the opened stream to DeserializeSaveData, which fills
                        // Engine.loadData.
                        Engine.SaveDevice.Load(Engine.fileName, DeserializeSaveData);
                        // The next save starts from this one, so the awards it holds are kept.
                        Engine.saveData = Engine.loadData;
                    }
                    catch
                    {
                        // A failed read sets GameplayScreen.restartNeeded instead of letting the
                        // exception escape.
                        GameplayScreen.restartNeeded = true;
                    }
                    // Full game: every saved value is taken as stored.
                    if (Guide.IsTrialMode == false)
                    {
                        medals = Engine.loadData.medals;
                        steel = Engine.loadData.steel;
                        platinum = Engine.loadData.platinum;
                        money = Engine.loadData.money;

                        pistolLevel = Engine.loadData.pistolLevel;
                        shotgunLevel = Engine.loadData.shotgunLevel;
                        // A stored maxHealth of 0 becomes 3, which keeps DrawHud's divisions by
                        // MaxHealth away from zero.
                        if (Engine.loadData.maxHealth != 0)
                            MaxHealth = Engine.loadData.maxHealth;
                        else
                            MaxHealth = 3;
                        maxStealthTime = Engine.loadData.maxStealth;

                        industrialMapPurchased = Engine.loadData.industrialMap;
                        frostbiteMapPurchased = Engine.loadData.frostbiteMap;
                        blackashMapPurchased = Engine.loadData.blackashMap;
                        tropicalvillageMapPurchased = Engine.loadData.tropicalMap;
                        highpassMapPurchased = Engine.loadData.highpassMap;
                        seafloorMapPurchased = Engine.loadData.seafloorMap;
                        skyMapPurchased = Engine.loadData.skycityMap;
                        shadowMapPurchased = Engine.loadData.shadowMap;
                        currentLevel = Engine.loadData.currentLevel;
                        maxLevel = Engine.loadData.maxLevel;
                        maxAmmo = Engine.loadData.maxAmmo;
                        // Every load starts with a full magazine.
                        currentAmmo = maxAmmo;
                        itemsUnlocked = Engine.loadData.itemsUnlocked;
                        // Preselects the highest of the first three unlocked items: 1 gives
                        // WaterBreather, 2 gives SnowCleats, 3 or more gives DoubleJump. With 0,
                        // currentItem keeps its default value.
                        if (itemsUnlocked == 1)
                        {
                            currentItem = CurrentItem.WaterBreather;
                        }
                        else if (itemsUnlocked == 2)
                        {
                            currentItem = CurrentItem.SnowCleats;
                        }
                        else if (itemsUnlocked >= 3)
                        {
                            currentItem = CurrentItem.DoubleJump;
                        }
                        killCount = Engine.loadData.killCount;
                        deathCount = Engine.loadData.deathCount;
                    }
                    else
                    {
                        // Trial mode: currencies and progress come from the save, but upgrades are
                        // fixed at pistol 3, shotgun 3, health 5, stealth 4 s and ammo 18.
                        medals = Engine.loadData.medals;
                        steel = Engine.loadData.steel;
                        platinum = Engine.loadData.platinum;
                        money = Engine.loadData.money;

                        // Marks the session so SerializeSaveData writes base upgrade values, and
                        // the trial boosts never reach the save.
                        wasTrialMode = true;
                        pistolLevel = 3;
                        shotgunLevel = 3;
                        MaxHealth = 5;
                        maxStealthTime = 4f;

                        // Trial mode forces the industrial map as purchased; the other maps come
                        // from the save.
                        industrialMapPurchased = true;
                        frostbiteMapPurchased = Engine.loadData.frostbiteMap;
                        blackashMapPurchased = Engine.loadData.blackashMap;
                        tropicalvillageMapPurchased = Engine.loadData.tropicalMap;
                        highpassMapPurchased = Engine.loadData.highpassMap;
                        seafloorMapPurchased = Engine.loadData.seafloorMap;
                        skyMapPurchased = Engine.loadData.skycityMap;
                        shadowMapPurchased = Engine.loadData.shadowMap;
                        currentLevel = Engine.loadData.currentLevel;
                        maxLevel = Engine.loadData.maxLevel;
                        maxAmmo = 18;
                        currentAmmo = maxAmmo;
                        itemsUnlocked = Engine.loadData.itemsUnlocked;
                        if (itemsUnlocked == 1)
                        {
                            currentItem = CurrentItem.WaterBreather;
                        }
                        else if (itemsUnlocked == 2)
                        {
                            currentItem = CurrentItem.SnowCleats;
                        }
                        else if (itemsUnlocked >= 3)
                        {
                            currentItem = CurrentItem.DoubleJump;
                        }
                        killCount = Engine.loadData.killCount;
                        deathCount = Engine.loadData.deathCount;


                    }
                }
                else
                {
                    // A new game has no save, so it keeps no award of an earlier one.
                    Engine.saveData = new SaveGameDataNew();
                }
        }

        private void SaveGame()
        {
            try
            {
                // Save passes the output stream to SerializeSaveData and returns false if the file
                // was not saved. A false result is only traced and any exception is discarded, so
                // gameplay continues either way.
                if (!Engine.SaveDevice.Save(Engine.fileName, SerializeSaveData))
                    System.Diagnostics.Trace.WriteLine("Failed to save file.");
            }
            catch { }
        }

        private void SerializeSaveData(Stream stream)
        {
            // Writes into Engine.saveData rather than a new object, so the award flags already
            // held there are saved together with the progress.
            if (Guide.IsTrialMode == false)
            {
                Engine.saveData.medals = medals;
                Engine.saveData.steel = steel;
                Engine.saveData.platinum = platinum;
                Engine.saveData.money = money;
                // A full-game session that started from a trial load writes base upgrades (health
                // 3, stealth 2, levels 0) instead of the boosts LoadGame applied.
                if (wasTrialMode == false)
                {
                    Engine.saveData.maxHealth = MaxHealth;
                    Engine.saveData.maxStealth = maxStealthTime;
                    Engine.saveData.pistolLevel = pistolLevel;
                    Engine.saveData.shotgunLevel = shotgunLevel;
                }
                else
                {
                    Engine.saveData.maxHealth = 3;
                    Engine.saveData.maxStealth = 2f;
                    Engine.saveData.pistolLevel = 0;
                    Engine.saveData.shotgunLevel = 0;
                }
                Engine.saveData.industrialMap = industrialMapPurchased;
                Engine.saveData.frostbiteMap = frostbiteMapPurchased;
                Engine.saveData.blackashMap = blackashMapPurchased;
                Engine.saveData.tropicalMap = tropicalvillageMapPurchased;
                Engine.saveData.highpassMap = highpassMapPurchased;
                Engine.saveData.seafloorMap = seafloorMapPurchased;
                Engine.saveData.skycityMap = skyMapPurchased;
                Engine.saveData.shadowMap = shadowMapPurchased;
                Engine.saveData.currentLevel = currentLevel;
                Engine.saveData.maxLevel = maxLevel;
                if (wasTrialMode == false)
                    Engine.saveData.maxAmmo = maxAmmo;
                else
                    Engine.saveData.maxAmmo = LadderAlignment;
                Engine.saveData.itemsUnlocked = itemsUnlocked;
                Engine.saveData.killCount = killCount;
                Engine.saveData.deathCount = deathCount;

                // Writes the updated Engine.saveData as XML into the stream EasyStorage supplies.
                serializer.Serialize(stream, Engine.saveData);
            }
            else
            {
                // Trial saves keep currencies and progress but always store base upgrades, and
                // they mark the industrial map as purchased.
                Engine.saveData.medals = medals;
                Engine.saveData.steel = steel;
                Engine.saveData.platinum = platinum;
                Engine.saveData.money = money;
                Engine.saveData.maxHealth = 3;
                Engine.saveData.maxStealth = 2f;
                Engine.saveData.pistolLevel = 0;
                Engine.saveData.shotgunLevel = 0;

                Engine.saveData.industrialMap = true;
                Engine.saveData.frostbiteMap = frostbiteMapPurchased;
                Engine.saveData.blackashMap = blackashMapPurchased;
                Engine.saveData.tropicalMap = tropicalvillageMapPurchased;
                Engine.saveData.highpassMap = highpassMapPurchased;
                Engine.saveData.seafloorMap = seafloorMapPurchased;
                Engine.saveData.skycityMap = skyMapPurchased;
                Engine.saveData.shadowMap = shadowMapPurchased;
                Engine.saveData.currentLevel = currentLevel;
                Engine.saveData.maxLevel = maxLevel;
                Engine.saveData.maxAmmo = LadderAlignment;
                Engine.saveData.itemsUnlocked = itemsUnlocked;
                Engine.saveData.killCount = killCount;
                Engine.saveData.deathCount = deathCount;

                serializer.Serialize(stream, Engine.saveData);
            }
        }
        private void DeserializeSaveData(Stream stream)
        {
            // Replaces Engine.loadData with the deserialized object. Malformed XML makes
            // Deserialize throw out of this callback.
            Engine.loadData = (SaveGameDataNew)serializer.Deserialize(stream);
        }
        #endregion

        #region Drawing

        /// <summary>
        /// Draws the player on the screen - this is for the player sprite itself.
        /// </summary>
        /// <param name="gameTime"></param>
        /// <param name="spriteBatch"></param>
        public void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            // Facing follows horizontal speed. At zero speed the facing last set by GetInput
            // stays.
            if (Velocity.X > 0)
            {
                flip = SpriteEffects.FlipHorizontally;
            }
            else if (Velocity.X < 0)
            {
                flip = SpriteEffects.None;
            }

            Color playerColor;

            // Stealth tints the body and arm black; otherwise they are drawn untinted.
            if(isStealth == true)
            {
                playerColor = Color.Black;
            }
            else
            {
                playerColor = Color.White;
            }

            // The arm is hidden while dead, while attacking, on ice without SnowCleats, while
            // climbing or playing a ladder animation, and until both damage timers are negative.
            if (IsAlive && isAttacking == false)
            {
                // The arm texture shown depends on the weapon: the plain pistol arm at pistol
                // level 0, the laser arm at higher levels, and the shotgun arm for the shotgun.
                // All three use the pistol arm's position, rotation and centre.
                if (level.GetTileCollisionBelowPlayer(position) != TileCollision.Ice ||
                    currentItem == CurrentItem.SnowCleats)
                    if (isClimbing == false && timer < 0 && laserTimer < 0 &&
                        sprite.Animation != ladderDownAnimation && sprite.Animation != ladderUpAnimation)
                        if (currentWeapon == CurrentWeapon.Pistol)
                            if (pistolLevel == 0)
                                spriteBatch.Draw(arm.sprite, arm.position, null, playerColor, arm.rotation, arm.center, 1f, flip, 0);
                            else
                                spriteBatch.Draw(laserArm, arm.position, null, playerColor, arm.rotation, arm.center, 1f, flip, 0);
                        else if (currentWeapon == CurrentWeapon.Shotgun)
                            spriteBatch.Draw(shotgunArm.sprite, arm.position, null, playerColor, arm.rotation, arm.center, 1f, flip, 0);

            }
            // Projectiles are drawn before the body, so the body covers any that overlap it, and
            // particles are drawn last, on top of both.
            foreach (GameObject cannonBall in cannonBalls)
            {
                if (cannonBall.alive)
                {
                    spriteBatch.Draw(cannonBall.sprite, cannonBall.position, Color.White);
                }
            }

            sprite.Draw(gameTime, spriteBatch, Position, flip, playerColor);

            for (int i = 0; i < particleSystems.Count; ++i)
            {
                particleSystems[i].Draw(spriteBatch);
            }
        }

        /// <summary>
        /// Draws the player's HUD: upgrade messages, health, stealth, oxygen, lives,
        /// weapon, item, ammo and the contents of collected junk.
        /// </summary>
        /// <param name="gameTime"></param>
        /// <param name="spriteBatch"></param>
        public void DrawHud(GameTime gameTime, SpriteBatch spriteBatch)
        {
            // Black scaled by alpha / 255: an alpha of 128 gives roughly half-transparent black
            // for the messages.
            Color tintColor = Color.Black * (MathHelper.Clamp(alphaValue, 0, 255) / 255f);
            // The messages stack upward from 50 px right of the player, each one 50 px higher than
            // the one before.
            Vector2 messagePos = new Vector2((position.X + 50), (position.Y));

            // A message appears only while the message timer runs, the level is below 4, and the
            // inventory snapshot from LoadContent meets every cost in the level's row.
            if (showMessageTimer > 0 && CanYouUpgrade(inventory, CurrentPistolUpgrades()) && pistolLevel < 4)
            {
                messagePos.Y -= 50;
                spriteBatch.DrawString(fontSmall, "Pistol upgrade available", new Vector2(messagePos.X, messagePos.Y), tintColor);
            }

            if (showMessageTimer > 0 && CanYouUpgrade(inventory, CurrentShotgunUpgrades()) && shotgunLevel < 4)
            {
                messagePos.Y -= 50;
                spriteBatch.DrawString(fontSmall, "Shotgun upgrade available", new Vector2(messagePos.X, messagePos.Y), tintColor);
            }

            float hpBarWidth = 0;
            // Integer arithmetic scaled to 255 px: 2 of 3 health gives 510 / 3 = 170, and 1 of 3
            // gives 85.
            hpBarWidth = 255 * currentHealth / MaxHealth;

            Rectangle hpBar = new Rectangle(0, 0, (int)hpBarWidth, healthBar.Height / 2);

            // 260 px at full charge: with 2 s of capacity each second of charge is 130 px.
            float stealthBarWidth = (float)Math.Floor(stealthTime * (260 / maxStealthTime));

            Rectangle stealthbar = new Rectangle(0, 0, (int)stealthBarWidth, healthBar.Height / 5);

            // Oxygen bar height is 11 px per second of air left, so a full 8 seconds gives 88 px.
            float waterBarWidth = (float)Math.Floor(waterTimer * 11);

            Rectangle waterbar = new Rectangle(0, 0, 20, (int)waterBarWidth);

            // Health width plus regeneration progress, where 24 / MaxHealth is integer division (8
            // for 3, 6 for 4, 4 for 5 or 6). Example: 1 of 3 health with regenTimer 5 gives 85 +
            // 40 = 125 px, clamped to 255.
            float lifeBarbuffer = (int)(hpBarWidth + (regenTimer * (24 / MaxHealth)));
            lifeBarbuffer = MathHelper.Clamp(lifeBarbuffer, 0f, 255f); 
            Rectangle bufferHpBar = new Rectangle(0, 0, (int)lifeBarbuffer, healthBar.Height / 2);

            // HUD anchor 40 px in from the camera position on each axis.
            Vector2 topRight = new Vector2(level.cameraPositionX + 40, level.cameraPositionY + 40);

            // While no lives remain and Level.textTime is still running, the medal-loss message
            // replaces the lives counter.
            if (currentLives > 0 || Level.textTime <= 0)
            {
                spriteBatch.Draw(livesTexture, new Vector2((topRight.X + healthBarBorder3.Width) - 30, level.cameraPositionY + 40), Color.White);
                spriteBatch.DrawString(fontLarge, "x" + currentLives.ToString(), new Vector2((topRight.X + healthBarBorder3.Width) - 10, level.cameraPositionY + 45), Color.Black);
            }
            else if (currentLives < 1 && Level.textTime > 0)
            {
                //Lose 10 medals!
                spriteBatch.DrawString(fontLarge, "Medals lost: 10", new Vector2((topRight.X + healthBarBorder3.Width) + 15, level.cameraPositionY + 100), tintColor);
            }

            // The faint regeneration bar is drawn first, then the solid health bar over it, so
            // only the part ahead of current health shows.
            spriteBatch.Draw(healthBar, new Vector2((topRight.X) + 20, (topRight.Y) + 10), bufferHpBar, Color.Red * (100 / 255f));
            spriteBatch.Draw(healthBar, new Vector2((topRight.X) + 20, (topRight.Y) + 10), hpBar, Color.Red);
            spriteBatch.Draw(stealthBar, new Vector2((topRight.X) + 15, (topRight.Y) + 80), stealthbar, Color.YellowGreen);

            // The oxygen gauge appears next to the player only in water, placed on the side
            // opposite the facing direction.
            if(isInWater == true)
            {
                if (flip == SpriteEffects.None)
                {
                    spriteBatch.Draw(stealthBar, new Vector2(position.X + localBounds.Width, position.Y - localBounds.Height), waterbar, Color.DarkBlue);
                    spriteBatch.Draw(watergaugeTexture, new Vector2(position.X + localBounds.Width - 15, position.Y - localBounds.Height - 15), Color.White);
                }
                else
                {
                    spriteBatch.Draw(stealthBar, new Vector2(position.X - localBounds.Width - 15, position.Y - localBounds.Height), waterbar, Color.DarkBlue);
                    spriteBatch.Draw(watergaugeTexture, new Vector2(position.X - localBounds.Width - 30, position.Y - localBounds.Height - 15), Color.White);
                }
            }

            // The border matches health capacities 3, 4 and 5; any other capacity uses the
            // six-segment border.
            if (MaxHealth == 3)
                spriteBatch.Draw(healthBarBorder3, new Vector2((topRight.X) - 2, (topRight.Y) - 3), null, Color.White);
            else if (MaxHealth == 4)
                spriteBatch.Draw(healthBarBorder4, new Vector2((topRight.X) - 2, (topRight.Y) - 3), null, Color.White);
            else if (MaxHealth == 5)
                spriteBatch.Draw(healthBarBorder5, new Vector2((topRight.X) - 2, (topRight.Y) - 3), null, Color.White);
            else
                spriteBatch.Draw(healthBarBorder6, new Vector2((topRight.X) - 2, (topRight.Y) - 3), null, Color.White);

            if (currentWeapon == CurrentWeapon.Pistol)
                spriteBatch.Draw(pistolTexture, new Vector2((topRight.X) + 30, (topRight.Y) + 40), null, Color.White);
            else if (currentWeapon == CurrentWeapon.Shotgun)
                spriteBatch.Draw(shotgunTexture, new Vector2((topRight.X) + 30, (topRight.Y) + 40), null, Color.White);

            if (currentItem == CurrentItem.WaterBreather)
                spriteBatch.Draw(waterBreatherTexture, new Vector2((topRight.X) + 120, (topRight.Y) + 30), null, Color.White);
            else if (currentItem == CurrentItem.SnowCleats)
                spriteBatch.Draw(snowCleatsTexture, new Vector2((topRight.X) + 120, (topRight.Y) + 30), null, Color.White);
            else if (currentItem == CurrentItem.DoubleJump)
                spriteBatch.Draw(doubleJumpTexture, new Vector2((topRight.X) + 120, (topRight.Y) + 30), null, Color.White);
            else if (currentItem == CurrentItem.CashBot)
                spriteBatch.Draw(cashBotTexture, new Vector2((topRight.X) + 120, (topRight.Y) + 30), null, Color.White);

            spriteBatch.DrawString(fontSmall, "Ammo:" + currentAmmo.ToString(), new Vector2((topRight.X) + 167, (topRight.Y) + 35), Color.Black);

            // The collected-junk panel shows an ammo gain and the four currency amounts beneath
            // their icons.
            if (showJunkContents == true)
            {
                Rectangle junkSection = new Rectangle((int)topRight.X + (15), (int)topRight.Y + (100), 270, 75);

                spriteBatch.Draw(junkBackground, junkSection, Color.White);
                spriteBatch.Draw(particleAmmoTexture, new Vector2((topRight.X) + 25, (topRight.Y) + 100), Color.White);

                // The ammo line reads +6 unless moneyAmount is exactly 100, in which case it reads
                // +0.
                if (moneyAmount != 100)
                    spriteBatch.DrawString(fontSmall, "+6", new Vector2((topRight.X) + 25, (topRight.Y) + 140), Color.Black);
                else
                    spriteBatch.DrawString(fontSmall, "+0", new Vector2((topRight.X) + 25, (topRight.Y) + 140), Color.Black);

                spriteBatch.Draw(particleMedalTexture, new Vector2((topRight.X) + 75, (topRight.Y) + 100), Color.White);
                spriteBatch.DrawString(fontSmall, "+" + medalAmount.ToString(), new Vector2((topRight.X) + 75, (topRight.Y) + 140), Color.Black);

                spriteBatch.Draw(particleSteelTexture, new Vector2((topRight.X) + 125, (topRight.Y) + 100), Color.White);
                spriteBatch.DrawString(fontSmall, "+" + steelAmount.ToString(), new Vector2((topRight.X) + 125, (topRight.Y) + 140), Color.Black);

                spriteBatch.Draw(particlePlatinumTexture, new Vector2((topRight.X) + 175, (topRight.Y) + 100), Color.White);
                spriteBatch.DrawString(fontSmall, "+" + platinumAmount.ToString(), new Vector2((topRight.X) + 175, (topRight.Y) + 140), Color.Black);

                spriteBatch.Draw(particleMoneyTexture, new Vector2((topRight.X) + 225, (topRight.Y) + 100), Color.White);
                spriteBatch.DrawString(fontSmall, "+" + moneyAmount.ToString(), new Vector2((topRight.X) + 225, (topRight.Y) + 140), Color.Black);
            }
        }
        #endregion

        #region Datalogic

        /// <summary>
        /// Any weapon other than the pistol reports the shotgun's level.
        /// </summary>
        private int CurrentWeaponLevel(CurrentWeapon weapon)
        {
            if (weapon == CurrentWeapon.Pistol)
                return pistolLevel;
            else
                return shotgunLevel;
        }

        private int[] CurrentPistolUpgrades()
        {
            int[] upgradeMax;
            int pistolLvl = CurrentWeaponLevel(CurrentWeapon.Pistol);

            // Costs in inventory order (medals, steel, platinum, money). Level 3 and above all use
            // the last row; DrawHud stops asking once the level reaches 4.
            if (pistolLvl == 0)
                upgradeMax = new int[] { 20, 15, 0, 30 };
            else if (pistolLvl == 1)
                upgradeMax = new int[] { 50, 25, 4, 125 };
            else if (pistolLvl == 2)
                upgradeMax = new int[] { 120, 50, 10, 500 };
            else
                upgradeMax = new int[] { 350, 100, 25, 2000 };

            return upgradeMax;
        }

        private int[] CurrentShotgunUpgrades()
        {
            int[] upgradeMax;
            int shotgunLvl = CurrentWeaponLevel(CurrentWeapon.Shotgun);

            // Shotgun cost rows in the same column order as the pistol's, again with level 3 and
            // above sharing the last row.
            if (shotgunLvl == 0)
                upgradeMax = new int[] { 25, 20, 0, 50 };
            else if (shotgunLvl == 1)
                upgradeMax = new int[] { 75, 35, 6, 150 };
            else if (shotgunLvl == 2)
                upgradeMax = new int[] { 250, 60, 15, 600 };
            else
                upgradeMax = new int[] { 300, 75, 20, 1000 };


            return upgradeMax;
        }

        /// <summary>
        /// True only when each of the four held amounts meets its cost. Example: {25, 15, 0, 40}
        /// against the pistol's level-0 row {20, 15, 0, 30} is true, while 14 steel would make it
        /// false.
        /// </summary>
        public bool CanYouUpgrade(int[] upgradeCurrent, int[] upgradeMax)
        {
            bool[] itemArray = new bool[4];
            bool enough = false;

            // Both arrays need four entries. A shorter upgradeCurrent leaves the remaining flags
            // false, so the result is false, and a longer one would index past the four flags.
            for (int i = 0; i < upgradeCurrent.Length; i++)
            {
                if (upgradeCurrent[i] >= upgradeMax[i])
                {
                    itemArray[i] = true;
                }
                else
                {
                    itemArray[i] = false;
                }
            }

            if (itemArray[0] == true && itemArray[1] == true && itemArray[2] == true && itemArray[3] == true)
            {
                enough = true;
            }
            else
            {
                enough = false;
            }

            return enough;
        }

        #endregion
    }
}
