/*
 * Runs a stationary level boss that loops between idle and attack poses, tracks its health, and
 * plays a death sequence in which water slides down over a barricade. The constructor stores the
 * level and position, then calls LoadContent, which loads the font, the barricade, the sprites,
 * the health bar images, the water texture and the death sound from the level's content manager.
 * While the boss is alive, Update advances the tint and attack timers. After death it advances the
 * water offset and a particle burst instead. Draw reads those same timers to choose sprites and
 * place the water.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;

namespace GarlaRa
{
    class Boss3
    {
        /// <summary>
        /// Length in seconds of one idle/attack cycle; Update refills attackTime to this value
        /// whenever it runs out.
        /// </summary>
        private const float maxAttackTime = 2f;
        // Animations
        private SpriteFont font;
        
        public GameObject barricade;

        /// <summary>
        /// Pixels the water has slid down since death. It grows by 512 per second in Update and is
        /// added to the water's draw Y.
        /// </summary>
        public float waterTimer = 0f;

        private Texture2D idleTexture;
        private Texture2D attackTexture;
        private Texture2D dieTexture;
        /// <summary>
        /// Seconds of red tint left on the barricade. Update counts it down and clamps it to
        /// 0..redTimerMax, so any larger value set from outside is cut to 0.05.
        /// </summary>
        public float redTimer = 0.0f;
        public float redTimerMax = 0.05f;

        protected Level level;
        protected Vector2 position;

        protected int currentHealth;
        protected int maxHealth;
        private float particleTimer = 0.0f;

        public Texture2D healthBar, healthBarBorder;
        private Texture2D waterTexture;
        private SoundEffect killedSound;
        public float attackTime;

        public Level Level
        {
            get { return level;}
        }

        public Vector2 Position
        {
            get
            {
                return position;
            }
        }

        public int CurrentHealth
        {
            get
            {
                return currentHealth;
            }
            set
            {
                currentHealth = value;
            }
        }

        public int MaxHealth
        {
            get
            {
                return maxHealth;
            }
            set
            {
                maxHealth = value;
            } 
        }
        
        /// <summary>
        /// Fixed 128x96 rectangles at (64, 384) and (1088, 384), independent of the boss position.
        /// </summary>
        public Rectangle LeftRectangle
        {
            get
            {
                int left = 64;
                int top = 384;
                return new Rectangle(left, top, 128, 96);
            }
        }

        public Rectangle RightRectangle
        {
            get
            {
                int left = 1088;
                int top = 384;
                return new Rectangle(left, top, 128, 96);
            }
        }

        public bool IsAlive{ get;protected set;}

        public Boss3(Level level, Vector2 position, string spriteSet)
        {
            this.level = level;
            this.position = position;


            IsAlive = true;

            // Health starts at 60 here, and LoadContent sets MaxHealth to the same 60.
            currentHealth = 60;

            LoadContent(spriteSet);
        }

        public void LoadContent(string spriteSet)
        {
            // Get Fonts
            font = Level.Content.Load<SpriteFont>("font24");

            barricade = new GameObject(Level.Content.Load<Texture2D>("Tiles/caution_block"));
            barricade.position = new Vector2(8, 2) * Tile.Size;

            idleTexture = level.Content.Load<Texture2D>("Sprites/Level3boss/Idle");
            attackTexture = level.Content.Load<Texture2D>("Sprites/Level3boss/Attack");
            dieTexture = level.Content.Load<Texture2D>("Sprites/Level3boss/Die");
            healthBar = Level.Content.Load<Texture2D>("Gui/healthBar");
            healthBarBorder = Level.Content.Load<Texture2D>("Sprites/Level1Boss/boss_lifebar");
            waterTexture = Level.Content.Load<Texture2D>("Tiles/water_boss");
            killedSound = Level.Content.Load<SoundEffect>("Sounds/RegularBossDeath");

            MaxHealth = 60; 
        }

        public void Update(GameTime gameTime)
        {
            if (!IsAlive)
            {
                waterTimer += (float)gameTime.ElapsedGameTime.TotalSeconds * 512f;

                particleTimer += (float)gameTime.ElapsedGameTime.TotalSeconds;
                // For the first second after death, one particle spawns per update at a random
                // point within about 200 px either side of the boss and up to 400 px above it.
                if (particleTimer <= 1)
                {
                    Level.Player.AddEnemyParticles(new Vector2(level.random.Next((int)position.X - 200, (int)position.X + 200), level.random.Next((int)position.Y - 400, (int)position.Y)), 1);
                }
                return;
            }

            float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;

            // Health of 0 or below only clears IsAlive here; the death sound, the reward item and
            // the kill count are handled in OnKilled.
            if (currentHealth < 1)
            {
                IsAlive = false;
            }

            redTimer -= elapsed;
            redTimer = MathHelper.Clamp(redTimer, 0.0f, redTimerMax);

            // Counts down, then refills. Starting from 0, the first update clamps to 0 and resets
            // to 2, so the value runs from 2 down to 0 on a two-second loop.
            attackTime -= elapsed;
            attackTime = MathHelper.Clamp(attackTime, 0, maxAttackTime);
            if (attackTime <= 0)
                attackTime = maxAttackTime;


        }

        public void OnKilled()
        {
            IsAlive = false;
            killedSound.Play();
            int medals = 15;
            int steel = 12;
            int platinum = 3;
            int money = 200;
            // The reward item appears 400 px above the boss position and carries the medal, steel,
            // platinum and money counts set above.
            Level.specialItems.Add(new SpecialItem(level, level.Content.Load<Texture2D>("Gui/doubleJump"), new Vector2(position.X, position.Y - 400), medals, steel, platinum, money));
            Level.Player.killCount++;
        }

        public void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {
            // Top-left corner that puts the bottom centre of an idle-sized sprite at position; the
            // attack and die sprites share it.
            Vector2 origin = new Vector2(position.X - idleTexture.Width / 2, position.Y - idleTexture.Height);

            if (IsAlive)
            {

                Color color = Color.White;

                if (redTimer > 0)
                {
                    color = Color.Red;
                }

                // On a 2 s cycle, the attack sprite shows while attackTime is above 1.5, which is
                // the first half second after each refill, and the idle sprite shows for the
                // remaining 1.5 s.
                if (attackTime <= 1.5)
                {
                    spriteBatch.Draw(idleTexture, origin, Color.White);
                }
                else
                {
                    spriteBatch.Draw(attackTexture, origin, Color.White);
                }

                // Only the barricade takes the red tint; in this method the boss sprites are drawn
                // white.
                spriteBatch.Draw(barricade.sprite, barricade.position, color);
            }
            else
            {
                spriteBatch.Draw(dieTexture, origin, Color.White);
            }
            
            // Drawn whether the boss is alive or dead. The water's bottom edge starts at the
            // barricade's top and moves down by waterTimer once the boss is dead.
            spriteBatch.Draw(waterTexture, new Vector2(barricade.position.X, barricade.position.Y - waterTexture.Height + waterTimer), Color.White);
        }
    }
}
