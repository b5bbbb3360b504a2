using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Xunit;

namespace rpaint.Tests
{
    public class PaintTests
    {
        [Fact]
        public void StartThenAPaintsGreenAtTheCursor()
        {
            Game1 game = Script.Play((g, s) => StartThenA(s));
            GameObject[] strokes = game.bluecannonBalls.Where(ball => ball.alive).ToArray();
            Assert.NotEmpty(strokes);
            Assert.All(strokes, ball => Assert.Equal(Color.Green, ball.color));
            Assert.All(strokes, ball => Assert.Equal(new Vector2(400, 240), ball.position));
        }

        private static IEnumerable<int> StartThenA(Script s)
        {
            foreach (int frames in s.Press(VirtualPad.Start)) yield return frames;
            foreach (int frames in s.Press(VirtualPad.A)) yield return frames;
        }
    }
}
