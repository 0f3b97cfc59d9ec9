/*
 * Square particle with a solid tint that moves by whole pixels from its origin, shrinks by one
 * pixel per side each update down to 1, and is flagged after 100 updates.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace VALLETRA
{
    class Particle
    {
        public Texture2D Sprite;
        public Vector2 Position;
        public Vector2 Velocity;
        public Rectangle ParticleRect;

        public bool removeFromWorld;

        private int Size;
        private Color color;
        private int TTL = 100;

        public Particle(Texture2D sprite, Vector2 originPosition, float velx, float vely, int size, Color color)
        {
            Sprite = sprite;
            Position = originPosition;
            Size = size;
            this.color = color;
            Velocity = new Vector2(velx, vely);
            ParticleRect = new Rectangle((int)Math.Round(Position.X), (int)Math.Round(Position.Y), Size, Size);
        }

        public void Update()
        {
            TTL--;
            Size--;
            if (Size < 1)
            {
                Size = 1;
            }
            // Movement is applied to ParticleRect, not Position, and each velocity component is
            // rounded first, so a velocity of 0.4 never moves the particle.
            ParticleRect.X += (int)Math.Round(Velocity.X);
            ParticleRect.Y += (int)Math.Round(Velocity.Y);
            ParticleRect.Width = Size;
            ParticleRect.Height = Size;
            // TTL starts at 100, so the flag is set on the 101st update.
            if (TTL < 0)
            {
                removeFromWorld = true;
            }
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(Sprite, ParticleRect, color);
        }

    }
}
