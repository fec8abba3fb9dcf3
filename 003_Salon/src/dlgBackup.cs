using System;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;
using SalonDB;

namespace Salon
{
    /// <summary>
    /// The database backup dialog that the menus' Close and the database window open. The callers
    /// first make sure today's weekday folder exists under the backup location; this dialog then
    /// writes a full backup of the salon database into that folder, one file per weekday that is
    /// overwritten a week later, and closes. A failure is shown and the dialog closes with Abort.
    /// </summary>
    public class dlgBackup : Form
    {
        private readonly Label lblStatus = new Label();

        public dlgBackup()
        {
            Text = "Backup";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            ControlBox = false;
            ClientSize = new Size(420, 120);
            lblStatus.Dock = DockStyle.Fill;
            lblStatus.TextAlign = ContentAlignment.MiddleCenter;
            lblStatus.Font = new Font(FontFamily.GenericSansSerif, 14F);
            lblStatus.Text = "Backing up the database...";
            Controls.Add(lblStatus);
            Shown += dlgBackup_Shown;
        }

        /// <summary>
        /// The backup file of the given day: [backup location]\[English weekday]\[database].bak
        /// </summary>
        private static string BackupFileName(DateTime day)
        {
            return Global.DB_Backup_Location + "\\" + day.DayOfWeek.ToString() + "\\" + Global.DB_NAME + "." + Global.DbBackupFileExtendName;
        }

        private void dlgBackup_Shown(object sender, EventArgs e)
        {
            lblStatus.Refresh();
            try
            {
                string fileName = BackupFileName(DateTime.Now);
                using (SqlConnection conn = new SqlConnection(Global.DB_REMOTE_CONNECT_INFO))
                {
                    // WITH INIT overwrites last week's backup set in the file instead of appending.
                    SqlCommand cmd = new SqlCommand("BACKUP DATABASE @dbName TO DISK = @fileName WITH INIT", conn);
                    cmd.Parameters.AddWithValue("@dbName", Global.DB_NAME);
                    cmd.Parameters.AddWithValue("@fileName", fileName);
                    cmd.CommandTimeout = 0;
                    conn.Open();
                    cmd.ExecuteNonQuery();
                }
                DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Backup Error!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                DialogResult = DialogResult.Abort;
            }
            Close();
        }
    }
}
