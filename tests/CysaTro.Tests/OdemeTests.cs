using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.Threading.Tasks;
using System.Windows.Forms;
using Xunit;

namespace CysaTro.Tests
{
    // Jobs 3 to 8 through the form that listens for the POS and the PAC stand-in.
    public class OdemeTests
    {
        /// <summary>
        /// Type "2" reaches a terminal; its 12.34 is recorded as the whole number 1234, in
        /// hundredths.
        /// </summary>
        const string Kart = "[{\"payment_type\":\"2\",\"payment_amount\":12.34}]";
        const string Nakit = "[{\"payment_type\":\"1\",\"payment_amount\":5.00}]";
        static Pencere P => Kapi.Pencere;

        static string Cevap(Task<string> pos)
        {
            // The bounded wait makes a gateway that never answers fail the test, where Result
            // alone would block with no limit.
            Assert.True(pos.Wait(60000), "the POS got no answer");
            return pos.Result;
        }

        static List<KeyValuePair<string, int>> Yeni(string tpi)
        {
            // Clears the list and hands back the same instance, so later assertions see only sales
            // made after this point.
            Kapi.T(tpi).Transactions.Clear();
            return Kapi.T(tpi).Transactions;
        }

        [Fact]
        public void Discovery_gives_one_button_per_terminal_enabled_when_available_each_time_it_is_asked()
        {
            Kapi.Kesfet("T1", "T2");
            // The second discovery replaces the first, so the buttons must be rebuilt with T2 now
            // disabled.
            Kapi.Kesfet("T1", "T2:BUSY");
            var terminaller = P.Terminaller();
            Assert.Equal(new[] { "T1", "T2" }, terminaller.Select(b => b.Text));
            Assert.Equal(new[] { true, false }, terminaller.Select(b => b.Enabled));
        }

        [Theory]
        [InlineData("T1", "T2:BUSY", "T1")]
        [InlineData("T1:BUSY", "T2", "T2")]
        public void A_card_payment_goes_to_the_one_available_terminal(string bir, string iki, string tpi)
        {
            Kapi.Kesfet(bir, iki);
            var satislar = Yeni(tpi);
            var gorulen = new List<string>();
            var durum = P.Bul<Label>("durum");
            // The handler runs on the form's thread and keeps every status text, so a brief
            // "TRANSACTION STARTED" is caught even after later text replaces it.
            P.Ui(() => { durum.Text = ""; durum.TextChanged += (s, e) => gorulen.Add(durum.Text); });

            Assert.Equal("999", Pencere.Pos(Kart));
            Assert.Equal(new[] { new KeyValuePair<string, int>("SALE", 1234) }, satislar);
            Assert.Contains("TRANSACTION STARTED", gorulen);
        }

        [Fact]
        public void With_several_available_the_window_comes_up_and_the_clicked_terminal_takes_the_sale()
        {
            Kapi.Kesfet("T1", "T2");
            var satislar = Yeni("T2");
            // Minimising the window and clearing TopMost first means the wait below proves the
            // gateway raised the window itself.
            P.Ui(() => { P.Form.WindowState = FormWindowState.Minimized; P.Form.TopMost = false; });
            var pos = Task.Run(() => Pencere.Pos(Kart));
            Pencere.Bekle(() => P.Ui(() => P.Form.WindowState == FormWindowState.Normal && P.Form.TopMost));
            // Index 1 is T2, following the T1, T2 order given to Kesfet.
            P.Ui(() => P.Terminaller()[1].PerformClick());
            Assert.Equal("999", Cevap(pos));
            Assert.Equal(new[] { new KeyValuePair<string, int>("SALE", 1234) }, satislar);
        }

        [Fact]
        public void Other_payment_types_get_999_without_a_terminal()
        {
            Kapi.Kesfet("T1");
            var satislar = Yeni("T1");
            Assert.Equal("999", Pencere.Pos(Nakit));
            // This 1.00 card payment is recorded as 100 on T1, while the cash payment above adds
            // no sale.
            Assert.Equal("999", Pencere.Pos("[{\"payment_type\":\"2\",\"payment_amount\":1.00}]"));
            Assert.Equal(new[] { new KeyValuePair<string, int>("SALE", 100) }, satislar);
        }

