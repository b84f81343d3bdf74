using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace CysaTro.Tests
{
    // Jobs 9, 10 and 11 through the form's own buttons and the PAC stand-in.
    public class IadeTests
    {
        static Pencere P => Kapi.Pencere;

        /// <summary>
        /// 1234 is the password the settings test accepts.
        /// </summary>
        static void Sifre(Pencere pencere, string dugme)
        {
            pencere.Tikla(dugme);
            var sifre = Pencere.Acik("sifre");
            Pencere.Yaz(sifre, "sifre_text", "1234");
            Pencere.Dugme(sifre, "OK");
        }

        static void Tutar(string pence)
        {
            var liste = Pencere.Acik("liste");
            Pencere.Yaz(liste, "amount_text", pence);
            Pencere.Dugme(liste, "OK");
            Pencere.Bekle(() => liste.IsDisposed);
        }

        static void Sec(int terminal)
        {
            // Waits until the form has grown to Height 500 with both terminals in listBox1, then
            // posts the selection to the form's thread.
            Pencere.Bekle(() => P.Ui(() => P.Form.Height == 500 && P.Form.listBox1.Items.Count == 2));
            P.Form.BeginInvoke((System.Action)(() => P.Form.listBox1.SelectedIndex = terminal));
        }

        static JToken Rapor(string klasor, string tpi)
        {
            string dosya = null;
            // The file is looked for directly in Kapi.Klasor, under a name that starts with the
            // subfolder, a backslash and EOD_<tpi>_. It is parsed only once its text ends with a
            // closing brace, so a half-written file is not read.
            Pencere.Bekle(() => (dosya = Directory.GetFiles(Kapi.Klasor).FirstOrDefault(f => Path.GetFileName(f).StartsWith(klasor + "\\EOD_" + tpi + "_") && f.EndsWith(".txt"))) != null
                && File.ReadAllText(dosya).TrimEnd().EndsWith("}"));
            return JObject.Parse(File.ReadAllText(dosya))["result"];
        }

        static KeyValuePair<string, int> Kayit(string tur, int pence) => new KeyValuePair<string, int>(tur, pence);

        [Fact]
        public void A_refund_on_the_one_terminal_takes_the_amount_typed_into_liste_and_an_empty_or_unreadable_one_sends_nothing()
        {
            Kapi.Kesfet("T1");
            Kapi.T("T1").Transactions.Clear();
            Sifre(P, "button4");
            Tutar("");
            Sifre(P, "button4");
            Tutar("2.50");
            Sifre(P, "button4");
            Tutar("250");
            Pencere.Bekle(() => Kapi.T("T1").Transactions.Count > 0);
            // A single REFUND of 250 means neither the empty amount nor "2.50" reached the
            // terminal.
            Assert.Equal(new[] { Kayit("REFUND", 250) }, Kapi.T("T1").Transactions);
        }

        [Fact]
        public void A_refund_among_several_terminals_goes_to_the_one_chosen_in_listBox1_and_an_unreadable_amount_sends_nothing()
        {
            Kapi.Kesfet("T1", "T2");
            Kapi.T("T2").Transactions.Clear();
            Sifre(P, "button4");
            Sec(1);
            Tutar("3 pounds");
            Sifre(P, "button4");
            Sec(1);
            Tutar("300");
            Pencere.Bekle(() => Kapi.T("T2").Transactions.Count > 0);
            Assert.Equal(new[] { Kayit("REFUND", 300) }, Kapi.T("T2").Transactions);
            // The form is back at Height 285, down from the 500 that Sec waited for.
            Assert.Equal(285, P.Ui(() => P.Form.Height));
        }

        [Fact]
        public void The_end_of_day_report_of_the_one_terminal_is_written_with_the_days_totals()
        {
            Kapi.Kesfet("T1");
            Kapi.T("T1").Transactions.Clear();
            // This 12.34 sale must appear in the report as 1234 pence, beside the 250-pence
            // refund.
            Assert.Equal("999", Pencere.Pos("[{\"payment_type\":\"2\",\"payment_amount\":12.34}]"));
            Sifre(P, "button4");
            Tutar("250");
            Pencere.Bekle(() => Kapi.T("T1").Transactions.Count == 2);
            Properties.Settings.Default.eodfolder = Path.Combine(Kapi.Klasor, "tek");
            P.Tikla("button3");
            var rapor = Rapor("tek", "T1");
            Assert.Equal(new[] { 1, 1234, 1, 250 }, new[] { "saleCount", "saleTotal", "refundCount", "refundTotal" }.Select(k => (int)rapor[k]));
        }

        [Fact]
        public void The_end_of_day_report_among_several_terminals_is_asked_for_the_one_chosen_in_listBox1()
        {
            Kapi.Kesfet("T1", "T2");
            Properties.Settings.Default.eodfolder = Path.Combine(Kapi.Klasor, "secilen");
            // The report is asked for before a terminal is chosen; choosing index 1 must send it
            // to T2.
            P.Tikla("button3");
            Sec(1);
            Assert.Equal("T2", (string)Rapor("secilen", "T2")["tpi"]);
        }

        [Fact]
        public void Refund_and_end_of_day_with_no_terminal_known_say_so()
        {
            var pencere = new Pencere();
            Sifre(pencere, "button4");
            Pencere.Cevapla("OK");
            pencere.Tikla("button3");
            Pencere.Cevapla("OK");
            Assert.DoesNotContain(System.Windows.Forms.Application.OpenForms.Cast<System.Windows.Forms.Form>(), f => f is liste);
        }

        [Fact]
        public void Each_PAC_message_is_logged_with_its_time_only_when_logcheck_is_1()
        {
            var log = Path.GetFullPath("log.txt");
            // Only text appended after this length is examined, so earlier log lines do not count.
            long once = File.Exists(log) ? new FileInfo(log).Length : 0;
            foreach (var logcheck in new[] { "0", "1" })
            {
                var pencere = new Pencere("localhost:" + Kapi.Port, logcheck);
                pencere.Baglan();
                Pencere.Bekle(() => pencere.Terminaller().Count > 0);
            }
            var yeni = File.ReadAllText(log).Substring((int)once);
            // The new text must begin with a date (two, two and four digits, any separators) and a
            // time, followed by the JSON message.
            Assert.Matches(@"^\d\d\W\d\d\W\d{4} \d\d:\d\d:\d\d \{", yeni);
            // One window connects per logcheck value, so a single line with this id means only the
            // window with logcheck 1 logged.
            Assert.Equal(1, yeni.Split('\n').Count(l => l.Contains("\"id\": 667")));
        }
    }
}
