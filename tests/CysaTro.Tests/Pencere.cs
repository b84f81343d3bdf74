using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using PacStub;
using Xunit;
using Xunit.Abstractions;

[assembly: CollectionBehavior(DisableTestParallelization = true)]
[assembly: TestCollectionOrderer("CysaTro.Tests.Sira", "CysaTro.Tests")]

namespace CysaTro.Tests
{
    // Runs the test classes by name, so that the start test runs before a form listens for the POS.
    public class Sira : ITestCollectionOrderer
    {
        /// <summary>
        /// Test collections run in order of display name.
        /// </summary>
        public IEnumerable<ITestCollection> OrderTestCollections(IEnumerable<ITestCollection> collections) => collections.OrderBy(c => c.DisplayName);
    }

    // ps_pac_form as Program.Main runs it: on an STA thread under Application.Run, settings saved first.
    // Every form of the tests shares that one thread: Mono's Windows Forms loses messages across several.
    public class Pencere
    {
        static readonly Control Kuyruk = UiThread();
        public ps_pac_form Form;

        /// <summary>
        /// The Control is created on the new thread, so its handle belongs there and BeginInvoke on
        /// it runs there. IsBackground lets the process exit while Application.Run loops.
        /// </summary>
        static Control UiThread()
        {
            Control kuyruk = null;
            var hazir = new ManualResetEventSlim();
            var thread = new Thread(() =>
            {
                kuyruk = new Control();
                kuyruk.CreateControl();
                hazir.Set();
                Application.Run();
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
            // This wait keeps kuyruk from being returned as null.
            hazir.Wait();
            return kuyruk;
        }

        public Pencere(string adres = "localhost:1", string logcheck = "0", string eodfolder = "")
        {
            var ayarlar = Properties.Settings.Default;
            ayarlar.sirket_adi = "Test Shop";
            ayarlar.adres = adres;
            ayarlar.token = Kapi.Token;
            ayarlar.eodfolder = eodfolder;
            ayarlar.logcheck = logcheck;
            ayarlar.Save();
            Form = (ps_pac_form)Calistir(Kuyruk, (Func<ps_pac_form>)(() =>
            {
                var form = new ps_pac_form();
                form.Show();
                return form;
            }));
        }

        public T Ui<T>(Func<T> f) => (T)Calistir(Form, f);
        public void Ui(Action a) => Calistir(Form, a);

        // runs on the form's own thread, and fails instead of waiting for ever
        public static object Calistir(Control c, Delegate d)
        {
            // When already on the UI thread, the delegate runs directly. BeginInvoke followed by a
            // wait would block for ever here.
            if (!c.InvokeRequired)
                return d.DynamicInvoke();
            var sonuc = c.BeginInvoke(d);
            Assert.True(sonuc.AsyncWaitHandle.WaitOne(30000), "the window did not answer");
            return c.EndInvoke(sonuc);
        }
        public T Bul<T>(string ad) where T : Control => Ui(() => (T)Form.Controls.Find(ad, true)[0]);
        // clicks once the button is enabled (the gateway enables its buttons after it answers the POS),
        // and without waiting, as a click may open a dialog that waits for the user
        public void Tikla(string ad)
        {
            Bekle(() => Ui(() => Bul<Button>(ad).Enabled));
            Form.BeginInvoke((Action)(() => Bul<Button>(ad).PerformClick()));
        }
        public object Alan(string ad) => typeof(ps_pac_form).GetField(ad, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Form);
        /// <summary>
        /// Terminal buttons are the only buttons with a Tag.
        /// </summary>
        public List<Button> Terminaller() => Ui(() => Form.Controls.OfType<Button>().Where(b => b.Tag != null).ToList());

        // the two calls that Load makes once the licence passes
        public void Baglan() => Ui(() => Form.wssconnection());
        public void Dinle() => Ui(() => typeof(ps_pac_form).GetMethod("ListenData", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Form, null));

        // the last open form of that type: sifre, liste, ayarlar, or Mono's MessageBoxForm
        public static Form Acik(string tur)
        {
            Form acik = null;
            // The last visible form is taken, so hidden or older instances are skipped.
            Bekle(() => (acik = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.GetType().Name == tur && f.Visible)) != null);
            return acik;
        }

        public static void Yaz(Form f, string ad, string metin) => Calistir(f, (Action)(() => f.Controls.Find(ad, true)[0].Text = metin));
        /// <summary>
        /// This does not wait, because the click may open a modal dialog. It searches only direct
        /// children, by Text.
        /// </summary>
        public static void Dugme(Form f, string metin) => f.BeginInvoke((Action)(() => f.Controls.OfType<Button>().First(b => b.Text == metin).PerformClick()));

        // answers a MessageBox and waits until it is gone
        public static void Cevapla(string dugme)
        {
            var kutu = Acik("MessageBoxForm");
            Dugme(kutu, dugme);
            Bekle(() => kutu.IsDisposed || !kutu.Visible);
        }

        public static void Bekle(Func<bool> kosul, int ms = 30000)
        {
            var son = DateTime.Now.AddMilliseconds(ms);
            while (true)
            {
                // A condition that throws InvalidOperationException, as when OpenForms changes
                // while it is read, counts as not yet met.
                try { if (kosul()) return; } catch (InvalidOperationException) { }
                Assert.True(DateTime.Now < son, "timed out");
                Thread.Sleep(50);
            }
        }

        // SambaPOS: sends its payments to 127.0.0.1:11000 and reads the gateway's answer
        public static string Pos(string odemeler) => Pos(new TcpClient("127.0.0.1", 11000), odemeler);

        // the same on a connection that is already open
        public static string Pos(TcpClient baglanti, string odemeler)
        {
            using (var client = baglanti)
            {
                client.ReceiveTimeout = 60000;
                var stream = client.GetStream();
                // "?" opens the message and "|" ends it. ReadToEnd returns once the gateway closes
                // the connection.
                var bytes = Encoding.ASCII.GetBytes("?" + odemeler + "|");
                stream.Write(bytes, 0, bytes.Length);
                return new StreamReader(stream, Encoding.ASCII).ReadToEnd();
            }
        }
    }

