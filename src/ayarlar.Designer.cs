namespace CysaTro
{
    partial class ayarlar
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.sirket_adi_label = new System.Windows.Forms.Label();
            this.sirket_adi_text = new System.Windows.Forms.TextBox();
            this.adres_label = new System.Windows.Forms.Label();
            this.adres_text = new System.Windows.Forms.TextBox();
            this.token_label = new System.Windows.Forms.Label();
            this.token_text = new System.Windows.Forms.TextBox();
            this.eodfolder_label = new System.Windows.Forms.Label();
            this.eodfolder_text = new System.Windows.Forms.TextBox();
            this.logcheck_box = new System.Windows.Forms.CheckBox();
            this.kaydet_button = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // sirket_adi_label
            // 
            this.sirket_adi_label.Location = new System.Drawing.Point(12, 15);
            this.sirket_adi_label.Name = "sirket_adi_label";
            this.sirket_adi_label.Size = new System.Drawing.Size(140, 20);
            this.sirket_adi_label.TabIndex = 0;
            this.sirket_adi_label.Text = "Company Name";
            // 
            // sirket_adi_text
            // 
            this.sirket_adi_text.Location = new System.Drawing.Point(160, 12);
            this.sirket_adi_text.Name = "sirket_adi_text";
            this.sirket_adi_text.Size = new System.Drawing.Size(300, 20);
            this.sirket_adi_text.TabIndex = 1;
            // 
            // adres_label
            // 
            this.adres_label.Location = new System.Drawing.Point(12, 45);
            this.adres_label.Name = "adres_label";
            this.adres_label.Size = new System.Drawing.Size(140, 20);
            this.adres_label.TabIndex = 2;
            this.adres_label.Text = "PAC Address (host:port)";
            // 
            // adres_text
            // 
            this.adres_text.Location = new System.Drawing.Point(160, 42);
            this.adres_text.Name = "adres_text";
            this.adres_text.Size = new System.Drawing.Size(300, 20);
            this.adres_text.TabIndex = 3;
            // 
            // token_label
            // 
            this.token_label.Location = new System.Drawing.Point(12, 75);
            this.token_label.Name = "token_label";
            this.token_label.Size = new System.Drawing.Size(140, 20);
            this.token_label.TabIndex = 4;
            this.token_label.Text = "API Token";
            // 
            // token_text
            // 
            this.token_text.Location = new System.Drawing.Point(160, 72);
            this.token_text.Name = "token_text";
            this.token_text.Size = new System.Drawing.Size(300, 20);
            this.token_text.TabIndex = 5;
            // 
            // eodfolder_label
            // 
            this.eodfolder_label.Location = new System.Drawing.Point(12, 105);
            this.eodfolder_label.Name = "eodfolder_label";
            this.eodfolder_label.Size = new System.Drawing.Size(140, 20);
            this.eodfolder_label.TabIndex = 6;
            this.eodfolder_label.Text = "End of Day Folder";
            // 
            // eodfolder_text
            // 
            this.eodfolder_text.Location = new System.Drawing.Point(160, 102);
            this.eodfolder_text.Name = "eodfolder_text";
            this.eodfolder_text.Size = new System.Drawing.Size(300, 20);
            this.eodfolder_text.TabIndex = 7;
            // 
            // logcheck_box
            // 
            this.logcheck_box.Location = new System.Drawing.Point(160, 132);
            this.logcheck_box.Name = "logcheck_box";
            this.logcheck_box.Size = new System.Drawing.Size(300, 20);
            this.logcheck_box.TabIndex = 8;
            this.logcheck_box.Text = "Log PAC messages to log.txt";
            this.logcheck_box.UseVisualStyleBackColor = true;
            // 
            // kaydet_button
            // 
            this.kaydet_button.Location = new System.Drawing.Point(385, 162);
            this.kaydet_button.Name = "kaydet_button";
            this.kaydet_button.Size = new System.Drawing.Size(75, 25);
            this.kaydet_button.TabIndex = 9;
            this.kaydet_button.Text = "Save";
            this.kaydet_button.UseVisualStyleBackColor = true;
            this.kaydet_button.Click += new System.EventHandler(this.kaydet_button_Click);
            // 
            // ayarlar
            // 
            this.AcceptButton = this.kaydet_button;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(472, 199);
            this.Controls.Add(this.kaydet_button);
            this.Controls.Add(this.logcheck_box);
            this.Controls.Add(this.sirket_adi_text);
            this.Controls.Add(this.sirket_adi_label);
            this.Controls.Add(this.adres_text);
            this.Controls.Add(this.adres_label);
            this.Controls.Add(this.token_text);
            this.Controls.Add(this.token_label);
            this.Controls.Add(this.eodfolder_text);
            this.Controls.Add(this.eodfolder_label);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ayarlar";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Settings";
            this.Load += new System.EventHandler(this.ayarlar_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label sirket_adi_label;
        private System.Windows.Forms.TextBox sirket_adi_text;
        private System.Windows.Forms.Label adres_label;
        private System.Windows.Forms.TextBox adres_text;
        private System.Windows.Forms.Label token_label;
        private System.Windows.Forms.TextBox token_text;
        private System.Windows.Forms.Label eodfolder_label;
        private System.Windows.Forms.TextBox eodfolder_text;
        private System.Windows.Forms.CheckBox logcheck_box;
        private System.Windows.Forms.Button kaydet_button;
    }
}
