/*
 * Turns operator choices into JSON-RPC 2.0 replies sent over the shared websocket ws, and starts
 * the end-of-day report. The accept, cancel and not-accept handlers answer the pending request
 * whose id is held in mesajidsi. end picks a terminal from termlist and either sends
 * reportEndOfDay directly or lists the terminals for selection.
 */
using System;
using System.Windows.Forms;
using Newtonsoft.Json;
using WebSocketSharp;
using System.Net.Http;

namespace CysaTro
{
    public partial class ps_pac_form : Form
    {

        void accepted_button_Click(object sender, EventArgs e)
        {

            // Both reply buttons are disabled first, so the operator can answer a prompt only once
            // from this form.
            acp_button.Enabled = false;
            not_button.Enabled = false;

            dynamic jsonObj_accepted = new Newtonsoft.Json.Linq.JObject();
            dynamic acceptedresult = new Newtonsoft.Json.Linq.JObject();


            jsonObj_accepted.jsonrpc = "2.0";
            jsonObj_accepted.id  = mesajidsi;


            // When the iade flag is 1, the reply uses the fixed id 105 instead of mesajidsi. The
            // flag is cleared after sending, so only this one reply is affected.
            if (iade == 1)
            {
                jsonObj_accepted.id = 105;
            }


            acceptedresult.accepted = true;
            jsonObj_accepted.result = acceptedresult;

            string cardacceptedjson = jsonObj_accepted.ToString();
            ws.Send(cardacceptedjson);
            iade = 0;
        }



        void cancel_button_Click(object sender, EventArgs e)
        {

            acp_button.Enabled = false;
            not_button.Enabled = false;

            dynamic jsonObj_accepted = new Newtonsoft.Json.Linq.JObject();
            dynamic acceptedresult = new Newtonsoft.Json.Linq.JObject();


            jsonObj_accepted.jsonrpc = "2.0";
            jsonObj_accepted.id  = mesajidsi;
            // Cancel sends the same accepted false reply as the not-accepted handler below.
            acceptedresult.accepted = false;


            jsonObj_accepted.result = acceptedresult;

            string cardacceptedjson = jsonObj_accepted.ToString();
            ws.Send(cardacceptedjson);

        }


        void notaccepted_button_Click(object sender, EventArgs e)
        {

            acp_button.Enabled = false;
            not_button.Enabled = false;

            dynamic jsonObj_accepted = new Newtonsoft.Json.Linq.JObject();
            dynamic acceptedresult = new Newtonsoft.Json.Linq.JObject();


            jsonObj_accepted.jsonrpc = "2.0";
            jsonObj_accepted.id  = mesajidsi;
            acceptedresult.accepted = false;


            jsonObj_accepted.result = acceptedresult;

            string cardacceptedjson = jsonObj_accepted.ToString();
            ws.Send(cardacceptedjson);

        }

        /// <summary>
        /// Disables button3, button4 and button1 together; butonlaraktif below enables the same
        /// three.
        /// </summary>
        public void butonlarpasif()
        {

            button3.Enabled = false;
            button4.Enabled = false;
            button1.Enabled = false;

        }

        public void butonlaraktif()
        {

            button3.Enabled = true;
            button4.Enabled = true;
            button1.Enabled = true;

        }


        public void endofdayreport(object sender, EventArgs e)

        {

            end();

        }

        public void end()
        {
            // nereden is reset to 0 before the request path is chosen.
            nereden = 0;



            // With no terminals, only a message box is shown and nothing is sent.
            if (termlist.Count == 0)
            {

                MessageBox.Show("Unable to Connect Any Terminal");

            }
            else
            {

                if (termlist.Count == 1)
                {




                    dynamic jsonObj_reportendofday = new Newtonsoft.Json.Linq.JObject();
                    dynamic jsonObj_reportendofday_params = new Newtonsoft.Json.Linq.JObject();

                    jsonObj_reportendofday.jsonrpc = "2.0";
                    jsonObj_reportendofday.id  = 101;
                    jsonObj_reportendofday.method = "reportEndOfDay";
                    jsonObj_reportendofday_params.tpi = termlist[0];
                    // The chosen terminal is kept in eodtpi alongside the request, which always
                    // uses id 101.
                    eodtpi =  termlist[0];
                    // params is a C# keyword, so the member is set through the indexer rather than
                    // dynamic member syntax.
                    jsonObj_reportendofday["params"] = jsonObj_reportendofday_params;

                    string cardreportendofdayjson = jsonObj_reportendofday.ToString();

                    ws.Send(cardreportendofdayjson);



                }

                else {


                    // With two or more terminals, nothing is sent here. The list box is refilled
                    // from termlist and the form is enlarged to 500 pixels high to show it.
                    listBox1.Items.Clear();

                    for (int i = 0; i < termlist.Count; i++)
                    {
                        listBox1.Items.Add(termlist[i]);

                    }

                    this.Height = 500;

                }
                

            }
        }
    }
}