    // The one form that listens for the POS (ListenData binds its port once a process), joined to the PAC stand-in.
    public static class Kapi
    {
        public const string Token = "test-token";
        public static readonly int Port;
        public static readonly Pac Pac;
        public static readonly string Klasor = Path.Combine(Path.GetTempPath(), "cysatro-" + Guid.NewGuid().ToString("N"));
        public static readonly Pencere Pencere;

        static Kapi()
        {
            var bos = new TcpListener(IPAddress.Loopback, 0);
            bos.Start();
            Port = ((IPEndPoint)bos.LocalEndpoint).Port;
            bos.Stop();
            Directory.CreateDirectory(Klasor);
            Pac = new Pac(Port, Token, new[] { "T1", "T2" });
            Pac.Start();
            Pencere = new Pencere("localhost:" + Port, "0", Path.Combine(Klasor, "eod"));
            Pencere.Baglan();
            Pencere.Dinle();
        }

        public static Terminal T(string tpi) => Pac.Find(tpi);

        // the stand-in's terminals become these (TPI or TPI:STATUS), and button2 asks for them again
        public static void Kesfet(params string[] terminaller)
        {
            Pac.Terminals.Clear();
            Pac.Terminals.AddRange(terminaller.Select(Terminal.Parse));
            // This reconnects after the link dropped, for example after Pac.Stop.
            if ((int)Pencere.Alan("wsalive") == 0)
                Pencere.Baglan();
            var eski = Pencere.Terminaller();
            Pencere.Tikla("button2");
            // The new buttons must all be new objects. Otherwise the buttons from the previous
            // discovery would satisfy the count.
            Pencere.Bekle(() => { var yeni = Pencere.Terminaller(); return yeni.Count == terminaller.Length && !yeni.Intersect(eski).Any(); });
        }
    }
}
