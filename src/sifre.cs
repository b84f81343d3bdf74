/*
 * Checks the typed password against the saved sifre setting; on a match it opens ayarlar and
 * closes itself when the caller set Response to "settings", and otherwise returns DialogResult.OK
 * to the caller.
 */
using System;
using System.Windows.Forms;

namespace CysaTro
{
    public partial class sifre : Form
    {
        public string Response { get; set; }

        public sifre()
        {
            InitializeComponent();
        }

        private void ok_button_Click(object sender, EventArgs e)
        {
            if (sifre_text.Text == Properties.Settings.Default.sifre)
            {
                if (Response == "settings")
                {
                    ayarlar ayarlar = new ayarlar();
                    ayarlar.Show();
                    this.Close();
                }
                else
                {
                    this.DialogResult = DialogResult.OK;
                }
            }
            else
            {
                MessageBox.Show("Wrong password");
                // A wrong password leaves the form open with an empty box for the next try.
                sifre_text.Text = "";
            }
        }

        private void cancel_button_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
