using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

namespace VALLETRA.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartLaysOutTheWorldAndLoadsTheContent()
        {
            using (var game = new TestGame())
            {
                Assert.Equal(15, game.Get<List<Ground>>("groundList").Count);
                Assert.Equal(6, game.Get<List<Cloud>>("cloudList").Count);
                Assert.Equal(new Vector2(150, 500), game.Get<Player>("player").Position);
                foreach (var name in new[] { "groundTexture", "block", "enemyTexture", "coinTexture", "truck", "SoundCollectCoin", "SoundShoot", "Music" })
                {
                    Assert.NotNull(game.Get<object>(name));
                }
                Assert.True(game.Get<SpriteFont>("font").MeasureString("Coins: 0").X > 0);
            }
        }
    }
}
