/*
 * Drives Game1 through GameRun, which reads, sets and calls its private members by name. The tests
 * cover rock splitting, scoring and bouncing, wrapping at the edges, shot hits and expiry, ship
 * damage and respawn, round reset by anger level and player count, and win and lose endings. They
 * also cover the anger meter filling outside trial mode and the screen transition. Most tests wait
 * for EverythingLoaded before touching game state, and each test only gets past a yield once
 * GameRun lets the game advance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace AngerManagement2.Tests
{
    /// <summary>The rules that Anger Management 2's round and screens rest on.</summary>
    public class RuleTests
    {
        /// <summary>
        /// Shot is a non-public type nested in Game1, so the tests create it and read its fields
        /// through reflection.
        /// </summary>
        static readonly Type ShotType = typeof(Game1).GetNestedType("Shot", BindingFlags.NonPublic);

        static object Shot(Vector2 position)
        {
            // The two arguments are position and velocity; a zero velocity keeps the shot where it
            // is placed.
            return Activator.CreateInstance(ShotType, position, Vector2.Zero);
        }

        static T ShotField<T>(object shot, string name)
        {
            // GetField(name) looks only for public fields, so the names passed here must be public
            // fields of Shot.
            return (T)ShotType.GetField(name).GetValue(shot);
        }

        [Fact]
        public void TouchingRocksBounceRocksSplitThreeToTwoToOneScoreAndWrapAndShotsHitWrapAndExpire()
        {
            GameRun.Play(g => Rocks(g));
        }

        static IEnumerable Rocks(GameRun g)
        {
            yield return g.Until(() => g.Get<bool>("EverythingLoaded"));
            List<Rock> rocks = g.Get<List<Rock>>("Rocks");
            IList shots = g.Get<IList>("Shots");
            Vector2 centre = new Vector2(640, 400);
            // Sizes 3, 2 and 1 in turn: a rock with zero health breaks on UpdateRocks and adds at
            // least 100 points. Sizes 3 and 2 leave 2 to 5 pieces one size smaller near the
            // centre, and size 1 leaves nothing.
            for (int size = 3; size > 0; size--)
            {
                rocks.Clear();
                rocks.Add(new Rock(centre, Vector2.Zero, size, 100) { Health = 0 });
                double score = g.Get<double>("Score");
                g.Call("UpdateRocks");
                Assert.True(g.Get<double>("Score") >= score + 100);
                if (size == 1)
                    Assert.Empty(rocks);
                else
                    Assert.InRange(rocks.Count, 2, 5);
                foreach (Rock rock in rocks)
                {
                    Assert.Equal(size - 1, rock.Size);
                    Assert.True(Vector2.Distance(centre, rock.Position) < 10);
                }
            }

            rocks.Clear();
            rocks.Add(new Rock(centre, Vector2.Zero, 1, 100));
            shots.Clear();
            // A shot on a size-1 rock removes the rock and drops the shot's LifeTime to 0, and the
            // next UpdateShots then removes the shot.
            shots.Add(Shot(centre));
            g.Call("UpdateRocks");
            Assert.Empty(rocks);
            Assert.Equal(0, ShotField<int>(shots[0], "LifeTime"));
            g.Call("UpdateShots");
            Assert.Empty(shots);

            // A rock at x = 1131 ends up at x = 150 after one update, and a shot at y = 651 ends
            // up at y = 150, so these asserts pin the wrap edges.
            rocks.Add(new Rock(new Vector2(1131, 400), Vector2.Zero, 1, 100));
            g.Call("UpdateRocks");
            Assert.Equal(150, rocks[0].Position.X);
            shots.Add(Shot(new Vector2(640, 651)));
            g.Call("UpdateShots");
            Assert.Equal(150, ShotField<Vector2>(shots[0], "Position").Y);

            rocks.Clear();
            // Two rocks 20 units apart moving towards each other must have their horizontal
            // velocities reversed after one update.
            rocks.Add(new Rock(new Vector2(600, 400), new Vector2(1, 0), 1, 100));
            rocks.Add(new Rock(new Vector2(620, 400), new Vector2(-1, 0), 1, 100));
            g.Call("UpdateRocks");
            Assert.True(rocks[0].Velocity.X < 0 && rocks[1].Velocity.X > 0);
        }

        [Fact]
        public void ShipHittingARockLosesHealthUnlessInvincibleAndBelowZeroLosesALife()
        {
            GameRun.Play(g => Ships(g));
        }

        static IEnumerable Ships(GameRun g)
        {
            yield return g.Until(() => g.Get<bool>("EverythingLoaded"));
            Ship ship = g.Get<List<Ship>>("Ships")[0];
            List<Rock> rocks = g.Get<List<Rock>>("Rocks");
            rocks.Clear();
            // The rock overlaps a ship that is still invincible from the start, so health stays
            // 100.
            rocks.Add(new Rock(ship.Position + new Vector2(10, 0), new Vector2(0.5f, 0), 3, 100));
            Assert.True(ship.InvincibleCount > 0);
            g.Call("UpdateShips");
            Assert.Equal(100, ship.Health);

            // The rock is moved back onto the ship because the last update moved it by its
            // velocity, and invincibility is cleared so the hit now counts.
            rocks[0].Position = ship.Position + new Vector2(10, 0);
            ship.InvincibleCount = 0;
            g.Call("UpdateShips");
            Assert.True(ship.Health < 100);

            rocks.Clear();
            int lives = g.Get<int>("Lives");
            // Negative health with no rocks near costs one life, restores 100 health and puts the
            // ship back at (640, 400).
            ship.Health = -1;
            ship.Position = new Vector2(300, 300);
            g.Call("UpdateShips");
            Assert.Equal(lives - 1, g.Get<int>("Lives"));
            Assert.Equal(100, ship.Health);
            Assert.Equal(new Vector2(640, 400), ship.Position);
        }

        [Fact]
        public void ResetGivesLivesRocksAndTimeByPlayersAndAngerAndTheRoundEndsInWinOrLose()
        {
            GameRun.Play(g => Round(g));
        }

        static IEnumerable Round(GameRun g)
        {
            yield return g.Until(() => g.Get<bool>("EverythingLoaded"));
            // At anger 0 with one player, a reset gives 2 lives, one ship, three size-3 rocks and
            // a multiplier of 7000. Anger 5 gives 6000 time, and two players give 4 lives, two
            // ships and a multiplier of 3000.
            g.Set("AngerLevel", 0);
            g.Call("ResetGame");
            Assert.Equal(2, g.Get<int>("Lives"));
            Assert.Single(g.Get<List<Ship>>("Ships"));
            Assert.Equal(3, g.Get<List<Rock>>("Rocks").Count);
            Assert.All(g.Get<List<Rock>>("Rocks"), rock => Assert.Equal(3, rock.Size));
            Assert.Equal(7000, g.Get<int>("TimeMultiplier"));
            g.Set("AngerLevel", 5);
            g.Call("ResetGame");
            Assert.Equal(6000, g.Get<int>("TimeRemaining"));
            g.Set("MultiPlayer", true);
            g.Call("ResetGame");
            Assert.Equal(4, g.Get<int>("Lives"));
            Assert.Equal(2, g.Get<List<Ship>>("Ships").Count);
            Assert.Equal(3000, g.Get<int>("TimeMultiplier"));
            g.Set("MultiPlayer", false);
            g.Call("ResetGame");

            // Running out of time pauses the game with a Lose state and resets the time to the
            // anger-5 value of 6000 set above.
            g.Set("TimeRemaining", 0);
            g.Call("UpdateGame");
            Assert.True(g.Get<bool>("Paused"));
            Assert.Equal("Lose", g.Get<object>("currentPauseState").ToString());
            Assert.Equal(6000, g.Get<int>("TimeRemaining"));

            // The state goes back to Pause before each check so that every ending is reached from
            // a non-ending state.
            g.Set("currentPauseState", "Pause");
            // Negative lives also give Lose and restore the single-player count of 2.
            g.Set("Lives", -1);
            g.Call("UpdateGame");
            Assert.Equal("Lose", g.Get<object>("currentPauseState").ToString());
            Assert.Equal(2, g.Get<int>("Lives"));

            g.Set("currentPauseState", "Pause");
            // An empty rock list ends the round with Win.
            g.Get<List<Rock>>("Rocks").Clear();
            g.Call("UpdateGame");
            Assert.Equal("Win", g.Get<object>("currentPauseState").ToString());
        }

        [Fact]
        public void AngerMeterGoesToFullOutOfTrial()
        {
            GameRun.Play(g => FullAnger(g));
        }

        static IEnumerable FullAnger(GameRun g)
        {
            // Trial mode is turned off before the menu opens, and menu item 0 leads to the anger
            // meter.
            Guide.IsTrialMode = false;
            yield return g.ToMenu();
            yield return g.Choose(0);
            yield return g.Until(() => g.State == "AngerMeter" && !g.Get<bool>("TransitionActive"));
            // Holding Right fills the meter to 1 and sets anger level 5, and after that no pixel
            // of the given colour may appear in the top-left 100x100 corner.
            yield return g.Press(Keys.Right, 120);
            Assert.Equal(1f, g.Get<float>("currentVib"));
            Assert.Equal(5, g.Get<int>("AngerLevel"));
            yield return g.Capture(new Rectangle(0, 0, 100, 100));
            Assert.Equal(0, g.Count(new Color(255, 200, 0)));
        }

        [Fact]
        public void TransitionSwitchesTheStateOnceAtItsMiddleAndEnds()
        {
            GameRun.Play(g => Transition(g));
        }

        static IEnumerable Transition(GameRun g)
        {
            yield return g.Until(() => g.Get<bool>("EverythingLoaded"));
            // Enter starts a transition, and the loop then steps one frame at a time, counting
            // state changes and recording TransitionX at each change.
            yield return g.Press(Keys.Enter);
            int switches = 0;
            float switchedAt = 0;
            while (g.Get<bool>("TransitionActive"))
            {
                string before = g.State;
                yield return 1;
                if (g.State != before)
                {
                    switches++;
                    switchedAt = g.Get<float>("TransitionX");
                }
            }
            // The state must change exactly once, at x = -260, and the transition must end on Menu
            // with TransitionX past 1700.
            Assert.Equal(1, switches);
            Assert.Equal(-260, switchedAt);
            Assert.Equal("Menu", g.State);
            Assert.True(g.Get<float>("TransitionX") > 1700);
        }
    }
}
