/*
 * Advances every enemy and boss collection one step using the frame's GameTime, then works out
 * what overlap with the players means. For each enemy type the loop calls Update first, so
 * collision tests use this frame's positions and rectangles. Body contact subtracts CurrentHealth
 * and knocks the player back. A player's MeleeRectangle during isAttacking hands the enemy to
 * OnEnemyKilled. Some types add an attack rule, an instant kill or no test at all. Every
 * second-player branch sits behind player2 != null, and every surviving contact hit writes the one
 * shared invulnerableTime field, whichever player was hit.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using System.Xml.Serialization;

namespace GarlaRa
{
    partial class Level : IDisposable
    {
        /// <summary>
        /// The GameTime is only passed on to each enemy's Update; no time arithmetic happens in
        /// this method. Enemy types are processed in a fixed order, from sniperbots through boss6.
        /// A player killed by an earlier type in the same frame therefore already fails the
        /// Player.IsAlive tests that later types make.
        /// </summary>
        private void UpdateEnemies(GameTime gameTime)
        {
#region Update Enemies
            // The collection expression names the sniperbot field. The foreach variable's scope is
            // only the loop body, where the same name hides the field, so every sniperbot inside
            // the braces is the current element.
            foreach (Sniperbot sniperbot in sniperbot)
            {
                // Update runs before any test, so overlaps are judged against where the sniperbot
                // is after this frame's move. It runs for every element, including those whose
                // IsAlive is already false.
                sniperbot.Update(gameTime);

                // Unlike the other enemy loops, this one IsAlive test encloses player one's
                // contact, player one's sword check and the whole player-two block. Only the
                // player-two block re-reads IsAlive.
                if (sniperbot.IsAlive)
                {
                            // Touching a sniperbot is always memorable
                            if (sniperbot.BoundingRectangle.Intersects(Player.BoundingRectangle) && !Player.isStealth && Player.IsAlive)
                            {
                                // touching a monster might hurt
                                Player.CurrentHealth -= sniperbot.ContactDamage;
                                // Health can overshoot below zero. With CurrentHealth 1 and
                                // ContactDamage 3 it becomes -2, and the <= 0 test still counts
                                // that as a kill rather than requiring exactly 0.
                                if (Player.CurrentHealth <= 0)
                                {
                                    // On the killing hit no knockback and no invulnerableTime is
                                    // applied; those happen only in the else branch, when the
                                    // player survives the subtraction.
                                    OnPlayerKilled(true);
                                    }
                                    else
                                    {
                                        // Knock the player back
                                        invulnerableTime = TimeSpan.FromSeconds(2.0d);
                                        // Length() > 0 separates a moving player from a standing
                                        // one. Reversing a zero velocity would give zero again and
                                        // leave the player inside the enemy, so standing players
                                        // get a push away from the enemy instead.
                                        if (Player.Velocity.Length() > 0)
                                        {
                                            // A moving player is thrown back along its own path
                                            // ten times harder. A velocity of (3, 0) becomes (-30,
                                            // 0), and (0, -2) while jumping into the enemy becomes
                                            // (0, 20).
                                            Player.Velocity = -10 * Player.Velocity;
                                        }
                                        else
                                        {
                                            // A standing player is pushed along the line from the
                                            // enemy to the player. Player at (100, 200) and
                                            // sniperbot at (90, 200) give 50 * (10, 0) = (500, 0).
                                            // If both positions are equal, the push is (0, 0) and
                                            // the player does not move.
                                            Player.Velocity = 50 *
                                                (Player.Position - sniperbot.Position);
                                        }

                                    }
                            }
                    

//***********************************************************************************
// Teil für 2. SPIELER
//***********************************************************************************

                        // Sword cuts surely hurt the enemy

                        if (sniperbot.BoundingRectangle.Intersects(Player.MeleeRectangle) && Player.isAttacking)
                            {
                                // OnEnemyKilled receives the enemy and the player. Whatever it
                                // changes on the sniperbot is what the IsAlive test guarding
                                // player two's checks reads next.
                                OnEnemyKilled(sniperbot, Player);
                                // Particles spawn at the enemy's position, read after its Update
                                // this frame. The second argument is 0 at every call in this
                                // method.
                                Player.AddEnemyParticles(sniperbot.Position, 0);
                            }

                            // Player 2's checks are reached only when a second player exists, so
                            // Player2 is never read in single-player, and only while player 1's
                            // sword has not killed the sniperbot.
                            if(player2 != null && sniperbot.IsAlive)
                            {
                                // Touching a sniperbot is always memorable
                                if (sniperbot.BoundingRectangle.Intersects(Player2.BoundingRectangle) && !Player2.isStealth && Player2.IsAlive)
                                {
                                    // touching a monster might hurt
                                    Player2.CurrentHealth -= sniperbot.ContactDamage;
                                    // Player two's health follows the same rule as player one's. A
                                    // hit that takes it to zero or below goes to OnPlayer2Killed
                                    // instead of the knockback branch.
                                    if (Player2.CurrentHealth <= 0)
                                    {
                                        // OnPlayer2Killed is called with the same true argument
                                        // that every OnPlayerKilled call in this method uses.
                                        OnPlayer2Killed(true);
                                    }
                                    else
                                    {
                                        // Knock the player back
                                        invulnerableTime = TimeSpan.FromSeconds(2.0d);
                                        // The knockback writes only Player2.Velocity, but
                                        // invulnerableTime, set just before, is the single field
                                        // also written for player one's hits.
                                        if (Player2.Velocity.Length() > 0)
                                        {
                                            // Same reversal as for player one: a Player2 velocity
                                            // of (-4, 1) becomes (40, -10).
                                            Player2.Velocity = -10 * Player2.Velocity;
                                        }
                                        else
                                        {
                                            // Player two at (50, 80) and the sniperbot at (60, 80)
                                            // give 50 * (-10, 0) = (-500, 0), a push to the left,
                                            // away from the sniperbot.
                                            Player2.Velocity = 50 *
                                                (Player2.Position - sniperbot.Position);
                                        }

                                    }
                                }
                            

                            // Sword cuts surely hurt the enemy

                            if (sniperbot.BoundingRectangle.Intersects(Player2.MeleeRectangle) && Player2.isAttacking)
                            {
                                OnEnemyKilled(sniperbot, Player);
                                Player.AddEnemyParticles(sniperbot.Position, 0);
                            }
                        }
                    }
            }
#endregion

#region Update Enemies

            // Wrenchbots use the layout that most later enemy loops repeat. First comes contact,
            // then the sword, each behind its own IsAlive test. Then the same two steps follow for
            // player two, behind player2 != null.
            foreach (Wrenchbot wrenchbot in wrenchbot)
            {
                // The wrenchbot moves before any rectangle is read, so collision uses this frame's
                // position.
                wrenchbot.Update(gameTime);

                // Contact is resolved before the sword check. A player who both touches and cuts a
                // wrenchbot in one frame first loses ContactDamage and is knocked back, and only
                // then tries the cut.
                if (wrenchbot.IsAlive)
                {
                    // Touching a wrenchbot is always memorable
                    if (wrenchbot.BoundingRectangle.Intersects(Player.BoundingRectangle) && !Player.isStealth && Player.IsAlive)
                    {
                        // touching a monster might hurt
                        Player.CurrentHealth -= wrenchbot.ContactDamage;
                        // A surviving player keeps the reduced health. Nothing in this method
                        // checks invulnerableTime, so each frame of continued overlap subtracts
                        // ContactDamage again.
                        if (Player.CurrentHealth <= 0)
                        {
                            // The killing branch skips the knockback, so a dead player's velocity
                            // is left as it was.
                            OnPlayerKilled(true);
                        }
                        else
                        {
                            // Knock the player back
                            invulnerableTime = TimeSpan.FromSeconds(2.0d);
                            // A zero velocity takes the else branch, because scaling it by -10
                            // would still be zero.
                            if (Player.Velocity.Length() > 0)
                            {
                                // The minus sign reverses direction and the factor 10 enlarges it.
                                // A velocity of (5, 0) turns into (-50, 0).
                                Player.Velocity = -10 * Player.Velocity;
                            }
                            else
                            {
                                // The push points from the wrenchbot to the player. With the
                                // wrenchbot at (200, 100) and the player at (190, 100) the result
                                // is (-500, 0).
                                Player.Velocity = 50 *
                                    (Player.Position - wrenchbot.Position);
                            }

                        }
                    }
                }

                // The sword step has its own IsAlive test, so anything the contact step changed
                // about the wrenchbot is seen before it can be cut.
                if (wrenchbot.IsAlive)
                {
                    // Sword cuts surely hurt the enemy

                    if (wrenchbot.BoundingRectangle.Intersects(Player.MeleeRectangle) && Player.isAttacking)
                    {
                        // A cut needs only the overlap and Player.isAttacking; ContactDamage plays
                        // no part, so any wrenchbot dies to one overlapping attack frame.
                        OnEnemyKilled(wrenchbot, Player);
                        // The particle burst is raised through the player object, placed at the
                        // wrenchbot's position.
                        Player.AddEnemyParticles(wrenchbot.Position, 0);
                    }
                }


//***********************************************************************************
// Teil für 2. SPIELER
//***********************************************************************************

                if (player2 != null) 
                {
                    // Player two is checked after all of player one's steps. A wrenchbot cut by
                    // player one earlier in this frame reaches these tests only if IsAlive still
                    // holds.
                    if (wrenchbot.IsAlive)
                    {
                        // Touching a wrenchbot is always memorable
                        if (wrenchbot.BoundingRectangle.Intersects(Player2.BoundingRectangle) && !Player2.isStealth && Player2.IsAlive)
                        {
                            // touching a monster might hurt
                            Player2.CurrentHealth -= wrenchbot.ContactDamage;
                            // Player two's CurrentHealth follows the same subtract-then-test rule,
                            // so several wrenchbots overlapping in one frame each subtract their
                            // damage in turn.
                            if (Player2.CurrentHealth <= 0)
                            {
                                // This is player two's death path. Player one's state is not
                                // touched here.
                                OnPlayer2Killed(true);
                            }
                            else
                            {
                                // Knock the player back
                                invulnerableTime = TimeSpan.FromSeconds(2.0d);
                                // A standing player two (velocity length 0) is pushed away from
                                // the wrenchbot instead of having its velocity reversed.
                                if (Player2.Velocity.Length() > 0)
                                {
                                    // Player two's velocity is reversed and scaled by 10, as for
                                    // player one.
                                    Player2.Velocity = -10 * Player2.Velocity;
                                }
                                else
                                {
                                    // The push is 50 times the offset from the wrenchbot to player
                                    // two. An offset of (0, -4) gives (0, -200), an upward push on
                                    // screen coordinates where y grows downward.
                                    Player2.Velocity = 50 *
                                        (Player2.Position - wrenchbot.Position);
                                }

                            }
                        }
                    }

                    // IsAlive is read again so that a wrenchbot whose state changed during player
                    // two's contact step is tested with that state.
                    if (wrenchbot.IsAlive)
                    {
                        // Sword cuts surely hurt the enemy

                        if (wrenchbot.BoundingRectangle.Intersects(Player2.MeleeRectangle) && Player2.isAttacking)
                        {
                            OnEnemyKilled(wrenchbot, Player);
                            Player.AddEnemyParticles(wrenchbot.Position, 0);
                        }
                    }
                }
            }

#endregion

#region Update Enemies
            // Cops follow the same contact-then-sword pattern as wrenchbots, for player one and
            // then player two.
            foreach (Cop cop in cop)
            {
                // The cop moves first, so the rectangles tested below reflect this frame's
                // movement.
                cop.Update(gameTime);

                // A dead cop is skipped for contact, so its remains never hurt the player.
                if (cop.IsAlive)
                {
                    // Touching a cop is always memorable
                    if (cop.BoundingRectangle.Intersects(Player.BoundingRectangle) && !Player.isStealth && Player.IsAlive)
                    {
                        // touching a monster might hurt
                        Player.CurrentHealth -= cop.ContactDamage;
                        // For example, with CurrentHealth 5 and a cop's ContactDamage 2, three
                        // frames of overlap give 3, 1 and then -1, and the third frame ends in
                        // OnPlayerKilled.
                        if (Player.CurrentHealth <= 0)
                        {
                            // Death replaces knockback, so the killed player's velocity is left
                            // unchanged.
                            OnPlayerKilled(true);
                        }
                        else
                        {
                            // Knock the player back
                            invulnerableTime = TimeSpan.FromSeconds(2.0d);
                            // Nonzero velocity selects the reversal; zero selects the push away
                            // from the cop.
                            if (Player.Velocity.Length() > 0)
                            {
                                // A player falling at (0, 6) onto a cop gets (0, -60) and is sent
                                // upward.
                                Player.Velocity = -10 * Player.Velocity;
                            }
                            else
                            {
                                // The player is pushed along the offset from the cop to the
                                // player, scaled by 50.
                                Player.Velocity = 50 *
                                    (Player.Position - cop.Position);
                            }

                        }
                    }
                }

                // The sword check re-reads IsAlive, so it sees any change made to the cop during
                // contact.
                if (cop.IsAlive)
                {
                    // Sword cuts surely hurt the enemy

                    if (cop.BoundingRectangle.Intersects(Player.MeleeRectangle) && Player.isAttacking)
                    {
                        // A single frame in which the cop's bounding rectangle overlaps the
                        // player's MeleeRectangle during isAttacking is enough.
                        OnEnemyKilled(cop, Player);
                        // The burst appears at the cop's position, read after this frame's Update.
                        Player.AddEnemyParticles(cop.Position, 0);
                    }
                }

//***********************************************************************************
// Teil für 2. SPIELER
//***********************************************************************************


                if (player2 != null) 
                {
                    // Player two's contact test uses the same stealth and alive exclusions as
                    // player one's.
                    if (cop.IsAlive)
                    {
                        // Touching a cop is always memorable
                        if (cop.BoundingRectangle.Intersects(Player2.BoundingRectangle) && !Player2.isStealth && Player2.IsAlive)
                        {
                            // touching a cop might hurt
                            Player2.CurrentHealth -= cop.ContactDamage;
                            // Player two's health is reduced by the cop's ContactDamage first and
                            // tested afterwards, so a hit that leaves exactly 0 still counts as
                            // death.
                            if (Player2.CurrentHealth <= 0)
                            {
                                // Only player two dies here; player one is unaffected.
                                OnPlayer2Killed(true);
                            }
                            else
                            {
                                // Knock the player back
                                invulnerableTime = TimeSpan.FromSeconds(2.0d);
                                // The velocity length decides between reversing a moving player
                                // two and pushing a standing one.
                                if (Player2.Velocity.Length() > 0)
                                {
                                    // Player two moving at (2, 0) bounces to (-20, 0).
                                    Player2.Velocity = -10 * Player2.Velocity;
                                }
                                else
                                {
                                    // The offset is taken from the cop's position to player two's
                                    // position.
                                    Player2.Velocity = 50 *
                                        (Player2.Position - cop.Position);
                                }

                            }
                        }
                    }

                    // IsAlive is tested again so that a cop already killed this frame is not cut a
                    // second time.
                    if (cop.IsAlive)
                    {
                        // Sword cuts surely hurt the enemy

                        if (cop.BoundingRectangle.Intersects(Player2.MeleeRectangle) && Player2.isAttacking)
                        {
                            // The sword rule for player two mirrors player one's: overlap plus
                            // isAttacking.
                            OnEnemyKilled(cop, Player);
                            Player.AddEnemyParticles(cop.Position, 0);
                        }
                    }
                }
            }

#endregion

#region Update Enemies
            // Hammerbots add a third rule to contact and sword. While the hammerbot is attacking,
            // its MeleeRectangle kills outright, limited by attackTime.
            foreach (Hammerbot hammerbot in hammerbot)
            {
                // Update runs first, which is where the hammerbot's isAttacking, attackTime and
                // MeleeRectangle can change before the tests below read them.
                hammerbot.Update(gameTime);

                // Verbindung zwischen Level und Hammerbot
                if (hammerbot.IsAlive)
                {
                    // Contact uses BoundingRectangle. The attack below uses the hammerbot's
                    // MeleeRectangle.
                    // Touching a hammerbot is always memorable
                    if (hammerbot.BoundingRectangle.Intersects(Player.BoundingRectangle) && !Player.isStealth && Player.IsAlive)
                    {
                        // touching a monster might hurt
                        Player.CurrentHealth -= hammerbot.ContactDamage;
                        // Contact damage applies whenever bodies overlap, independent of whether
                        // the hammerbot is attacking.
                        if (Player.CurrentHealth <= 0)
                        {
                            OnPlayerKilled(true);
                        }
                        else
                        {
                            // Knock the player back
                            invulnerableTime = TimeSpan.FromSeconds(2.0d);
                            if (Player.Velocity.Length() > 0)
                            {
                                Player.Velocity = -10 * Player.Velocity;
                            }
                            else
                            {
                                Player.Velocity = 50 *
                                    (Player.Position - hammerbot.Position);
                            }

                        }
                    }
                }

                // The sword check follows contact and re-reads IsAlive.
                if (hammerbot.IsAlive)
                {
                    // Sword cuts surely hurt the enemy

                    if (hammerbot.BoundingRectangle.Intersects(Player.MeleeRectangle) && Player.isAttacking)
                    {
                        // A hammerbot cut here has its state changed by OnEnemyKilled before its
                        // own attack test runs, and that attack test requires IsAlive again.
                        OnEnemyKilled(hammerbot, Player);
                        // The particles use the hammerbot's position after this frame's Update.
                        Player.AddEnemyParticles(hammerbot.Position, 0);
                    }
                }

                // Verbindung zwischen Player und Hammerbot
                if (hammerbot.IsAlive)
                {
                    // Shooting is only possible if the hammerbot is alive
                    // Shooting always hurts the player
                    // Player can dogde
                    if (hammerbot.MeleeRectangle.Intersects(Player.BoundingRectangle) && !Player.isStealth && Player.IsAlive && hammerbot.isAttacking && hammerbot.attackTime < 0)
                    {
                        // An attack hit does not touch CurrentHealth and goes straight to
                        // OnPlayerKilled, unlike contact, which subtracts ContactDamage first.
                        OnPlayerKilled(true);
                        // Setting attackTime to maxAttackTime closes the attackTime < 0 gate, so
                        // one swing counts once. Another kill needs attackTime to fall below zero
                        // again while isAttacking holds.
                        hammerbot.attackTime = hammerbot.maxAttackTime;
                    }
                }


//***********************************************************************************
// Teil für 2. SPIELER
//***********************************************************************************


                if (player2 != null) 
                {
                    // Player two's contact test uses the hammerbot's body rectangle, not its
                    // attack rectangle.
                    if (hammerbot.IsAlive)
                    {
                        // Touching a hammerbot is always memorable
                        if (hammerbot.BoundingRectangle.Intersects(Player2.BoundingRectangle) && !Player2.isStealth && Player2.IsAlive)
                        {
                            // touching a monster might hurt
                            Player2.CurrentHealth -= hammerbot.ContactDamage;
                            // As for player one, any result of zero or below sends player two to
                            // the kill handler.
                            if (Player2.CurrentHealth <= 0)
                            {
                                OnPlayer2Killed(true);
                            }
                            else
                            {
                                // Knock the player back
                                invulnerableTime = TimeSpan.FromSeconds(2.0d);
                                if (Player2.Velocity.Length() > 0)
                                {
                                    Player2.Velocity = -10 * Player2.Velocity;
                                }
                                else
                                {
                                    Player2.Velocity = 50 *
                                        (Player2.Position - hammerbot.Position);
                                }

                            }
                        }
                    }

                    // Player two's cut uses Player2.MeleeRectangle and Player2.isAttacking against
                    // the hammerbot's body.
                    if (hammerbot.IsAlive)
                    {
                        // Sword cuts surely hurt the enemy

                        if (hammerbot.BoundingRectangle.Intersects(Player2.MeleeRectangle) && Player2.isAttacking)
                        {
                            OnEnemyKilled(hammerbot, Player);
                            Player.AddEnemyParticles(hammerbot.Position, 0);
                        }
                    }

                    // Verbindung zwischen Player und Hammerbot
                    if (hammerbot.IsAlive)
                    {
                        // Shooting is only possible if the hammerbot is alive
                        // Shooting always hurts the player
                        // Player can dogde
                        if (hammerbot.MeleeRectangle.Intersects(Player2.BoundingRectangle) && !Player2.isStealth && Player2.IsAlive && hammerbot.isAttacking && hammerbot.attackTime < 0)
                        {
                            // The attack kills player two outright, with the same stealth, alive,
                            // isAttacking and attackTime < 0 conditions as for player one.
                            OnPlayer2Killed(true);
                            // The reset here is the same attackTime field player one's check
                            // reads. If both players are inside MeleeRectangle, player one is
                            // tested first, and a kill there resets the timer so player two's test
                            // fails in the same frame.
                            hammerbot.attackTime = hammerbot.maxAttackTime;
                        }
                    }
                }
            }

#endregion

#region Update Enemies
            // Monsters follow the hammerbot pattern of contact, sword and a timed attack, for each
            // player.
            foreach (Monster monster in monster)
            {
                // The monster moves and updates its attack state before any rectangle is read.
                monster.Update(gameTime);

                // Contact uses the monster's BoundingRectangle and excludes stealthy or dead
                // players.
                if (monster.IsAlive)
                {
                    // Touching a monster is always memorable
                    if (monster.BoundingRectangle.Intersects(Player.BoundingRectangle) && !Player.isStealth && Player.IsAlive)
                    {
                        // touching a monster might hurt
                        Player.CurrentHealth -= monster.ContactDamage;
                        // Health drops by ContactDamage per overlapping frame; reaching 0 or less
                        // ends in OnPlayerKilled.
                        if (Player.CurrentHealth <= 0)
                        {
                            // The killing branch leaves velocity and invulnerableTime unchanged.
                            OnPlayerKilled(true);
                        }
                        else
                        {
                            // Knock the player back
                            invulnerableTime = TimeSpan.FromSeconds(2.0d);
                            // A stationary player takes the push branch, because its zero velocity
                            // cannot be reversed.
                            if (Player.Velocity.Length() > 0)
                            {
                                // Reversal: (-7, 3) becomes (70, -30).
                                Player.Velocity = -10 * Player.Velocity;
                            }
                            else
                            {
                                // Monster at (300, 400), player at (310, 396): 50 * (10, -4) =
                                // (500, -200).
                                Player.Velocity = 50 *
                                    (Player.Position - monster.Position);
                            }

                        }
                    }
                }

                // The sword test is guarded separately so that a monster's changed state after
                // contact is respected.
                if (monster.IsAlive)
                {
                    // Sword cuts surely hurt the enemy

                    if (monster.BoundingRectangle.Intersects(Player.MeleeRectangle) && Player.isAttacking)
                    {
                        // The monster is handed to OnEnemyKilled once the player's sword rectangle
                        // overlaps it during an attack.
                        OnEnemyKilled(monster, Player);
                        // The particles mark the monster's position.
                        Player.AddEnemyParticles(monster.Position, 0);
                    }
                }

                // The monster's attack test checks neither Player.isStealth nor Player.IsAlive. A
                // stealthy player, or one already dead, inside MeleeRectangle still triggers
                // OnPlayerKilled when the other conditions hold.
                if (monster.IsAlive)
                {
                    // Shooting is only possible if the monster is alive
                    // Shooting always hurts the player
                    // Player can dogde
                    if (monster.MeleeRectangle.Intersects(Player.BoundingRectangle) && monster.isAttacking && monster.attackTime < 0)
                    {
                        // The attack kills directly instead of subtracting health.
                        OnPlayerKilled(true);
                        // The timer reset makes the attack count once per window in which
                        // attackTime is below zero.
                        monster.attackTime = monster.maxAttackTime;
                    }
                }



                // Every player-two step for this monster lies inside this null check, so none of
                // them reads Player2 in single-player.
                if(player2 != null) 
                {
                    // Player two's contact test excludes stealth and death, like player one's.
                    if (monster.IsAlive)
                    {
                        // Touching a monster is always memorable
                        if (monster.BoundingRectangle.Intersects(Player2.BoundingRectangle) && !Player2.isStealth && Player2.IsAlive)
                        {
                            // touching a monster might hurt
                            Player2.CurrentHealth -= monster.ContactDamage;
                            // Player two dies when the subtraction leaves zero or less.
                            if (Player2.CurrentHealth <= 0)
                            {
                                // The second player's death handler is used instead of player
                                // one's.
                                OnPlayer2Killed(true);
                            }
                            else
                            {
                                // Knock the player back
                                invulnerableTime = TimeSpan.FromSeconds(2.0d);
                                // Player two's velocity length selects the knockback form.
                                if (Player2.Velocity.Length() > 0)
                                {
                                    // The reversal multiplies player two's velocity by -10.
                                    Player2.Velocity = -10 * Player2.Velocity;
                                }
                                else
                                {
                                    // The push is 50 times the offset from the monster to player
                                    // two.
                                    Player2.Velocity = 50 *
                                        (Player2.Position - monster.Position);
                                }

                            }
                        }
                    }

                    // Player two can still cut the monster only if neither player one's sword nor
                    // an earlier step has changed its IsAlive.
                    if (monster.IsAlive)
                    {
                        // Sword cuts surely hurt the enemy

                        if (monster.BoundingRectangle.Intersects(Player2.MeleeRectangle) && Player2.isAttacking)
                        {
                            // The monster and Player are passed to OnEnemyKilled here.
                            OnEnemyKilled(monster, Player);
                            Player.AddEnemyParticles(monster.Position, 0);
                        }
                    }

                    // The timed attack against player two reads the same attackTime and
                    // isAttacking as player one's test.
                    if (monster.IsAlive)
                    {
                        // Shooting is only possible if the monster is alive
                        // Shooting always hurts the player
                        // Player can dogde
                        if (monster.MeleeRectangle.Intersects(Player2.BoundingRectangle) && monster.isAttacking && monster.attackTime < 0)
                        {
                            // As with player one, no stealth or alive test is made before this
                            // kill.
                            OnPlayer2Killed(true);
                            // If player one was already hit this frame, attackTime was reset there
                            // and this branch cannot run in the same frame.
                            monster.attackTime = monster.maxAttackTime;
                        }
                    }
                }
                
            }
#endregion

#region Update Enemies
            // Eskimos use plain contact and sword rules with no attack rectangle.
            foreach (Eskimo eskimo in eskimo)
            {
                // The eskimo moves first, so all overlap tests use its new position.
                eskimo.Update(gameTime);

                // Only a live eskimo deals contact damage.
                if (eskimo.IsAlive)
                {

                    // Touching a eskimo is always memorable
                    if (eskimo.BoundingRectangle.Intersects(Player.BoundingRectangle) && !Player.isStealth && Player.IsAlive)
                    {
                        // touching a monster might hurt
                        Player.CurrentHealth -= eskimo.ContactDamage;
                        // A hit that leaves 0 or less kills; any other amount leads to knockback.
                        if (Player.CurrentHealth <= 0)
                        {
                            // Player one's kill handler runs and knockback is skipped.
                            OnPlayerKilled(true);
                        }
                        else
                        {
                            // Knock the player back
                            invulnerableTime = TimeSpan.FromSeconds(2.0d);
                            // A zero velocity length chooses the push away from the eskimo.
                            if (Player.Velocity.Length() > 0)
                            {
                                // A moving player's velocity is reversed and scaled by ten.
                                Player.Velocity = -10 * Player.Velocity;
                            }
                            else
                            {
                                // The push vector is the eskimo-to-player offset scaled by 50.
                                Player.Velocity = 50 *
                                    (Player.Position - eskimo.Position);
                            }

                        }
                    }
                }

                // Sword cuts surely hurt the enemy
                if (eskimo.IsAlive)
                {

                    // A live eskimo dies when the player's MeleeRectangle overlaps it during an
                    // attack.
                    if (eskimo.BoundingRectangle.Intersects(Player.MeleeRectangle) && Player.isAttacking)
                    {
                        // OnEnemyKilled is given the eskimo and Player.
                        OnEnemyKilled(eskimo, Player);
                        // Particles appear at the eskimo's position.
                        Player.AddEnemyParticles(eskimo.Position, 0);
                    }
                }

//***********************************************************************************
// Teil für 2. SPIELER
//***********************************************************************************

                if (player2 != null)
                {
                    // Player two's eskimo checks run only when a second player exists, and only
                    // for a live eskimo.
                    if (eskimo.IsAlive)
                    {

                        // Touching a eskimo is always memorable
                        if (eskimo.BoundingRectangle.Intersects(Player2.BoundingRectangle) && !Player2.isStealth && Player2.IsAlive)
                        {
                            // touching a monster might hurt
                            Player2.CurrentHealth -= eskimo.ContactDamage;
                            // Player two's reduced health is tested right after the subtraction.
                            if (Player2.CurrentHealth <= 0)
                            {
                                // Player two's kill handler runs instead of knockback.
                                OnPlayer2Killed(true);
                            }
                            else
                            {
                                // Knock the player back
                                invulnerableTime = TimeSpan.FromSeconds(2.0d);
                                // The velocity test mirrors player one's knockback choice.
                                if (Player2.Velocity.Length() > 0)
                                {
                                    // The reversal is applied to player two only.
                                    Player2.Velocity = -10 * Player2.Velocity;
                                }
                                else
                                {
                                    // A standing player two is pushed away from the eskimo.
                                    Player2.Velocity = 50 *
                                        (Player2.Position - eskimo.Position);
                                }

                            }
                        }
                    }

                    // Sword cuts surely hurt the enemy
                    if (eskimo.IsAlive)
                    {

                        // The cut needs the overlap and Player2.isAttacking in the same frame.
                        if (eskimo.BoundingRectangle.Intersects(Player2.MeleeRectangle) && Player2.isAttacking)
                        {
                            OnEnemyKilled(eskimo, Player);
                            Player.AddEnemyParticles(eskimo.Position, 0);
                        }
                    }
                }
            }

#endregion

#region Update Enemies
            // Minecarts use the same contact and sword rules as the plain enemies.
            foreach (Minecart minecart in minecart)
            {
                // The minecart's movement happens before collision, so a minecart that moves into
                // a player this frame hits immediately.
                minecart.Update(gameTime);

                // A dead minecart is ignored for contact.
                if (minecart.IsAlive)
                {
                    // Contact rectangle.
                    // Touching a minecart is always memorable
                    if (minecart.BoundingRectangle.Intersects(Player.BoundingRectangle) && !Player.isStealth && Player.IsAlive)
                    {
                        // touching a minecart might hurt
                        Player.CurrentHealth -= minecart.ContactDamage;
                        // For example, CurrentHealth 4 and ContactDamage 4 give exactly 0, which
                        // counts as death.
                        if (Player.CurrentHealth <= 0)
                        {
                            // Player one's kill handler runs.
                            OnPlayerKilled(true);
                        }
                        else
                        {
                            // Knock the player back
                            invulnerableTime = TimeSpan.FromSeconds(2.0d);
                            // Knockback depends on whether the player is moving.
                            if (Player.Velocity.Length() > 0)
                            {
                                // A running player at (8, 0) hit by a minecart is sent to (-80,
                                // 0).
                                Player.Velocity = -10 * Player.Velocity;
                            }
                            else
                            {
                                // A standing player is pushed along the minecart-to-player offset,
                                // times 50.
                                Player.Velocity = 50 *
                                    (Player.Position - minecart.Position);
                            }

                        }
                    }
                }

                // The sword test re-reads IsAlive after contact.
                if (minecart.IsAlive)
                {
                    // Sword cuts surely hurt the enemy

                    if (minecart.BoundingRectangle.Intersects(Player.MeleeRectangle) && Player.isAttacking)
                    {
                        // A cut hands the minecart to OnEnemyKilled.
                        OnEnemyKilled(minecart, Player);
                        // Particles appear at the minecart's position.
                        Player.AddEnemyParticles(minecart.Position, 0);
                    }
                }

//***********************************************************************************
// Änderung für 2. SPIELER
//***********************************************************************************
                if (player2 != null) 
                {
                    // Player two's minecart checks run only when player2 is set and the minecart
                    // is still alive.
                    if (minecart.IsAlive)
                    {
                        // Contact rectangle for player 2.
                        // Touching a minecart is always memorable
                        if (minecart.BoundingRectangle.Intersects(Player2.BoundingRectangle) && !Player2.isStealth && Player2.IsAlive)
                        {
                            // touching a minecart might hurt
                            Player2.CurrentHealth -= minecart.ContactDamage;
                            // Zero or less after the subtraction ends player two.
                            if (Player2.CurrentHealth <= 0)
                            {
                                // Player two's kill handler runs.
                                OnPlayer2Killed(true);
                            }
                            else
                            {
                                // Knock the player back
                                invulnerableTime = TimeSpan.FromSeconds(2.0d);
                                // The velocity length selects reversal or push for player two.
                                if (Player2.Velocity.Length() > 0)
                                {
                                    // Player two's velocity is reversed and scaled by ten.
                                    Player2.Velocity = -10 * Player2.Velocity;
                                }
                                else
                                {
                                    // Player two is pushed along the minecart-to-player offset,
                                    // times 50.
                                    Player2.Velocity = 50 *
                                        (Player2.Position - minecart.Position);
                                }

                            }
                        }
                    }

                    // The cut check runs only for a minecart still alive after the earlier steps.
                    if (minecart.IsAlive)
                    {
                        // Sword cuts surely hurt the enemy

                        if (minecart.BoundingRectangle.Intersects(Player2.MeleeRectangle) && Player2.isAttacking)
                        {
                            // A player-two sword overlap calls OnEnemyKilled for this minecart.
                            OnEnemyKilled(minecart, Player);
                            Player.AddEnemyParticles(minecart.Position, 0);
                        }
                    }
                }
            }
#endregion

#region Boss


            // The first boss has no sword check here. SmashRectangle damages only while smashTime
            // is at least 1, and ClampRectangle kills on any overlap. Its BoundingRectangle is not
            // tested in this loop.
            foreach (Boss1 boss1 in boss1)
            {
                // Update runs first, which is where smashTime and the two attack rectangles can
                // change before they are read.
                boss1.Update(gameTime);

                // Touching the boss is always memorable
                if (boss1.IsAlive)
                {
                    // The smash uses SmashRectangle, not the body's bounding rectangle.
                    // A smash counts only once smashTime has reached 1. Before that, overlap is
                    // harmless.
                    if (boss1.SmashRectangle.Intersects(Player.BoundingRectangle) && !Player.isStealth && Player.IsAlive && boss1.smashTime >= 1)
                    {
                        // touching a monster might hurt
                        Player.CurrentHealth -= boss1.ContactDamage;
                        // A smash subtracts the boss's ContactDamage, not a separate smash value,
                        // and kills at zero or below.
                        if (Player.CurrentHealth <= 0)
                        {
                            // A killing smash leaves velocity untouched.
                            OnPlayerKilled(true);
                        }
                        else
                        {
                            // Knock the player back
                            invulnerableTime = TimeSpan.FromSeconds(2.0d);
                            // Knockback from a smash uses the same rule as enemy contact.
                            if (Player.Velocity.Length() > 0)
                            {
                                // A moving player's velocity is reversed and multiplied by ten.
                                Player.Velocity = -10 * Player.Velocity;
                            }
                            else
                            {
                                // The push uses boss1.Position, not the smash area, so the
                                // direction is from the boss's position to the player.
                                Player.Velocity = 50 *
                                    (Player.Position - boss1.Position);
                            }

                        }
                    }
                }

                // The clamp is tested after the smash, so a player who survives the smash in this
                // frame can still die to the clamp.
                if (boss1.IsAlive)
                {
                    // Clamp area of the boss.
                    // Any overlap with the clamp counts, with no stealth, timer or health test.
                    if (boss1.ClampRectangle.Intersects(Player.BoundingRectangle))
                    {
                        // No Player.IsAlive test guards this call, so OnPlayerKilled runs again on
                        // every frame the clamp still overlaps the player.
                        OnPlayerKilled(true);
                    }
                }

#region Update Enemiesp2
                // The player-two block is inside the foreach, so each boss1 instance tests player
                // two right after player one.
                if (player2 != null) 
                {
                    // Player two is tested against the same smash and clamp rectangles read for
                    // player one this frame.
                    if (boss1.IsAlive)
                    {
                        // Touching the boss is always memorable
                        // Same smashTime gate of at least 1.
                        if (boss1.SmashRectangle.Intersects(Player2.BoundingRectangle) && !Player2.isStealth && Player2.IsAlive && boss1.smashTime >= 1)
                        {
                            // touching a monster might hurt
                            Player2.CurrentHealth -= boss1.ContactDamage;
                            // The smash damage is the same ContactDamage subtracted from player
                            // two's health.
                            if (Player2.CurrentHealth <= 0)
                            {
                                // Player two's kill handler runs.
                                OnPlayer2Killed(true);
                            }
                            else
                            {
                                // Knock the player back
                                invulnerableTime = TimeSpan.FromSeconds(2.0d);
                                // Knockback for player two after a surviving smash.
                                if (Player2.Velocity.Length() > 0)
                                {
                                    // Player two's velocity is reversed and scaled by ten.
                                    Player2.Velocity = -10 * Player2.Velocity;
                                }
                                else
                                {
                                    // The push direction runs from boss1.Position to player two.
                                    Player2.Velocity = 50 *
                                        (Player2.Position - boss1.Position);
                                }

                            }
                        }
                    }

                    // As for player one, this clamp test has no stealth, alive or timer condition.
                    if (boss1.IsAlive)
                    {
                        // Clamp rectangle for player 2.
                        // Any overlap kills player 2.
                        if (boss1.ClampRectangle.Intersects(Player2.BoundingRectangle))
                        {
                            // With no Player2.IsAlive test, this call repeats on each frame of
                            // overlap.
                            OnPlayer2Killed(true);
                        }
                    }
                }
#endregion
            }

#endregion

#region Update Enemies
            // Snowplows use the plain contact and sword pattern.
            foreach (Snowplow snowplow in snowplow)
            {
                // The snowplow moves before any collision test.
                snowplow.Update(gameTime);

                // Contact applies only to a live snowplow.
                if (snowplow.IsAlive)
                {

                    // Touching a snowplow is always memorable
                    if (snowplow.BoundingRectangle.Intersects(Player.BoundingRectangle) && !Player.isStealth && Player.IsAlive)
                    {
                        // touching a monster might hurt
                        Player.CurrentHealth -= snowplow.ContactDamage;
                        // Health at or below zero after the subtraction is a kill.
                        if (Player.CurrentHealth <= 0)
                        {
                            // Player one's kill handler runs.
                            OnPlayerKilled(true);
                        }
                        else
                        {
                            // Knock the player back
                            invulnerableTime = TimeSpan.FromSeconds(2.0d);
                            // The velocity length decides which knockback applies.
                            if (Player.Velocity.Length() > 0)
                            {
                                // A moving player's velocity is reversed, ten times larger.
                                Player.Velocity = -10 * Player.Velocity;
                            }
                            else
                            {
                                // A standing player is pushed from the snowplow's position
                                // outward.
                                Player.Velocity = 50 *
                                    (Player.Position - snowplow.Position);
                            }

                        }
                    }
                }

                // Sword cuts surely hurt the enemy
                if (snowplow.IsAlive)
                {

                    // A live snowplow dies to an overlapping sword during isAttacking.
                    if (snowplow.BoundingRectangle.Intersects(Player.MeleeRectangle) && Player.isAttacking)
                    {
                        // The snowplow is passed to OnEnemyKilled.
                        OnEnemyKilled(snowplow, Player);
                        // Particles appear at the snowplow's position.
                        Player.AddEnemyParticles(snowplow.Position, 0);
                    }
                }

                //***********************************************************************************
// Teil für 2. SPIELER
//***********************************************************************************

                if (player2 != null)
                {
                    // Player two is tested only for a live snowplow and only when player2 is set.
                    if (snowplow.IsAlive)
                    {

                        // Touching a snowplow is always memorable
                        if (snowplow.BoundingRectangle.Intersects(Player2.BoundingRectangle) && !Player2.isStealth && Player2.IsAlive)
                        {
                            // touching a monster might hurt
                            Player2.CurrentHealth -= snowplow.ContactDamage;
                            // Player two loses the snowplow's ContactDamage per overlapping frame.
                            if (Player2.CurrentHealth <= 0)
                            {
                                // Player two's kill handler runs.
                                OnPlayer2Killed(true);
                            }
                            else
                            {
                                // Knock the player back
                                invulnerableTime = TimeSpan.FromSeconds(2.0d);
                                // Player two's knockback choice is made by velocity length.
                                if (Player2.Velocity.Length() > 0)
                                {
                                    // Player two's velocity is reversed and scaled by ten.
                                    Player2.Velocity = -10 * Player2.Velocity;
                                }
                                else
                                {
                                    // Player two is pushed along the snowplow-to-player offset,
                                    // times 50.
                                    Player2.Velocity = 50 *
                                        (Player2.Position - snowplow.Position);
                                }

                            }
                        }
                    }

                    // Sword cuts surely hurt the enemy
                    if (snowplow.IsAlive)
                    {

                        // Player two's sword overlap during an attack triggers the kill.
                        if (snowplow.BoundingRectangle.Intersects(Player2.MeleeRectangle) && Player2.isAttacking)
                        {
                            OnEnemyKilled(snowplow, Player);
                            Player.AddEnemyParticles(snowplow.Position, 0);
                        }
                    }
                }
            }


#endregion

#region Boss2

        // Boss2 is only advanced. This method makes no contact, sword or attack test for it
        // against either player.
        foreach (Boss2 boss2 in boss2)
        {
            // Update is the only call made on each Boss2 here, and it runs whether or not the boss
            // is alive.
            boss2.Update(gameTime);
        }
#endregion

#region Update Enemies
            // Lavamen have no health damage, knockback or sword rule here; overlap only decides
            // whether a player dies.
            foreach (Lavaman lavaman in lavaman)
            {
                // The lavaman moves before the overlap tests.
                lavaman.Update(gameTime);

                // Both players' checks are nested in this single IsAlive test, since nothing in
                // between can change the lavaman.
                if (lavaman.IsAlive)
                {
                    // Touching a lavaman is always memorable
                    // Overlap by a live, non-stealthy player kills it without touching health.
                    if (lavaman.BoundingRectangle.Intersects(Player.BoundingRectangle) && !Player.isStealth && Player.IsAlive)
                    {
                        // touching a lavaman is deadly
                        OnPlayerKilled(true);
                    }

                    //***********************************************************************************
                    // Teil für 2. SPIELER
                    //***********************************************************************************

                    if (player2 != null)
                    {
                        // Touching a lavaman is always memorable
                        // The same instant-kill rule applies to player 2.
                        if (lavaman.BoundingRectangle.Intersects(Player2.BoundingRectangle) && !Player2.isStealth && Player2.IsAlive)
                        {
                            // touching a lavaman is deadly
                            OnPlayer2Killed(true);
                        }
                    }
                }
            }

#endregion

#region Update Enemies
            // Gasmasks use the plain contact and sword pattern.
            foreach (Gasmask gasmask in gasmask)
            {
                // Update runs before collision, as for the other enemies.
                gasmask.Update(gameTime);

                // Contact is tested only for a live gasmask.
                if (gasmask.IsAlive)
                {

                    // Touching a gasmask is always memorable
                    if (gasmask.BoundingRectangle.Intersects(Player.BoundingRectangle) && !Player.isStealth && Player.IsAlive)
                    {
                        // touching a monster might hurt
                        Player.CurrentHealth -= gasmask.ContactDamage;
                        // Health at or below zero after the subtraction ends player one.
                        if (Player.CurrentHealth <= 0)
                        {
                            // Player one's kill handler runs.
                            OnPlayerKilled(true);
                        }
                        else
                        {
                            // Knock the player back
                            invulnerableTime = TimeSpan.FromSeconds(2.0d);
                            // Velocity length selects reversal or push.
                            if (Player.Velocity.Length() > 0)
                            {
                                // A moving player's velocity is reversed and scaled by ten.
                                Player.Velocity = -10 * Player.Velocity;
                            }
                            else
                            {
                                // A standing player is pushed along the gasmask-to-player offset,
                                // times 50.
                                Player.Velocity = 50 *
                                    (Player.Position - gasmask.Position);
                            }

                        }
                    }
                }

                // Sword cuts surely hurt the enemy
                if (gasmask.IsAlive)
                {

                    // A live gasmask dies to an overlapping player sword during isAttacking.
                    if (gasmask.BoundingRectangle.Intersects(Player.MeleeRectangle) && Player.isAttacking)
                    {
                        // The gasmask is passed to OnEnemyKilled.
                        OnEnemyKilled(gasmask, Player);
                        // Particles appear at the gasmask's position.
                        Player.AddEnemyParticles(gasmask.Position, 0);
                    }
                }

//***********************************************************************************
// Teil für 2. SPIELER
//***********************************************************************************

                if (player2 != null) {
                    // Player two's checks need a live gasmask, re-read after player one's steps.
                    if (gasmask.IsAlive) 
                    {

                        // Touching a gasmask is always memorable
                        if (gasmask.BoundingRectangle.Intersects(Player2.BoundingRectangle) && !Player2.isStealth && Player2.IsAlive)
                        {
                            // touching a monster might hurt
                            Player2.CurrentHealth -= gasmask.ContactDamage;
                            // Player two's reduced health is tested at once.
                            if (Player2.CurrentHealth <= 0)
                            {
                                // Player two's kill handler runs.
                                OnPlayer2Killed(true);
                            }
                            else
                            {
                                // Knock the player back
                                invulnerableTime = TimeSpan.FromSeconds(2.0d);
                                // Player two's knockback choice is made by velocity length.
                                if (Player2.Velocity.Length() > 0)
                                {
                                    // Player two's velocity is reversed and scaled by ten.
                                    Player2.Velocity = -10 * Player2.Velocity;
                                }
                                else
                                {
                                    // Player two is pushed along the gasmask-to-player offset,
                                    // times 50.
                                    Player2.Velocity = 50 *
                                        (Player2.Position - gasmask.Position);
                                }

                            }
                        }
                    }

                    // Sword cuts surely hurt the enemy
                    if (gasmask.IsAlive)
                    {

                        // Player two's sword kills a live gasmask on overlap during isAttacking.
                        if (gasmask.BoundingRectangle.Intersects(Player2.MeleeRectangle) && Player2.isAttacking)
                        {
                            OnEnemyKilled(gasmask, Player);
                            Player.AddEnemyParticles(gasmask.Position, 0);
                        }
                    }
                }
            }

#endregion

#region Boss3

        // The third boss is dangerous through two rectangles, LeftRectangle and RightRectangle,
        // and only while attackTime is above 1.5. It has no health damage or sword check here, and
        // these tests read player and player2 directly rather than Player and Player2.
        foreach (Boss3 boss3 in boss3)
        {
            // Update runs first, so attackTime and both rectangles are current when tested.
            boss3.Update(gameTime);

            // All player tests for this boss are skipped once its IsAlive is false.
            if (boss3.IsAlive)
            {
                // Touching the boss is always memorable
                if (boss3.LeftRectangle.Intersects(player.BoundingRectangle) || boss3.RightRectangle.Intersects(player.BoundingRectangle))
                {
                    // touching the boss while it attacks is deadly
                    if(this.Player.IsAlive && boss3.attackTime > 1.5f)
                    {
                        // The kill requires attackTime above 1.5; at exactly 1.5 or below, overlap
                        // is harmless. Player.isStealth is not consulted, so stealth does not
                        // protect against this boss.
                        OnPlayerKilled(true);
                    }
                }

                // Player two is tested against the same two rectangles and the same attackTime
                // threshold.
                if (player2 != null) {
                    // Touching the boss is always memorable
                    if (boss3.LeftRectangle.Intersects(player2.BoundingRectangle) || boss3.RightRectangle.Intersects(player2.BoundingRectangle))
                    {
                        // touching the boss while it attacks is deadly
                        if (this.Player2.IsAlive && boss3.attackTime > 1.5f)
                        {
                            // Player two dies only while alive and while the boss's attackTime
                            // exceeds 1.5.
                            OnPlayer2Killed(true);
                        }
                    }
                }
            }
        }

#endregion

#region Boss4

        // The fourth boss kills any live player that overlaps its BoundingRectangle; there is no
        // stealth test, timer or sword check.
        foreach (Boss4 boss4 in boss4)
        {
            // The boss moves before the overlap tests.
            boss4.Update(gameTime);

            // A dead boss4 never kills.
            if (boss4.IsAlive)
            {
                // Touching the boss is always memorable
                if (boss4.BoundingRectangle.Intersects(Player.BoundingRectangle) && this.Player.IsAlive)
                {
                    // touching the boss is deadly
                    OnPlayerKilled(true);
                }

                //***********************************************************************************
                // Teil für 2. SPIELER
                //***********************************************************************************

                if (player2 != null)
                {
                    // Touching the boss is always memorable
                    if (boss4.BoundingRectangle.Intersects(Player2.BoundingRectangle) && this.Player2.IsAlive)
                    {
                        // touching the boss is deadly
                        OnPlayer2Killed(true);
                    }
                }
            }
        }

        #endregion

#region Update Enemies
        // Tikis combine plain contact and sword with an attack rectangle that kills while
        // isAttacking holds.
        foreach (Tiki tiki in tiki)
        {
            // Update runs first, which is where isAttacking and MeleeRectangle can change before
            // being read.
            tiki.Update(gameTime);

            // Contact uses the tiki's body rectangle.
            if (tiki.IsAlive)
            {

                // Touching a enemy is always memorable
                if (tiki.BoundingRectangle.Intersects(Player.BoundingRectangle) && !Player.isStealth && Player.IsAlive)
                {
                    // touching a enemy might hurt
                    Player.CurrentHealth -= tiki.ContactDamage;
                    // A kill happens once health is at or below zero after the subtraction.
                    if (Player.CurrentHealth <= 0)
                    {
                        // Player one's kill handler runs.
                        OnPlayerKilled(true);
                    }
                    else
                    {
                        // Knock the player back
                        invulnerableTime = TimeSpan.FromSeconds(2.0d);
                        // Velocity length picks the knockback form.
                        if (Player.Velocity.Length() > 0)
                        {
                            // A moving player's velocity is reversed and scaled by ten.
                            Player.Velocity = -10 * Player.Velocity;
                        }
                        else
                        {
                            // A standing player is pushed along the tiki-to-player offset, times
                            // 50.
                            Player.Velocity = 50 *
                                (Player.Position - tiki.Position);
                        }

                    }
                }
            }

            // Sword cuts surely hurt the enemy
            if (tiki.IsAlive)
            {

                // A live tiki dies to an overlapping sword during an attack.
                if (tiki.BoundingRectangle.Intersects(Player.MeleeRectangle) && Player.isAttacking)
                {
                    // The tiki is passed to OnEnemyKilled.
                    OnEnemyKilled(tiki, Player);
                    // Particles appear at the tiki's position.
                    Player.AddEnemyParticles(tiki.Position, 0);
                }
            }

            // The attack check runs after the sword, so a tiki whose IsAlive changed when it was
            // cut does not attack in the same frame.
            if (tiki.IsAlive)
            {

                // There is no attackTime gate or reset as with hammerbots and monsters. A player
                // inside MeleeRectangle while isAttacking holds triggers OnPlayerKilled on every
                // such frame until the player is no longer alive.
                if (tiki.MeleeRectangle.Intersects(Player.BoundingRectangle) && !Player.isStealth && Player.IsAlive && tiki.isAttacking)
                {
                    // The attack kills outright, skipping CurrentHealth.
                    OnPlayerKilled(true);
                }
            }

//***********************************************************************************
// Teil für 2. SPIELER
//***********************************************************************************

            if (player2 != null)
            {
                // Player two's tiki checks need a second player and a live tiki.
                if (tiki.IsAlive)
                {

                    // Touching a enemy is always memorable
                    if (tiki.BoundingRectangle.Intersects(Player2.BoundingRectangle) && !Player2.isStealth && Player2.IsAlive)
                    {
                        // touching a enemy might hurt
                        Player2.CurrentHealth -= tiki.ContactDamage;
                        // Player two's health is tested right after the subtraction.
                        if (Player2.CurrentHealth <= 0)
                        {
                            // Player two's kill handler runs.
                            OnPlayer2Killed(true);
                        }
                        else
                        {
                            // Knock the player back
                            invulnerableTime = TimeSpan.FromSeconds(2.0d);
                            // Velocity length picks player two's knockback form.
                            if (Player2.Velocity.Length() > 0)
                            {
                                // Player two's velocity is reversed and scaled by ten.
                                Player2.Velocity = -10 * Player2.Velocity;
                            }
                            else
                            {
                                // Player two is pushed along the tiki-to-player offset, times 50.
                                Player2.Velocity = 50 *
                                    (Player2.Position - tiki.Position);
                            }

                        }
                    }
                }

                // Sword cuts surely hurt the enemy
                if (tiki.IsAlive)
                {

                    // Player two's sword kills a live tiki on overlap during an attack.
                    if (tiki.BoundingRectangle.Intersects(Player2.MeleeRectangle) && Player2.isAttacking)
                    {
                        OnEnemyKilled(tiki, Player);
                        Player.AddEnemyParticles(tiki.Position, 0);
                    }
                }

                // Player two's attack check, like player one's, needs only overlap, no stealth, a
                // live player and isAttacking.
                if (tiki.IsAlive)
                {

                    // Because the tiki has no timer, both players can be killed by the same attack
                    // in one frame.
                    if (tiki.MeleeRectangle.Intersects(Player2.BoundingRectangle) && !Player2.isStealth && Player2.IsAlive && tiki.isAttacking)
                    {
                        // Player two dies without any health subtraction.
                        OnPlayer2Killed(true);
                    }
                }
            }
        }

#endregion

#region Update Enemies
        // Monkees use the plain contact and sword pattern.
        foreach (Monkee monkee in monkee)
        {
            // The monkee moves before collision.
            monkee.Update(gameTime);

            // Contact is checked only for a live monkee.
            if (monkee.IsAlive)
            {
                // Touching is always a risk
                // Stealthy or dead players are skipped.
                if (monkee.BoundingRectangle.Intersects(Player.BoundingRectangle) && !Player.isStealth && Player.IsAlive)
                {
                    // touching a monster always hurts
                    Player.CurrentHealth -= monkee.ContactDamage;
                    // Health at or below zero after the subtraction is a kill.
                    if (Player.CurrentHealth <= 0)
                    {
                        // Player one's kill handler runs.
                        OnPlayerKilled(true);
                    }
                    else
                    {
                        // Knock the player back
                        invulnerableTime = TimeSpan.FromSeconds(2.0d);
                        // Velocity length decides the knockback form.
                        if (Player.Velocity.Length() > 0)
                        {
                            // A moving player's velocity is reversed and scaled by ten.
                            Player.Velocity = -10 * Player.Velocity;
                        }
                        else
                        {
                            // A standing player is pushed along the monkee-to-player offset, times
                            // 50.
                            Player.Velocity = 50 *
                                (Player.Position - monkee.Position);
                        }

                    }
                }
            }

            // Sword cuts surely hurt the enemy
            if (monkee.IsAlive)
            {

                // A live monkee dies to an overlapping sword during isAttacking.
                if (monkee.BoundingRectangle.Intersects(Player.MeleeRectangle) && Player.isAttacking)
                {
                    // The monkee is passed to OnEnemyKilled.
                    OnEnemyKilled(monkee, Player);
                    // Particles appear at the monkee's position.
                    Player.AddEnemyParticles(monkee.Position, 0);
                }
            }

//***********************************************************************************
            
// Teil für 2. SPIELER
//***********************************************************************************

            if (player2 != null)
            {
                // Player two's monkee checks need a live monkee, tested again here.
                if (monkee.IsAlive)
                {
                    // Touching is always a risk
                    // Stealthy or dead player 2 is skipped.
                    if (monkee.BoundingRectangle.Intersects(Player2.BoundingRectangle) && !Player2.isStealth && Player2.IsAlive)
                    {
                        // touching a monster always hurts
                        Player2.CurrentHealth -= monkee.ContactDamage;
                        // Player two's reduced health is tested at once.
                        if (Player2.CurrentHealth <= 0)
                        {
                            // Player two's kill handler runs.
                            OnPlayer2Killed(true);
                        }
                        else
                        {
                            // Knock the player back
                            invulnerableTime = TimeSpan.FromSeconds(2.0d);
                            // Velocity length picks player two's knockback form.
                            if (Player2.Velocity.Length() > 0)
                            {
                                // Player two's velocity is reversed and scaled by ten.
                                Player2.Velocity = -10 * Player2.Velocity;
                            }
                            else
                            {
                                // Player two is pushed along the monkee-to-player offset, times
                                // 50.
                                Player2.Velocity = 50 *
                                    (Player2.Position - monkee.Position);
                            }

                        }
                    }
                }

                // Sword cuts surely hurt the enemy
                if (monkee.IsAlive)
                {

                    // Player two's sword overlap during an attack kills the monkee.
                    if (monkee.BoundingRectangle.Intersects(Player2.MeleeRectangle) && Player2.isAttacking)
                    {
                        OnEnemyKilled(monkee, Player);
                        Player.AddEnemyParticles(monkee.Position, 0);
                    }
                }
            }
        }

        #endregion

#region Update Enemies
        // Pygmies follow the same contact and sword rules as monkees.
        foreach (Pygmy pygmy in pygmy)
        {
            // The pygmy moves before collision.
            pygmy.Update(gameTime);

            // Contact applies only to a live pygmy.
            if (pygmy.IsAlive)
            {
                // Touching is always a risk
                // Stealthy or dead players are skipped.
                if (pygmy.BoundingRectangle.Intersects(Player.BoundingRectangle) && !Player.isStealth && Player.IsAlive)
                {
                    // touching a monster always hurts
                    Player.CurrentHealth -= pygmy.ContactDamage;
                    // The kill threshold is health at or below zero.
                    if (Player.CurrentHealth <= 0)
                    {
                        // Player one's kill handler runs.
                        OnPlayerKilled(true);
                    }
                    else
                    {
                        // Knock the player back
                        invulnerableTime = TimeSpan.FromSeconds(2.0d);
                        // Velocity length decides the knockback form.
                        if (Player.Velocity.Length() > 0)
                        {
                            // A moving player's velocity is reversed and scaled by ten.
                            Player.Velocity = -10 * Player.Velocity;
                        }
                        else
                        {
                            // A standing player is pushed along the pygmy-to-player offset, times
                            // 50.
                            Player.Velocity = 50 *
                                (Player.Position - pygmy.Position);
                        }

                    }
                }
            }

            // Sword cuts surely hurt the enemy
            if (pygmy.IsAlive)
            {

                // A live pygmy dies to an overlapping sword during isAttacking.
                if (pygmy.BoundingRectangle.Intersects(Player.MeleeRectangle) && Player.isAttacking)
                {
                    // The pygmy is passed to OnEnemyKilled.
                    OnEnemyKilled(pygmy, Player);
                    // Particles appear at the pygmy's position.
                    Player.AddEnemyParticles(pygmy.Position, 0);
                }
            }

//***********************************************************************************
// Teil für 2. SPIELER
//***********************************************************************************

            if (player2 != null)
            {
                // Player two's pygmy checks need a live pygmy.
                if (pygmy.IsAlive)
                {
                    // Touching is always a risk
                    // Stealthy or dead player 2 is skipped.
                    if (pygmy.BoundingRectangle.Intersects(Player2.BoundingRectangle) && !Player2.isStealth && Player2.IsAlive)
                    {
                        // touching a monster always hurts
                        Player2.CurrentHealth -= pygmy.ContactDamage;
                        // Player two's health is tested right after the subtraction.
                        if (Player2.CurrentHealth <= 0)
                        {
                            // Player two's kill handler runs.
                            OnPlayer2Killed(true);
                        }
                        else
                        {
                            // Knock the player back
                            invulnerableTime = TimeSpan.FromSeconds(2.0d);
                            // Velocity length picks player two's knockback form.
                            if (Player2.Velocity.Length() > 0)
                            {
                                // Player two's velocity is reversed and scaled by ten.
                                Player2.Velocity = -10 * Player2.Velocity;
                            }
                            else
                            {
                                // Player two is pushed along the pygmy-to-player offset, times 50.
                                Player2.Velocity = 50 *
                                    (Player2.Position - pygmy.Position);
                            }

                        }
                    }
                }

                // Sword cuts surely hurt the enemy
                if (pygmy.IsAlive)
                {

                    // Player two's sword kills a live pygmy.
                    if (pygmy.BoundingRectangle.Intersects(Player2.MeleeRectangle) && Player2.isAttacking)
                    {
                        OnEnemyKilled(pygmy, Player);
                        Player.AddEnemyParticles(pygmy.Position, 0);
                    }
                }
            }
        }

#endregion

#region Update Enemies
        // Rockets are resolved with the same contact and sword rules; a sword can destroy a rocket
        // like any enemy.
        foreach (Rocket rocket in rocket)
        {
            // The rocket moves before the overlap tests, so a fast rocket is tested where it ends
            // up this frame.
            rocket.Update(gameTime);

            // A rocket whose IsAlive is false no longer hurts on contact.
            if (rocket.IsAlive)
            {
                // Touching is always a risk
                // Stealthy or dead players are skipped.
                if (rocket.BoundingRectangle.Intersects(Player.BoundingRectangle) && !Player.isStealth && Player.IsAlive)
                {
                    // touching a monster always hurts
                    Player.CurrentHealth -= rocket.ContactDamage;
                    // Health at or below zero after the hit is a kill.
                    if (Player.CurrentHealth <= 0)
                    {
                        // Player one's kill handler runs.
                        OnPlayerKilled(true);
                    }
                    else
                    {
                        // Knock the player back
                        invulnerableTime = TimeSpan.FromSeconds(2.0d);
                        // Velocity length decides the knockback form.
                        if (Player.Velocity.Length() > 0)
                        {
                            // A moving player's velocity is reversed and scaled by ten.
                            Player.Velocity = -10 * Player.Velocity;
                        }
                        else
                        {
                            // A standing player is pushed along the rocket-to-player offset, times
                            // 50.
                            Player.Velocity = 50 *
                                (Player.Position - rocket.Position);
                        }

                    }
                }
            }

            // Sword cuts surely hurt the enemy
            if (rocket.IsAlive)
            {

                // A live rocket dies to an overlapping sword during isAttacking.
                if (rocket.BoundingRectangle.Intersects(Player.MeleeRectangle) && Player.isAttacking)
                {
                    // The rocket is passed to OnEnemyKilled.
                    OnEnemyKilled(rocket, Player);
                    // Particles appear at the rocket's position.
                    Player.AddEnemyParticles(rocket.Position, 0);
                }
            }

//***********************************************************************************
// Teil für 2. SPIELER
//***********************************************************************************

            if (player2 != null)
            {
                // Player two's rocket checks need a live rocket.
                if (rocket.IsAlive)
                {
                    // Touching is always a risk
                    // Stealthy or dead player 2 is skipped.
                    if (rocket.BoundingRectangle.Intersects(Player2.BoundingRectangle) && !Player2.isStealth && Player2.IsAlive)
                    {
                        // touching a monster always hurts
                        Player2.CurrentHealth -= rocket.ContactDamage;
                        // Player two's reduced health is tested at once.
                        if (Player2.CurrentHealth <= 0)
                        {
                            // Player two's kill handler runs.
                            OnPlayer2Killed(true);
                        }
                        else
                        {
                            // Knock the player back
                            invulnerableTime = TimeSpan.FromSeconds(2.0d);
                            // Velocity length picks player two's knockback form.
                            if (Player2.Velocity.Length() > 0)
                            {
                                // Player two's velocity is reversed and scaled by ten.
                                Player2.Velocity = -10 * Player2.Velocity;
                            }
                            else
                            {
                                // Player two is pushed along the rocket-to-player offset, times
                                // 50.
                                Player2.Velocity = 50 *
                                    (Player2.Position - rocket.Position);
                            }

                        }
                    }
                }

                // Sword cuts surely hurt the enemy
                if (rocket.IsAlive)
                {

                    // Player two's sword overlap during an attack destroys the rocket.
                    if (rocket.BoundingRectangle.Intersects(Player2.MeleeRectangle) && Player2.isAttacking)
                    {
                        OnEnemyKilled(rocket, Player);
                        Player.AddEnemyParticles(rocket.Position, 0);
                    }
                }
            }
        }

        #endregion

#region Update Enemies
        // Climbers use the plain contact and sword pattern.
        foreach (Climber climber in climber)
        {
            // The climber moves before collision.
            climber.Update(gameTime);

            // Contact applies only to a live climber.
            if (climber.IsAlive)
            {
                // Touching is always a risk
                // Stealthy or dead players are skipped.
                if (climber.BoundingRectangle.Intersects(Player.BoundingRectangle) && !Player.isStealth && Player.IsAlive)
                {
                    // touching a monster always hurts
                    Player.CurrentHealth -= climber.ContactDamage;
                    // Health at or below zero after the subtraction is a kill.
                    if (Player.CurrentHealth <= 0)
                    {
                        // Player one's kill handler runs.
                        OnPlayerKilled(true);
                    }
                    else
                    {
                        // Knock the player back
                        invulnerableTime = TimeSpan.FromSeconds(2.0d);
                        // Velocity length decides the knockback form.
                        if (Player.Velocity.Length() > 0)
                        {
                            // A moving player's velocity is reversed and scaled by ten.
                            Player.Velocity = -10 * Player.Velocity;
                        }
                        else
                        {
                            // A standing player is pushed along the climber-to-player offset,
                            // times 50.
                            Player.Velocity = 50 *
                                (Player.Position - climber.Position);
                        }

                    }
                }
            }

            // Sword cuts surely hurt the enemy
            if (climber.IsAlive)
            {

                // A live climber dies to an overlapping sword during isAttacking.
                if (climber.BoundingRectangle.Intersects(Player.MeleeRectangle) && Player.isAttacking)
                {
                    // The climber is passed to OnEnemyKilled.
                    OnEnemyKilled(climber, Player);
                    // Particles appear at the climber's position.
                    Player.AddEnemyParticles(climber.Position, 0);
                }
            }


//***********************************************************************************
// Teil für 2. SPIELER
//***********************************************************************************

            if (player2 != null)
            {
                // Player two's climber checks need a live climber.
                if (climber.IsAlive)
                {
                    // Touching is always a risk
                    // Stealthy or dead player 2 is skipped.
                    if (climber.BoundingRectangle.Intersects(Player2.BoundingRectangle) && !Player2.isStealth && Player2.IsAlive)
                    {
                        // touching a monster always hurts
                        Player2.CurrentHealth -= climber.ContactDamage;
                        // Player two's health is tested right after the subtraction.
                        if (Player2.CurrentHealth <= 0)
                        {
                            // Player two's kill handler runs.
                            OnPlayer2Killed(true);
                        }
                        else
                        {
                            // Knock the player back
                            invulnerableTime = TimeSpan.FromSeconds(2.0d);
                            // Velocity length picks player two's knockback form.
                            if (Player2.Velocity.Length() > 0)
                            {
                                // Player two's velocity is reversed and scaled by ten.
                                Player2.Velocity = -10 * Player2.Velocity;
                            }
                            else
                            {
                                // Player two is pushed along the climber-to-player offset, times
                                // 50.
                                Player2.Velocity = 50 *
                                    (Player2.Position - climber.Position);
                            }

                        }
                    }
                }

                // Sword cuts surely hurt the enemy
                if (climber.IsAlive)
                {

                    // Player two's sword kills a live climber.
                    if (climber.BoundingRectangle.Intersects(Player2.MeleeRectangle) && Player2.isAttacking)
                    {
                        OnEnemyKilled(climber, Player);
                        Player.AddEnemyParticles(climber.Position, 0);
                    }
                }
            }
        }

        #endregion

#region Update Enemies
        // Sherpas use the plain contact and sword pattern.
        foreach (Sherpa sherpa in sherpa)
        {
            // The sherpa moves before collision.
            sherpa.Update(gameTime);

            // Contact applies only to a live sherpa.
            if (sherpa.IsAlive)
            {
                // Touching is always a risk
                // Stealthy or dead players are skipped.
                if (sherpa.BoundingRectangle.Intersects(Player.BoundingRectangle) && !Player.isStealth && Player.IsAlive)
                {
                    // touching a monster always hurts
                    Player.CurrentHealth -= sherpa.ContactDamage;
                    // Health at or below zero after the hit is a kill.
                    if (Player.CurrentHealth <= 0)
                    {
                        // Player one's kill handler runs.
                        OnPlayerKilled(true);
                    }
                    else
                    {
                        // Knock the player back
                        invulnerableTime = TimeSpan.FromSeconds(2.0d);
                        // Velocity length decides the knockback form.
                        if (Player.Velocity.Length() > 0)
                        {
                            // A moving player's velocity is reversed and scaled by ten.
                            Player.Velocity = -10 * Player.Velocity;
                        }
                        else
                        {
                            // A standing player is pushed along the sherpa-to-player offset, times
                            // 50.
                            Player.Velocity = 50 *
                                (Player.Position - sherpa.Position);
                        }

                    }
                }
            }

            // Sword cuts surely hurt the enemy
            if (sherpa.IsAlive)
            {

                // A live sherpa dies to an overlapping sword during isAttacking.
                if (sherpa.BoundingRectangle.Intersects(Player.MeleeRectangle) && Player.isAttacking)
                {
                    // The sherpa is passed to OnEnemyKilled.
                    OnEnemyKilled(sherpa, Player);
                    // Particles appear at the sherpa's position.
                    Player.AddEnemyParticles(sherpa.Position, 0);
                }
            }


//***********************************************************************************
// Teil für 2. SPIELER
//***********************************************************************************

            if (player2 != null)
            {
                // Player two's sherpa checks need a live sherpa.
                if (sherpa.IsAlive)
                {
                    // Touching is always a risk
                    // Stealthy or dead player 2 is skipped.
                    if (sherpa.BoundingRectangle.Intersects(Player2.BoundingRectangle) && !Player2.isStealth && Player2.IsAlive)
                    {
                        // touching a monster always hurts
                        Player2.CurrentHealth -= sherpa.ContactDamage;
                        // Player two's reduced health is tested at once.
                        if (Player2.CurrentHealth <= 0)
                        {
                            // Player two's kill handler runs.
                            OnPlayer2Killed(true);
                        }
                        else
                        {
                            // Knock the player back
                            invulnerableTime = TimeSpan.FromSeconds(2.0d);
                            // Velocity length picks player two's knockback form.
                            if (Player2.Velocity.Length() > 0)
                            {
                                // Player two's velocity is reversed and scaled by ten.
                                Player2.Velocity = -10 * Player2.Velocity;
                            }
                            else
                            {
                                // Player two is pushed along the sherpa-to-player offset, times
                                // 50.
                                Player2.Velocity = 50 *
                                    (Player2.Position - sherpa.Position);
                            }

                        }
                    }
                }

                // Sword cuts surely hurt the enemy
                if (sherpa.IsAlive)
                {

                    // Player two's sword kills a live sherpa.
                    if (sherpa.BoundingRectangle.Intersects(Player2.MeleeRectangle) && Player2.isAttacking)
                    {
                        OnEnemyKilled(sherpa, Player);
                        Player.AddEnemyParticles(sherpa.Position, 0);
                    }
                }
            }
        }

        #endregion

#region boss5
        // Like Boss2, Boss5 is only advanced. No collision between it and either player is
        // resolved in this method.
        foreach (Boss5 boss5 in boss5)
        {
            // Update is called for every Boss5 element, alive or not.
            boss5.Update(gameTime);
        }

        #endregion

#region Update Enemies
        // Snorkels use the plain contact and sword pattern.
        foreach (Snorkel snorkel in snorkel)
        {
            // The snorkel moves before collision.
            snorkel.Update(gameTime);

            // Contact applies only to a live snorkel.
            if (snorkel.IsAlive)
            {
                // Touching is always a risk
                // Stealthy or dead players are skipped.
                if (snorkel.BoundingRectangle.Intersects(Player.BoundingRectangle) && !Player.isStealth && Player.IsAlive)
                {
                    // touching a monster always hurts
                    Player.CurrentHealth -= snorkel.ContactDamage;
                    // Health at or below zero after the hit is a kill.
                    if (Player.CurrentHealth <= 0)
                    {
                        // Player one's kill handler runs.
                        OnPlayerKilled(true);
                    }
                    else
                    {
                        // Knock the player back
                        invulnerableTime = TimeSpan.FromSeconds(2.0d);
                        // Velocity length decides the knockback form.
                        if (Player.Velocity.Length() > 0)
                        {
                            // A moving player's velocity is reversed and scaled by ten.
                            Player.Velocity = -10 * Player.Velocity;
                        }
                        else
                        {
                            // A standing player is pushed along the snorkel-to-player offset,
                            // times 50.
                            Player.Velocity = 50 *
                                (Player.Position - snorkel.Position);
                        }

                    }
                }
            }

            // Sword cuts surely hurt the enemy
            if (snorkel.IsAlive)
            {

                // A live snorkel dies to an overlapping sword during isAttacking.
                if (snorkel.BoundingRectangle.Intersects(Player.MeleeRectangle) && Player.isAttacking)
                {
                    // The snorkel is passed to OnEnemyKilled.
                    OnEnemyKilled(snorkel, Player);
                    // Particles appear at the snorkel's position.
                    Player.AddEnemyParticles(snorkel.Position, 0);
                }
            }

//***********************************************************************************
// Teil für 2. SPIELER
//***********************************************************************************

            if (player2 != null)
            {
                // Player two's snorkel checks need a live snorkel.
                if (snorkel.IsAlive)
                {
                    // Touching is always a risk
                    // Stealthy or dead player 2 is skipped.
                    if (snorkel.BoundingRectangle.Intersects(Player2.BoundingRectangle) && !Player2.isStealth && Player2.IsAlive)
                    {
                        // touching a monster always hurts
                        Player2.CurrentHealth -= snorkel.ContactDamage;
                        // Player two's health is tested right after the subtraction.
                        if (Player2.CurrentHealth <= 0)
                        {
                            // Player two's kill handler runs.
                            OnPlayer2Killed(true);
                        }
                        else
                        {
                            // Knock the player back
                            invulnerableTime = TimeSpan.FromSeconds(2.0d);
                            // Velocity length picks player two's knockback form.
                            if (Player2.Velocity.Length() > 0)
                            {
                                // Player two's velocity is reversed and scaled by ten.
                                Player2.Velocity = -10 * Player2.Velocity;
                            }
                            else
                            {
                                // Player two is pushed along the snorkel-to-player offset, times
                                // 50.
                                Player2.Velocity = 50 *
                                    (Player2.Position - snorkel.Position);
                            }

                        }
                    }
                }

                // Sword cuts surely hurt the enemy
                if (snorkel.IsAlive)
                {

                    // Player two's sword kills a live snorkel.
                    if (snorkel.BoundingRectangle.Intersects(Player2.MeleeRectangle) && Player2.isAttacking)
                    {
                        OnEnemyKilled(snorkel, Player);
                        Player.AddEnemyParticles(snorkel.Position, 0);
                    }
                }
            }
        }

        #endregion

#region Update Enemies
        // Trashbots use the plain contact and sword pattern.
        foreach (Trashbot trashbot in trashbot)
        {
            // The trashbot moves before collision.
            trashbot.Update(gameTime);

            // Contact applies only to a live trashbot.
            if (trashbot.IsAlive)
            {
                // Touching is always a risk
                // Stealthy or dead players are skipped.
                if (trashbot.BoundingRectangle.Intersects(Player.BoundingRectangle) && !Player.isStealth && Player.IsAlive)
                {
                    // touching a monster always hurts
                    Player.CurrentHealth -= trashbot.ContactDamage;
                    // Health at or below zero after the hit is a kill.
                    if (Player.CurrentHealth <= 0)
                    {
                        // Player one's kill handler runs.
                        OnPlayerKilled(true);
                    }
                    else
                    {
                        // Knock the player back
                        invulnerableTime = TimeSpan.FromSeconds(2.0d);
                        // Velocity length decides the knockback form.
                        if (Player.Velocity.Length() > 0)
                        {
                            // A moving player's velocity is reversed and scaled by ten.
                            Player.Velocity = -10 * Player.Velocity;
                        }
                        else
                        {
                            // A standing player is pushed along the trashbot-to-player offset,
                            // times 50.
                            Player.Velocity = 50 *
                                (Player.Position - trashbot.Position);
                        }

                    }
                }
            }

            // Sword cuts surely hurt the enemy
            if (trashbot.IsAlive)
            {

                // A live trashbot dies to an overlapping sword during isAttacking.
                if (trashbot.BoundingRectangle.Intersects(Player.MeleeRectangle) && Player.isAttacking)
                {
                    // The trashbot is passed to OnEnemyKilled.
                    OnEnemyKilled(trashbot, Player);
                    // Particles appear at the trashbot's position.
                    Player.AddEnemyParticles(trashbot.Position, 0);
                }
            }

//***********************************************************************************
// Teil für 2. SPIELER
//***********************************************************************************


            if (player2 != null)
            {
                // Player two's trashbot checks need a live trashbot.
                if (trashbot.IsAlive)
                {
                    // Touching is always a risk
                    // Stealthy or dead player 2 is skipped.
                    if (trashbot.BoundingRectangle.Intersects(Player2.BoundingRectangle) && !Player2.isStealth && Player2.IsAlive)
                    {
                        // touching a monster always hurts
                        Player2.CurrentHealth -= trashbot.ContactDamage;
                        // Player two's reduced health is tested at once.
                        if (Player2.CurrentHealth <= 0)
                        {
                            // Player two's kill handler runs.
                            OnPlayer2Killed(true);
                        }
                        else
                        {
                            // Knock the player back
                            invulnerableTime = TimeSpan.FromSeconds(2.0d);
                            // Velocity length picks player two's knockback form.
                            if (Player2.Velocity.Length() > 0)
                            {
                                // Player two's velocity is reversed and scaled by ten.
                                Player2.Velocity = -10 * Player2.Velocity;
                            }
                            else
                            {
                                // Player two is pushed along the trashbot-to-player offset, times
                                // 50.
                                Player2.Velocity = 50 *
                                    (Player2.Position - trashbot.Position);
                            }

                        }
                    }
                }

                // Sword cuts surely hurt the enemy
                if (trashbot.IsAlive)
                {

                    // Player two's sword kills a live trashbot.
                    if (trashbot.BoundingRectangle.Intersects(Player2.MeleeRectangle) && Player2.isAttacking)
                    {
                        OnEnemyKilled(trashbot, Player);
                        Player.AddEnemyParticles(trashbot.Position, 0);
                    }
                }
            }
        }

        #endregion

#region Update Enemies
        // Collectors use the plain contact and sword pattern.
        foreach (Collector collector in collector)
        {
            // The collector moves before collision.
            collector.Update(gameTime);

            // Contact applies only to a live collector.
            if (collector.IsAlive)
            {
                // Touching is always a risk
                // Stealthy or dead players are skipped.
                if (collector.BoundingRectangle.Intersects(Player.BoundingRectangle) && !Player.isStealth && Player.IsAlive)
                {
                    // touching a monster always hurts
                    Player.CurrentHealth -= collector.ContactDamage;
                    // Health at or below zero after the hit is a kill.
                    if (Player.CurrentHealth <= 0)
                    {
                        // Player one's kill handler runs.
                        OnPlayerKilled(true);
                    }
                    else
                    {
                        // Knock the player back
                        invulnerableTime = TimeSpan.FromSeconds(2.0d);
                        // Velocity length decides the knockback form.
                        if (Player.Velocity.Length() > 0)
                        {
                            // A moving player's velocity is reversed and scaled by ten.
                            Player.Velocity = -10 * Player.Velocity;
                        }
                        else
                        {
                            // A standing player is pushed along the collector-to-player offset,
                            // times 50.
                            Player.Velocity = 50 *
                                (Player.Position - collector.Position);
                        }

                    }
                }
            }

            // Sword cuts surely hurt the enemy
            if (collector.IsAlive)
            {

                // A live collector dies to an overlapping sword during isAttacking.
                if (collector.BoundingRectangle.Intersects(Player.MeleeRectangle) && Player.isAttacking)
                {
                    // The collector is passed to OnEnemyKilled.
                    OnEnemyKilled(collector, Player);
                    // Particles appear at the collector's position.
                    Player.AddEnemyParticles(collector.Position, 0);
                }
            }

//*************************************************************************************

            if (player2 != null)
            {
                // Player two's collector checks need a live collector.
                if (collector.IsAlive)
                {
                    // Touching is always a risk
                    // Stealthy or dead player 2 is skipped.
                    if (collector.BoundingRectangle.Intersects(Player2.BoundingRectangle) && !Player2.isStealth && Player2.IsAlive)
                    {
                        // touching a monster always hurts
                        Player2.CurrentHealth -= collector.ContactDamage;
                        // Player two's health is tested right after the subtraction.
                        if (Player2.CurrentHealth <= 0)
                        {
                            // Player two's kill handler runs.
                            OnPlayer2Killed(true);
                        }
                        else
                        {
                            // Knock the player back
                            invulnerableTime = TimeSpan.FromSeconds(2.0d);
                            // Velocity length picks player two's knockback form.
                            if (Player2.Velocity.Length() > 0)
                            {
                                // Player two's velocity is reversed and scaled by ten.
                                Player2.Velocity = -10 * Player2.Velocity;
                            }
                            else
                            {
                                // Player two is pushed along the collector-to-player offset, times
                                // 50.
                                Player2.Velocity = 50 *
                                    (Player2.Position - collector.Position);
                            }

                        }
                    }
                }

                // Sword cuts surely hurt the enemy
                if (collector.IsAlive)
                {

                    // Player two's sword kills a live collector.
                    if (collector.BoundingRectangle.Intersects(Player2.MeleeRectangle) && Player2.isAttacking)
                    {
                        OnEnemyKilled(collector, Player);
                        Player.AddEnemyParticles(collector.Position, 0);
                    }
                }
            }
        }

        #endregion

#region Update Enemies
        // Flybots use the plain contact and sword pattern.
        foreach (Flybot flybot in flybot)
        {
            // The flybot moves before collision.
            flybot.Update(gameTime);

            // Contact applies only to a live flybot.
            if (flybot.IsAlive)
            {
                // Touching is always a risk
                // Stealthy or dead players are skipped.
                if (flybot.BoundingRectangle.Intersects(Player.BoundingRectangle) && !Player.isStealth && Player.IsAlive)
                {
                    // touching a monster always hurts
                    Player.CurrentHealth -= flybot.ContactDamage;
                    // Health at or below zero after the hit is a kill.
                    if (Player.CurrentHealth <= 0)
                    {
                        // Player one's kill handler runs.
                        OnPlayerKilled(true);
                    }
                    else
                    {
                        // Knock the player back
                        invulnerableTime = TimeSpan.FromSeconds(2.0d);
                        // Velocity length decides the knockback form.
                        if (Player.Velocity.Length() > 0)
                        {
                            // A moving player's velocity is reversed and scaled by ten.
                            Player.Velocity = -10 * Player.Velocity;
                        }
                        else
                        {
                            // A standing player is pushed along the flybot-to-player offset, times
                            // 50. A flybot directly above a standing player pushes the player
                            // straight down.
                            Player.Velocity = 50 *
                                (Player.Position - flybot.Position);
                        }

                    }
                }
            }

            // Sword cuts surely hurt the enemy
            if (flybot.IsAlive)
            {

                // A live flybot dies to an overlapping sword during isAttacking.
                if (flybot.BoundingRectangle.Intersects(Player.MeleeRectangle) && Player.isAttacking)
                {
                    // The flybot is passed to OnEnemyKilled.
                    OnEnemyKilled(flybot, Player);
                    // Particles appear at the flybot's position.
                    Player.AddEnemyParticles(flybot.Position, 0);
                }
            }

//***********************************************************************************************
// Ergänzung für 2. SPIELER
//***********************************************************************************************

            if (player2 != null) 
            {
                // Player two's flybot checks need a live flybot.
                if (flybot.IsAlive)
                {
                    // Touching is always a risk
                    // Stealthy or dead player 2 is skipped.
                    if (flybot.BoundingRectangle.Intersects(Player2.BoundingRectangle) && !Player2.isStealth && Player2.IsAlive)
                    {
                        // touching a monster always hurts
                        Player2.CurrentHealth -= flybot.ContactDamage;
                        // Player two's reduced health is tested at once.
                        if (Player2.CurrentHealth <= 0)
                        {
                            // Player two's kill handler runs.
                            OnPlayer2Killed(true);
                        }
                        else
                        {
                            // Knock the player back
                            invulnerableTime = TimeSpan.FromSeconds(2.0d);
                            // Velocity length picks player two's knockback form.
                            if (Player2.Velocity.Length() > 0)
                            {
                                // Player two's velocity is reversed and scaled by ten.
                                Player2.Velocity = -10 * Player2.Velocity;
                            }
                            else
                            {
                                // Player two is pushed along the flybot-to-player offset, times
                                // 50.
                                Player2.Velocity = 50 *
                                    (Player2.Position - flybot.Position);
                            }

                        }
                    }
                }

                // Sword cuts surely hurt the enemy
                if (flybot.IsAlive)
                {

                    // Player two's sword kills a live flybot.
                    if (flybot.BoundingRectangle.Intersects(Player2.MeleeRectangle) && Player2.isAttacking)
                    {
                        OnEnemyKilled(flybot, Player);
                        Player.AddEnemyParticles(flybot.Position, 0);
                    }
                }
            }
        }

        #endregion

#region boss6
        // The sixth boss only deals contact damage with knockback. There is no sword or attack
        // check for it here, so this method never passes it to OnEnemyKilled.
        foreach (Boss6 boss6 in boss6)
        {
            // The boss moves before its rectangle is read.
            boss6.Update(gameTime);

            // Both players' contact checks are nested in this single IsAlive test.
            if (boss6.IsAlive)
            {
                // The rectangle is read once into a local and reused for both players, so both are
                // tested against the same area this frame.
                Rectangle boss6Rectangle = boss6.BoundingRectangle;

                // Touching a enemy is always memorable
                if (boss6Rectangle.Intersects(Player.BoundingRectangle) && !Player.isStealth && Player.IsAlive)
                {
                    // touching a enemy might hurt
                    Player.CurrentHealth -= boss6.ContactDamage;
                    // The boss's ContactDamage is subtracted per overlapping frame, and zero or
                    // below ends player one.
                    if (Player.CurrentHealth <= 0)
                    {
                        // Player one's kill handler runs.
                        OnPlayerKilled(true);
                    }
                    else
                    {
                        // Knock the player back
                        invulnerableTime = TimeSpan.FromSeconds(2.0d);
                        // Velocity length decides the knockback form.
                        if (Player.Velocity.Length() > 0)
                        {
                            // A moving player's velocity is reversed and scaled by ten.
                            Player.Velocity = -10 * Player.Velocity;
                        }
                        else
                        {
                            // A standing player is pushed along the offset from boss6.Position to
                            // the player, times 50.
                            Player.Velocity = 50 *
                                (Player.Position - boss6.Position);
                        }

                    }
                }
                // Player two is only tested when a second player exists, against the cached boss
                // rectangle.
                if(player2 != null) {


//***********************************************************************************************
// Ergänzung für 2. SPIELER
//***********************************************************************************************

                        // Touching a enemy is always memorable
                        if (boss6Rectangle.Intersects(Player2.BoundingRectangle) && !Player2.isStealth && Player2.IsAlive)
                        {
                            // touching a enemy might hurt
                            Player2.CurrentHealth -= boss6.ContactDamage;
                            // Player two's health is tested right after the subtraction.
                            if (Player2.CurrentHealth <= 0)
                            {
                                // Player two's kill handler runs.
                                OnPlayer2Killed(true);
                            }
                            else
                            {
                                // Knock the player back
                                invulnerableTime = TimeSpan.FromSeconds(2.0d);
                                // Velocity length picks player two's knockback form.
                                if (Player2.Velocity.Length() > 0)
                                {
                                    // Player two's velocity is reversed and scaled by ten.
                                    Player2.Velocity = -10 * Player2.Velocity;
                                }
                                else
                                {
                                    // Player two is pushed along the offset from boss6.Position to
                                    // player two, times 50.
                                    Player2.Velocity = 50 *
                                        (Player2.Position - boss6.Position);
                                }

                            }
                        }
                }
            }
        }
        #endregion
        }
    }
}
