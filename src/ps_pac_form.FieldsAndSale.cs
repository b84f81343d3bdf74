/*
 * Part of a Windows Forms gateway window that talks JSON-RPC 2.0 over a WebSocket `ws` to card
 * terminals. It can ask for the connected terminals or start a sale on the terminal named by a
 * clicked button's text. It also guards closing with a confirmation prompt. The methods that send
 * build a JObject, turn it into text and send it on `ws`, which must already be assigned and open
 * because none of them checks it.
 */
using System;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Windows.Forms;
using Microsoft.ApplicationInsights;
using Microsoft.ApplicationInsights.Channel;
using Microsoft.ApplicationInsights.Extensibility;
using System.Text;
using System.Security.Cryptography.X509Certificates;
using System.Net.Sockets;
using System.Collections.Generic;

using System.Net.Http;
using System.Net.Http.Headers;
using System.Runtime.Serialization.Json;
using WebSocketSharp;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace CysaTro
{
    public partial class ps_pac_form : Form
    {
        SqlConnection baglanti2;
        SqlConnection baglanti;
        string dize;
        SqlConnection baglanti3;
        SqlConnection baglanti4;
        Socket handler;
        
        private int wsalive = 0;
        private int nereden = 0;
        List<string> termlist = new List<string>();
        /// <summary>
        /// A single static client created from the default configuration, shared by every instance
        /// of the form.
        /// </summary>
        static TelemetryClient Telemetry = new TelemetryClient(TelemetryConfiguration.CreateDefault());
        
        /// <summary>
        /// Serializes any object with Newtonsoft into a UTF-8 body carrying the application/json
        /// content type.
        /// </summary>
        public static StringContent AsJson(object o) => new StringContent(JsonConvert.SerializeObject(o), System.Text.Encoding.UTF8, "application/json");
        public string Response { get; set; }
        WebSocket ws;
        /// <summary>
        /// Asks for the connected terminals using request id 667.
        /// </summary>
        protected void terminalbul()
        {            
            dynamic message = new JObject();
            message.jsonrpc = "2.0";
            message.id = 667;
            message.method = "connectedTerminals";                           
            string messageout = message.ToString();
            ws.Send(messageout);    
        }


        /// <summary>
        /// Sends the same connectedTerminals request as terminalbul, with only the id changed to
        /// 666. A JSON-RPC reply echoes its request's id, so the two requests' replies can be told
        /// apart.
        /// </summary>
        protected void terminalbulislemyap()
        {
            dynamic message = new JObject();
            message.jsonrpc = "2.0";
            message.id = 666;
            message.method = "connectedTerminals";                           
            string messageout = message.ToString();
            ws.Send(messageout);
            
        }
        int mesajidsi = 0;
        int lisans = 0;
        
        int ayartamam = 0;

        private void ps_pac_form_FormClosing(object sender, FormClosingEventArgs e)
        {
        }
        private void durum_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Does nothing when rakam is zero or negative. Otherwise the sender must be a Button, or
        /// the cast throws InvalidCastException.
        /// </summary>
        protected void islemyap(object sender, EventArgs e, int rakam)
        {
            if (rakam > 0)
            {
                Button b = (Button)sender;
                dynamic message = new JObject();
                message.jsonrpc = "2.0";
                message.id = 100;
                message.method = "sale"; //Payment Transaction

                dynamic sale_params = new JObject();
                sale_params.currency = "GBP";  //Currency Text
                sale_params.tpi = b.Text;   //Terminal Name
                // rakam is sent as whole pence, so 1250 asks the terminal for 12.50 GBP.
                sale_params.amount = rakam; // Amount Int ( in pence )   
                message["params"] = sale_params;

                string messageout = message.ToString();
                ws.Send(messageout);
                // Clears the pending amount and iade after sending, so the next sale starts from
                // zero state.
                c_payment_amount = "0";
                iade = 0;
            }
        }

        string appkey = "";
        string sambausername = "";
        string c_payment_type = "";
        string c_payment_answer = "";
        string c_payment_amount = "0";
        string eodfolder = "";

        int iade = 0;

        string eodtpi = "";
        string logenabled = "0";

        private void button1_Click(object sender, EventArgs e)
        {
            // Opens the sifre form without blocking, with Response set to "settings".
            sifre sifre = new sifre();
            sifre.Response = "settings";
            sifre.Show();
        }

        private void button2_Click(object sender, EventArgs e)
        {
            terminalbul();

        }
        /// <summary>
        /// Returns true only when the user answers Yes. Any other answer returns false.
        /// </summary>
        public static bool CloseCancel()
        {
            DialogResult dialogResult = MessageBox.Show("Are you sure you want to quit? You will be unable to process transactions with your PDQ if you close the SelteLix Gateway application !", "Warning", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (dialogResult == DialogResult.Yes)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        private void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {
            // If the user declines, cancelling the event keeps the window open.
            if (CloseCancel() == false)
            {
                e.Cancel = true;
            }
            else
            {
                // Environment.Exit ends the whole process with the current exit code, not just
                // this window.
                Environment.Exit(System.Environment.ExitCode);
            }
        }

        private void button3_Click(object sender, EventArgs e)
        {
            
        }

        string tpi = "";
        string sirket_adi = "";
        string adres = "";
        string pstoken = "";
        private Button button1;
        private Button button2;
        private Label durum;
        private Button not_button;
        private Label label1;
        private Button acp_button;
        private Panel panel1;
        public Button button3;
        public ListBox listBox1;
        public Button button4;
        private IContainer components = null;
        private Button button5;

        public ps_pac_form()
        {
            InitializeComponent(); 
        }
    }
}
