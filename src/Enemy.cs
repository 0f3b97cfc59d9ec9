/*
 * Enemy that scrolls left with the game speed, jumps on a fixed interval under gravity, and tints
 * red while its hit timer counts down; EnemyRect follows its rounded position for collision, and
 * the enemy is flagged for removal once off screen or at zero HP.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace VALLETRA
{
    class Enemy
    {
        public Texture2D Sprite;
        public Vector2 Position;
        public Vector2 Velocity;

        public Rectangle EnemyRect;

        public bool removeFromWorld;
        public int HP = 6;
        public TimeSpan JumpRate = TimeSpan.FromSeconds(.7);
        public TimeSpan lastJump = TimeSpan.Zero;
        public bool Jump = false;

        private TimeSpan CreationTime;
        public int HitTimer = 0;
        private Color color;

        public Enemy(Texture2D sprite, Vector2 position, GameTime gameTime)
        {
            Sprite = sprite;
            Position = position;
            EnemyRect = new Rectangle((int)Math.Round(Position.X), (int)Math.Round(Position.Y), Sprite.Width, Sprite.Height);
            Velocity = new Vector2(-1, 0);
            CreationTime = gameTime.TotalGameTime;
            color = Color.White;
            HitTimer = 0;
        }

        public void Update(GameTime gameTime, float speed)
        {
            // HitTimer counts updates, so a value of 10 keeps the enemy red for ten updates.
            if (HitTimer != 0)
            {
                color = Color.Red;
                HitTimer--;
            }
            else
            {
                color = Color.White;
            }
            // lastJump is counted from CreationTime, so the zombie jumps every JumpRate for as
            // long as it lives.
            if (gameTime.TotalGameTime - lastJump - CreationTime > JumpRate)
            {
                lastJump = gameTime.TotalGameTime - CreationTime;
                Jump = true;
            }
            if (Jump)
            {
                // Jump is cleared here, so the following check also applies gravity in this
                // update, and the jump starts at -20 + 0.7 = -19.3.
                Velocity.Y = -20;
                Jump = false;
            }
            if (!Jump)
            {
                Velocity.Y += 0.7f;
            }

            // Vertical speed is zeroed rather than the position snapped, so the enemy stops
            // wherever it is when the next step would cross Y 500.
            if (Position.Y + Velocity.Y > 500)
            {
                Velocity.Y = 0;
            }

            Velocity.X = -speed;
            Position.X += Velocity.X;
            Position.Y += Velocity.Y;

            // An enemy whose HP has run down to zero is removed.
            if (Position.X < -128 || HP <= 0)
            {
                removeFromWorld = true;
            }
            // EnemyRect is synced after moving, so collision tests see this update's position.
            EnemyRect.X = (int)Math.Round(Position.X);
            EnemyRect.Y = (int)Math.Round(Position.Y);
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(Sprite, Position, color);
        }

    }
}
