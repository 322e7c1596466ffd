using System;
using System.Windows.Forms;

namespace SpectrumBarView.Example
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            var form = new Form { Text = "SpectrumBarView example", Width = 420 };
            var view = new SpectrumBarView { Left = 10, Top = 10, Width = form.ClientSize.Width - 20 };
            // The control comes with AutoSize on, which keeps anchors from stretching it; off, the
            // scale widens with the window and the control repaints on the resize.
            view.AutoSize = false;
            view.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            view.SampleRate = 44100;
            view.FftWindow = 1024;
            view.SetMinMaxDb(-100, 0);

            // A -80 dB floor with three peaks (bin, dB below 0) that this program makes up itself.
            var data = new byte[512];
            int[,] peaks = { { 40, 10 }, { 150, 25 }, { 300, 40 } };
            for (int bin = 0; bin < data.Length; bin++)
            {
                double level = 80;
                for (int p = 0; p < peaks.GetLength(0); p++)
                {
                    double d = (bin - peaks[p, 0]) / 6.0;
                    level = Math.Min(level, 80 - (80 - peaks[p, 1]) * Math.Exp(-d * d));
                }
                data[bin] = (byte)level;
            }
            view.Data = data;
            view.CurrentCursor = 40;

            form.Controls.Add(view);
            form.ClientSize = new System.Drawing.Size(form.ClientSize.Width, view.Height + 20);
            Application.Run(form);
        }
    }
}
