/*
 * Starts card refunds and serves point-of-sale requests for the form. refund sends a JSON-RPC
 * refund over ws when exactly one terminal is known; with more than one, it lists the terminals in
 * listBox1 instead. ListenData runs a TCP listener on loopback port 11000 and reads each client
 * message up to a "|" terminator. It splits the message on "!" into tagged segments and parses "?"
 * segments as payment lists. A type "2" payment either gets an error reply or has its socket kept
 * in handler for terminal processing; otherwise the client gets "999".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Serialization;
using System.Windows.Forms;
using System.IO;
using Microsoft.ApplicationInsights;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using WebSocketSharp;

namespace CysaTro
{
    public partial class ps_pac_form : Form
    {

        public void refund()
        {
            // nereden is set before any branch, so it holds 1 even when no terminal is available.
            nereden = 1;
            if (termlist.Count == 0)
            {
                MessageBox.Show("Unable to Connect Any Terminal");
            }
            else
            {
                // A single terminal is used directly. With several, no request is sent here and
                // the terminals are only listed.
                if (termlist.Count == 1)
                {
                    var ls = new liste();
                    // Centres the dialog against the form: a form 800 wide and a dialog 300 wide
                    // give Left 250.
                    ls.Left = (this.Width - ls.Width) / 2;
                    int refund_amount;

                    if (ls.ShowDialog(this) == DialogResult.OK)
                    {

                        // Text such as "12.50" or "abc" fails TryParse, so nothing is sent and no
                        // message is shown.
                        if (int.TryParse(ls.amount_text.Text, out refund_amount))
                        {

                            // The amount is sent exactly as typed, without the ×100 scaling
                            // ListenData applies to payment amounts.
                            dynamic d_refund = new JObject();
                            d_refund.jsonrpc = "2.0";
                            d_refund.id = 105;
                            d_refund.method = "refund";
                            dynamic d_refund_params = new JObject();
                            d_refund_params.currency = "GBP";
                            d_refund_params.tpi = termlist[0];
                            d_refund_params.amount = refund_amount;
                            // The @ prefix is needed because params is a C# keyword.
                            d_refund.@params = d_refund_params;

                            string refund_post = Convert.ToString(d_refund);

                            ws.Send(refund_post);



                        }
                    }
                    else
                    {
                        refund_amount = 0;
                    }
                    // A form shown with ShowDialog is not disposed when it closes, so it is
                    // disposed here.
                    ls.Dispose();


                }
                else
                {
                    listBox1.Items.Clear();
                    for (int i = 0; i < termlist.Count; i++)
                    {
                        listBox1.Items.Add(termlist[i]);
                    }
                    this.Height = 500;
                }




            }
        }




        private void ListenData()
        {

            // Accept blocks, so listening runs on its own thread. Each accepted client gets a
            // further thread, letting several clients be served at once.
            new Thread(() =>
            {

                IPAddress ipAddress = IPAddress.Parse("127.0.0.1");
                IPEndPoint localEndPoint = new IPEndPoint(ipAddress, 11000);

                Socket listener = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);


                listener.Bind(localEndPoint);
                listener.Listen(10);

                while (true)
                {
                    Socket istemci = listener.Accept();

                    // Each accepted client gets its own data variable, which the inner thread
                    // captures and accumulates into.
                    string data = null;




                    new Thread(() =>
                    {

                        while (true)
                        {
                            var bytes = new byte[1024];

                            // Receive blocks until bytes arrive. A return of 0 means the peer
                            // closed, so the socket is closed and the thread ends without a reply.
                            int bytesRec = istemci.Receive(bytes);
                            if (bytesRec == 0)
                            {
                                istemci.Close();
                                return;
                            }
                            data += Encoding.ASCII.GetString(bytes, 0, bytesRec);
                            if (data.IndexOf("|") > -1)
                            {
                                break;
                            }


                        }





                        // Only the last character is dropped, which is the "|" terminator when the
                        // message ends with it.
                        data = data.Remove(data.Length - 1);

                        // "?[..]!?[..]" yields two segments. Empty pieces from leading, trailing
                        // or doubled "!" are filtered out, so Substring(0, 1) below always has a
                        // character.
                        string[] sp = data.Split('!');

                        var splist = new List<string>();
                        foreach (var s in sp)
                            if (!string.IsNullOrEmpty(s))
                                splist.Add(s);
                        sp = splist.ToArray();


                        for (int i = 0; i < sp.Length; i++)
                        {
                            // The first character is the segment tag and the rest is its payload.
                            string tag = sp[i].Substring(0, 1);
                            data = sp[i].Remove(0, 1);

                            if (tag == "?")
                            {

                                var odemeler = JsonConvert.DeserializeObject<List<Tpayment>>(data);


                                for (int j = 0; j < odemeler.Count; j++)
                                {

                                    c_payment_type = odemeler[j].payment_type;
                                    // The amount is scaled to minor units as a string: 12.5
                                    // becomes "1250".
                                    int kuruslu = Convert.ToInt32(odemeler[j].payment_amount*100);

                                    c_payment_amount = Convert.ToString(kuruslu);





                                    // A type "2" payment ends handling of the whole message
                                    // through the return below, skipping any later payments or
                                    // segments.
                                    if (c_payment_type == "2")
                                    {
                                        // With no live websocket, a reconnect is started, the
                                        // client gets the "666*" error text, and its socket is
                                        // closed.
                                        if (wsalive == 0)
                                        {
                                            wssconnection();

                                            string hata_post = "666*Incorrect URL or API / Internet Connection Problem";
                                            byte[] hata = Encoding.ASCII.GetBytes(hata_post);

                                            istemci.Send(hata);
                                            istemci.Shutdown(SocketShutdown.Both);
                                            istemci.Close();




                                            butonlaraktif();


                                        }
                                        else
                                        {
                                            // The socket stays open and is stored in handler
                                            // instead of being answered here.
                                            handler = istemci;
                                            butonlarpasif();
                                            terminalbulislemyap();
                                        }
                                        return;

                                    }
                                    else if (i == sp.Length - 1 && j == odemeler.Count - 1)
                                    {
                                        butonlaraktif();
                                        string cevap_post = "999";
                                        byte[] cevap = Encoding.ASCII.GetBytes(cevap_post);

                                        istemci.Send(cevap);
                                        istemci.Shutdown(SocketShutdown.Both);
                                        istemci.Close();
                                    }
                                }


                            }
                        }





                    }).Start();


                }

            }).Start();


        }



        private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // ex is null when the thrown object is not an Exception.
            var ex = e.ExceptionObject as Exception;
            Telemetry.TrackException(ex);
        }

        private static void TaskScheduler_UnobservedTaskException(object sender, UnobservedTaskExceptionEventArgs e)
        {
            Telemetry.TrackException(e.Exception);
        }

        public void logging(string log)
        {
            // log.txt is resolved against the current working directory and is opened in append
            // mode on each call.
            StreamWriter swriter = new StreamWriter("log.txt", true);
            swriter.WriteLine(DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss") + " " + log);
            swriter.Close();
        }

        private void button5_Click(object sender, EventArgs e)
        {
            // button5.Top records the layout state. At 220, the buttons move up to 185/210 and the
            // arrow points down; otherwise they return to 220/290.
            if (button5.Top == 220)
            {
                button5.Text = "▼";
                button5.Top = 185;
                button3.Top = 210;
                button4.Top = 210;
                button1.Top = 210;
                durum.Focus();
            }

            else
            {
                button5.Text = "▲";
                button5.Top = 220;
                button3.Top = 290;
                button4.Top = 290;
                button1.Top = 290;
                durum.Focus();
            }
        }
    }
}
