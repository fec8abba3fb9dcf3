using System.Drawing;
using System.Windows.Forms;

namespace Salon
{
    /// <summary>
    /// The Utility dialog of the management window. Its caller only opens it; no file tells what
    /// it holds, so it is an empty dialog that the user closes.
    /// </summary>
    public class dlgUtility : Form
    {
        public dlgUtility()
        {
            Text = "Utility";
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(420, 300);
        }
    }
}
