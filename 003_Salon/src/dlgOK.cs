/*
 * A small notice dialog of the card payment forms: shows StrInformation and closes with OK.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Salon
{
    /// <summary>
    /// With no control box and no CancelButton set, the OK button or the Enter key is the only way
    /// to close this dialog.
    /// </summary>
    public class dlgOK : Form
    {
        private Label lblInformation = new Label();
        private Button btnOK = new Button();

        /// <summary>
        /// Passes straight through to the label, so set it before ShowDialog; long text wraps
        /// inside the 460 by 120 label area.
        /// </summary>
        public string StrInformation
        {
            get { return lblInformation.Text; }
            set { lblInformation.Text = value; }
        }

        public dlgOK()
        {
            Text = "Information";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            ControlBox = false;
            ClientSize = new Size(480, 200);

            lblInformation.Font = new Font("Arial", 14, FontStyle.Bold);
            lblInformation.TextAlign = ContentAlignment.MiddleCenter;
            lblInformation.SetBounds(10, 10, 460, 120);

            btnOK.Text = "OK";
            btnOK.Font = new Font("Arial", 14, FontStyle.Bold);
            btnOK.SetBounds(180, 140, 120, 45);
            // The button's DialogResult closes the modal dialog with OK, so no click handler is
            // needed.
            btnOK.DialogResult = DialogResult.OK;

            Controls.Add(lblInformation);
            Controls.Add(btnOK);
            AcceptButton = btnOK;
        }
    }
}
