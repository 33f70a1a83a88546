using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;

namespace GarlaRa
{
    /// <summary>
    /// The fourth boss never moves. Its body kills on touch, its head soaks up bullets, and only
    /// the gas above the head can be hurt. Level spawns minion waves while it lives.
    /// </summary>
    class Boss4
    {
        protected const float MaxDeathTime = 0.75f;

        protected Level level;
        protected Vector2 position;

        float particleTimer;
        public float redTimer;
        /// <summary>
        /// Update clamps redTimer to this value, so however large a value is set, the red flash
        /// lasts at most 0.05 s.
        /// </summary>
        public float redTimerMax = 0.05f;

        Texture2D healthBar;
        Texture2D healthBarBorder;

        public Level Level
        {
            get { return level; }
        }

        protected int currentHealth;
        protected int maxHealth;

        public int CurrentHealth
        {
            get { return currentHealth; }
            set { currentHealth = value; }
        }

        protected Rectangle localBounds;
        /// <summary>
        /// The whole body; Level kills any player that touches it.
        /// </summary>
        public Rectangle BoundingRectangle
        {
            get
            {
                int left = (int)Math.Round(position.X - sprite.Origin.X) + localBounds.X;
                int top = (int)Math.Round(position.Y - sprite.Origin.Y) + localBounds.Y;

                return new Rectangle(left, top, localBounds.Width, localBounds.Height);
            }
        }

        /// <summary>
        /// The top third of the body. Bullets that hit it are used up without doing damage.
        /// </summary>
        public Rectangle HeadRectangle
        {
            get
            {
                int left = (int)Math.Round(position.X - sprite.Origin.X) + localBounds.X;
                int top = (int)Math.Round(position.Y - sprite.Origin.Y) + localBounds.Y;

                return new Rectangle(left, top, localBounds.Width, localBounds.Height / 3);
            }
        }

        /// <summary>
        /// The gas cloud sitting on top of the head, as tall as the head. This is the only part
        /// that takes damage.
        /// </summary>
        public Rectangle GasRectangle
        {
            get
            {
                int left = (int)Math.Round(position.X - sprite.Origin.X) + localBounds.X;
                int top = (int)Math.Round(position.Y - sprite.Origin.Y) + localBounds.Y - localBounds.Height / 3;

                return new Rectangle(left, top, localBounds.Width, localBounds.Height / 3);
            }
        }

        public bool IsAlive
        {
            get;
            protected set;
        }

        protected Animation idleAnimation;
        protected Animation dieAnimation;
        Animation gasAnimation;
        protected AnimationPlayer sprite;
        AnimationPlayer gasSprite;

        private SoundEffect killedSound;

        public Boss4(Level level, Vector2 position, string spriteSet)
        {
            this.level = level;
            this.position = position;

            IsAlive = true;

            // Matches the MaxHealth of 75 set in LoadContent; change both together.
            currentHealth = 75;

            LoadContent(spriteSet);
        }

        public void LoadContent(string spriteSet)
        {
            // Load animations.
            spriteSet = "Sprites/" + spriteSet + "/";
            idleAnimation = new Animation(Level.Content.Load<Texture2D>(spriteSet + "Idle"), 0.15f, true);
            dieAnimation = new Animation(Level.Content.Load<Texture2D>(spriteSet + "Die"), MaxDeathTime, false);
            gasAnimation = new Animation(Level.Content.Load<Texture2D>(spriteSet + "gas"), 0.1f, true);

            // Calculate bounds within texture size.
            sprite.PlayAnimation(idleAnimation);
            gasSprite.PlayAnimation(gasAnimation);
            int width = (int)(idleAnimation.FrameWidth * 0.35);
            int left = (idleAnimation.FrameWidth - width) / 2;
            int height = (int)(idleAnimation.FrameWidth * 0.7);
            int top = idleAnimation.FrameHeight - height;
            localBounds = new Rectangle(left, top, width, height);

            killedSound = Level.Content.Load<SoundEffect>("Sounds/RegularBossDeath");

            // Draw divides by this, so it must not be zero.
            maxHealth = 75;

            healthBar = Level.Content.Load<Texture2D>("Gui/healthBar");
            healthBarBorder = Level.Content.Load<Texture2D>("Sprites/Level1Boss/boss_lifebar");
        }

        public void Update(GameTime gameTime)
        {
            if (!IsAlive)
            {
                // After death only particles are produced, and only for the first second.
                particleTimer += (float)gameTime.ElapsedGameTime.TotalSeconds;

                if (particleTimer <= 1.0f)
                {
                    Level.Player.AddEnemyParticles(new Vector2(level.random.Next(BoundingRectangle.Left, BoundingRectangle.Right),
                        level.random.Next(GasRectangle.Top, BoundingRectangle.Bottom)), 0);
                }
                return;
            }

            float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;

            redTimer -= elapsed;
            redTimer = MathHelper.Clamp(redTimer, 0, redTimerMax);
        }

        public void OnKilled()
        {
            redTimer = 0;
            IsAlive = false;
            killedSound.Play();

            int medals = 20;
            int steel = 13;
            int platinum = 4;
            int money = 250;

            // The Cash Bot appears 400 px above the boss and falls until Level stops it at Y 768.
            Level.specialItems.Add(new SpecialItem(level, level.Content.Load<Texture2D>("Gui/cashBot"), new Vector2(position.X, position.Y - 400), medals, steel,
                 platinum, money));

            // Only Player 1's kill count is increased.
            this.Level.Player.killCount++;
        }

        public void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            if (!IsAlive)
            {
                sprite.PlayAnimation(dieAnimation);
            }
            else
            {
                sprite.PlayAnimation(idleAnimation);
            }

            Color color = Color.White;

            if (redTimer > 0)
            {
                color = Color.Red;
            }

            sprite.Draw(gameTime, spriteBatch, position, SpriteEffects.None, color);

            if (IsAlive)
            {
                // The gas stands on top of the head, bottom-centred on GasRectangle.
                gasSprite.Draw(gameTime, spriteBatch, new Vector2(GasRectangle.Center.X, GasRectangle.Bottom), SpriteEffects.None, color);
            }

            // Anchored to the camera plus the title-safe area so the bar stays fixed on screen.
            Vector2 healthPosition = new Vector2(
                level.cameraPositionX +
                this.Level.ScreenManager.TitleSafe.X + 60,
                level.cameraPositionY +
                this.Level.ScreenManager.TitleSafe.Y + 30);

            float healthWidth = 0;

            // Scales a 400 px bar by remaining health, cropping the texture to that width.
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
