namespace Salon
{
    partial class dlgPaymentSP30Void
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
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel4 = new System.Windows.Forms.Panel();
            this.txtTrNo = new System.Windows.Forms.TextBox();
            this.lblRefNum = new System.Windows.Forms.Label();
            this.btnCancel = new System.Windows.Forms.Button();
            this.txtPay = new System.Windows.Forms.TextBox();
            this.btnBack = new System.Windows.Forms.Button();
            this.btnReturn = new System.Windows.Forms.Button();
            this.b3 = new System.Windows.Forms.Button();
            this.btnCharge = new System.Windows.Forms.Button();
            this.b6 = new System.Windows.Forms.Button();
            this.b9 = new System.Windows.Forms.Button();
            this.b00 = new System.Windows.Forms.Button();
            this.b2 = new System.Windows.Forms.Button();
            this.b5 = new System.Windows.Forms.Button();
            this.b8 = new System.Windows.Forms.Button();
            this.b0 = new System.Windows.Forms.Button();
            this.b1 = new System.Windows.Forms.Button();
            this.b4 = new System.Windows.Forms.Button();
            this.b7 = new System.Windows.Forms.Button();
            this.panel1.SuspendLayout();
            this.panel4.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(226)))), ((int)(((byte)(239)))), ((int)(((byte)(252)))));
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.panel4);
            this.panel1.Location = new System.Drawing.Point(7, 10);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(895, 690);
            this.panel1.TabIndex = 4;
            // 
            // panel4
            // 
            this.panel4.BackColor = System.Drawing.Color.WhiteSmoke;
            this.panel4.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel4.Controls.Add(this.txtTrNo);
            this.panel4.Controls.Add(this.lblRefNum);
            this.panel4.Controls.Add(this.btnCancel);
            this.panel4.Controls.Add(this.txtPay);
            this.panel4.Controls.Add(this.btnBack);
            this.panel4.Controls.Add(this.btnReturn);
            this.panel4.Controls.Add(this.b3);
            this.panel4.Controls.Add(this.btnCharge);
            this.panel4.Controls.Add(this.b6);
            this.panel4.Controls.Add(this.b9);
            this.panel4.Controls.Add(this.b00);
            this.panel4.Controls.Add(this.b2);
            this.panel4.Controls.Add(this.b5);
            this.panel4.Controls.Add(this.b8);
            this.panel4.Controls.Add(this.b0);
            this.panel4.Controls.Add(this.b1);
            this.panel4.Controls.Add(this.b4);
            this.panel4.Controls.Add(this.b7);
            this.panel4.Location = new System.Drawing.Point(28, 27);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(831, 631);
            this.panel4.TabIndex = 24;
            // 
            // txtTrNo
            // 
            this.txtTrNo.Enabled = false;
            this.txtTrNo.Font = new System.Drawing.Font("Microsoft Sans Serif", 40F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtTrNo.Location = new System.Drawing.Point(46, 50);
            this.txtTrNo.Name = "txtTrNo";
            this.txtTrNo.ReadOnly = true;
            this.txtTrNo.Size = new System.Drawing.Size(120, 68);
            this.txtTrNo.TabIndex = 30;
            this.txtTrNo.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // lblRefNum
            // 
            this.lblRefNum.AutoSize = true;
            this.lblRefNum.Font = new System.Drawing.Font("Microsoft Sans Serif", 13F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.lblRefNum.Location = new System.Drawing.Point(46, 18);
            this.lblRefNum.Name = "lblRefNum";
            this.lblRefNum.Size = new System.Drawing.Size(114, 22);
            this.lblRefNum.TabIndex = 29;
            this.lblRefNum.Text = "Trans Num:";
            // 
            // btnCancel
            // 
            this.btnCancel.BackColor = System.Drawing.Color.DarkRed;
            this.btnCancel.FlatAppearance.BorderColor = System.Drawing.Color.Black;
            this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.btnCancel.ForeColor = System.Drawing.SystemColors.Control;
            this.btnCancel.Location = new System.Drawing.Point(545, 144);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(222, 83);
            this.btnCancel.TabIndex = 28;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = false;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // txtPay
            // 
            this.txtPay.Font = new System.Drawing.Font("Microsoft Sans Serif", 40F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtPay.Location = new System.Drawing.Point(187, 50);
            this.txtPay.Name = "txtPay";
            this.txtPay.Size = new System.Drawing.Size(261, 68);
            this.txtPay.TabIndex = 25;
            this.txtPay.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // btnBack
            // 
            this.btnBack.BackColor = System.Drawing.Color.Silver;
            this.btnBack.Enabled = false;
            this.btnBack.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnBack.Font = new System.Drawing.Font("Microsoft Sans Serif", 30F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnBack.Location = new System.Drawing.Point(328, 493);
            this.btnBack.Name = "btnBack";
            this.btnBack.Size = new System.Drawing.Size(120, 100);
            this.btnBack.TabIndex = 24;
            this.btnBack.Text = "<";
            this.btnBack.UseVisualStyleBackColor = false;
            this.btnBack.Click += new System.EventHandler(this.btnBack_Click);
            // 
            // btnReturn
            // 
            this.btnReturn.BackColor = System.Drawing.Color.DarkRed;
            this.btnReturn.FlatAppearance.BorderColor = System.Drawing.Color.Black;
            this.btnReturn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnReturn.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.btnReturn.ForeColor = System.Drawing.SystemColors.Control;
            this.btnReturn.Location = new System.Drawing.Point(545, 502);
            this.btnReturn.Name = "btnReturn";
            this.btnReturn.Size = new System.Drawing.Size(222, 83);
            this.btnReturn.TabIndex = 23;
            this.btnReturn.Text = "Return";
            this.btnReturn.UseVisualStyleBackColor = false;
            this.btnReturn.Click += new System.EventHandler(this.btnReturn_Click);
            // 
            // b3
            // 
            this.b3.BackColor = System.Drawing.Color.Silver;
            this.b3.Enabled = false;
            this.b3.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.b3.Font = new System.Drawing.Font("Microsoft Sans Serif", 20F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.b3.Location = new System.Drawing.Point(328, 375);
            this.b3.Name = "b3";
            this.b3.Size = new System.Drawing.Size(120, 100);
            this.b3.TabIndex = 14;
            this.b3.Text = "3";
            this.b3.UseVisualStyleBackColor = false;
            this.b3.Click += new System.EventHandler(this.Number_Clicked);
            // 
            // btnCharge
            // 
            this.btnCharge.BackColor = System.Drawing.Color.DarkGreen;
            this.btnCharge.FlatAppearance.BorderColor = System.Drawing.Color.Black;
            this.btnCharge.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnCharge.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.btnCharge.ForeColor = System.Drawing.SystemColors.Control;
            this.btnCharge.Location = new System.Drawing.Point(545, 44);
            this.btnCharge.Name = "btnCharge";
            this.btnCharge.Size = new System.Drawing.Size(222, 83);
            this.btnCharge.TabIndex = 22;
            this.btnCharge.Text = "VOID";
            this.btnCharge.UseVisualStyleBackColor = false;
            this.btnCharge.Click += new System.EventHandler(this.btnCharge_Click);
            // 
            // b6
            // 
            this.b6.BackColor = System.Drawing.Color.Silver;
            this.b6.Enabled = false;
            this.b6.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.b6.Font = new System.Drawing.Font("Microsoft Sans Serif", 20F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.b6.Location = new System.Drawing.Point(328, 255);
            this.b6.Name = "b6";
            this.b6.Size = new System.Drawing.Size(120, 100);
            this.b6.TabIndex = 13;
            this.b6.Text = "6";
            this.b6.UseVisualStyleBackColor = false;
            this.b6.Click += new System.EventHandler(this.Number_Clicked);
            // 
            // b9
            // 
            this.b9.BackColor = System.Drawing.Color.Silver;
            this.b9.Enabled = false;
            this.b9.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.b9.Font = new System.Drawing.Font("Microsoft Sans Serif", 20F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.b9.Location = new System.Drawing.Point(328, 140);
            this.b9.Name = "b9";
            this.b9.Size = new System.Drawing.Size(120, 100);
            this.b9.TabIndex = 12;
            this.b9.Text = "9";
            this.b9.UseVisualStyleBackColor = false;
            this.b9.Click += new System.EventHandler(this.Number_Clicked);
            // 
            // b00
            // 
            this.b00.BackColor = System.Drawing.Color.Silver;
            this.b00.Enabled = false;
            this.b00.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.b00.Font = new System.Drawing.Font("Microsoft Sans Serif", 20F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.b00.Location = new System.Drawing.Point(187, 493);
            this.b00.Name = "b00";
            this.b00.Size = new System.Drawing.Size(120, 100);
            this.b00.TabIndex = 11;
            this.b00.Text = "00";
            this.b00.UseVisualStyleBackColor = false;
            this.b00.Click += new System.EventHandler(this.Number_Clicked);
            // 
            // b2
            // 
            this.b2.BackColor = System.Drawing.Color.Silver;
            this.b2.Enabled = false;
            this.b2.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.b2.Font = new System.Drawing.Font("Microsoft Sans Serif", 20F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.b2.Location = new System.Drawing.Point(187, 375);
            this.b2.Name = "b2";
            this.b2.Size = new System.Drawing.Size(120, 100);
            this.b2.TabIndex = 10;
            this.b2.Text = "2";
            this.b2.UseVisualStyleBackColor = false;
            this.b2.Click += new System.EventHandler(this.Number_Clicked);
            // 
            // b5
            // 
            this.b5.BackColor = System.Drawing.Color.Silver;
            this.b5.Enabled = false;
            this.b5.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.b5.Font = new System.Drawing.Font("Microsoft Sans Serif", 20F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.b5.Location = new System.Drawing.Point(187, 255);
            this.b5.Name = "b5";
            this.b5.Size = new System.Drawing.Size(120, 100);
            this.b5.TabIndex = 9;
            this.b5.Text = "5";
            this.b5.UseVisualStyleBackColor = false;
            this.b5.Click += new System.EventHandler(this.Number_Clicked);
            // 
            // b8
            // 
            this.b8.BackColor = System.Drawing.Color.Silver;
            this.b8.Enabled = false;
            this.b8.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.b8.Font = new System.Drawing.Font("Microsoft Sans Serif", 20F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.b8.Location = new System.Drawing.Point(187, 140);
            this.b8.Name = "b8";
            this.b8.Size = new System.Drawing.Size(120, 100);
            this.b8.TabIndex = 8;
            this.b8.Text = "8";
            this.b8.UseVisualStyleBackColor = false;
            this.b8.Click += new System.EventHandler(this.Number_Clicked);
            // 
            // b0
            // 
            this.b0.BackColor = System.Drawing.Color.Silver;
            this.b0.Enabled = false;
            this.b0.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.b0.Font = new System.Drawing.Font("Microsoft Sans Serif", 20F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.b0.Location = new System.Drawing.Point(46, 493);
            this.b0.Name = "b0";
            this.b0.Size = new System.Drawing.Size(120, 100);
            this.b0.TabIndex = 7;
            this.b0.Text = "0";
            this.b0.UseVisualStyleBackColor = false;
            this.b0.Click += new System.EventHandler(this.Number_Clicked);
            // 
            // b1
            // 
            this.b1.BackColor = System.Drawing.Color.Silver;
            this.b1.Enabled = false;
            this.b1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.b1.Font = new System.Drawing.Font("Microsoft Sans Serif", 20F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.b1.Location = new System.Drawing.Point(46, 375);
            this.b1.Name = "b1";
            this.b1.Size = new System.Drawing.Size(120, 100);
            this.b1.TabIndex = 6;
            this.b1.Text = "1";
            this.b1.UseVisualStyleBackColor = false;
            this.b1.Click += new System.EventHandler(this.Number_Clicked);
            // 
            // b4
            // 
            this.b4.BackColor = System.Drawing.Color.Silver;
            this.b4.Enabled = false;
            this.b4.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.b4.Font = new System.Drawing.Font("Microsoft Sans Serif", 20F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.b4.Location = new System.Drawing.Point(46, 255);
            this.b4.Name = "b4";
            this.b4.Size = new System.Drawing.Size(120, 100);
            this.b4.TabIndex = 5;
            this.b4.Text = "4";
            this.b4.UseVisualStyleBackColor = false;
            this.b4.Click += new System.EventHandler(this.Number_Clicked);
            // 
            // b7
            // 
            this.b7.BackColor = System.Drawing.Color.Silver;
            this.b7.Enabled = false;
            this.b7.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.b7.Font = new System.Drawing.Font("Microsoft Sans Serif", 20F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.b7.Location = new System.Drawing.Point(46, 140);
            this.b7.Name = "b7";
            this.b7.Size = new System.Drawing.Size(120, 100);
            this.b7.TabIndex = 4;
            this.b7.Text = "7";
            this.b7.UseVisualStyleBackColor = false;
            this.b7.Click += new System.EventHandler(this.Number_Clicked);
            // 
            // dlgPaymentSP30Void
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Blue;
            this.ClientSize = new System.Drawing.Size(910, 710);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "dlgPaymentSP30Void";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "dlgPaymentSP30Void";
            this.TopMost = true;
            this.Shown += new System.EventHandler(this.dlgPaymentSP30Void_Shown);
            this.panel1.ResumeLayout(false);
            this.panel4.ResumeLayout(false);
            this.panel4.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.TextBox txtTrNo;
        private System.Windows.Forms.Label lblRefNum;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.TextBox txtPay;
        private System.Windows.Forms.Button btnBack;
        private System.Windows.Forms.Button btnReturn;
        private System.Windows.Forms.Button b3;
        private System.Windows.Forms.Button btnCharge;
        private System.Windows.Forms.Button b6;
        private System.Windows.Forms.Button b9;
        private System.Windows.Forms.Button b00;
        private System.Windows.Forms.Button b2;
        private System.Windows.Forms.Button b5;
        private System.Windows.Forms.Button b8;
        private System.Windows.Forms.Button b0;
        private System.Windows.Forms.Button b1;
        private System.Windows.Forms.Button b4;
        private System.Windows.Forms.Button b7;
    }
}
