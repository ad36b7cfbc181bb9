using System;
using System.Windows.Forms;
using SmartX.Controls.CustomControls;

namespace option_seria1
{
    /// <summary>
    /// Own IV of a base asset: the smile (samt, betta, lambda, clamped to min..max) that
    /// post.QuoteUpdate prices its options off while it is started.
    /// </summary>
    public partial class Form11 : Form
    {
        readonly string ba;

        public Form11(string ba)
        {
            InitializeComponent();
            this.ba = ba;
            Text = L.T("Своя IV: ") + ba;
            Volat v = Array.Find(option_seria1.tVolat, x => x != null && x.name == ba)
                ?? new Volat { samt = "30", betta = "0", lambda = "0", min = "5", max = "100" };
            numericSamt.Value = Convert.ToDecimal(v.samt);
            numericBetta.Value = Convert.ToDecimal(v.betta);
            numericLambda.Value = Convert.ToDecimal(v.lambda);
            numericMin.Value = Convert.ToDecimal(v.min);
            numericMax.Value = Convert.ToDecimal(v.max);
            checkStart.Checked = v.start;
        }

        /// <summary>
        /// The i-th base asset so set takes tVolat[i]; bVolat[name] is its start flag.
        /// </summary>
        private void buttonOk_Click(object sender, EventArgs e)
        {
            int i = Array.FindIndex(option_seria1.tVolat, x => x != null && x.name == ba);
            if (i < 0) i = option_seria1.bVolat.Count;
            option_seria1.tVolat[i] = new Volat
            {
                name = ba, start = checkStart.Checked, samt = numericSamt.Value.ToString(), betta = numericBetta.Value.ToString(),
                lambda = numericLambda.Value.ToString(), min = numericMin.Value.ToString(), max = numericMax.Value.ToString()
            };
            option_seria1.bVolat[ba] = checkStart.Checked;
            Close();
        }
    }
}