        [Fact]
        public void Each_POS_connection_gets_its_own_answer_and_one_closed_before_its_end_marker_is_let_go()
        {
            Kapi.Kesfet("T1");
            using (var ilk = new TcpClient("127.0.0.1", 11000))
            using (var erken = new TcpClient("127.0.0.1", 11000))
            {
                Assert.Equal("999", Pencere.Pos(Nakit));
                // Half-closes the early connection without ever sending the "|" end marker.
                erken.Client.Shutdown(SocketShutdown.Send);
                erken.ReceiveTimeout = 10000;
                // A read of 0 bytes shows the gateway closed this connection instead of holding it
                // open.
                Assert.Equal(0, erken.GetStream().Read(new byte[1], 0, 1));
                Assert.Equal("999", Pencere.Pos(ilk, Nakit));
            }
        }

        [Fact]
        public void No_available_terminal_or_a_PAC_error_is_told_to_the_POS()
        {
            Kapi.Kesfet("T1", "T2");
            Kapi.T("T1").Status = Kapi.T("T2").Status = "BUSY";
            Assert.StartsWith("666*Unavailable terminal or no data available. Please check that the PDQ is idle", Pencere.Pos(Kart));
            // A list with cash first and card second still gets the unavailable answer.
            Assert.StartsWith("666*Unavailable terminal", Pencere.Pos(Nakit.TrimEnd(']') + "," + Kart.Substring(1)));

            Kapi.T("T1").Status = Kapi.T("T2").Status = "AVAILABLE";
            var pos = Task.Run(() => Pencere.Pos(Kart));
            Pencere.Bekle(() => P.Ui(() => P.Form.TopMost));
            // T2 turns busy only after the window is up, so the click reaches a terminal that
            // refuses the sale.
            Kapi.T("T2").Status = "BUSY";
            P.Ui(() => P.Terminaller()[1].PerformClick());
            Assert.Equal("666*Connection Problem", Cevap(pos));
            Assert.Equal("Terminal T2 is not available", P.Ui(() => P.Bul<Label>("durum").Text));
        }

        [Theory]
        [InlineData("acp_button", "999", 1)]
        [InlineData("not_button", "666*DECLINED", 0)]
        public void A_signature_is_accepted_or_refused_from_the_window(string dugme, string cevap, int satis)
        {
            Kapi.Kesfet("T1");
            var satislar = Yeni("T1");
            Kapi.T("T1").Signature = true;
            try
            {
                var pos = Task.Run(() => Pencere.Pos(Kart));
                // The signature prompt is ready once both buttons are enabled and the form is 1000
                // wide.
                Pencere.Bekle(() => P.Ui(() => P.Bul<Button>("acp_button").Enabled && P.Bul<Button>("not_button").Enabled && P.Form.Width == 1000));
                P.Ui(() => P.Bul<Button>(dugme).PerformClick());
                Assert.Equal(cevap, Cevap(pos));
                Assert.Equal(satis, satislar.Count);
            }
            finally
            {
                Kapi.T("T1").Signature = false;
            }
        }

        [Fact]
        public void Without_a_PAC_connection_the_POS_is_told_so()
        {
            Kapi.Kesfet("T1");
            Kapi.Pac.Stop();
            try
            {
                // Waits for the form to notice the drop before the POS call is made.
                Pencere.Bekle(() => (int)P.Alan("wsalive") == 0);
                Assert.Equal("666*Incorrect URL or API / Internet Connection Problem", Pencere.Pos(Kart));
            }
            finally
            {
                // Restarting lets later Kesfet calls reconnect, since Kesfet calls Baglan when
                // wsalive reads 0.
                Kapi.Pac.Start();
            }
        }
    }
}
