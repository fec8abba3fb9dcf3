namespace Salon
{
    partial class WaitForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WaitForm));
            this.panel1 = new System.Windows.Forms.Panel();
            this.Info5 = new System.Windows.Forms.Label();
            this.Info4 = new System.Windows.Forms.Label();
            this.Info3 = new System.Windows.Forms.Label();
            this.Info2 = new System.Windows.Forms.Label();
            this.Info1 = new System.Windows.Forms.Label();
            this.Info0 = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.White;
            this.panel1.Controls.Add(this.Info5);
            this.panel1.Controls.Add(this.Info4);
            this.panel1.Controls.Add(this.Info3);
            this.panel1.Controls.Add(this.Info2);
            this.panel1.Controls.Add(this.Info1);
            this.panel1.Controls.Add(this.Info0);
            this.panel1.Controls.Add(this.pictureBox1);
            this.panel1.Location = new System.Drawing.Point(14, 17);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(557, 218);
            this.panel1.TabIndex = 1;
            // 
            // Info5
            // 
            this.Info5.Font = new System.Drawing.Font("Microsoft Sans Serif", 30F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Info5.ForeColor = System.Drawing.Color.DarkMagenta;
            this.Info5.Location = new System.Drawing.Point(214, 102);
            this.Info5.Name = "Info5";
            this.Info5.Size = new System.Drawing.Size(250, 60);
            this.Info5.TabIndex = 12;
            this.Info5.Text = ".....................";
            // 
            // Info4
            // 
            this.Info4.Font = new System.Drawing.Font("Microsoft Sans Serif", 30F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Info4.ForeColor = System.Drawing.Color.DarkMagenta;
            this.Info4.Location = new System.Drawing.Point(214, 102);
            this.Info4.Name = "Info4";
            this.Info4.Size = new System.Drawing.Size(160, 60);
            this.Info4.TabIndex = 11;
            this.Info4.Text = "..............";
            // 
            // Info3
            // 
            this.Info3.Font = new System.Drawing.Font("Microsoft Sans Serif", 30F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Info3.ForeColor = System.Drawing.Color.DarkMagenta;
            this.Info3.Location = new System.Drawing.Point(214, 102);
            this.Info3.Name = "Info3";
            this.Info3.Size = new System.Drawing.Size(115, 60);
            this.Info3.TabIndex = 10;
            this.Info3.Text = ".......";
            // 
            // Info2
            // 
            this.Info2.Font = new System.Drawing.Font("Microsoft Sans Serif", 30F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Info2.ForeColor = System.Drawing.Color.DarkMagenta;
            this.Info2.Location = new System.Drawing.Point(214, 102);
            this.Info2.Name = "Info2";
            this.Info2.Size = new System.Drawing.Size(85, 60);
            this.Info2.TabIndex = 9;
            this.Info2.Text = "....";
            // 
            // Info1
            // 
            this.Info1.AllowDrop = true;
            this.Info1.Font = new System.Drawing.Font("Microsoft Sans Serif", 30F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Info1.ForeColor = System.Drawing.Color.DarkMagenta;
            this.Info1.Location = new System.Drawing.Point(214, 102);
            this.Info1.Name = "Info1";
            this.Info1.Size = new System.Drawing.Size(50, 60);
            this.Info1.TabIndex = 6;
            this.Info1.Text = "..";
            this.Info1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // Info0
            // 
            this.Info0.AllowDrop = true;
            this.Info0.Font = new System.Drawing.Font("Microsoft Sans Serif", 20F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Info0.Location = new System.Drawing.Point(158, 21);
            this.Info0.Name = "Info0";
            this.Info0.Size = new System.Drawing.Size(354, 82);
            this.Info0.TabIndex = 8;
            this.Info0.Text = "Creditcard Is Processing, Please Wait";
            this.Info0.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // pictureBox1
            // 
            this.pictureBox1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(20, 27);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(94, 79);
            this.pictureBox1.TabIndex = 7;
            this.pictureBox1.TabStop = false;
            // 
            // WaitForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.DarkMagenta;
            this.ClientSize = new System.Drawing.Size(588, 253);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "WaitForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "WaitForm";
            this.Load += new System.EventHandler(this.WaitForm_Load);
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label Info5;
        private System.Windows.Forms.Label Info4;
        private System.Windows.Forms.Label Info3;
        private System.Windows.Forms.Label Info2;
        private System.Windows.Forms.Label Info1;
        public System.Windows.Forms.Label Info0;
        private System.Windows.Forms.PictureBox pictureBox1;
    }
}
