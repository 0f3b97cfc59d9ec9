/*
 * Abstract base for drawn objects: it holds a sprite, a public position, velocity and tint, and
 * draws the sprite unscaled at Position with that tint unless a subclass overrides Draw.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace VALLETRA
{
    public abstract class Active
    {
        Texture2D Sprite;
        public Vector2 Position;
        public Vector2 Velocity;
        public Color Color;

        public Active(Texture2D sprite, Vector2 position, Color color)
        {
            Sprite = sprite;
            Position = position;
            Color = color;
        }

        public virtual void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(Sprite, Position, Color);
        }
    }
}
