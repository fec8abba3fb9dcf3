using System;
using System.Windows.Forms;

namespace Salon
{
    public partial class WaitForm : Form
    {
        public WaitForm()
        {
            InitializeComponent();

            this.TopMost = true;
        }

        public void timer_Tick(object sender, EventArgs e)
        {
            if (flag == 1)
            {
                Info1.Visible = true;
                Info2.Visible = false;
                Info3.Visible = false;
                Info4.Visible = false;
                Info5.Visible = false;
                flag = 2;
            }
            else if (flag == 2)
            {
                Info1.Visible = false;
                Info2.Visible = true;
                Info3.Visible = false;
                Info4.Visible = false;
                Info5.Visible = false;
                flag = 3;
            }
            else if (flag == 3)
            {
                Info1.Visible = false;
                Info2.Visible = false;
                Info3.Visible = true;
                Info4.Visible = false;
                Info5.Visible = false;
                flag = 4;
            }
            else if (flag == 4)
            {
                Info1.Visible = false;
                Info2.Visible = false;
                Info3.Visible = false;
                Info4.Visible = true;
                Info5.Visible = false;
                flag = 5;
            }
            else if (flag == 5)
            {
                Info1.Visible = false;
                Info2.Visible = false;
                Info3.Visible = false;
                Info4.Visible = false;
                Info5.Visible = true;
                flag = 1;
            }
        }


        int flag = 1;

        private void WaitForm_Load(object sender, EventArgs e)
        {
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
            timer.Interval = 1000;
            timer.Tick += new EventHandler(timer_Tick);
            timer.Enabled = true;
            this.FormClosed += (s, args) => { timer.Stop(); timer.Dispose(); };
        }
    }
}
