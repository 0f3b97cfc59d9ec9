/*
 * Animated coin that scrolls left with the game speed while bouncing between two heights, stepping
 * through a horizontal strip of 40-pixel frames; it keeps DestRect matched to its position and
 * flags itself once off the left edge.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace VALLETRA
{
    class Coin : Active
    {
        const int FRAMEWIDTH = 40;
        public Texture2D Sprite;
        public Rectangle SourceRect;
        public Rectangle DestRect;
        int Offset;

        public bool removeFromWorld;

        public Coin(Texture2D sprite, Vector2 position, Color color, float heightDivisor) : base(sprite, position, color)
        {
            Sprite = sprite;
            Position = position;
            // heightDivisor scales the starting height, so Y 600 with a divisor of 2 starts at
            // 300.
            Position.Y /= heightDivisor;
            Velocity = new Vector2(5, 2);
            Offset = 0;
            SourceRect = new Rectangle(Offset * FRAMEWIDTH, 0, FRAMEWIDTH, Sprite.Height);
            DestRect = new Rectangle((int)Math.Round(Position.X), (int)Math.Round(Position.Y), FRAMEWIDTH, Sprite.Height);
        }

        public void Update(float gameSpeed)
        {
            Offset++;
            if (Offset > 16)
            {
                Offset = 0;
            }
            // Offset counts from 0 to 16, so frames 0 to 3 each show for four updates and frame 4
            // for the single update at 16.
            SourceRect.X = (Offset / 4) * FRAMEWIDTH;
            Velocity.X = gameSpeed;
            // The speed is reversed rather than clamped, so the coin can pass a bound by one step
            // before turning back.
            if (Position.Y > 550 || Position.Y < 100)
            {
                Velocity.Y = -Velocity.Y;
            }
            Position.X -= Velocity.X;
            Position.Y += Velocity.Y;

            DestRect.X = (int)Math.Round(Position.X);
            DestRect.Y = (int)Math.Round(Position.Y);
            if (Position.X < -128)
            {
                removeFromWorld = true;
            }
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(Sprite, DestRect, SourceRect, Color.White);
        }

    }
}
