/*
 * Checks single rules directly: it updates a lone Enemy or Coin with hand-made times and speeds,
 * or sets GameSpeed and runs one Game1 Update.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

namespace VALLETRA.Tests
{
    /// <summary>The rules the jobs rest on.</summary>
    public class RuleTests
    {
        /// <summary>
        /// Builds a GameTime at the given total milliseconds with a fixed 100 ms elapsed.
        /// </summary>
        static GameTime At(int milliseconds)
        {
            return new GameTime(TimeSpan.FromMilliseconds(milliseconds), TimeSpan.FromMilliseconds(100));
        }

        [Fact]
        public void ZombieJumpsEveryJumpRateForItsWholeLife()
        {
            using (var game = new TestGame())
            {
                // The zombie is created at 30 s, so its jump timing is measured from there, not
                // from zero.
                var zombie = new Enemy(game.Get<Texture2D>("enemyTexture"), new Vector2(1224, 500), At(30000));
                var jumps = new List<int>();
                for (int ms = 30100; ms <= 33000; ms += 100)
                {
                    zombie.Update(At(ms), 5);
                    // A vertical velocity below -19 marks the update in which a jump began.
                    if (zombie.Velocity.Y < -19)
                    {
                        jumps.Add(ms);
                    }
                }
                // Jumps fall 800 ms apart, starting 800 ms after creation.
                Assert.Equal(new[] { 30800, 31600, 32400 }, jumps);
            }
        }

        [Fact]
        public void CoinBobsBetween100And550UntilPastTheLeftEdge()
        {
            using (var game = new TestGame())
            {
                var coin = new Coin(game.Get<Texture2D>("coinTexture"), new Vector2(1224, 400), Color.White, 1);
                float low = 400, high = 400;
                // The loop stops once the coin is removed, or after 1000 updates.
                for (int i = 0; i < 1000 && !coin.removeFromWorld; i++)
                {
                    coin.Update(2);
                    low = Math.Min(low, coin.Position.Y);
                    high = Math.Max(high, coin.Position.Y);
                }
                // The bob reaches 98 and 552 at its extremes, and the coin is removed at X -130.
                Assert.Equal(98, low);
                Assert.Equal(552, high);
                Assert.Equal(-130, coin.Position.X);
            }
        }

        [Fact]
        public void ZombiesComeLessOftenAtSpeedTenAndOnAndTheSpeedStopsAt50()
        {
            using (var game = new TestGame())
            {
                // At speed 10 the spawn interval becomes 2 s.
                game.Set("GameSpeed", 10f);
                game.Step(0.1);
                Assert.Equal(TimeSpan.FromSeconds(2), game.Get<TimeSpan>("enemySpawnRateTime"));

                game.Set("GameSpeed", 50f);
                var enemies = game.Get<List<Enemy>>("enemyList");
                // An enemy with HP -1 is removed on the next Update, which would otherwise raise
                // the speed above 50.
                enemies.Add(new Enemy(game.Get<Texture2D>("enemyTexture"), new Vector2(600, 500), At(0)) { HP = -1 });
                game.Step(0.2);
                Assert.Empty(enemies);
                Assert.Equal(50f, game.Get<float>("GameSpeed"));
            }
        }
    }
}
