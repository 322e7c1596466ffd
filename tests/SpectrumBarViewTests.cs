/*
 * Tests for the spectrum control that set it up directly or host it on a shown form, render it to
 * a bitmap with DrawToBitmap and check exact pixel colours at positions worked out from the dB
 * scale and bin rows. Create builds a small, fully set control. Render, Is and Count read its
 * pixels. OnShownForm supplies a control whose form is shown and has pumped its messages.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace SpectrumBarView.Tests
{
    public class SpectrumBarViewTests
    {
        /// <summary>
        /// The dark fill that every pixel off the grid, trace, cursor and labels is expected to
        /// have.
        /// </summary>
        static readonly Color Background = Color.FromArgb(255, 0, 20, 10);

        // A control as a host sets it up: 8 bins, -100..0 dB over 108 pixels, so level v (-v dB) lies at x = 5 + v.
        static SpectrumBarView Create(byte[] data, int cursor, int minDb = -100, int maxDb = 0)
        {
            var view = new SpectrumBarView { SampleRate = 44100, FftWindow = 16, Width = 108 };
            view.SetMinMaxDb(minDb, maxDb);
            view.Data = data;
            view.CurrentCursor = cursor;
            return view;
        }

        static Bitmap Render(Control view)
        {
            var bitmap = new Bitmap(view.Width, view.Height);
            view.DrawToBitmap(bitmap, new Rectangle(0, 0, view.Width, view.Height));
            return bitmap;
        }

        /// <summary>
        /// Compares ARGB values because Color equality also compares names, so a named colour never
        /// equals the same pixel read back from a bitmap.
        /// </summary>
        static bool Is(Bitmap b, int x, int y, Color c) => b.GetPixel(x, y).ToArgb() == c.ToArgb();

        static int Count(Bitmap b, Color c)
        {
            int n = 0;
            for (int x = 0; x < b.Width; x++)
                for (int y = 0; y < b.Height; y++)
                    if (Is(b, x, y, c)) n++;
            return n;
        }

        /// <summary>
        /// Eight distinct levels, one per bin of Create's 16-point window; for example bin 3 holds
        /// 47, so it lies at x = 52 and reads -47 dB.
        /// </summary>
        static readonly byte[] Levels = { 33, 37, 43, 47, 53, 57, 63, 67 };

        static void OnShownForm(Action<SpectrumBarView> check)
        {
            using (var form = new Form())
            {
                var view = new SpectrumBarView();
                form.Controls.Add(view);
                form.Show();
                // Pumps the pending messages so the control is created and laid out before the
                // check runs; disposing the form also disposes the view.
                Application.DoEvents();
                check(view);
            }
        }

        [Fact]
        public void HostedOnAFormPaintsItsDarkBackground()
        {
            OnShownForm(view =>
            {
                using (var b = Render(view))
                    Assert.True(Is(b, view.Width / 2, view.Height / 2, Background));
                // DoubleBuffered is protected, so it is read through reflection.
                Assert.True((bool)typeof(Control).GetProperty("DoubleBuffered", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(view));
            });
        }

        [Fact]
        public void FftWindowSetsBinCountAndHeight()
        {
            var view = new SpectrumBarView { FftWindow = 1024 };
            // 552 is 512 rows, one per bin of a 1024-point window, plus 40.
            Assert.Equal(552, view.Height);
            Assert.Equal(1024, view.FftWindow);
        }

        [Fact]
        public void GridLineEveryTenDbWithHigherLevelsToTheLeft()
        {
            // -95..0 dB over 95 pixels, a span that is no multiple of 10, so a mirrored scale would show.
            var view = Create(null, 0, -95, 0);
            view.Width = 103;
            using (var b = Render(view))
            {
                for (int db = 0; db <= 90; db += 10)
                    Assert.True(Is(b, 5 + db, 40, Color.LightGreen), "grid line at -" + db + " dB");
                // At x = 10, which is -5 dB, there is no grid line, so the lines are spaced from 0
                // dB downward.
                Assert.True(Is(b, 10, 40, Background));
            }
        }

        [Fact]
        public void NoGridNorTraceWhenMaxIsNotAboveMin()
        {
            // Min equal to max leaves every pixel background, even with data and a cursor set.
            using (var b = Render(Create(Levels, 3, -50, -50)))
                Assert.Equal(b.Width * b.Height, Count(b, Background));
        }

        [Fact]
        public void TraceJoinsEachBinsLevelOnItsRow()
        {
            // Bin i sits on row 28 - i; bin 1 at level 37 gives pixel (42, 27).
            using (var b = Render(Create(Levels, 0)))
                for (int i = 1; i < Levels.Length; i++)
                    Assert.True(Is(b, 5 + Levels[i], 8 - i + 20, Color.GreenYellow), "bin " + i);
        }

        [Fact]
        public void CursorDrawsLineDotAndLabelsOnItsBin()
        {
            using (var b = Render(Create(Levels, 3)))
            {
                // Bin 3 gives row 25 and x = 52; the red dot reaches two pixels to its left.
                int y = 8 - 3 + 20, x = 5 + Levels[3];
                Assert.True(Is(b, x - 2, y, Color.Red));
                var between = Enumerable.Range(96, 9);
                Assert.Contains(between, px => Is(b, px, y, Color.LightGray));
                Assert.Contains(between, px => Is(b, px, y, Background)); // dotted
                // The white labels, "8268 HZ" above the line and "-47 dB" below it, at the left edge.
                foreach (int row in new[] { y - 10, y + 5 })
                    Assert.Contains(Enumerable.Range(0, 30), px => Math.Min(b.GetPixel(px, row).R, b.GetPixel(px, row).B) > 150);
            }
        }

        [Theory]
        [InlineData(0)]
        [InlineData(8)]
        public void CursorOutsideTheDataDrawsNoDot(int cursor)
        {
            using (var b = Render(Create(Levels, cursor)))
                Assert.Equal(0, Count(b, Color.Red));
        }

        [Fact]
        public void FrequencyPerBinIsSampleRateOverWindow()
        {
            // 44100 / 1024 = 43.0664, checked to three decimals.
            Assert.Equal(43.066f, new SpectrumBarView { SampleRate = 44100, FftWindow = 1024 }.FreqHzPerBin(), 3);
        }

        [Fact]
        public void ResizeAfterLoadInvalidates()
        {
            OnShownForm(view =>
            {
                int invalidated = 0;
                view.Invalidated += (s, e) => invalidated++;
                view.Width += 20;
                Assert.True(invalidated > 0);
            });
        }
    }
}
