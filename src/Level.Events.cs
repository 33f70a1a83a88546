/*
 * Routes gameplay events in a level to the objects they affect: enemy deaths, item and artifact
 * pickups, player deaths, reaching the exit and respawning. Pickups add to the resource totals
 * held through Player and store the size of the latest pickup in the matching Amount fields. They
 * then set showJunkContents and zero particleTimer so the pickup display starts over. Reaching the
 * exit sets reachedExit, and StartNewLife puts the players back at the checkpoint or at the level
 * start.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace GarlaRa
{
    partial class Level : IDisposable
    {
        /// <summary>
        /// Each OnEnemyKilled overload is picked by the enemy's compile-time type and passes the
        /// death on to that enemy's own OnKilled; killedBy is not read in any of these bodies.
        /// </summary>
        private void OnEnemyKilled(Hammerbot enemy, Player killedBy)
        {
            enemy.OnKilled();
        }

        private void OnEnemyKilled(Sniperbot enemy, Player killedBy)
        {
            enemy.OnKilled();
        }

        private void OnEnemyKilled(Wrenchbot enemy, Player killedBy)
        {
            enemy.OnKilled();
        }

        private void OnEnemyKilled(Cop enemy, Player killedBy)
        {
            enemy.OnKilled();
        }

        private void OnEnemyKilled(Snowplow enemy, Player killedBy)
        {
            enemy.OnKilled();
        }

        private void OnEnemyKilled(Monster enemy, Player killedBy)
        {
            enemy.OnKilled();
        }

        private void OnEnemyKilled(Eskimo enemy, Player killedBy)
        {
            enemy.OnKilled();
        }

        private void OnEnemyKilled(Minecart enemy, Player killedBy)
        {
            enemy.OnKilled();
        }

        private void OnEnemyKilled(Lavaman enemy, Player killedBy)
        {
            enemy.OnKilled();
        }

        private void OnEnemyKilled(Gasmask enemy, Player killedBy)
        {
            enemy.OnKilled();
        }

        private void OnEnemyKilled(Boss2 enemy, Player killedBy)
        {
            // The Boss2, Boss3, Boss4 and Boss5 overloads zero redTimer before calling OnKilled,
            // so OnKilled runs with that timer already cleared.
            enemy.redTimer = 0.0f;
            enemy.OnKilled();
        }

        private void OnEnemyKilled(Boss3 enemy, Player killedBy)
        {
            enemy.redTimer = 0.0f;
            enemy.OnKilled();
        }

        private void OnEnemyKilled(Boss4 enemy, Player killedBy)
        {
            enemy.redTimer = 0.0f;
            enemy.OnKilled();
        }

        private void OnEnemyKilled(Tiki enemy, Player killedBy)
        {
            enemy.OnKilled();
        }

        private void OnEnemyKilled(Monkee enemy, Player killedBy)
        {
            enemy.OnKilled();
        }

        private void OnEnemyKilled(Pygmy enemy, Player killedBy)
        {
            enemy.OnKilled();
        }

        private void OnEnemyKilled(Rocket enemy, Player killedBy)
        {
            enemy.OnKilled();
        }

        private void OnEnemyKilled(Sherpa enemy, Player killedBy)
        {
            enemy.OnKilled();
        }

        private void OnEnemyKilled(Climber enemy, Player killedBy)
        {
            enemy.OnKilled();
        }

        private void OnEnemyKilled(Boss5 enemy, Player killedBy)
        {
            enemy.redTimer = 0.0f;
            enemy.OnKilled();
        }

        private void OnEnemyKilled(Snorkel enemy, Player killedBy)
        {
            enemy.OnKilled();
        }

        private void OnEnemyKilled(Flybot enemy, Player killedBy)
        {
            enemy.OnKilled();
        }

        private void OnEnemyKilled(Trashbot enemy, Player killedBy)
        {
            enemy.OnKilled();
        }

        private void OnEnemyKilled(Collector enemy, Player killedBy)
        {
            enemy.OnKilled();
        }

        /// <summary>
        /// Unlike the other boss overloads, this one leaves redTimer as it is.
        /// </summary>
        private void OnEnemyKilled(Boss6 enemy, Player killedBy)
        {
            enemy.OnKilled();
        }

        /// <summary>
        /// Grants six rounds and then clamps the ammo into the range 0 to maxAmmo through a float
        /// clamp cast back to int. For example, 10 rounds with a maxAmmo of 12 becomes 16 and is
        /// clamped to 12.
        /// </summary>
        private void OnItemCollected(Item item, Player collectedBy)
        {
            collectedBy.currentAmmo += 6;
            collectedBy.currentAmmo =  (int)MathHelper.Clamp(Player.currentAmmo, 0.0f, player.maxAmmo);
            // While CashBot is the current item, every reward is doubled, so an item with money 5
            // adds 10 and records 10. The Amount fields are overwritten rather than added to, so
            // they hold only the latest pickup.
            if (collectedBy.currentItem == CurrentItem.CashBot)
            {
                Player.medals += (item.medals * 2);
                Player.medalAmount = (item.medals * 2);
                Player.steel += (item.steel * 2);
                Player.steelAmount = (item.steel * 2);
                Player.platinum += (item.platinum * 2);
                Player.platinumAmount = (item.platinum * 2);
                Player.money += (item.money * 2);
                Player.moneyAmount = (item.money * 2);
            }
            else
            {
                Player.medals += item.medals;
                Player.medalAmount = item.medals;
                Player.steel += item.steel;
                Player.steelAmount = item.steel;
                Player.platinum += item.platinum;
                Player.platinumAmount = item.platinum;
                Player.money += item.money;
                Player.moneyAmount = item.money;
            }
            // item.OnCollected runs after the totals are updated. Setting showJunkContents and
            // zeroing particleTimer afterwards starts the pickup display again for this item.
            item.OnCollected(collectedBy);
            Player.showJunkContents = true;
            Player.particleTimer = 0.0f;
        }

        /// <summary>
        /// Same ammo and CashBot rules as the Player overload, but the resource totals and Amount
        /// fields written here are the ones reached through Player, so both players' pickups add to
        /// one pool.
        /// </summary>
        private void OnItemCollected(Item item, Player2 collectedBy)
        {
            collectedBy.currentAmmo += 6;
            collectedBy.currentAmmo = (int)MathHelper.Clamp(Player2.currentAmmo, 0.0f, player.maxAmmo);
            if (collectedBy.currentItem == CurrentItem.CashBot)
            {
                Player.medals += (item.medals * 2);
                Player.medalAmount = (item.medals * 2);
                Player.steel += (item.steel * 2);
                Player.steelAmount = (item.steel * 2);
                Player.platinum += (item.platinum * 2);
                Player.platinumAmount = (item.platinum * 2);
                Player.money += (item.money * 2);
                Player.moneyAmount = (item.money * 2);
            }
            else
            {
                Player.medals += item.medals;
                Player.medalAmount = item.medals;
                Player.steel += item.steel;
                Player.steelAmount = item.steel;
                Player.platinum += item.platinum;
                Player.platinumAmount = item.platinum;
                Player.money += item.money;
                Player.moneyAmount = item.money;
            }
            item.OnCollected(player);
            Player.showJunkContents = true;
            Player.particleTimer = 0.0f;
        }

        /// <summary>
        /// An artifact adds only money. The other Amount fields are zeroed so the pickup display
        /// shows just the money from this artifact, and the artifact's position is passed to
        /// ArtifactCollected.
        /// </summary>
        private void OnArtifactCollected(Artifact artifact, Player collectedBy)
        {
            Player.money += artifact.money;
            artifact.OnCollected(player);
            player.showJunkContents = true;
            Player.medalAmount = 0;
            Player.steelAmount = 0;
            Player.platinumAmount = 0;
            Player.moneyAmount = artifact.money;
            Player.ArtifactCollected(artifact.Position);
        }

        /// <summary>
        /// Passes isEnemy through unchanged to the player's own death handling.
        /// </summary>
        public void OnPlayerKilled(bool isEnemy)
        {
            Player.OnKilled(isEnemy);
        }

        public void OnPlayer2Killed(bool isEnemy)
        {
            Player2.OnKilled(isEnemy);
        }

        /// <summary>
        /// A playerSound of 1 plays exitReachedSound2, and any other value plays exitReachedSound.
        /// reachedExit is set only after the player and the sound have been handled.
        /// </summary>
        private void OnExitReached(int playerSound)
        {
            Player.OnReachedExit();
            if (playerSound == 1)
            {
                exitReachedSound2.Play();
            }
            else
            {
                exitReachedSound.Play();
            }
            reachedExit = true;
        }
        /// <summary>
        /// Vector2.Zero stands for no checkpoint, so both players respawn at start until a
        /// checkpoint is set. A checkpoint placed exactly at the origin would also fall back to
        /// start. Player2 is reset only when it exists, which lets single-player levels use the
        /// same path.
        /// </summary>
        public void StartNewLife()
        {
            if (checkpoint != Vector2.Zero)
            {
                Player.Reset(checkpoint);
                if (Player2 != null)
                {
                    Player2.Reset(checkpoint);
                }
            }
            else
            {
                Player.Reset(start);
                if (Player2 != null)
                {
                    Player2.Reset(start);
                }
            }
        }
    }
}
