using System;
using System.Collections.Generic;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

// MonoGame runs one Game at a time in a process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace VALLETRA.Tests
{
    /// <summary>
    /// A Game1 started as Program starts it and run for one frame; the tests then call its Update
    /// with game times of their choosing, with no keys held unless a test presses them.
    /// </summary>
    class TestGame : Game1
    {
        public double Time;

        public TestGame()
        {
            Press();
            RunOneFrame();
        }

        public void Step(double seconds)
        {
            Time = seconds;
            Update(new GameTime(TimeSpan.FromSeconds(seconds), TimeSpan.FromSeconds(1 / 60.0)));
        }

        /// <summary>Runs count frames; a step of 0 holds the clock, so nothing spawns.</summary>
        public void Frames(int count, double step = 1 / 60.0)
        {
            for (int i = 0; i < count; i++)
            {
                Step(Time + step);
            }
        }

        public T Get<T>(string name)
        {
            return Field<T>(this, typeof(Game1), name);
        }

        public void Set(string name, object value)
        {
            typeof(Game1).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(this, value);
        }

        public static T Field<T>(object owner, Type type, string name)
        {
            return (T)type.GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        /// <summary>What Keyboard.GetState() reports from now on.</summary>
        public static void Press(params Keys[] keys)
        {
            typeof(Keyboard).GetMethod("SetKeys", BindingFlags.NonPublic | BindingFlags.Static)
                .Invoke(null, new object[] { new List<Keys>(keys) });
        }
    }
}
