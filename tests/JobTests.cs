/*
 * Each fact hands an iterator to Script.Play, which starts Game1 and steps the iterator once per
 * frame. The script holds buttons and tilts axes on the SDL virtual pads, yields frame counts so
 * the game can react, and then asserts on the live strokes, on back-buffer pixels or on the save
 * file. Pad state and Guide.IsTrialMode are static, so one run leaks into the next unless reset.
 * Play releases every pad around each run, and PlayFullVersion restores trial mode. The assembly
 * attribute in VirtualPad.cs runs the tests one after another, so this shared state is never
 * touched by two games at once.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Xunit;

namespace rpaint.Tests
{
    // One test a job of Game1, each through the game as Program starts it, worked with the virtual pad.
    public class JobTests
    {
        /// <summary>
        /// The first virtual pad, which MonoGame reads as PlayerIndex.One; StartOnPadTwo is the
        /// only script that uses pad two.
        /// </summary>
        private static readonly VirtualPad pad = VirtualPad.One;
        /// <summary>
        /// The paint colours of A, B, X and Y, in the order of PaintEachButton's buttons array: A
        /// paints Green, as Erase also expects, and Y paints Yellow, as Quit expects.
        /// </summary>
        private static readonly Color[] colours = { Color.Green, Color.Red, Color.Blue, Color.Yellow };
        // Where the tool bar draws each tool's icon, tools 0 to 7.
        private static readonly Point[] icons = { new Point(615, 420), new Point(555, 420), new Point(492, 420), new Point(428, 420), new Point(363, 423), new Point(299, 420), new Point(238, 420), new Point(238, 340) };

        /// <summary>
        /// Tools 1 to 3, 6 and 7 can only be reached with trial mode off. The finally puts trial
        /// mode back even when Play rethrows a script failure, so later tests start as a trial.
        /// </summary>
        private static Script PlayFullVersion(Func<Script, IEnumerable> script)
        {
            Guide.IsTrialMode = false;
            try
            {
                return Script.Play(script);
            }
            finally
            {
                Guide.IsTrialMode = true;
            }
        }

        private static int ChosenTool(Script script)
        {
            // Assert.Single fails unless exactly one of the eight icon points is OrangeRed, and it
            // returns that tool's index.
            return Assert.Single(Enumerable.Range(0, 8), tool => script.Pixel(icons[tool].X, icons[tool].Y) == Color.OrangeRed);
        }

        /// <summary>
        /// Strokes lists live balls in slot order, so this skips the first count of them. The
        /// result is the newest strokes only while new strokes land in later slots than the old
        /// ones.
        /// </summary>
        private static GameObject[] StrokesSince(Script script, int count)
        {
            return script.Strokes.Skip(count).ToArray();
        }

        [Fact]
        public void TheTitleStandsAloneUntilStartAndThePadThatPressedStartIsRead()
        {
            Script.Play(StartOnPadTwo);
        }

        private IEnumerable StartOnPadTwo(Script script)
        {
            // On the title, pad one's A still adds strokes, yet the screen stays all white.
            yield return pad.Press(VirtualPad.Right);
            yield return pad.Press(VirtualPad.A);
            Assert.NotEmpty(script.Strokes);
            Assert.True(script.Screen().All(pixel => pixel == Color.White));
            // Start from pad two leaves the title, after which pad one's X adds nothing and pad
            // two's X paints.
            yield return VirtualPad.Two.Press(VirtualPad.Start);
            Assert.Equal(Color.Green, script.Pixel(440, 240));
            Assert.Equal(Color.LightGray, script.Pixel(160, 470));
            int count = script.Strokes.Length;
            yield return pad.Press(VirtualPad.X);
            Assert.Equal(count, script.Strokes.Length);
            yield return VirtualPad.Two.Press(VirtualPad.X);
            Assert.NotEmpty(StrokesSince(script, count));
        }

        [Fact]
        public void TheCursorMovesFurtherTheFurtherTheStickIsPushedAndStaysInTheWindow()
        {
            // The bounds are checked on every stroke of the whole run, including the strokes
            // painted while the cursor was pinned at each edge.
            Script run = Script.Play(MoveCursor);
            Assert.All(run.Strokes, ball => Assert.InRange(ball.position.X, 1, 799));
            Assert.All(run.Strokes, ball => Assert.InRange(ball.position.Y, 1, 479));
        }

        private IEnumerable MoveCursor(Script script)
        {
            yield return pad.Press(VirtualPad.Start);
            // A stays held for the whole run, so each frame adds a stroke at the cursor and the
            // gap between the last two strokes is the cursor's step per frame.
            pad.Hold(VirtualPad.A);
            // Tilts of about .6 and 1, and then to each edge: the last strokes' steps, and where they stop.
            (int axis, short tilt, int frames, Func<Vector2, float> along, float step, float stop)[] moves =
            {
                (VirtualPad.LeftX, 20000, 20, p => p.X, 2, 0), (VirtualPad.LeftX, short.MaxValue, 10, p => p.X, 10, 0),
                (VirtualPad.LeftX, short.MaxValue, 60, p => p.X, 0, 790), (VirtualPad.LeftX, short.MinValue, 90, p => p.X, 0, 10),
                (VirtualPad.LeftY, short.MinValue, 60, p => p.Y, 0, 10), (VirtualPad.LeftY, short.MaxValue, 60, p => p.Y, 0, 470),
            };
            // For example, full right tilt for 60 frames at 10 pixels a frame would cover 600
            // pixels, so the cursor pins at the edge: the step becomes 0 and the last stroke must
            // lie between 781 and 799.
            foreach (var move in moves)
            {
                pad.Tilt(move.axis, move.tilt);
                yield return move.frames;
                GameObject[] strokes = script.Strokes;
                float last = move.along(strokes[strokes.Length - 1].position);
                // The step is compared as an exact float, so a tilt of 20000 must move the cursor
                // exactly 2 pixels a frame.
                Assert.Equal(move.step, Math.Abs(last - move.along(strokes[strokes.Length - 2].position)));
                if (move.step == 0)
                {
                    Assert.InRange(last, move.stop - 9, move.stop + 9);
                }
                // Centring the axis stops the cursor, so only one axis moves during each row of
                // moves.
                pad.Tilt(move.axis, 0);
            }
        }

        [Fact]
        public void ButtonsPaintTheirColoursAtTheCursorInTheSizeTheDPadSets()
        {
            Script.Play(PaintEachButton);
        }

        private IEnumerable PaintEachButton(Script script)
        {
            yield return pad.Press(VirtualPad.Start);
            int[] buttons = { VirtualPad.A, VirtualPad.B, VirtualPad.X, VirtualPad.Y };
            int[] dpad = { VirtualPad.Up, VirtualPad.Left, VirtualPad.Down, VirtualPad.Right };
            // Sizes are in D-pad order Up, Left, Down, Right.
            float[] sizes = { .75f, 1.25f, 1.75f, 3 };
            // Trace: i=0 presses Left, then A paints Green at size 1.25; i=1 presses Down, then B
            // paints Red at 1.75; i=2 presses Right, then X paints Blue at 3; i=3 presses Up, then
            // Y paints Yellow at .75. The stick is never moved, so every stroke lands at 400,240.
            for (int i = 0; i < 4; i++)
            {
                // Each button in turn paints in the size of the D-pad direction pressed before it.
                yield return pad.Press(dpad[(i + 1) % 4]);
                int count = script.Strokes.Length;
                yield return pad.Press(buttons[i]);
                GameObject[] strokes = StrokesSince(script, count);
                Assert.NotEmpty(strokes);
                Assert.All(strokes, ball => Assert.Equal((colours[i], sizes[(i + 1) % 4], new Vector2(400, 240)), (ball.color, ball.size, ball.position)));
            }
        }

        [Fact]
        public void TheRightStickMixesTheColourThatTheRightTriggerPaintsAndTheSwatchShows()
        {
            Script.Play(MixEachWay);
        }

        private IEnumerable MixEachWay(Script script)
        {
            yield return pad.Press(VirtualPad.Start);
            (int axis, short tilt, Color colour)[] ways =
            {
                (VirtualPad.RightX, short.MinValue, Color.DarkMagenta), (VirtualPad.RightX, short.MaxValue, Color.LimeGreen),
                (VirtualPad.RightY, short.MinValue, Color.CornflowerBlue), (VirtualPad.RightY, short.MaxValue, Color.Goldenrod),
            };
            foreach (var way in ways)
            {
                pad.Tilt(way.axis, way.tilt);
                yield return 3;
                // The swatch at 175,420 must already show the mixed colour before anything is
                // painted.
                Assert.Equal(way.colour, script.Pixel(175, 420));
                int count = script.Strokes.Length;
                pad.Tilt(VirtualPad.RightTrigger, short.MaxValue);
                yield return 3;
                // short.MinValue is the released position for trigger axes, as in ReleaseAll. The
                // wait after it lets painting stop before the next way's count is taken.
                pad.Tilt(VirtualPad.RightTrigger, short.MinValue);
                pad.Tilt(way.axis, 0);
                yield return 3;
                GameObject[] strokes = StrokesSince(script, count);
                Assert.NotEmpty(strokes);
                Assert.All(strokes, ball => Assert.Equal(way.colour, ball.color));
            }
        }

        [Fact]
        public void TheShouldersStepThroughTheToolsOfTheTrialOrOfTheFullVersion()
        {
            // In the trial only tools 0, 4 and 5 are reachable: the left shoulder steps 0, 4, 5
            // and wraps to 0, and the right shoulder walks the same ring backwards.
            Script.Play(script => StepThroughTools(script, new[] { 4, 5, 0 }, new[] { 5, 4, 0 }));
            // In the full version the left shoulder steps through 1 to 7 and wraps to 0, and the
            // right shoulder steps from 0 to 7 and then 6.
            PlayFullVersion(script => StepThroughTools(script, new[] { 1, 2, 3, 4, 5, 6, 7, 0 }, new[] { 7, 6 }));
        }

        private IEnumerable StepThroughTools(Script script, int[] forward, int[] back)
        {
            yield return pad.Press(VirtualPad.Start);
            Assert.Equal(0, ChosenTool(script));
            foreach (int tool in forward)
            {
                yield return pad.Press(VirtualPad.LeftShoulder);
                Assert.Equal(tool, ChosenTool(script));
            }
            foreach (int tool in back)
            {
                yield return pad.Press(VirtualPad.RightShoulder);
                Assert.Equal(tool, ChosenTool(script));
            }
        }

        [Fact]
        public void TheSoftAndStarBrushesPaintTheirBrushTypes()
        {
            PlayFullVersion(PaintWithBrushes);
        }

        private IEnumerable PaintWithBrushes(Script script)
        {
            yield return pad.Press(VirtualPad.Start);
            // Starting from tool 0, the first pass selects tool 1 and the second tool 2, and each
            // must paint strokes whose brushtype equals its tool number.
            for (int brush = 1; brush <= 2; brush++)
            {
                yield return pad.Press(VirtualPad.LeftShoulder);
                int count = script.Strokes.Length;
                yield return pad.Press(VirtualPad.A);
                Assert.NotEmpty(StrokesSince(script, count));
                Assert.All(StrokesSince(script, count), ball => Assert.Equal(brush, ball.brushtype));
            }
        }

        [Fact]
        public void EraseStampsWhiteOverThePainting()
        {
            PlayFullVersion(Erase);
        }

        private IEnumerable Erase(Script script)
        {
            yield return pad.Press(VirtualPad.Start);
            // Right sets size 3, so A's Green stroke at 400,240 reaches the pixel at 440,240.
            yield return pad.Press(VirtualPad.Right);
            yield return pad.Press(VirtualPad.A);
            Assert.Equal(Color.Green, script.Pixel(440, 240));
            int count = script.Strokes.Length;
            // The erase stroke is painted at the same cursor and size, so it whitens that same
            // pixel.
            yield return UseTool(3, 1);
            Assert.NotEmpty(StrokesSince(script, count));
            Assert.All(StrokesSince(script, count), ball => Assert.Equal((Color.White, 0), (ball.color, ball.brushtype)));
            Assert.Equal(Color.White, script.Pixel(440, 240));
        }

        [Fact]
        public void ClearKillsEveryStrokeAndFreesTheSlots()
        {
            Script.Play(Clear);
        }

        private IEnumerable Clear(Script script)
        {
            yield return pad.Press(VirtualPad.Start);
            yield return pad.Press(VirtualPad.A);
            // In the trial, one left shoulder press from tool 0 selects tool 4, and A then clears.
            yield return pad.Press(VirtualPad.LeftShoulder);
            yield return pad.Press(VirtualPad.A);
            Assert.Empty(script.Strokes);
            yield return pad.Press(VirtualPad.RightShoulder);
            yield return pad.Press(VirtualPad.X);
            // After the clear, the first new stroke takes slot 0, and the live strokes fill the
            // front of the array without gaps.
            Assert.Equal(Color.Blue, script.Paint.bluecannonBalls[0].color);
            Assert.Equal(script.Strokes, script.Paint.bluecannonBalls.Take(script.Strokes.Length));
        }

        [Fact]
        public void OnePressOfScatterJittersEachStrokeByAtMostTwentyPixels()
        {
            Script.Play(Scatter);
        }

        private IEnumerable Scatter(Script script)
        {
            yield return pad.Press(VirtualPad.Start);
            // Holding A for 40 frames at the unmoved cursor stacks about 40 strokes on 400,240.
            yield return pad.Press(VirtualPad.A, 40);
            // Two left shoulder presses in the trial step from tool 0 to tool 4 and then tool 5.
            yield return pad.Press(VirtualPad.LeftShoulder);
            yield return pad.Press(VirtualPad.LeftShoulder);
            yield return pad.Press(VirtualPad.A);
            Vector2[] moves = script.Strokes.Select(ball => ball.position - new Vector2(400, 240)).ToArray();
            Assert.All(moves, move => Assert.True(Math.Abs(move.X) <= 20 && Math.Abs(move.Y) <= 20, move.ToString()));
            // The second pass moves left and up: with forty strokes, some end up left of where they were.
            Assert.Contains(moves, move => move.X < 0);
            Assert.Contains(moves, move => move.X > 0);
        }

        [Fact]
        public void ScatterKeepsStrokesByTheTopLeftCornerInTheWindow()
        {
            Script run = Script.Play(ScatterInTheCorner);
            Assert.All(run.Strokes, ball => Assert.True(ball.position.X > 0 && ball.position.Y > 0, ball.position.ToString()));
        }

        private IEnumerable ScatterInTheCorner(Script script)
        {
            yield return pad.Press(VirtualPad.Start);
            // Sixty frames of full up-left tilt pin the cursor in the corner, so the painted
            // strokes start near 10,10.
            pad.Tilt(VirtualPad.LeftX, short.MinValue);
            pad.Tilt(VirtualPad.LeftY, short.MinValue);
            yield return 60;
            yield return pad.Press(VirtualPad.A, 40);
            yield return pad.Press(VirtualPad.LeftShoulder);
            yield return pad.Press(VirtualPad.LeftShoulder);
            yield return pad.Press(VirtualPad.A);
        }

        [Fact]
        public void SaveWritesTheDrawingAndReturnsToTheHardBrush()
        {
            // The save file may survive from an earlier test, so it is deleted first and Saved
            // reads only this run's file.
            DeleteSave();
            PlayFullVersion(Save);
        }

        private IEnumerable Save(Script script)
        {
            yield return pad.Press(VirtualPad.Start);
            yield return pad.Press(VirtualPad.Y);
            var drawing = Drawing(script.Strokes);
            // With steps of 8 - 6 = 2, the right shoulder goes 0, 7, 6, and A then saves; UseTool
            // does not step back because save returns to tool 0 by itself.
            yield return UseTool(6, -1);
            Assert.Equal(0, ChosenTool(script));
            // Tuples compare by value, so the file must hold the same strokes, in the same order,
            // as the screen had.
            Assert.Equal(drawing, Saved());
        }

        [Fact]
        public void LoadBringsBackTheLastSaveInPlaceOfTheDrawingAndKeepsItWithNoSave()
        {
            DeleteSave();
            PlayFullVersion(Load);
        }

        private IEnumerable Load(Script script)
        {
            yield return pad.Press(VirtualPad.Start);
            yield return pad.Press(VirtualPad.X);
            var drawing = Drawing(script.Strokes);
            // No save file exists yet, so load must leave the drawing untouched.
            yield return UseTool(7, -1);
            Assert.Equal(drawing, Drawing(script.Strokes));
            yield return pad.Press(VirtualPad.LeftShoulder);
            // A big drawing saved, then a smaller one saved over it.
            yield return pad.Press(VirtualPad.B, 40);
            yield return UseTool(6, -1);
            yield return UseTool(4, 1);
            yield return pad.Press(VirtualPad.Y);
            drawing = Drawing(script.Strokes);
            yield return UseTool(6, -1);
            yield return UseTool(4, 1);
            yield return pad.Press(VirtualPad.X);
            yield return UseTool(7, -1);
            Assert.Equal(0, ChosenTool(script));
            // A, still held once the drawing is back on the hard brush, may paint on it.
            Assert.Equal(drawing, Drawing(script.Strokes).Where(ball => ball.Item2 != Color.Green));
        }

        // Steps with one shoulder from the hard brush to a tool, presses A, and steps back: save and
        // load return to the hard brush by themselves.
        private static IEnumerable UseTool(int tool, int way)
        {
            // For example, UseTool(4, 1) gives 4 left shoulder presses, going 1, 2, 3, 4 in the
            // full version, and UseTool(7, -1) gives a single right shoulder press. Both counts
            // assume tool 0 is chosen when the method starts.
            int steps = way > 0 ? tool : 8 - tool;
            for (int step = 0; step < steps; step++)
            {
                yield return pad.Press(way > 0 ? VirtualPad.LeftShoulder : VirtualPad.RightShoulder);
            }
            yield return pad.Press(VirtualPad.A);
            // The tool < 6 condition skips the way back for save and load.
            for (int step = 0; step < steps && tool < 6; step++)
            {
                yield return pad.Press(way > 0 ? VirtualPad.RightShoulder : VirtualPad.LeftShoulder);
            }
        }

        [Fact]
        public void BackOpensTheQuitMenuWhereBReturnsAndAQuits()
        {
            Script run = Script.Play(Quit);
            Assert.False(run.Ended);
        }

        private IEnumerable Quit(Script script)
        {
            yield return pad.Press(VirtualPad.Start);
            yield return pad.Press(VirtualPad.Right);
            yield return pad.Press(VirtualPad.X);
            yield return pad.Press(VirtualPad.Back);
            // The quit menu shows nothing but white, and Y does not paint while it is open.
            Assert.True(script.Screen().All(pixel => pixel == Color.White));
            int count = script.Strokes.Length;
            yield return pad.Press(VirtualPad.Y);
            Assert.Equal(count, script.Strokes.Length);
            yield return pad.Press(VirtualPad.B);
            // B closes the menu: the painting screen's LightGray is back, and Y paints again.
            Assert.Equal(Color.LightGray, script.Pixel(160, 470));
            yield return pad.Press(VirtualPad.Y);
            Assert.Contains(StrokesSince(script, count), ball => ball.color == Color.Yellow);
            yield return pad.Press(VirtualPad.Back);
            // A quits, and Game.Exit ends the run during the 60-frame wait, before the script
            // finishes. Script sets Ended only when the script runs out, so the fact expects Ended
            // to be false.
            yield return pad.Press(VirtualPad.A);
            yield return 60;
        }

        [Fact]
        public void TheTrialShowsItsBannerAndTheLeftTriggerBuysNothingWhilePaintingGoesOn()
        {
            Script.Play(Trial);
        }

        private IEnumerable Trial(Script script)
        {
            yield return pad.Press(VirtualPad.Start);
            yield return pad.Press(VirtualPad.Right);
            // Forty frames of full up tilt move the cursor from 240 up to its top stop near 10.
            pad.Tilt(VirtualPad.LeftY, short.MinValue);
            yield return 40;
            pad.Tilt(VirtualPad.LeftY, 0);
            yield return pad.Press(VirtualPad.B);
            // The banner, drawn at the top in the middle, covers the stroke beneath it.
            Assert.Equal(Color.Red, script.Pixel(440, 40));
            Assert.Equal(Color.White, script.Pixel(400, 40));
            int count = script.Strokes.Length;
            // The left trigger is held while X paints, which leaves trial mode on and still adds
            // strokes.
            pad.Tilt(VirtualPad.LeftTrigger, short.MaxValue);
            yield return pad.Press(VirtualPad.X, 10);
            Assert.True(Guide.IsTrialMode);
            Assert.NotEmpty(StrokesSince(script, count));
            pad.Tilt(VirtualPad.LeftTrigger, short.MinValue);
        }

        private static void DeleteSave()
        {
            if (File.Exists(Script.SaveFile))
            {
                File.Delete(Script.SaveFile);
            }
        }

        private static (Vector2, Color, float, int)[] Drawing(GameObject[] strokes)
        {
            // Each live stroke in slot order becomes one tuple, so the result can be compared with
            // Saved.
            return strokes.Select(ball => (ball.position, ball.color, ball.size, ball.brushtype)).ToArray();
        }

        private static (Vector2, Color, float, int)[] Saved()
        {
            using (FileStream file = File.OpenRead(Script.SaveFile))
            {
                Game1.SaveGameData data = (Game1.SaveGameData)new XmlSerializer(typeof(Game1.SaveGameData)).Deserialize(file);
                // Every saved slot must be alive, so the file holds only the live strokes. The
                // arrays are read in parallel, indexed up to the length of alive.
                Assert.All(data.alive, Assert.True);
                return Enumerable.Range(0, data.alive.Length).Select(i => (data.position[i], data.color[i], data.size[i], data.brushtype[i])).ToArray();
            }
        }
    }
}
