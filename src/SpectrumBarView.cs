/*
 * Draws a spectrum as a vertical line plot: frequency bins run up the control and level in dB runs
 * across it, over a dB grid. The caller sets the dB range with SetMinMaxDb, the bin count and
 * height through FftWindow, SampleRate and Data. Each paint draws the grid first because DrawGrid
 * computes m_pixelsPerDb, which DrawData then uses through DbDataToX. CurrentCursor picks one bin
 * to mark with its frequency and level.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace SpectrumBarView
{
    public partial class SpectrumBarView : UserControl
    {
        int m_sampleRate;

        int m_bins;
        
        int m_pixelsPerBin = 1;
        public SpectrumBarView()
        {
            InitializeComponent();
            // Each paint clears and redraws everything, so double buffering avoids flicker.
            DoubleBuffered = true;

            m_cursorHLinePen.DashStyle = DashStyle.Dot;
        }

        private void SpectrumBarView_Load(object sender, EventArgs e)
        {
            Resize += new EventHandler(SpectrumBarView_Resize);
        }

        void SpectrumBarView_Resize(object sender, EventArgs e)
        {
            Invalidate();
        }

        /// <summary>
        /// One byte per bin; the byte is negated to give dB, so 30 plots as -30 dB.
        /// </summary>
        byte[] m_data;

        int m_minDb;
        int m_maxDb;

        Font m_textFont = new Font("Arial", 8);
        SolidBrush m_textBrush = new SolidBrush(Color.White);
        StringFormat m_textFormat = new StringFormat(StringFormatFlags.DirectionVertical);

        Pen m_gridPen = new Pen(Color.LightGreen);

        const int GRID_SPACE_DB = 10;

        const int LEFT_PAD = 5;
        const int RIGHT_PAD = 3;
        const int TOP_MARGIN = 20;
        const int BOTTOM_MARGIN = 20;

        /// <summary>
        /// Only valid after DrawGrid has run in the current paint.
        /// </summary>
        float m_pixelsPerDb;

        Pen m_barPen = new Pen(Color.GreenYellow);
        
        SolidBrush m_cursorBrush = new SolidBrush(Color.Red);
        Pen m_cursorHLinePen = new Pen(Color.LightGray);

        int m_currentCursorBin = 0;

        StringFormat m_cursorTextFormat = new StringFormat();

        public void SetMinMaxDb(int minDb, int MaxDb)
        {
            m_minDb = minDb;
            m_maxDb = MaxDb;
        }

        public byte[] Data
        {
            get { return m_data; }
            set { m_data = value; }
        }
               

        public int CurrentCursor
        {
            get { return m_currentCursorBin; }
            set { m_currentCursorBin = value; }
        }


        public int FftWindow
        {
            get { return m_bins * 2; }
            set
            {
                // For example, 512 gives 256 bins and a height of 20 + 256 + 20 = 296 pixels; odd
                // values truncate.
                m_bins = value / 2;
                Height = TOP_MARGIN + (m_bins * m_pixelsPerBin) + BOTTOM_MARGIN;
            }
        }

        public int SampleRate
        {
            get { return m_sampleRate; }
            set { m_sampleRate = value; }
        }
        

        void DrawGrid(PaintEventArgs e)
        {
            // For example, a width of 108 with a range of -100 to 0 dB gives 100 / 100 = 1 pixel
            // per dB.
            m_pixelsPerDb = (float)(this.Width - LEFT_PAD - RIGHT_PAD) / (m_maxDb - m_minDb);

            
            for (int i = m_minDb; i <= m_maxDb; i++)
            {
                // Marks only multiples of 10; negative values such as -40 also give a remainder of
                // 0.
                if (i % GRID_SPACE_DB == 0)
                {                    
                    // Higher levels plot further left: -100 dB lands at x = 105 and 0 dB at x = 5
                    // in the example above.
                    int x = this.Width - RIGHT_PAD - (int)((i - m_minDb) * m_pixelsPerDb);

                    e.Graphics.DrawLine(m_gridPen, x, 0, x, this.Height);

                    string label = string.Format("{0} dB", i);

                    e.Graphics.DrawString(label, m_textFont, m_textBrush, x, 2, m_textFormat);   
                }                
            }
        }

        int DbDataToX(byte v)
        {
            // Bytes 0 to 255 map to 0 to -255 dB.
            int dbValue = -1 * v;

            return this.Width - RIGHT_PAD - (int)((dbValue - m_minDb) * m_pixelsPerDb);
        }

        void DrawData(PaintEventArgs e)
        {
            if (m_data != null && m_data.Length > 1)
            {
                // Starts at 1 because each segment joins the previous bin to this one.
                for (int i = 1; i < m_data.Length; i++)
                {
                    int x = DbDataToX(m_data[i]);

                    // Higher bins sit higher: bin m_bins is at TOP_MARGIN, and bin 1 is lowest.
                    int y = ((m_bins - i) * m_pixelsPerBin) + TOP_MARGIN;

                    // The segment runs from the previous bin, one bin lower at y + m_pixelsPerBin,
                    // to this bin.
                    e.Graphics.DrawLine(m_barPen, DbDataToX(m_data[i - 1]), y + m_pixelsPerBin, x, y);

                    if (i == m_currentCursorBin)
                    {
                        e.Graphics.DrawLine(m_cursorHLinePen, 0, y, Width - 1, y);

                        e.Graphics.FillEllipse(m_cursorBrush, x - 3, y - 3, 6, 6);

                        // The frequency is bin × rate / window. At 48000 Hz with a window of 512,
                        // bin 10 gives 937.5 Hz, shown as 937.
                        string fLabel = string.Format("{0} HZ", (int)(FreqHzPerBin() * m_currentCursorBin));
                        e.Graphics.DrawString(fLabel, m_textFont, m_textBrush, 0, y - 15, m_cursorTextFormat);

                        string dbLabel = string.Format("{0} dB",m_data[m_currentCursorBin]*-1);
                        e.Graphics.DrawString(dbLabel, m_textFont, m_textBrush, 0, y, m_cursorTextFormat);
                    }
                }
            }
        }

        public float FreqHzPerBin()
        {
            return (float)m_sampleRate / (m_bins * 2);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.Clear(Color.FromArgb(255, 0, 20, 10));

            // Requiring max > min keeps the divisor in DrawGrid positive and non-zero.
            if (m_maxDb > m_minDb)
            {
                DrawGrid(e);
                DrawData(e);
            }

            base.OnPaint(e);
        }
    }
}
