using System.Windows.Forms;

namespace QuasaTo
{
    /// <summary>Edit > Port Settings. (Being written: issue 4.)</summary>
    public class Port_Settings : Form
    {
        private readonly MainForm mainForm;

        public Port_Settings(MainForm mainForm)
        {
            this.mainForm = mainForm;
        }
    }
}
