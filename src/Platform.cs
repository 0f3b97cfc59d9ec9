/*
 * Platform that scrolls left at the game speed, keeping PlatformRectangle's X in step for
 * collision, and flags itself once its whole width has passed the left edge.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace VALLETRA
{
    class Platform
    {
        Vector2 Position;
        Vector2 Velocity;
        Texture2D Sprite;
        public Rectangle PlatformRectangle;

        public bool removeFromWorld;

        public Platform(Texture2D sprite, Vector2 position)
        {
            Sprite = sprite;
            Position = position;
            Velocity = new Vector2(-1, 0);
            PlatformRectangle = new Rectangle((int)Math.Round(Position.X), (int)Math.Round(Position.Y), Sprite.Width, Sprite.Height);
        }

        public void Update(float gameSpeed)
        {
            Velocity.X = -gameSpeed;
            Position.X += Velocity.X;
            PlatformRectangle.X = (int)Math.Round(Position.X);
            if (Position.X < -Sprite.Width)
            {
                removeFromWorld = true;
            }
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            // Drawing uses the float Position while the collision rectangle uses the rounded
            // value, so the two can differ by less than a pixel.
            spriteBatch.Draw(Sprite, Position, Color.White);
        }

    }
}
