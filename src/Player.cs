/*
 * Holds the player's position, velocity and a state string (NORMAL, JUMP or FALL) and advances
 * them once per frame. Update reads input, ages the hit tint, applies the ground line at y 500,
 * jumping, gravity and platform bounce, then moves and clamps the player and steps a looping
 * animation. Game1 writes onPlatform, HitTimer, Position and Velocity directly before calling
 * Update, and Draw uses the tint that Update sets.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;

namespace VALLETRA
{
    class Player
    {
        /// <summary>
        /// Added to Velocity.Y each frame, but only while State is FALL.
        /// </summary>
        private const float GRAVITY = 0.6f;
        private const int FRAMEWIDTH = 69;

        public Vector2 Position;
        public Vector2 Velocity;
        /// <summary>
        /// Only Y is used: it is the jump launch speed (20), and half of it is the platform bounce
        /// speed.
        /// </summary>
        public Vector2 MaxVelocity;

        public Texture2D Sprite;
        public Rectangle SourceRect;
        public Rectangle DestRect;
        public int offset;

        public string State;

        /// <summary>
        /// Frames of red tint left; HitCheck counts it down by one per Update.
        /// </summary>
        public int HitTimer;
        Color color;

        public bool onPlatform;

        KeyboardState currentKeyboardState;
        KeyboardState previousKeyboardState;

        GamePadState currentGamepadState;
        GamePadState previousGamepadState;

        public Player(Texture2D sprite, Vector2 position)
        {
            Position = position;
            State = "NORMAL";
            Sprite = sprite;
            offset = 0;

            Velocity = new Vector2(0, 0);
            MaxVelocity = new Vector2(0, 20);

            SourceRect = new Rectangle(offset * FRAMEWIDTH, 0, FRAMEWIDTH, Sprite.Height);
            // The destination size is fixed at 69 by 95 whatever the sprite's height, and only its
            // x and y follow Position.
            DestRect = new Rectangle(
                (int)Math.Round(Position.X),
                (int)Math.Round(Position.Y),
                FRAMEWIDTH,
                95);
        }

        public void Update(float screenWidth)
        {
            ReadInput();
      
            HitCheck();

            // y 500 acts as the ground: landing there zeroes the fall and returns to NORMAL, which
            // is the only state that allows a new jump.
            if (Position.Y > 500)
            {
                Velocity.Y = 0;
                Position.Y = 500;
                State = "NORMAL";
            }
            else if (Position.Y < 50)
            {
                State = "FALL";
            }
            // JUMP lasts a single frame. The FALL block below runs in that same frame, so velocity
            // starts at -19.4 and gains 0.6 per frame. After 33 rising frames the player is about
            // 323 px up, from y 500 to about 177.
            if (State == "JUMP")
            {
                Velocity.Y = -MaxVelocity.Y;
                State = "FALL";
            }
            if (State == "FALL")
            {
                Velocity.Y += GRAVITY;
            }
            // Overrides the vertical velocity computed above with -10 for every frame the player
            // overlaps a platform while moving down or resting.
            if (onPlatform)
            {
                Velocity.Y = -MaxVelocity.Y / 2;
            }
            Position.X += Velocity.X;
            Position.Y += Velocity.Y;

            // Keeps x between 69 and screenWidth - 100, which is 1124 on the 1224-wide screen.
            Position.X = MathHelper.Clamp(Position.X, FRAMEWIDTH, screenWidth - 100);

            // offset cycles 0 to 12, and offset / 4 picks frames 0,0,0,0,1,1,1,1,2,2,2,2,3. So
            // frames 0 to 2 each show for four ticks and frame 3 for one.
            offset++;
            if (offset > 12)
            {
                offset = 0;
            }
            SourceRect.X = (offset / 4) * FRAMEWIDTH;

            DestRect.X = (int)Math.Round(Position.X);
            DestRect.Y = (int)Math.Round(Position.Y);
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(Sprite, DestRect, SourceRect, color);
        }

        public void ReadInput()
        {
            // Previous states are saved before the new read, so jump and up trigger only on the
            // frame a press begins.
            previousKeyboardState = currentKeyboardState;
            previousGamepadState = currentGamepadState;

            currentKeyboardState = Keyboard.GetState();
            currentGamepadState = GamePad.GetState(0);

            bool leftArrowKeyPressed = currentKeyboardState.IsKeyDown(Keys.A) || currentKeyboardState.IsKeyDown(Keys.Left)
                || currentGamepadState.ThumbSticks.Left.X < -0.5;

            bool rightArrowKeyPressed = currentKeyboardState.IsKeyDown(Keys.D) || currentKeyboardState.IsKeyDown(Keys.Right)
                || currentGamepadState.ThumbSticks.Left.X > 0.5;

            bool upArrowKeyPressed = currentKeyboardState.IsKeyDown(Keys.W) || currentKeyboardState.IsKeyDown(Keys.Up)
                || currentGamepadState.ThumbSticks.Left.Y > 0.5;

            bool downArrowKeyPressed = currentKeyboardState.IsKeyDown(Keys.S) || currentKeyboardState.IsKeyDown(Keys.Down)
                || currentGamepadState.ThumbSticks.Left.Y < -0.5;

            bool jumpKeyPressed = currentKeyboardState.IsKeyDown(Keys.Space) || currentGamepadState.Buttons.A == ButtonState.Pressed;
            bool talkKeyPressed = currentKeyboardState.IsKeyDown(Keys.X) || currentGamepadState.Buttons.B == ButtonState.Pressed;

            bool jumpKeyPressedPrevious = previousKeyboardState.IsKeyDown(Keys.Space) || previousGamepadState.Buttons.A == ButtonState.Pressed;
            bool bKeyPressedPrevious = previousKeyboardState.IsKeyDown(Keys.X) || previousGamepadState.Buttons.B == ButtonState.Pressed;
            bool upKeyPressedPrevious = previousKeyboardState.IsKeyDown(Keys.W) || previousKeyboardState.IsKeyDown(Keys.Up)
                || previousGamepadState.ThumbSticks.Left.Y > 0.5;

            //JUMP
            if ((jumpKeyPressed && !jumpKeyPressedPrevious) || (upArrowKeyPressed && !upKeyPressedPrevious))
            {
                if (State != "JUMP" && State != "FALL")
                {
                    State = "JUMP";
                }
            }

            //WALKING
            if (leftArrowKeyPressed)
            {
                Velocity.X = -10;
            }
            if (rightArrowKeyPressed && Velocity.X > -10)
            {
                Velocity.X = 10;
            }
            if (Velocity.X < -10)
            {
                Velocity.X += 1;
            }
            if (!(leftArrowKeyPressed && rightArrowKeyPressed))
            {
                if (Velocity.X < 0)
                {
                    Velocity.X += 1;
                }
                else if (Velocity.X > 0)
                {
                    Velocity.X += -1;
                }
            }
        }
        /// <summary>
        /// color is assigned only here, so Draw shows the right tint only after Update has run at
        /// least once.
        /// </summary>
        public void HitCheck()
        {
            if (HitTimer != 0)
            {
                color = Color.Red;
                HitTimer--;
            }
            else
            {
                color = Color.White;
            }
        }
    }
}
