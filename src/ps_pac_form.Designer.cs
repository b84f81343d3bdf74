namespace CysaTro
{
    partial class ps_pac_form
    {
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
            this.button1 = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.durum = new System.Windows.Forms.Label();
            this.not_button = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.acp_button = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.button3 = new System.Windows.Forms.Button();
            this.listBox1 = new System.Windows.Forms.ListBox();
            this.button4 = new System.Windows.Forms.Button();
            this.button5 = new System.Windows.Forms.Button();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(490, 290);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(230, 35);
            this.button1.TabIndex = 5;
            this.button1.Text = "Settings";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // button2
            // 
            this.button2.Location = new System.Drawing.Point(5, 182);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(150, 25);
            this.button2.TabIndex = 1;
            this.button2.Text = "Find Terminals";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // durum
            // 
            this.durum.Font = new System.Drawing.Font("Arial", 14F, System.Drawing.FontStyle.Bold);
            this.durum.Location = new System.Drawing.Point(5, 65);
            this.durum.Name = "durum";
            this.durum.Size = new System.Drawing.Size(722, 110);
            this.durum.TabIndex = 0;
            this.durum.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.durum.Click += new System.EventHandler(this.durum_Click);
            // 
            // not_button
            // 
            this.not_button.Enabled = false;
            this.not_button.Location = new System.Drawing.Point(10, 120);
            this.not_button.Name = "not_button";
            this.not_button.Size = new System.Drawing.Size(210, 50);
            this.not_button.TabIndex = 2;
            this.not_button.Text = "Not Accepted";
            this.not_button.UseVisualStyleBackColor = true;
            this.not_button.Click += new System.EventHandler(this.notaccepted_button_Click);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(10, 10);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(210, 40);
            this.label1.TabIndex = 0;
            this.label1.Text = "Signature Verification";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // acp_button
            // 
            this.acp_button.Enabled = false;
            this.acp_button.Location = new System.Drawing.Point(10, 60);
            this.acp_button.Name = "acp_button";
            this.acp_button.Size = new System.Drawing.Size(210, 50);
            this.acp_button.TabIndex = 1;
            this.acp_button.Text = "Accepted";
            this.acp_button.UseVisualStyleBackColor = true;
            this.acp_button.Click += new System.EventHandler(this.accepted_button_Click);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.acp_button);
            this.panel1.Controls.Add(this.not_button);
            this.panel1.Location = new System.Drawing.Point(750, 5);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(230, 180);
            this.panel1.TabIndex = 6;
            // 
            // button3
            // 
            this.button3.Location = new System.Drawing.Point(5, 290);
            this.button3.Name = "button3";
            this.button3.Size = new System.Drawing.Size(230, 35);
            this.button3.TabIndex = 3;
            this.button3.Text = "End of Day";
            this.button3.UseVisualStyleBackColor = true;
            this.button3.Click += new System.EventHandler(this.endofdayreport);
            // 
            // listBox1
            // 
            this.listBox1.Font = new System.Drawing.Font("Arial", 14F);
            this.listBox1.Location = new System.Drawing.Point(5, 262);
            this.listBox1.Name = "listBox1";
            this.listBox1.Size = new System.Drawing.Size(722, 190);
            this.listBox1.TabIndex = 7;
            this.listBox1.SelectedIndexChanged += new System.EventHandler(this.listBox1_SelectedIndexChanged);
            // 
            // button4
            // 
            this.button4.Location = new System.Drawing.Point(247, 290);
            this.button4.Name = "button4";
            this.button4.Size = new System.Drawing.Size(230, 35);
            this.button4.TabIndex = 4;
            this.button4.Text = "Refund";
            this.button4.UseVisualStyleBackColor = true;
            this.button4.Click += new System.EventHandler(this.button4_Click);
            // 
            // button5
            // 
            this.button5.Location = new System.Drawing.Point(690, 220);
            this.button5.Name = "button5";
            this.button5.Size = new System.Drawing.Size(37, 25);
            this.button5.TabIndex = 2;
            this.button5.Text = "▲";
            this.button5.UseVisualStyleBackColor = true;
            this.button5.Click += new System.EventHandler(this.button5_Click);
            // 
            // ps_pac_form
            // 
            this.ClientSize = new System.Drawing.Size(731, 246);
            this.Controls.Add(this.button5);
            this.Controls.Add(this.button4);
            this.Controls.Add(this.listBox1);
            this.Controls.Add(this.button3);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.durum);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.button1);
            this.Name = "ps_pac_form";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "SelteLix Gateway";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form1_FormClosing);
            this.Load += new System.EventHandler(this.ps_pac_form_Load);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
