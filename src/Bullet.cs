/*
 * Projectile that moves right at a fixed 10 units per update, keeping BulletRect's X in step with
 * its position for hit tests, and flags itself for removal once past the right side.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace VALLETRA
{
    class Bullet
    {
        private const float BULLETSPEED = 10;
        public Texture2D Sprite;
        public Vector2 Position;
        public Vector2 Velocity;

        public Rectangle BulletRect;

        public bool removeFromWorld;

        public Bullet(Texture2D sprite, Vector2 position)
        {
            Sprite = sprite;
            Position = position;
            Velocity = new Vector2(BULLETSPEED, 0);
            BulletRect = new Rectangle((int)Math.Round(Position.X), (int)Math.Round(Position.Y), Sprite.Width, Sprite.Height);
        }

        public void Update()
        {
            // The check runs before the move, so removal is flagged one update after the bullet
            // crosses 1229.
            if (Position.X > 1024 + 205)
            {
                removeFromWorld = true;
            }

            Position.X += Velocity.X;
            BulletRect.X = (int)Math.Round(Position.X);
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(Sprite, Position, new Color(224, 23, 101));    // my color
        }

    }
}
