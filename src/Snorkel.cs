/*
 * Drives a patrolling enemy that walks along floor tiles, pauses at walls and drops, and throws a
 * single trident at any player it spots. Each Update first moves the live trident, then rebuilds a
 * forward field-of-view rectangle, trims it when blocking tiles fall inside, tests both players
 * against it, and only then advances the pause timer or steps along the floor. FireBullet sets
 * attackTime, which both gates the next shot in Update and picks the attack animation in Draw.
 * OnKilled clears IsAlive, after which Update does nothing and Draw plays the death animation
 * until deathTime runs out.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using System;

namespace GarlaRa {
    internal class Snorkel {
        /// <summary>
        /// Only one trident can be in flight, so a new shot waits until the previous one leaves the
        /// screen, hits a player or hits a blocking tile.
        /// </summary>
        const int maxBullets = 1;
        private SpriteFont font;
        private int tileNum;

        protected Level level;

        protected FaceDirection direction = FaceDirection.Left;

        protected Vector2 position;

        public GameObject[] bullets;

        private int platinum;
        private int steel;

        protected int contactDamage;
        protected int currentHealth;
        protected int maxHealth;

        /// <summary>
        /// Seconds the enemy stands still at a wall or drop before turning; MoveSpeed is pixels per
        /// second, so at 60 updates a second it steps about 2.1 pixels each update.
        /// </summary>
        protected const float MaxWaitTime = 1.0f;
        protected const float MoveSpeed = 128.0f;

        protected const float MaxDeathTime = 0.75f;
        protected float deathTime;

        /// <summary>
        /// Counts down every live Update and keeps going below zero while idle; a shot is allowed
        /// only while it is negative, and firing sets it back to maxAttackTime, which also keeps
        /// Draw on the attack animation for that second.
        /// </summary>
        private float attackTime = 0;
        private float maxAttackTime = 1.0f;

        /// <summary>
        /// Collision box inside one animation frame, set in LoadContent; BoundingRectangle,
        /// SpotlightRectangle and the FOV all place themselves from it.
        /// </summary>
        protected Rectangle localBounds;

        public Level Level {
            get { return level; }
        }

        public Vector2 Position {
            get { return position; }
        }

        /// <summary>
        /// True for each update in which a player is inside the FOV; while the enemy is paused it
        /// also freezes the pause timer.
        /// </summary>
        public bool iSeeYou = false;

        public int ContactDamage {
            get { return contactDamage; }
            set { contactDamage = value; }
        }

        public int CurrentHealth {
            get { return currentHealth; }
            set { currentHealth = value; }
        }

        public int MaxHealth {
            get { return maxHealth; }
            set { maxHealth = value; }
        }

        /// <summary>
        /// Rebuilt every Update; starts half the spotlight texture wide and shrinks by 64 while a
        /// blocking tile is in it.
        /// </summary>
        private Rectangle FOV;

        /// <summary>
        /// Turns the frame-relative localBounds into world space by subtracting the sprite origin
        /// from Position; with localBounds (21, 20, 22, 44) and an origin of (32, 64) at Position
        /// (100, 200), the box starts at (89, 156).
        /// </summary>
        public Rectangle BoundingRectangle {
            get {
                int left = (int)Math.Round(Position.X - sprite.Origin.X) + localBounds.X;
                int top = (int)Math.Round(Position.Y - sprite.Origin.Y) + localBounds.Y;

                return new Rectangle(left, top, localBounds.Width, localBounds.Height);
            }
        }

        /// <summary>
        /// Same left and top as BoundingRectangle, placed just past the box's front edge when
        /// facing right, or a full texture width before its left edge otherwise; it is the whole
        /// spotlight texture wide and half its height tall, twice the width of the untrimmed FOV.
        /// </summary>
        public Rectangle SpotlightRectangle {
            get {
                int left = (int)Math.Round(Position.X - sprite.Origin.X) + localBounds.X;
                int top = (int)Math.Round(Position.Y - sprite.Origin.Y) + localBounds.Y;
                if (direction == FaceDirection.Right) {
                    return new Rectangle(left + localBounds.Width, top, Level.spotlightTexture.Width, Level.spotlightTexture.Height / 2);
                } else {
                    return new Rectangle(left - Level.spotlightTexture.Width, top, Level.spotlightTexture.Width, Level.spotlightTexture.Height / 2);
                }
            }
        }

        private Animation runAnimation;
        private Animation idleAnimation;
        private Animation dieAnimation;
        private Animation attackAnimation;
        private AnimationPlayer sprite;
        private SoundEffect killedSound;

        public bool IsAlive { get; private set; }

        protected float waitTime;
        /// <summary>
        /// Reset with tileNum every frame to a column no scan can have, so the first blocking tile
        /// seen counts.
        /// </summary>
        private int previousTileNum = 6;

        /// <summary>
        /// Health starts at 14, and LoadContent then sets MaxHealth to 14 as well, so the enemy
        /// begins at full health.
        /// </summary>
        public Snorkel(Level level, Vector2 position, string spriteSet, int contactDamage) {
            this.level = level;
            this.position = position;
            this.IsAlive = true;
            this.contactDamage = contactDamage;
            currentHealth = 14;

            LoadContent(spriteSet);
        }

        public void LoadContent(string spriteSet) {
            font = Level.Content.Load<SpriteFont>("font24");
            // Turns the set name into a folder prefix, so the four strips load from Sprites/, the
            // set name, and then Run, Idle, Die or Attack.
            spriteSet = "Sprites/" + spriteSet + "/";

            runAnimation = new Animation(Level.Content.Load<Texture2D>(spriteSet + "Run"), 0.1f, true);
            idleAnimation = new Animation(Level.Content.Load<Texture2D>(spriteSet + "Idle"), 0.15f, true);
            dieAnimation = new Animation(Level.Content.Load<Texture2D>(spriteSet + "Die"), 0.07f, false);
            attackAnimation = new Animation(Level.Content.Load<Texture2D>(spriteSet + "Attack"), 0.5f, true);

            sprite.PlayAnimation(idleAnimation);

            // The box is 35% of the frame wide and centred, and 70% of the frame width tall,
            // resting on the frame's bottom edge; for a 64 by 64 frame that gives width 22, left
            // 21, height 44 and top 20.
            int width = (int)(idleAnimation.FrameWidth * 0.35);
            int left = (idleAnimation.FrameWidth - width) / 2;
            int height = (int)(idleAnimation.FrameWidth * 0.7);
            int top = idleAnimation.FrameHeight - height;
            localBounds = new Rectangle(left, top, width, height);

            killedSound = Level.Content.Load<SoundEffect>("Sounds/MonsterKilled");
            // Each trident is created once here and reused: FireBullet revives a dead one instead
            // of allocating a new one.
            bullets = new GameObject[maxBullets];
            for (int i = 0; i < maxBullets; ++i) {
                bullets[i] = new GameObject(Level.Content.Load<Texture2D>("Sprites/Snorkel/trident"));
            }
            MaxHealth = 14;
        }

        public void Update(GameTime gameTime) {
            float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;

            if (!IsAlive) {
                return;
            }

            // Refreshed on every live update, so the death countdown in Draw always starts from
            // the full 0.75 seconds whenever OnKilled happens.
            deathTime = MaxDeathTime;

            // The trident moves before the enemy looks or walks, so a trident fired this update
            // does not move until the next one.
            attackTime -= elapsed;

            UpdateBullets();

            int left = (int)Math.Round(Position.X - sprite.Origin.X) + localBounds.X;
            int top = (int)Math.Round(Position.Y - sprite.Origin.Y) + localBounds.Y;

            // The untrimmed FOV is half the spotlight texture wide and starts at the box's front
            // edge: to its right when facing right, or ending at its left edge otherwise.
            if (direction == FaceDirection.Right) {
                FOV = new Rectangle(left + localBounds.Width, top, Level.spotlightTexture.Width / 2, Level.spotlightTexture.Height / 2);
            } else {
                FOV = new Rectangle(left - Level.spotlightTexture.Width / 2, top, Level.spotlightTexture.Width / 2, Level.spotlightTexture.Height / 2);
            }

            var fovBounds = FOV;
            tileNum = 0;
            previousTileNum = int.MinValue;
            // The tile range covers every tile the untrimmed FOV touches; Right and Bottom are
            // exclusive, hence the ceiling minus one. With 64-pixel tiles, a FOV from x 100 to 228
            // spans columns 1 to 3.
            int leftTile = (int)Math.Floor(fovBounds.Left / (float)Tile.Width);
            int rightTile = (int)Math.Ceiling(((float)fovBounds.Right / Tile.Width)) - 1;
            int topTile = (int)Math.Floor(fovBounds.Top / (float)Tile.Height);
            int bottomTile = (int)Math.Ceiling(((float)fovBounds.Bottom / Tile.Height)) - 1;

            for (int y = topTile; y <= bottomTile; ++y) {
                for (int x = leftTile; x <= rightTile; ++x) {
                    TileCollision collision = Level.GetCollision(x, y);
                    if (collision == TileCollision.Impassable || collision == TileCollision.Platform) {
                        if (FOV.Intersects(fovBounds)) {
                            // Both are reset each frame and leftTile is the same for every tile
                            // of it, so a blocker in the FOV shortens it by one tile.
                            if (leftTile != previousTileNum) {
                                tileNum++;
                            }
                            previousTileNum = leftTile;
                            if (direction == FaceDirection.Right) {
                                FOV = new Rectangle(left + localBounds.Width, top, Level.spotlightTexture.Width / 2 - (tileNum * Tile.Width), Level.spotlightTexture.Height / 2);
                            } else {
                                // Facing left, the trim moves the left edge forward by the same
                                // amount the width loses, so the side next to the enemy stays put.
                                FOV = new Rectangle(left - Level.spotlightTexture.Width / 2 + (tileNum * Tile.Width), top, (Level.spotlightTexture.Width / 2 - (tileNum * Tile.Width)), Level.spotlightTexture.Height / 2);
                            }
                        }
                    }
                }
            }

            // (int)direction acts as a sign here: posX is the body offset half the box width
            // toward the facing side. For example, Position.X 100 with a 22-wide box facing the
            // positive way gives 100 + 11 = 111.
            float posX = Position.X + localBounds.Width / 2 * (int)direction;
            // Subtracting direction here and adding it back in the checks below leaves those
            // checks on the column that holds posX.
            int tileX = (int)Math.Floor(posX / Tile.Width) - (int)direction;
            int tileY = (int)Math.Floor(Position.Y / Tile.Height);

            // Player one is checked first, and Player2 is considered only when player one is not
            // seen, so at most one target is chosen per update; stealthed or dead players are not
            // seen.
            if (FOV.Intersects(Level.Player.BoundingRectangle) && !Level.Player.isStealth && Level.Player.IsAlive) {
                iSeeYou = true;
                if (attackTime < 0) {
                    FireBullet(Level.Player);
                }
            } else if (Level.Player2 != null && FOV.Intersects(Level.Player2.BoundingRectangle) && !Level.Player2.isStealth && Level.Player2.IsAlive) {
                iSeeYou = true;
                if (attackTime < 0) {
                    FireBullet(Level.Player2);
                }
            } else {
                iSeeYou = false;
            }

            // While paused and seeing a player, the method returns before the timer moves, so the
            // enemy holds still until it loses sight.
            if (waitTime > 0) {
                if (iSeeYou)
                    return;

                waitTime = Math.Max(0.0f, waitTime - (float)gameTime.ElapsedGameTime.TotalSeconds);
                if (waitTime <= 0.0f) {
                    // Negating the cast value turns the enemy around; tileNum is cleared at the
                    // same time.
                    direction = (FaceDirection)(-(int)direction);
                    tileNum = 0;
                }
            } else {
                // Pauses for MaxWaitTime when the tile ahead in the row above Position.Y is
                // impassable, or the tile ahead in Position.Y's row is passable, meaning there is
                // no floor to step onto; otherwise it steps by MoveSpeed scaled by elapsed time.
                if (Level.GetCollision(tileX + (int)direction, tileY - 1) == TileCollision.Impassable ||
                        Level.GetCollision(tileX + (int)direction, tileY) == TileCollision.Passable) {
                    waitTime = MaxWaitTime;
                } else {
                    Vector2 velocity = new Vector2((int)direction * MoveSpeed * elapsed, 0.0f);
                    position = position + velocity;
                }
            }
        }
        /// <summary>
        /// Returns minus atan2 with the x and y differences in swapped order; adding a quarter turn
        /// in FireBullet turns this back into the direction from aPlayer to aTarget.
        /// </summary>
        private static float RadianAngleBetween2DPlayerTarget(Vector2 aPlayer, Vector2 aTarget) {
            return -(float)Math.Atan2(aTarget.X - aPlayer.X, aTarget.Y - aPlayer.Y);
        }
        /// <summary>
        /// Revives the first dead trident, if any; when none is free, nothing happens and
        /// attackTime is left alone. Aim is taken from Position, not the spawn point, as a unit
        /// vector times 10 pixels per update: a target 30 right and 40 below gives velocity (6, 8).
        /// </summary>
        public void FireBullet(Player player) {
            foreach (GameObject bullet in bullets) {
                if (!bullet.alive) {
                    attackTime = maxAttackTime;
                    bullet.alive = true;
                    if (direction == FaceDirection.Right) {
                        // The spawn point is localBounds.Height plus 5 pixels above Position,
                        // shifted one box width left when facing left.
                        bullet.position = new Vector2(position.X, position.Y - localBounds.Height - 5);
                    } else {
                        bullet.position = new Vector2(position.X - localBounds.Width, position.Y - localBounds.Height - 5);
                    }

                    float sngRadianAngle = RadianAngleBetween2DPlayerTarget(position, player.Position);
                    bullet.velocity = new Vector2((float)Math.Cos(sngRadianAngle + MathHelper.PiOver2), (float)Math.Sin(sngRadianAngle + MathHelper.PiOver2)) * 10;
                    break;
                }
            }
        }
        /// <summary>
        /// Same steps as the Player overload, taking the second player's type.
        /// </summary>
        public void FireBullet(Player2 player) {
            foreach (GameObject bullet in bullets) {
                if (!bullet.alive) {
                    attackTime = maxAttackTime;
                    bullet.alive = true;
                    if (direction == FaceDirection.Right) {
                        bullet.position = new Vector2(position.X, position.Y - localBounds.Height - 5);
                    } else {
                        bullet.position = new Vector2(position.X - localBounds.Width, position.Y - localBounds.Height - 5);
                    }

                    float sngRadianAngle = RadianAngleBetween2DPlayerTarget(position, player.Position);
                    bullet.velocity = new Vector2((float)Math.Cos(sngRadianAngle + MathHelper.PiOver2), (float)Math.Sin(sngRadianAngle + MathHelper.PiOver2)) * 10;
                    break;
                }
            }
        }
        /// <summary>
        /// Moves each live trident by its velocity once per call, so its speed does not depend on
        /// frame time. A trident dies on leaving screenRect, on hitting a visible player, or on
        /// reaching a blocking tile; a player hit skips the tile test through continue.
        /// </summary>
        public void UpdateBullets() {
            foreach (GameObject bullet in bullets) {
                if (bullet.alive) {
                    bullet.position += bullet.velocity;
                    if (!Level.screenRect.Contains(new Point((int)bullet.position.X, (int)bullet.position.Y))) {
                        bullet.alive = false;
                    } else {

                        Rectangle bulletRect = new Rectangle((int)bullet.position.X, (int)bullet.position.Y, bullet.sprite.Width, bullet.sprite.Height);
                        // A hit costs one health, resets regeneration and starts the hit flash;
                        // stealthed and dead players are passed through.
                        if (bulletRect.Intersects(Level.Player.BoundingRectangle) && !Level.Player.isStealth && Level.Player.IsAlive) {
                            Level.Player.regenTimer = 0f;
                            Level.Player.CurrentHealth--;
                            Player.hitByAttack = true;
                            Player.timer = .33f;
                            if (Level.Player.CurrentHealth < 1)
                                Level.Player.OnKilled(true);
                            bullet.alive = false;
                            continue;
                        } else if (Level.Player2 != null && bulletRect.Intersects(Level.Player2.BoundingRectangle) && !Level.Player2.isStealth && Level.Player2.IsAlive) {
                            Level.Player2.regenTimer = 0f;
                            Level.Player2.CurrentHealth--;
                            Player2.hitByAttack = true;
                            Player2.timer = .33f;
                            if (Level.Player2.CurrentHealth < 1)
                                Level.Player2.OnKilled(true);
                            bullet.alive = false;
                            continue;
                        }

                        // The tile test uses a smaller box that starts 6 pixels up and left of the
                        // sprite centre and is a quarter of the sprite size, so the trident must
                        // get well into a tile; a 32 by 32 sprite at (0, 0) gives an 8 by 8 box at
                        // (10, 10).
                        var bulletBounds = new Rectangle(bulletRect.Center.X - 6, bulletRect.Center.Y - 6, bulletRect.Width / 4, bulletRect.Height / 4);
                        int leftTile = (int)Math.Floor((float)bulletBounds.Left / Tile.Width);
                        int rightTile = (int)Math.Ceiling(((float)bulletBounds.Right / Tile.Width)) - 1;
                        int topTile = (int)Math.Floor((float)bulletBounds.Top / Tile.Height);
                        int bottomTile = (int)Math.Ceiling(((float)bulletBounds.Bottom / Tile.Height)) - 1;

                        for (int y = topTile; y <= bottomTile; ++y) {
                            for (int x = leftTile; x <= rightTile; ++x) {
                                TileCollision collision = Level.GetCollision(x, y);
                                if (collision == TileCollision.Impassable || collision == TileCollision.Platform) {
                                    if (bulletRect.Intersects(bulletBounds)) {
                                        bullet.alive = false;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        public void OnKilled() {
            IsAlive = false;
            killedSound.Play();
            // Drops: an item with 16 of 20 chance, with 6 or 7 medals; steel 4 with 76 of 100;
            // platinum 1 with 51 of 100. Steel and platinum ride on the item, so they are lost when
            // no item drops.
            Random rand = new Random();
            int chanceOfItem = rand.Next(20);
            int chanceOfPlatinum = rand.Next(100);
            int chanceOfSteel = rand.Next(100);
            int medals = rand.Next(6, 8);

            // steel and platinum are zero until one of these rolls sets them, so a failed roll
            // leaves zero for the item.
            if (chanceOfSteel <= 75) {
                steel = 4;
            }
            if (chanceOfPlatinum <= 50) {
                platinum = 1;
            }
            // The upper bound is exclusive, so money is 15 or 16; it is passed only into the
            // dropped item.
            int money = rand.Next(15, 17);


            if (chanceOfItem <= 15) {
                Level.items.Add(new Item(level, new Vector2(BoundingRectangle.X, BoundingRectangle.Bottom - 22), medals, steel, platinum, money));
            }
            // The kill is added to Level.Player's count even when Player2 exists.
            Level.Player.killCount++;
        }



        /// <summary>
        /// After death, drawing continues until deathTime drops below zero, then nothing is drawn,
        /// tridents included.
        /// </summary>
        public void Draw(GameTime gameTime, SpriteBatch spriteBatch) {
            if (!IsAlive) {
                deathTime -= (float)gameTime.ElapsedGameTime.TotalSeconds;
                sprite.PlayAnimation(dieAnimation);
                if (deathTime < 0) {
                    return;
                }
            } else {
                // Idle is shown when either player is dead, the exit has been reached or the enemy
                // is paused; otherwise the attack animation plays for the second after a shot and
                // the run animation the rest of the time.
                if (!Level.Player.IsAlive || (Level.Player2 != null && !Level.Player2.IsAlive) || Level.ReachedExit || waitTime > 0) {
                    sprite.PlayAnimation(idleAnimation);
                } else {
                    if (attackTime > 0) {
                        sprite.PlayAnimation(attackAnimation);
                    } else {
                        sprite.PlayAnimation(runAnimation);
                    }
                }
            }

            // The sprite is flipped when (int)direction is positive.
            SpriteEffects effects = (int)direction > 0 ? SpriteEffects.FlipHorizontally : SpriteEffects.None;
            sprite.Draw(gameTime, spriteBatch, Position, effects);

            foreach (GameObject bullet in bullets) {
                // Live tridents are hidden once the enemy is dead, and Update no longer moves them
                // either.
                if (bullet.alive && IsAlive) {
                    spriteBatch.Draw(bullet.sprite, bullet.position, Color.White);
                }

            }

        }
    }
}
