/*
 * Opens a secure WebSocket to the service at adres, with pstoken in the query string, and turns
 * each JSON message it receives into changes on this form and, for some messages, a reply on the
 * handler socket. Messages that carry a method name are handled as events: terminalNotification
 * updates the durum label, and signatureVerificationRequest enables acp_button and not_button.
 * Messages that carry a result are routed by their numeric id: 101 is saved to an EOD file, 105 is
 * ignored, ids above 665 build or use terminal buttons, and the rest are read as transaction
 * outcomes. The branches that finish a request write a "666*"-prefixed text or "999" to handler,
 * shut it down, close it and call butonlaraktif. Open, error and close events set wsalive and
 * report an event name through Telemetry.
 */
namespace CysaTro
{
    using System;
    using System.Data;
    using System.Drawing;
    using System.Drawing.Printing;
    using System.Linq;
    using System.Net.Http;
    using System.Net.Sockets;
    using System.Text;
    using System.Windows.Forms;
    using System.Threading;
    using System.IO;
    using WebSocketSharp;
    using Newtonsoft.Json.Linq;
    using Newtonsoft.Json;
    using System.Net.NetworkInformation;

    public partial class ps_pac_form : Form
    {
        /// <summary>
        /// Attaches all handlers before calling Connect, so events raised while connecting are not
        /// missed, and then calls terminalbul once Connect has returned.
        /// </summary>
        public void wssconnection()
        {
            // Any exception thrown on this path lands in the empty catch below and is dropped, so
            // the caller gets no error and no status text changes.
            try
            {
                // adres and pstoken are put into the URL exactly as they are, so adres must be a
                // host (optionally with a port) and pstoken must already be valid in a query
                // string.
                ws = new WebSocket("wss://" + adres + "/pac?" + "token=" + pstoken + "&api-version=v0");
                // WebSocketSharp raises this handler on its own thread, not the UI thread, so
                // every change to a control below first checks InvokeRequired and marshals through
                // Invoke when needed.
                ws.OnMessage += (senders, es) =>
                {
                    Console.WriteLine(es.Data);
                    // Logging is switched by the string "1" in logenabled, not by a boolean, so
                    // any other value, including null, turns it off.
                    if (logenabled == "1")
                        logging(es.Data);

                    var veri = es.Data;
                    // The message is parsed into a dynamic JSON object, so a missing field reads
                    // as null instead of throwing. A body that is not JSON throws here, and no
                    // handler in this lambda catches it.
                    dynamic data = JsonConvert.DeserializeObject(veri);

                    // A message with a method is handled as an event. Otherwise the message is
                    // read as an answer keyed by id that carries either a result or an error.
                    if (data.method != null)
                    {
                        string eventim = data.method;

                        if (eventim == "terminalNotification")
                        {
                            // The notification value is shown with underscores turned into spaces,
                            // for example "A_B" becomes "A B".
                            string durumu = data.@params.notificationValue;
                            durumu = durumu.Replace("_", " ");
                            // A notification brings the form back to normal size, sets it topmost
                            // and sets its width to 747.
                            if (this.InvokeRequired)
                                this.Invoke((MethodInvoker)(() =>
                                {
                                    WindowState = FormWindowState.Normal;
                                    TopMost = true;
                                    this.Width = 747;
                                }));
                            else
                            {
                                WindowState = FormWindowState.Normal;
                                TopMost = true;
                                this.Width = 747;
                            }

                            if (durum.InvokeRequired)
                                durum.Invoke((MethodInvoker)(() =>
                                {
                                    durum.Text = durumu;
                                    durum.Refresh();
                                }));
                            else
                            {
                                durum.Text = durumu;
                                durum.Refresh();
                            }

                        }

                        // The two buttons stay disabled until this request arrives. Its id is kept
                        // in mesajidsi so that code elsewhere can refer to this request.
                        if (eventim == "signatureVerificationRequest")
                        {
                            if (acp_button.InvokeRequired)
                                acp_button.Invoke((MethodInvoker)(() =>
                                    {
                                        acp_button.Enabled = true;
                                    }));
                            else
                                acp_button.Enabled = true;

                            if (not_button.InvokeRequired)
                                not_button.Invoke((MethodInvoker)(() =>
                                    {
                                        not_button.Enabled = true;
                                    }));
                            else
                                not_button.Enabled = true;

                            mesajidsi = Convert.ToInt32(data.id);

                            // This branch sets the width to 1000, while the other branches that
                            // restore the form use 747.
                            if (this.InvokeRequired)
                                this.Invoke((MethodInvoker)(() =>
                                    {
                                        this.Width = 1000;
                                        this.Refresh();
                                    }));
                            else
                            {
                                this.Width = 1000;
                                this.Refresh();
                            }

                        }

                    }
                    else
                    {
                        if (data.result != null)
                        {
                            // idsi is compared with Convert.ToInt16, so the id must be numeric and
                            // fit in a 16-bit integer, or the conversion throws.
                            dynamic idsi = data.id;

                            // An answer with id 105 is ignored completely, so it sends no reply
                            // and makes no UI change.
                            if (Convert.ToInt16(idsi) != 105)
                            {
                                if (Convert.ToInt16(idsi) == 101)
                                {
                                    // The EOD folder is read from settings each time, so a changed
                                    // setting takes effect without a restart.
                                    eodfolder = Properties.Settings.Default.eodfolder;

                                    string saveFileName;
                                    // The file name is the folder, a backslash, then "EOD_" plus
                                    // eodtpi, an underscore, a yyyyMMddHHmmss timestamp and
                                    // ".txt". The writer opens in append mode, so a second answer
                                    // in the same second is added to the same file.
                                    saveFileName = eodfolder + "\\EOD_" + eodtpi + "_" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".txt";
                                    StreamWriter writer = new StreamWriter(saveFileName, true);
                                    writer.Write(es.Data);
                                    writer.Close();


                                }
                                else
                                {
                                    // Any id above 665 is a terminal-list answer. Exactly 667
                                    // rebuilds the terminal buttons, and any other id above 665
                                    // only checks which terminals are AVAILABLE.
                                    if (Convert.ToInt16(idsi) > 665)
                                    {
                                        if (Convert.ToInt16(idsi) == 667)
                                        {
                                            int buttontop = 5;
                                            int buttonleft = 5;
                                            int availablecount = 0;
                                            // termlist and the old buttons are cleared first, so
                                            // they match only this answer. The old buttons are
                                            // found by their non-null Tag, and only buttons
                                            // created here set one.
                                            termlist.Clear();
                                            this.Invoke((MethodInvoker)(() => this.Controls.OfType<Button>().Where(b => b.Tag != null).ToList().ForEach(b => b.Dispose())));
                                            // An empty list sends the error text to handler and
                                            // closes it. The loop below then runs zero times, so
                                            // no buttons are made.
                                            if (data.result.Count < 1)
                                            {
                                                var message = "666*Incorrect URL or API / Internet Connection Problem";

                                                byte[] msg = Encoding.ASCII.GetBytes(message);
                                                handler.Send(msg);
                                                handler.Shutdown(SocketShutdown.Both);
                                                handler.Close();
                                                butonlaraktif();
                                            }

                                            for (int i = 0; i < data.result.Count; i++)
                                            {
                                                // The buttons share a row 722 pixels wide. With 3
                                                // terminals each one is 722/3 = 240 wide, and their
                                                // lefts are 5, 245 and 485.
                                                int genislik = Convert.ToInt16(722 / (int)data.result.Count);
                                                Font font = new Font("Arial", 16, FontStyle.Bold);
                                                dynamic result = data.result[i];
                                                // tpi is a field, so after the loop it holds the
                                                // last terminal's id. termlist keeps every id, in
                                                // the same order as the buttons.
                                                tpi = result.tpi;
                                                string status = result.status;
                                                Button button = new Button();
                                                button.Left = i * genislik + buttonleft;
                                                button.Top = buttontop;
                                                button.Height = 50;
                                                button.Width = genislik;
                                                button.Font = font;
                                                button.Text = tpi;
                                                // Buttons are named "but" plus their index in the
                                                // result list. The other branch below finds a
                                                // terminal's button by that same name.
                                                button.Name = "but" + i;
                                                button.Tag = "but" + i;
                                                termlist.Add(tpi);
                                                // Each click passes its own button to islemyap.
                                                // c_payment_amount is converted at click time, not
                                                // when the button is made.
                                                button.Click += (o, sd) =>
                                                    {
                                                        islemyap(button, null, Convert.ToInt32(c_payment_amount));
                                                    };

                                                // Only AVAILABLE terminals get an enabled button.
                                                // availablecount is counted here but not used in
                                                // this branch.
                                                if (status == "AVAILABLE")
                                                {
                                                    availablecount++;
                                                    button.Enabled = true;
                                                }
                                                else
                                                {
                                                    button.Enabled = false;
                                                }

                                                if (this.InvokeRequired)
                                                    this.Invoke((MethodInvoker)(() =>
                                                        {
                                                            this.Controls.Add(button);
                                                        }));
                                                else
                                                    this.Controls.Add(button);
                                            }
                                        }
                                        else
                                        {
                                            // bosterminal keeps the index of the last AVAILABLE
                                            // terminal. When exactly one is available, it is the
                                            // only one.
                                            int availablecount = 0;
                                            int bosterminal = 0;
                                            for (int i = 0; i < data.result.Count; i++)
                                            {
                                                dynamic result = data.result[i];
                                                string status = result.status;
                                                if (status == "AVAILABLE")
                                                {
                                                    availablecount++;
                                                    bosterminal = i;
                                                }
                                            }

                                            // With one free terminal, its button from the last 667
                                            // list is clicked automatically, but only when the id
                                            // is 666. This relies on the list having the same
                                            // order as the one that built the buttons.
                                            if (availablecount == 1)
                                            {
                                                foreach (var item in this.Controls.OfType<Button>())
                                                {
                                                    if (item.Name == "but" + bosterminal)
                                                    {
                                                        item.Invoke((MethodInvoker)(() =>
                                                        {
                                                            if (Convert.ToInt16(idsi) == 666)
                                                                item.PerformClick();
                                                        }));
                                                    }
                                                }
                                            }

                                            // With no free terminal, the request is finished with
                                            // the long help text and the handler is closed.
                                            if (availablecount < 1)
                                            {
                                                var messageHT = "666*Unavailable terminal or no data available. Please check that the PDQ is idle and no action is prompted on its screen, that its network and power cables are correctly connected and that it is not in Standalone Mode. Finally, restart the PDQ and, if the problem persists, please contact support.";

                                                byte[] msgHT = Encoding.ASCII.GetBytes(messageHT);
                                                handler.Send(msgHT);
                                                handler.Shutdown(SocketShutdown.Both);
                                                handler.Close();
                                                butonlaraktif();
                                            }

                                            // With more than one free terminal, nothing is
                                            // clicked. The form is shown topmost so the user can
                                            // pick a button.
                                            if (availablecount > 1)
                                            {
                                                if (this.InvokeRequired)
                                                    this.Invoke((MethodInvoker)(() =>
                                                        {
                                                            WindowState = FormWindowState.Normal;
                                                            TopMost = true;
                                                            this.Width = 747;
                                                        }));
                                                else
                                                {
                                                    WindowState = FormWindowState.Normal;
                                                    TopMost = true;
                                                    this.Width = 747;
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // Any other id is read as a transaction outcome. Its
                                        // transactionResult decides both the label text and the
                                        // reply.
                                        string transresult = data.result.transactionResult;
                                        string transtype = data.result.transactionType;
                                        if (this.InvokeRequired)
                                            Invoke((MethodInvoker)(() =>
                                            {
                                                // Both branches pause for one second and then
                                                // minimize the form. In the Invoke branch, that
                                                // second blocks the UI thread.
                                                Thread.Sleep(1000);
                                                WindowState = FormWindowState.Minimized;
                                                TopMost = false;
                                            }));
                                        else
                                        {
                                            Thread.Sleep(1000);
                                            WindowState = FormWindowState.Minimized;
                                            TopMost = false;
                                        }


                                        // The label shows the raw result, before the wording
                                        // changes below.
                                        if (durum.InvokeRequired)
                                            durum.Invoke((MethodInvoker)(() =>
                                            {
                                                durum.Text = transresult;
                                                durum.Refresh();
                                            }));
                                        else
                                        {
                                            durum.Text = transresult;
                                            durum.Refresh();
                                        }

                                        string dondur = c_payment_answer;

                                        // CANCELLED is replaced with readable text, so the reply
                                        // becomes "666*Transaction Cancelled".
                                        if (transresult == "CANCELLED")
                                            transresult = "Transaction Cancelled";

                                        // On a timeout the form is restored and the user decides
                                        // the outcome. Yes turns the result into SUCCESSFUL. No
                                        // keeps a failure text that is sent after "666*".
                                        if (transresult == "TIMED_OUT")
                                        {
                                            if (this.InvokeRequired)
                                                this.Invoke((MethodInvoker)(() =>
                                                {
                                                    WindowState = FormWindowState.Normal;
                                                    TopMost = true;
                                                    this.Width = 747;
                                                }));
                                            else
                                            {
                                                WindowState = FormWindowState.Normal;
                                                TopMost = true;
                                                this.Width = 747;
                                            }
                                            transresult = "Communication with the PDQ has failed and payment may or may not have been taken. Please manually check if the transaction was successful on the PDQ. If payment taken please press YES to confirm operation...";



                                            // Invoke waits for the lambda to finish, so the change
                                            // it makes to the captured transresult is seen by the
                                            // code after this block.
                                            if (this.InvokeRequired)
                                                this.Invoke((MethodInvoker)(() =>
                                                        {
                                                            if (MessageBox.Show(this, transresult, "TIME OUT PROBLEM", MessageBoxButtons.YesNo) == DialogResult.Yes)
                                                            {
                                                                transresult = "SUCCESSFUL";
                                                                Thread.Sleep(1000);
                                                                WindowState = FormWindowState.Minimized;
                                                                TopMost = false;
                                                            }
                                                            else
                                                            {
                                                                transresult = "Communication with the PDQ has failed and payment may or may not have been taken. Please manually check if the transaction was successful on the PDQ.";
                                                                Thread.Sleep(1000);
                                                                WindowState = FormWindowState.Minimized;
                                                                TopMost = false;
                                                            }
                                                        }));
                                            else
                                            {
                                                if (MessageBox.Show(this, transresult, "TIME OUT PROBLEM", MessageBoxButtons.YesNo) == DialogResult.Yes)
                                                {
                                                    transresult = "SUCCESSFUL";
                                                    Thread.Sleep(1000);
                                                    WindowState = FormWindowState.Minimized;
                                                    TopMost = false;
                                                }
                                                else
                                                {
                                                    transresult = "Communication with the PDQ has failed and payment may or may not have been taken. Please manually check if the transaction was successful on the PDQ.";
                                                    Thread.Sleep(1000);
                                                    WindowState = FormWindowState.Minimized;
                                                    TopMost = false;
                                                }
                                            }


                                        }

                                        // Every result except SUCCESSFUL is sent as "666*"
                                        // followed by its text. For example, "DECLINED" is sent as
                                        // "666*DECLINED".
                                        dondur = "666*" + transresult;

                                        // Only SUCCESSFUL, including a timeout the user confirmed,
                                        // becomes the bare reply "999" and is reported through
                                        // Telemetry.
                                        if (transresult == "SUCCESSFUL")
                                        {
                                            dondur = "999";
                                            Telemetry.TrackEvent("PS PAC Transaction OK", null, null);
                                            Telemetry.Flush();
                                        }

                                        // Encoding.ASCII turns any non-ASCII character into '?'.
                                        // The handler is shut down in both directions and closed
                                        // after one send, so it cannot be used again.
                                        byte[] msg = Encoding.ASCII.GetBytes(dondur);
                                        handler.Send(msg);
                                        handler.Shutdown(SocketShutdown.Both);
                                        handler.Close();
                                        butonlaraktif();

                                    }
                                }
                            }
                        }
                        else
                        {
                            // Handles an error answer. An answer with neither result nor error is
                            // dropped without any action.
                            if (data.error != null)
                            {
                                string hatasi = data.error.message;
                                if (durum.InvokeRequired)
                                    durum.Invoke((MethodInvoker)(() =>
                                    {
                                        durum.Text = hatasi;
                                        durum.Refresh();
                                    }));
                                else
                                {
                                    durum.Text = hatasi;
                                    durum.Refresh();
                                }
                                // The reply uses fixed text, while the durum label shows the
                                // server's own error message.
                                string messageHT = "666*Connection Problem";

                                byte[] msgHT = Encoding.ASCII.GetBytes(messageHT);
                                handler.Send(msgHT);
                                handler.Shutdown(SocketShutdown.Both);
                                handler.Close();
                                butonlaraktif();
                            }
                        }
                    }
                  
                };
                // The client's internal log runs at Debug level, so its debug message on open is
                // written too.
                ws.Log.Level = LogLevel.Debug;
                ws.OnOpen += (senders, es) =>
                {
                    // wsalive is 1 only between a successful open and the next error or close.
                    wsalive = 1;
                    ws.Log.Debug("This is a debug message.");

                    Telemetry.TrackEvent("PS PAC Connection", null, null);
                    Telemetry.Flush();

                    Console.WriteLine("Connected");

                };

                // An error restores the form, shows a fixed hint in durum and calls butonlaraktif.
                // It sends nothing on handler.
                ws.OnError += (senders, es) =>
                {
                    wsalive = 0;
                    Telemetry.TrackEvent("PS PAC Connection Error", null, null);
                    Telemetry.Flush();

                    Console.WriteLine("Error :" + es.Message);

                    if (this.InvokeRequired)
                        this.Invoke((MethodInvoker)(() =>
                            {
                                WindowState = FormWindowState.Normal;
                                TopMost = true;
                                this.Width = 747;
                            }));
                    else
                    {
                        WindowState = FormWindowState.Normal;
                        TopMost = true;
                        this.Width = 747;
                    }

                    if (durum.InvokeRequired)
                        durum.Invoke((MethodInvoker)(() =>
                        {
                            durum.Text = "Incorrect URL / API Key or Internet Connection Problem";
                            durum.Refresh();
                        }));
                    else
                    {
                        durum.Text = "Incorrect URL / API Key or Internet Connection Problem";
                        durum.Refresh();
                    }

                    butonlaraktif();
                };

                // A close only clears wsalive, reports the event and calls butonlaraktif. It
                // changes no label and sends no reply.
                ws.OnClose += (senders, es) =>
                {
                    wsalive = 0;
                    Telemetry.TrackEvent("PS PAC Connection Closed", null, null);
                    Telemetry.Flush();

                    Console.WriteLine("Error" + es);

                    butonlaraktif();
                };
                // WebSocketSharp's Connect blocks until the handshake finishes or fails, so
                // terminalbul runs only after that.
                ws.Connect();
                terminalbul();
            }
            catch
            {
            }
        }
    }
}
