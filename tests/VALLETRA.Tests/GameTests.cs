/*
 * Each test drives one behaviour of Game1 through its real Update using TestGame: a test builds a
 * started game, presses keys, and advances the clock with Step (one Update at a chosen total time)
 * or Frames (repeated Updates from the current time). Game state is read and changed through Get,
 * Set and Field, which reach private fields by reflection, so any renamed field breaks the tests
 * by name. Frames with a step of 0 holds the clock so timed spawns stay out of movement checks.
 * Each test disposes its game.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace VALLETRA.Tests
{
    /// <summary>One test for each job of the game, through Game1's own Update.</summary>
    public class GameTests
    {
        [Fact]
        public void StartLaysOutTheWorldAndLoadsTheContent()
        {
            // The constructor releases all keys and runs one frame, which loads the content and
            // lays out the world before any assertion.
            using (var game = new TestGame())
            {
                Assert.Equal(15, game.Get<List<Ground>>("groundList").Count);
                Assert.Equal(6, game.Get<List<Cloud>>("cloudList").Count);
                Assert.Equal(new Vector2(150, 500), game.Get<Player>("player").Position);
                // Each named content field must be loaded.
                foreach (var name in new[] { "groundTexture", "block", "enemyTexture", "coinTexture", "truck", "SoundCollectCoin", "SoundShoot", "Music" })
                {
                    Assert.NotNull(game.Get<object>(name));
                }
                // A zero width would mean the font loaded without usable glyphs.
                Assert.True(game.Get<SpriteFont>("font").MeasureString("Coins: 0").X > 0);
            }
        }

        [Fact]
        public void PlayerMovesWithinTheScreenAndJumpsOnlyFromTheRoad()
        {
            using (var game = new TestGame())
            {
                var player = game.Get<Player>("player");
                // Press replaces the whole keyboard state, so D stays held until the next Press.
                TestGame.Press(Keys.D);
                // Time is still 0 here, so with a step of 0 every Update sees the same total time
                // and nothing timed spawns.
                game.Frames(1, 0);
                Assert.True(player.Position.X > 150);
                game.Frames(150, 0);
                // After 150 frames the player is held at 1124, 100 short of 1224, however long D
                // stays down.
                Assert.Equal(1224 - 100, player.Position.X);
                TestGame.Press(Keys.Left);
                game.Frames(150, 0);
                // Left also moves the player, which stops at 69.
                Assert.Equal(69, player.Position.X);

                TestGame.Press(Keys.Space);
                game.Frames(1, 0);
                Assert.True(player.Position.Y < 500);
                // Releasing Space makes the next press a fresh one.
                TestGame.Press();
                game.Frames(1, 0);
                TestGame.Press(Keys.Space);
                game.Frames(1, 0);
                // The player is still in the air, so this press must not apply the jump impulse
                // again.
                Assert.True(player.Velocity.Y > -19, "a second jump in the air");
                TestGame.Press();
                game.Frames(100, 0);
                // After 100 frames the player has landed back on the road at 500.
                Assert.Equal(500, player.Position.Y);
                // Up jumps as Space does.
                TestGame.Press(Keys.Up);
                game.Frames(1, 0);
                Assert.True(player.Position.Y < 500);
            }
        }

        [Fact]
        public void TwoBulletsFlyRightEveryThreeTenthsOfASecondAndAreDroppedPastTheEdge()
        {
            using (var game = new TestGame())
            {
                var bullets = game.Get<List<Bullet>>("bulletList");
                // One Update at 0.31 s, just past the first 0.3 s mark, fires a pair of bullets.
                game.Step(0.31);
                Assert.Equal(2, bullets.Count);
                var first = bullets[0];
                // The first bullet starts at (200, 550).
                Assert.Equal(new Vector2(200, 550), first.Position);
                // At 0.5 s no pair is due; one Update moves the first bullet 10 to the right.
                game.Step(0.5);
                Assert.Equal(2, bullets.Count);
                Assert.Equal(210, first.Position.X);
                // At 0.62 s the second 0.3 s mark has passed, adding a second pair.
                game.Step(0.62);
                Assert.Equal(4, bullets.Count);
                // 120 frames of 1/60 s add two seconds, enough for the first bullet to leave the
                // screen.
                game.Frames(120);
                Assert.DoesNotContain(first, bullets);
                Assert.All(bullets, b => Assert.True(b.Position.X <= 1229 + 10));
            }
        }

        [Fact]
        public void ZombieShotDownFlashesBurstsDropsTwoCoinsAndSpeedsTheWorldUp()
        {
            using (var game = new TestGame())
            {
                var enemies = game.Get<List<Enemy>>("enemyList");
                // 179 frames end just before 3 s, so no zombie yet; two more cross 3 s.
                game.Frames(179);
                Assert.Empty(enemies);
                game.Frames(2);
                var zombie = Assert.Single(enemies);
                Assert.Equal(new Vector2(1224, 500), zombie.Position);
                game.Frames(1);
                // One frame at the starting speed moves the zombie 5 to the left.
                Assert.Equal(1224 - 5, zombie.Position.X);
                // Two hits, taken before its first jump carries it over the bullets.
                zombie.HP = 2;

                // The flash may last only a frame, so each frame's colour is sampled.
                bool flashed = false;
                // The 300-frame cap ends the loop if the zombie is never removed.
                for (int i = 0; i < 300 && enemies.Contains(zombie); i++)
                {
                    game.Frames(1);
                    flashed |= TestGame.Field<Color>(zombie, typeof(Enemy), "color") == Color.Red;
                }
                Assert.DoesNotContain(zombie, enemies);
                Assert.Equal(0, zombie.HP);
                Assert.True(flashed);
                // One kill raises GameSpeed to 6.
                Assert.Equal(6f, game.Get<float>("GameSpeed"));
                // Exactly two coins drop at the zombie's last X.
                Assert.Equal(2, game.Get<List<Coin>>("coinList").Count(c => c.Position.X == zombie.Position.X));
                // The burst is the four 40-wide particles.
                Assert.Equal(4, game.Get<List<Particle>>("particleList").Count(p => p.ParticleRect.Width == 40));
            }
        }

        [Fact]
        public void CoinTouchingThePlayerScoresAndBursts()
        {
            using (var game = new TestGame())
            {
                var coins = game.Get<List<Coin>>("coinList");
                // The first coin arrives between 0.84 s and 0.86 s.
                game.Step(0.84);
                Assert.Empty(coins);
                game.Step(0.86);
                var coin = Assert.Single(coins);
                Assert.Equal(1224, coin.Position.X);

                // Moving the coin onto the player forces an overlap on the next Update.
                coin.Position = game.Get<Player>("player").Position;
                game.Step(0.87);
                Assert.Equal(1, game.Get<int>("Score"));
                // The coin is removed on the following Update, leaving eight particles where it
                // was taken.
                game.Step(0.88);
                Assert.DoesNotContain(coin, coins);
                Assert.Equal(8, game.Get<List<Particle>>("particleList").Count(p => p.Position == coin.Position));
            }
        }

        [Fact]
        public void ZombieTouchingThePlayerKnocksItBackStopsTheWorldAndScattersTheCoins()
        {
            using (var game = new TestGame())
            {
                var player = game.Get<Player>("player");
                // A single jump past 3 s spawns the first zombie.
                game.Step(3.01);
                var zombie = Assert.Single(game.Get<List<Enemy>>("enemyList"));
                // A nonzero score lets the test see the coins scatter.
                game.Set("Score", 3);

                // The zombie is placed 10 to the right of the player so they overlap.
                zombie.Position = player.Position + new Vector2(10, 0);
                game.Step(3.02);
                Assert.True(zombie.removeFromWorld);
                // The player is pushed more than 20 to the left of 150.
                Assert.True(player.Position.X < 150 - 20);
                Assert.Equal(Color.Red, TestGame.Field<Color>(player, typeof(Player), "color"));
                Assert.Equal(0f, game.Get<float>("GameSpeed"));
                // One scattered coin for each point of the score of 3, and the score drops to 0.
                Assert.Equal(3, game.Get<List<CoinParticles>>("coinParticles").Count);
                Assert.Equal(0, game.Get<int>("Score"));
            }
        }

        [Fact]
        public void TruckComesWithinTenToFourteenSecondsAndBouncesThePlayer()
        {
            using (var game = new TestGame())
            {
                var player = game.Get<Player>("player");
                var trucks = game.Get<List<Platform>>("platformList");
                // No truck by 9.99 s, and exactly one by 14.01 s.
                game.Step(9.99);
                Assert.Empty(trucks);
                game.Step(14.01);
                var truck = Assert.Single(trucks);
                Assert.Equal(new Point(1224, 459), truck.PlatformRectangle.Location);

                // Keep the zombies out of the way.
                game.Get<List<Enemy>>("enemyList").Clear();
                TestGame.Press(Keys.D);
                // The player walks right until it lands on the truck, for at most 200 frames.
                for (int i = 0; i < 200 && !player.onPlatform; i++)
                {
                    game.Frames(1);
                }
                Assert.True(player.onPlatform);
                // Landing on the truck sets the vertical velocity to -10, a bounce.
                Assert.Equal(-10, player.Velocity.Y);
                Assert.True(player.Position.Y < 500);
            }
        }

        [Fact]
        public void CloudsWrapToTheRightAndTheRoadNeverShowsAGap()
        {
            using (var game = new TestGame())
            {
                var cloud = game.Get<List<Cloud>>("cloudList")[0];
                var road = game.Get<List<Ground>>("groundList");
                var firstTile = road[0];
                // A step of 0 moves the clouds while nothing spawns; the loop ends once this cloud
                // has wrapped.
                for (int i = 0; i < 200 && cloud.Position.X < 0; i++)
                {
                    game.Frames(1, 0);
                }
                // The test expects the wrapped cloud at 1024 plus its sprite width plus one frame
                // of its velocity.
                Assert.Equal(1024 + cloud.Sprite.Width + cloud.Velocity.X, cloud.Position.X);

                // 300 more frames scroll the first tile off and replace it, keeping 15 tiles.
                game.Frames(300, 0);
                Assert.DoesNotContain(firstTile, road);
                Assert.Equal(15, road.Count);
                // Sorted by left edge, each tile starts at or before the previous one ends, and
                // together they cover 0 to 1224.
                var tiles = road.Select(g => g.DestRect).OrderBy(r => r.X).ToList();
                Assert.True(tiles[0].Left <= 0);
                for (int i = 1; i < tiles.Count; i++)
                {
                    Assert.True(tiles[i].Left <= tiles[i - 1].Right);
                }
                Assert.True(tiles[tiles.Count - 1].Right >= 1224);
            }
        }

        [Fact]
        public void EscapeQuits()
        {
            using (var game = new TestGame())
            {
                // _shouldExit is a private field of the MonoGame Game class and stays false while
                // no key is held.
                game.Step(0.1);
                Assert.False(TestGame.Field<bool>(game, typeof(Game), "_shouldExit"));
                TestGame.Press(Keys.Escape);
                // With Escape held, the next Update requests an exit.
                game.Step(0.2);
                Assert.True(TestGame.Field<bool>(game, typeof(Game), "_shouldExit"));
            }
        }
    }
}
