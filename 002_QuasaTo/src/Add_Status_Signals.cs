using System.Windows.Forms;

namespace QuasaTo
{
    /// <summary>The Status Window's Add Signal dialog. (Being written: issue 6.)</summary>
    public class Add_Status_Signals : Form
    {
        private readonly MainForm mainForm;

        public Add_Status_Signals(MainForm mainForm)
        {
            this.mainForm = mainForm;
        }
    }
}
