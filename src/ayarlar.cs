/*
 * Edits application settings: on load it copies the stored values into the text boxes and
 * checkbox, and on save it writes them back and persists them.
 */
using System;
using System.Windows.Forms;

namespace CysaTro
{
    public partial class ayarlar : Form
    {
        public ayarlar()
        {
            InitializeComponent();
        }

        private void ayarlar_Load(object sender, EventArgs e)
        {
            sirket_adi_text.Text = Properties.Settings.Default.sirket_adi;
            adres_text.Text = Properties.Settings.Default.adres;
            token_text.Text = Properties.Settings.Default.token;
            eodfolder_text.Text = Properties.Settings.Default.eodfolder;
            // The log flag is stored as the string "1" or "0", so any other stored value shows
            // unchecked.
            logcheck_box.Checked = Properties.Settings.Default.logcheck == "1";
        }

        private void kaydet_button_Click(object sender, EventArgs e)
        {
            Properties.Settings.Default.sirket_adi = sirket_adi_text.Text;
            Properties.Settings.Default.adres = adres_text.Text;
            Properties.Settings.Default.token = token_text.Text;
            Properties.Settings.Default.eodfolder = eodfolder_text.Text;
            Properties.Settings.Default.logcheck = logcheck_box.Checked ? "1" : "0";
            // Persists the values so later runs see them, then closes the form.
            Properties.Settings.Default.Save();
            this.Close();
        }
    }
}
