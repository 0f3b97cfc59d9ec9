using System;
using System.Collections.Generic;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace VALLETRA.Tests
{
    /// <summary>
    /// A Game1 started as Program starts it, run for one frame, whose Update the tests call with
    /// game times of their choosing.
    /// </summary>
    class TestGame : Game1
    {
        public TestGame()
        {
            RunOneFrame();
        }

        public void Step(double seconds)
        {
            Update(new GameTime(TimeSpan.FromSeconds(seconds), TimeSpan.FromSeconds(1 / 60.0)));
        }

        public T Get<T>(string name)
        {
            return (T)typeof(Game1).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(this);
        }

        public void Set(string name, object value)
        {
            typeof(Game1).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(this, value);
        }

        public static void Press(params Keys[] keys)
        {
            typeof(Keyboard).GetMethod("SetKeys", BindingFlags.NonPublic | BindingFlags.Static)
                .Invoke(null, new object[] { new List<Keys>(keys) });
        }
    }
}
