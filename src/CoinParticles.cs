/*
 * Short-lived coin fragment that flies under gravity, bounces off a floor at Y 600 with slight
 * damping, shrinks slowly and is flagged after 50 updates; each Update rebuilds the destination
 * rectangle from the position and size.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace VALLETRA
{
    class CoinParticles
    {
        private Vector2 Position;
        private Vector2 Velocity;
        private Texture2D Sprite;
        public bool removeFromWorld = false;
        private int TTL = 50;
        private float Size;
        private float Speed;

        private Rectangle CoinRect;
        private Rectangle CoinSource;

        public CoinParticles(Texture2D sprite, Vector2 position, float speed)
        {
            Sprite = sprite;
            Position = position;
            Speed = speed;
            Size = Sprite.Height;
            Velocity = new Vector2(speed * 3, speed);
            // The source is a square as tall as the texture, taken from its left edge, so only the
            // first frame of a strip is drawn.
            CoinSource = new Rectangle(0,0, Sprite.Height, Sprite.Height);
            CoinRect = new Rectangle((int)Position.X, (int)Position.Y, (int)Size, (int)Size);
        }

        public void Update()
        {
            Velocity.Y += 1;
            // This is a 0.1 percent shrink per update; a 40-pixel fragment is still 38 pixels
            // after 50 updates.
            Size *= 0.999f;
            if (Position.Y > 600)
            {
                Velocity.Y = -Velocity.Y * 0.99f;
            }
            Position.X += Velocity.X;
            Position.Y += Velocity.Y;

            CoinRect = new Rectangle((int)Position.X, (int)Position.Y, (int)Size, (int)Size);

            TTL--;
            if (TTL < 0)
            {
                removeFromWorld = true;
            }

        }

        public void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(Sprite, CoinRect, CoinSource, Color.White);
        }
    }
}
