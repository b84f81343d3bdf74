/*
 * Runs on form load: it refreshes user settings, registers global exception handlers, reads the
 * database connection string from the POS settings XML file, loads the AppKey and UserName values
 * from ProgramSettingValues, and checks that user name against a remote license service. If a
 * license record is found, lisans becomes 1, and a record whose extra_data is empty is activated
 * with a POST. The stored company name, address and token then set ayartamam. Only when both flags
 * are 1 does the form minimize and call ListenData and then wssconnection, so both checks must
 * finish before either listener starts.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net;
using System.Windows.Forms;

using System.Data.SqlClient;


using System.Threading.Tasks;
using System.Net.Http;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using WebSocketSharp;
using System.Xml;
using Microsoft.ApplicationInsights;

namespace CysaTro
{
    public partial class ps_pac_form : Form
    {

        private void ps_pac_form_Load(object sender, EventArgs e)
        {
            ///////////////Setting upgrade setings
            Properties.Settings.Default.Upgrade();
            // Reload and Save re-read and persist the values that Upgrade carried over, before any
            // setting is read further down.
            Properties.Settings.Default.Reload();
            Properties.Settings.Default.Save();

            //////////////////////////
            GrantAccess(Application.StartupPath);
            Response = "0";
            this.button3.Top = 290;
            this.button4.Top = 290;
            this.button1.Top = 290;
            this.button5.Top = 220;


            // These handlers are registered before any database or network work, so exceptions
            // raised outside the try block below still reach them.
            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
            TaskScheduler.UnobservedTaskException += TaskScheduler_UnobservedTaskException;

            Telemetry.TrackEvent("PS PAC Application started");

            this.Text = this.Text + " v.1.0.13";
            this.Width = 747;
            this.Height = 285;



            termlist.Clear();


            logenabled = Properties.Settings.Default.logcheck;

            // Any failure in this block, such as a missing settings file, an SQL error, a network
            // error or unexpected JSON, jumps to the empty catch. The rest of the block is skipped
            // and lisans is not set by it.
            try
            {

                XmlDocument scf = new XmlDocument();

                scf.Load(@"C:\ProgramData\SAMBAPOS\SambaPOS5\SambaSettings.txt");

                // The first child of the ConnectionString element carries the full SQL Server
                // connection string in its InnerText.
                XmlNode childNode = scf.DocumentElement.SelectSingleNode("ConnectionString").ChildNodes[0];

                string stringcon;
                stringcon = childNode.InnerText;


                baglanti = new SqlConnection(stringcon);
                baglanti.Open();



                SqlCommand komutkk = new SqlCommand("select Value from ProgramSettingValues where name='AppKey'", baglanti);
                komutkk.CommandType = CommandType.Text;
                SqlDataAdapter sdakk = new SqlDataAdapter(komutkk);
                SqlDataReader drkk;
                drkk = komutkk.ExecuteReader();
                // If several rows match, the last one read wins; if none match, appkey keeps
                // whatever value it held before.
                while (drkk.Read())
                {
                    appkey = drkk["Value"].ToString();
                }
                drkk.Close();


                komutkk = new SqlCommand("select Value from ProgramSettingValues where name='UserName'", baglanti);
                komutkk.CommandType = CommandType.Text;
                sdakk = new SqlDataAdapter(komutkk);
                drkk = komutkk.ExecuteReader();
                while (drkk.Read())
                {
                    sambausername = drkk["Value"].ToString();
                }
                drkk.Close();


                Telemetry.TrackEvent("PS PAC Licence Check: " + WebUtility.UrlEncode(sambausername));
                Telemetry.Flush();

                // The user name is URL-encoded for the query string, and the license key is a
                // fixed constant shared with the activation URL.
                string url2 = "https://cpapi.sambapos.com/customer-licenses?license_email=" + WebUtility.UrlEncode(sambausername) +"&license_key=SelteLixRetail";

                var values = new Dictionary<string, string>
               {
                   { "query", "{\"query\":{\"username\":\"" + sambausername + "\",\"licencekey\":\"SelteLixRetail\"}}" }
               };

                var content = new FormUrlEncodedContent(values);




                HttpClient client2 = new HttpClient();
                HttpResponseMessage response2 = client2.GetAsync(url2).Result;
                String result2 = response2.Content.ReadAsStringAsync().Result;


                dynamic data2 = JsonConvert.DeserializeObject(result2);

                // Both the reported count and the returned results array must be non-empty; for
                // example, count 1 with one result sets lisans to 1, while count 0 shows the
                // message and sets lisans to 0.
                if (data2.count > 0)
                {

                    if (data2.results.Count > 0)
                    {
                        lisans = 1;

                        dynamic extradata = data2.results[0].Value<JArray>("extra_data");

                        // An empty extra_data array is taken as a license not yet activated. The
                        // POST sends a parameters list of key/value pairs serialized by AsJson,
                        // and its response body is read but not inspected, so lisans stays 1
                        // whatever the service answers.
                        if (extradata.HasValues == false)
                        {

                            //Activation Licence

                            string activationurl = "https://cpapi.sambapos.com/customer-licenses/" + data2.results[0].id + "/activate/?license_email=" + WebUtility.UrlEncode(sambausername) + "&license_key=SelteLixRetail";


                            var list = new List<Dictionary<string, string>>()
                          {
                              new Dictionary<string, string>
                                {
                                    { "key", "appkey" },
                                    { "value", "12345" }
                                },

                              new Dictionary<string, string>
                                {
                                    { "key", "device_serial_number" },
                                    { "value", "12345" }
                                },
                           };

                            var data = new
                            {
                                parameters = list
                            };


                            client2 = new HttpClient();
                            response2 = client2.PostAsync(activationurl, AsJson(data)).Result;
                            result2 = response2.Content.ReadAsStringAsync().Result;
                            lisans = 1;
                            //End Activation Licence

                        }
                    }
                    else
                    {
                        MessageBox.Show("Licence Not Found. Please Contact With Your Reseller");
                        lisans = 0;
                    }
                }
                else
                {
                    MessageBox.Show("Licence Not Found. Please Contact With Your Reseller");
                    lisans = 0;
                }


                //End Licence Check

            }
            catch
            {




            }






            sirket_adi = Properties.Settings.Default.sirket_adi;
            adres = Properties.Settings.Default.adres;
            pstoken = Properties.Settings.Default.token;


            // If any one of the three settings is empty, startup is held back until the user fills
            // them in through the Settings button.
            if (sirket_adi == "" || adres == "" || pstoken == "")
            {
                MessageBox.Show("Please click to Settings button to make settings !");
                ayartamam = 0;
            }
            else
            {
                ayartamam = 1;
            }



            // Both gates must pass. The title gets the licensed user name, and ListenData is
            // called before the three settings are re-read and wssconnection is opened.
            if (lisans == 1 && ayartamam == 1)
            {
                this.Text = this.Text + " [" + sambausername + "]";
                WindowState = FormWindowState.Minimized;
                this.TopMost = false;
                ListenData();

                sirket_adi = Properties.Settings.Default.sirket_adi;
                adres = Properties.Settings.Default.adres;
                pstoken = Properties.Settings.Default.token;



                wssconnection();
            }






        }

    }

}
