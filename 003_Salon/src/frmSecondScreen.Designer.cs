namespace Salon
{
    partial class frmSecondScreen
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.timerSlide = new System.Windows.Forms.Timer(this.components);
            this.tlSecondScreen = new System.Windows.Forms.TableLayoutPanel();
            this.plLabelTop = new System.Windows.Forms.Panel();
            this.lTop = new System.Windows.Forms.Label();
            this.plLabelBottom = new System.Windows.Forms.Panel();
            this.lBottom = new System.Windows.Forms.Label();
            this.timerScroll = new System.Windows.Forms.Timer(this.components);
            this.plPicture = new System.Windows.Forms.Panel();
            this.picSlide = new System.Windows.Forms.PictureBox();
            this.tlSecondScreen.SuspendLayout();
            this.plLabelTop.SuspendLayout();
            this.plLabelBottom.SuspendLayout();
            this.plPicture.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picSlide)).BeginInit();
            this.SuspendLayout();
            // 
            // timerSlide
            // 
            this.timerSlide.Enabled = true;
            this.timerSlide.Interval = 3000;
            this.timerSlide.Tick += new System.EventHandler(this.timerSlide_Tick);
            // 
            // tlSecondScreen
            // 
            this.tlSecondScreen.ColumnCount = 1;
            this.tlSecondScreen.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlSecondScreen.Controls.Add(this.plLabelTop, 0, 0);
            this.tlSecondScreen.Controls.Add(this.plLabelBottom, 0, 2);
            this.tlSecondScreen.Controls.Add(this.plPicture, 0, 1);
            this.tlSecondScreen.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlSecondScreen.Location = new System.Drawing.Point(0, 0);
            this.tlSecondScreen.Name = "tlSecondScreen";
            this.tlSecondScreen.RowCount = 3;
            this.tlSecondScreen.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlSecondScreen.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlSecondScreen.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlSecondScreen.Size = new System.Drawing.Size(1024, 768);
            this.tlSecondScreen.TabIndex = 0;
            // 
            // plLabelTop
            // 
            this.plLabelTop.BackColor = System.Drawing.Color.White;
            this.plLabelTop.Controls.Add(this.lTop);
            this.plLabelTop.Dock = System.Windows.Forms.DockStyle.Fill;
            this.plLabelTop.Location = new System.Drawing.Point(0, 0);
            this.plLabelTop.Margin = new System.Windows.Forms.Padding(0);
            this.plLabelTop.Name = "plLabelTop";
            this.plLabelTop.Size = new System.Drawing.Size(1024, 60);
            this.plLabelTop.TabIndex = 3;
            // 
            // lTop
            // 
            this.lTop.AutoSize = true;
            this.lTop.BackColor = System.Drawing.Color.White;
            this.lTop.Font = new System.Drawing.Font("Microsoft Sans Serif", 25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lTop.Location = new System.Drawing.Point(6, 9);
            this.lTop.Name = "lTop";
            this.lTop.Size = new System.Drawing.Size(455, 39);
            this.lTop.TabIndex = 0;
            this.lTop.Text = "Hello Buy one get one free!";
            this.lTop.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // plLabelBottom
            // 
            this.plLabelBottom.BackColor = System.Drawing.Color.White;
            this.plLabelBottom.Controls.Add(this.lBottom);
            this.plLabelBottom.Dock = System.Windows.Forms.DockStyle.Fill;
            this.plLabelBottom.Location = new System.Drawing.Point(0, 708);
            this.plLabelBottom.Margin = new System.Windows.Forms.Padding(0);
            this.plLabelBottom.Name = "plLabelBottom";
            this.plLabelBottom.Size = new System.Drawing.Size(1024, 60);
            this.plLabelBottom.TabIndex = 4;
            // 
            // lBottom
            // 
            this.lBottom.AutoSize = true;
            this.lBottom.BackColor = System.Drawing.Color.White;
            this.lBottom.Font = new System.Drawing.Font("Microsoft Sans Serif", 25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lBottom.Location = new System.Drawing.Point(3, 11);
            this.lBottom.Margin = new System.Windows.Forms.Padding(0);
            this.lBottom.Name = "lBottom";
            this.lBottom.Size = new System.Drawing.Size(455, 39);
            this.lBottom.TabIndex = 1;
            this.lBottom.Text = "Hello Buy one get one free!";
            this.lBottom.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // timerScroll
            // 
            this.timerScroll.Interval = 20;
            this.timerScroll.Tick += new System.EventHandler(this.timerScroll_Tick);
            // 
            // plPicture
            // 
            this.plPicture.Controls.Add(this.picSlide);
            this.plPicture.Dock = System.Windows.Forms.DockStyle.Fill;
            this.plPicture.Location = new System.Drawing.Point(0, 60);
            this.plPicture.Margin = new System.Windows.Forms.Padding(0);
            this.plPicture.Name = "plPicture";
            this.plPicture.Size = new System.Drawing.Size(1024, 648);
            this.plPicture.TabIndex = 5;
            // 
            // picSlide
            // 
            this.picSlide.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.picSlide.Dock = System.Windows.Forms.DockStyle.Fill;
            this.picSlide.Location = new System.Drawing.Point(0, 0);
            this.picSlide.Margin = new System.Windows.Forms.Padding(0);
            this.picSlide.Name = "picSlide";
            this.picSlide.Size = new System.Drawing.Size(1024, 648);
            this.picSlide.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picSlide.TabIndex = 1;
            this.picSlide.TabStop = false;
            // 
            // frmSecondScreen
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1024, 768);
            this.ControlBox = false;
            this.Controls.Add(this.tlSecondScreen);
            this.Cursor = System.Windows.Forms.Cursors.Default;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "frmSecondScreen";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "frmSecondScreen";
            this.Load += new System.EventHandler(this.frmSecondScreen_Load);
            this.tlSecondScreen.ResumeLayout(false);
            this.plLabelTop.ResumeLayout(false);
            this.plLabelTop.PerformLayout();
            this.plLabelBottom.ResumeLayout(false);
            this.plLabelBottom.PerformLayout();
            this.plPicture.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picSlide)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Timer timerSlide;
        private System.Windows.Forms.TableLayoutPanel tlSecondScreen;
        private System.Windows.Forms.Timer timerScroll;
        private System.Windows.Forms.Panel plLabelTop;
        private System.Windows.Forms.Label lTop;
        private System.Windows.Forms.Panel plLabelBottom;
        private System.Windows.Forms.Label lBottom;
        private System.Windows.Forms.Panel plPicture;
        private System.Windows.Forms.PictureBox picSlide;
    }
}
