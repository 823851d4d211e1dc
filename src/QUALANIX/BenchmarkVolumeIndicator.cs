/*
 * Shows one indicator's figures as a row of labels with two editable bound text boxes. The public
 * constructor fills every field, AlignColumns lines the children up under a set of header labels,
 * and ValidInput tells whether the bounds can be read by the two getters.
 */
using System.Windows.Forms;
using System.Drawing;

namespace QUALANIX
{
    public partial class BenchmarkVolumeIndicator : UserControl
    {
        public int id;

        /// <summary>
        /// Callers must use the full constructor, so every row starts filled in.
        /// </summary>
        private BenchmarkVolumeIndicator()
        {
            InitializeComponent();
        }

        public BenchmarkVolumeIndicator(int id, string indicator, int hospCount, float hospMean, string litRange, int lowBound, int upperBound)
        {

            InitializeComponent();
            this.id = id;
            this.IndicatorName.Text = indicator;
            this.HospCount.Text = hospCount.ToString();
            this.HospMean.Text = hospMean.ToString();
            this.LitRange.Text = litRange.ToString();
            this.LowerBound.Text = lowBound.ToString(); ;
            this.UpperBound.Text = upperBound.ToString(); ;
        }

        /// <summary>
        /// Header X values are in the parent's coordinates, so subtracting this row's own X makes
        /// them row-local: a header at 300 over a row at 12 puts the child at 288. Call it after
        /// the row is placed, because it reads this.Location.
        /// </summary>
        public void AlignColumns(Label IndicatorHeader, Label HospCountHeader, Label HospMeanHeader, Label LitRangeHeader, Label LowBoundHeader, Label UpperBoundHeader) {
            int h, x;
            h = HospCount.Location.Y;
            x = this.Location.X;
            IndicatorName.Location = new System.Drawing.Point(IndicatorHeader.Location.X - x, h);
            HospCount.Location = new System.Drawing.Point(HospCountHeader.Location.X - x, h);
            HospMean.Location = new System.Drawing.Point(HospMeanHeader.Location.X - x, h);
            LitRange.Location = new System.Drawing.Point(LitRangeHeader.Location.X - x, h);
            LowerBound.Location = new System.Drawing.Point(LowBoundHeader.Location.X - x, h);
            UpperBound.Location = new System.Drawing.Point(UpperBoundHeader.Location.X - x, h);
            h = IndicatorName.Height;
            IndicatorName.Size = new System.Drawing.Size(IndicatorHeader.Size.Width, h);
            HospCount.Size = new System.Drawing.Size(HospCountHeader.Size.Width, h);
            HospMean.Size = new System.Drawing.Size(HospMeanHeader.Size.Width, h);
            LitRange.Size = new System.Drawing.Size(LitRangeHeader.Size.Width, h);
            LowerBound.Size = new System.Drawing.Size(LowBoundHeader.Size.Width, h);
            UpperBound.Size = new System.Drawing.Size(UpperBoundHeader.Size.Width, h);
        }

        /// <summary>
        /// Both boxes must hold a whole number from -32768 to 32767: an empty box fails, and so
        /// does "99999" even though it fits MaxLength 5. It never checks that lower is at most
        /// upper.
        /// </summary>
        public bool ValidInput()
        {
            try {
                short.Parse(LowerBound.Text);
                short.Parse(UpperBound.Text);
                return true;
            } catch {
                return false;
            }
        }

        /// <summary>
        /// Throws on text that ValidInput rejects, so check that first.
        /// </summary>
        public short GetLbParmOrThrowException()
        {
            return short.Parse(LowerBound.Text);
        }

        public short GetUbParmOrThrowException()
        {
            return short.Parse(UpperBound.Text);
        }

    }
}
