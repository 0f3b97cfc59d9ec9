/*
 * Scrolling ground tile cut from a sprite sheet of 128-pixel-wide, 200-tall frames; the offset
 * picks the frame, which is drawn stretched into a 178 by 200 rectangle that moves left with the
 * game speed and is flagged once past X -200.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace VALLETRA
{
    class Ground
    {

        const int FRAMEWIDTH = 128;
        public Texture2D Sprite;
        public Vector2 Position;
        public Vector2 Velocity;
        public int SpriteSheetOffset;
        // Texture rectangles
        public Rectangle SourceRect;
        public Rectangle DestRect;
        public bool RemoveFromWorld = false;

        public Ground(Texture2D sprite, Vector2 position, int offset)
        {
            Sprite = sprite;
            Position = position;
            SpriteSheetOffset = offset;
            Velocity = new Vector2(-1, 0);
            // An offset of 2, for example, selects the source strip from X 256 to 384.
            SourceRect = new Rectangle(offset * FRAMEWIDTH, 0, FRAMEWIDTH, 200);
            DestRect = new Rectangle((int)Math.Round(Position.X), (int)Math.Round(Position.Y), 178, 200);    // this is hard coded
        }


        public void Update(float speed)
        {
            Velocity.X = -speed;
            Position.X += Velocity.X;
            DestRect.X = (int)Math.Round(Position.X);
            // Because the tile is 178 wide, at -200 it is already fully off screen.
            if (Position.X < -200)
            {
                RemoveFromWorld = true;
            }
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(Sprite, DestRect, SourceRect, Color.White);
        }
    }
}
