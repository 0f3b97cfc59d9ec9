/*
 * Background cloud that drifts left at its own speed scaled by the game speed, and wraps to just
 * beyond the right edge after fully leaving the left one.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace VALLETRA
{
    class Cloud
    {
        public Vector2 Position;
        public Texture2D Sprite;
        public Vector2 Velocity;
        public float Speed;

        public Cloud(Texture2D sprite, Vector2 position, float speed)
        {
            Position = position;
            Sprite = sprite;
            Speed = -speed;
            Velocity = new Vector2(speed, 0);
        }

        public void Update(float gameSpeed)
        {
            // Speed was stored negated, so a speed of 2 at gameSpeed 3 moves the cloud by -6 per
            // update.
            Velocity.X = Speed * gameSpeed;
            if (Position.X < -Sprite.Width)
            {
                Position.X = 1024 + Sprite.Width;
            }
            Position.X += Velocity.X;
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(Sprite, Position, Color.White);
        }
    }
}
