/*
 * Shows a borderless, always-on-top wait form whose row of dots grows once per second. On load it
 * starts a one-second timer. Each tick makes exactly one of the five dot labels visible, and they
 * all sit at the same spot. The timer is stopped and disposed when the form closes.
 */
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
            // dotStep cycles 1→2→3→4→5→1 and shows Info1 through Info5 in turn. Because each label
            // holds a longer dot run, the dots seem to grow and then restart.
            if (dotStep == 1)
            {
                Info1.Visible = true;
                Info2.Visible = false;
                Info3.Visible = false;
                Info4.Visible = false;
                Info5.Visible = false;
                dotStep = 2;
            }
            else if (dotStep == 2)
            {
                Info1.Visible = false;
                Info2.Visible = true;
                Info3.Visible = false;
                Info4.Visible = false;
                Info5.Visible = false;
                dotStep = 3;
            }
            else if (dotStep == 3)
            {
                Info1.Visible = false;
                Info2.Visible = false;
                Info3.Visible = true;
                Info4.Visible = false;
                Info5.Visible = false;
                dotStep = 4;
            }
            else if (dotStep == 4)
            {
                Info1.Visible = false;
                Info2.Visible = false;
                Info3.Visible = false;
                Info4.Visible = true;
                Info5.Visible = false;
                dotStep = 5;
            }
            else if (dotStep == 5)
            {
                Info1.Visible = false;
                Info2.Visible = false;
                Info3.Visible = false;
                Info4.Visible = false;
                Info5.Visible = true;
                dotStep = 1;
            }
        }


        /// <summary>
        /// Starts at 1, so the first tick shows the shortest dot run.
        /// </summary>
        int dotStep = 1;

        private void WaitForm_Load(object sender, EventArgs e)
        {
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
            timer.Interval = 1000;
            timer.Tick += new EventHandler(timer_Tick);
            timer.Enabled = true;
            // The lambda captures the local timer, so closing the form stops it and frees it.
            this.FormClosed += (s, args) => { timer.Stop(); timer.Dispose(); };
        }
    }
}
