/*
 * Sends JSON-RPC 2.0 requests over the WebSocket ws when a list item is picked or a button is
 * clicked, and grants the current Windows user Modify rights on a directory. The field nereden
 * decides what picking a list item does. At zero, the item text is sent as the tpi of a
 * reportEndOfDay request with id 101. Otherwise a liste dialog collects an amount, and a GBP
 * refund request with id 105 is sent for that tpi.
 */
using System;
using System.IO;
using System.Security.Principal;
using Microsoft.CSharp.RuntimeBinder;
using System.Windows.Forms;
using WebSocketSharp;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Net.Http;
using System.Threading;
using System.Security.AccessControl;
using Microsoft.ApplicationInsights;

namespace CysaTro
{
    public partial class ps_pac_form : Form
    {
        private void listBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (nereden == 0)
            {
                ListBox lb = sender as ListBox;
                if (lb != null)
                {
                    this.Height = 285;

                    dynamic req = new JObject();
                    dynamic reportendofday_params = new JObject();
                    req.jsonrpc = "2.0";
                    req.id = 101;
                    req.method = "reportEndOfDay";
                    reportendofday_params.tpi = lb.SelectedItem.ToString();
                    // eodtpi keeps the tpi most recently sent with reportEndOfDay.
                    eodtpi = lb.SelectedItem.ToString();

                    // params is a C# keyword, so the @ prefix is needed to set the JSON property
                    // named params.
                    req.@params = reportendofday_params;
                    string requestData = req.ToString();
                    ws.Send(requestData);

                }
            }
            else
            {
                ListBox lb = sender as ListBox;
                if (lb != null)
                {
                    this.Height = 285;
                    liste liste = new liste();
                    liste.Left = (Width - liste.Width) / 2;

                    int p;
                    // A refund is sent only on an OK result with a whole-number amount; text such
                    // as 12.50 fails int.TryParse and nothing is sent.
                    if (liste.ShowDialog(this) == DialogResult.OK)
                    {
                        if (int.TryParse(liste.amount_text.Text, out p))
                        {

                            dynamic req = new JObject();
                            dynamic refund = new JObject();
                            req.jsonrpc = "2.0";
                            req.id = 105;
                            // iade is set to 1 just before the refund request goes out.
                            iade = 1;
                            req.method = "refund";
                            refund.currency = "GBP";
                            refund.tpi = lb.SelectedItem.ToString();
                            refund.amount = p;

                            req.@params = refund;
                            string requestData = req.ToString();
                            ws.Send(requestData);
                        }
                    }
                    else
                    {
                        p = 0;
                    }
                    // The dialog is disposed whichever button closed it.
                    liste.Dispose();
                }
            }
        }

        private void button4_Click(object sender, EventArgs e)
        {
            sifre sifre = new sifre();
            sifre.Response = "refund";
            DialogResult result = sifre.ShowDialog(this);
            // refund() runs only when the sifre dialog returns OK, and only after that dialog is
            // closed.
            if (result == DialogResult.OK)
            {
                sifre.Close();
                refund();
            }
        }
        /// <summary>
        /// Adds an Allow rule giving the current user Modify rights, inherited by files and
        /// subfolders; NoPropagateInherit limits that inheritance to direct children. Any exception
        /// is caught and ignored, so the caller gets no sign of failure.
        /// </summary>
        public static void GrantAccess(string fullPath)
        {
            try
            {
                DirectoryInfo dInfo = new DirectoryInfo(fullPath);
                DirectorySecurity dSecurity = dInfo.GetAccessControl();

                dSecurity.AddAccessRule(new FileSystemAccessRule(
                    WindowsIdentity.GetCurrent().User,
                                           FileSystemRights.Modify,
                                           InheritanceFlags.ObjectInherit | InheritanceFlags.ContainerInherit,
                                           PropagationFlags.NoPropagateInherit,
                                           AccessControlType.Allow));

                // The new rule takes effect only when the updated security is written back here.
                dInfo.SetAccessControl(dSecurity);
            }
            catch (Exception ex)
            {
            }
        }
    }
}
