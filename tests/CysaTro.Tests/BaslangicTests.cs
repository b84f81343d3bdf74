/*
 * Drives the main form to check start-up, the password-guarded settings, the button row that
 * button5 moves, and the prompt on closing; each test makes its own Pencere.
 */
using System.Linq;
using System.Net.Sockets;
using System.Windows.Forms;
using Xunit;

namespace CysaTro.Tests
{
    // Jobs 1, 2, 12 and 13: start, settings, button row, closing.
    public class BaslangicTests
    {
        [Fact]
        public void Start_shows_the_version_and_does_not_listen_for_the_POS_without_a_licence()
        {
            var pencere = new Pencere();
            Assert.Equal("SelteLix Gateway v.1.0.13", pencere.Ui(() => pencere.Form.Text));
            // The TcpClient constructor connects at once, so the SocketException shows nothing is
            // accepting connections on port 11000.
            Assert.Throws<SocketException>(() => new TcpClient("127.0.0.1", 11000));
        }

        [Fact]
        public void Settings_open_behind_the_password_and_are_saved()
        {
            var pencere = new Pencere();
            pencere.Tikla("button1");
            var sifre = Pencere.Acik("sifre");
            Pencere.Yaz(sifre, "sifre_text", "99");
            Pencere.Dugme(sifre, "OK");
            Pencere.Cevapla("OK");
            // MessageBox.Show blocks sifre's click handler until it is answered, so the box
            // empties only after the answer above.
            Pencere.Bekle(() => (string)Pencere.Calistir(sifre, (System.Func<string>)(() => sifre.Controls.Find("sifre_text", true)[0].Text)) == "");
            Assert.DoesNotContain(Application.OpenForms.Cast<Form>(), f => f is ayarlar);

            Pencere.Yaz(sifre, "sifre_text", "1234");
            Pencere.Dugme(sifre, "OK");
            var ayarlar = Pencere.Acik("ayarlar");
            Pencere.Bekle(() => sifre.IsDisposed || !sifre.Visible);
            Pencere.Yaz(ayarlar, "sirket_adi_text", "Corner Shop");
            Pencere.Yaz(ayarlar, "adres_text", "localhost:7443");
            Pencere.Yaz(ayarlar, "token_text", "abc");
            Pencere.Yaz(ayarlar, "eodfolder_text", "/tmp/eod");
            Pencere.Calistir(ayarlar, (System.Action)(() => ((CheckBox)ayarlar.Controls.Find("logcheck_box", true)[0]).Checked = true));
            Pencere.Dugme(ayarlar, "Save");
            Pencere.Bekle(() => ayarlar.IsDisposed);

            var kayitli = Properties.Settings.Default;
            // Reload reads the stored values back, so this checks what was saved rather than the
            // in-memory object; the check box is stored as the string "1".
            kayitli.Reload();
            Assert.Equal(new[] { "Corner Shop", "localhost:7443", "abc", "/tmp/eod", "1" },
                new[] { kayitli.sirket_adi, kayitli.adres, kayitli.token, kayitli.eodfolder, kayitli.logcheck });
        }

        [Fact]
        public void Button5_moves_the_button_row_into_view_and_back()
        {
            var pencere = new Pencere();
            var row = new[] { "button3", "button4", "button1" }.Select(pencere.Bul<Button>).ToList();
            Assert.All(row, b => Assert.Equal(290, b.Top));
            pencere.Ui(() => pencere.Bul<Button>("button5").PerformClick());
            // Each click toggles the row between Top 290 and 210, 80 pixels apart.
            Assert.All(row, b => Assert.Equal(210, b.Top));
            pencere.Ui(() => pencere.Bul<Button>("button5").PerformClick());
            Assert.All(row, b => Assert.Equal(290, b.Top));
        }

        [Fact]
        public void Closing_answered_No_keeps_the_window()
        {
            var pencere = new Pencere();
            // BeginInvoke queues Close without waiting for it, so the test can go on to answer the
            // question that closing asks.
            pencere.Form.BeginInvoke((System.Action)pencere.Form.Close);
            Pencere.Cevapla("No");
            Assert.True(pencere.Ui(() => pencere.Form.Visible && !pencere.Form.IsDisposed));
        }
    }
}
