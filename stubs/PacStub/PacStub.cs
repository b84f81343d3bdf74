// Stand-in for the PAC server, the card terminals' JSON-RPC 2.0 service that the gateway
// reaches at wss://<adres>/pac?token=...; it is not that service, only enough of it to run the
// gateway on a machine with no terminals: it keeps the terminals and their transactions in memory.
// Usage: mono PacStub.exe PORT TOKEN TPI[:STATUS[:SIGNATURE]] ...   (STATUS defaults to AVAILABLE)
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using Newtonsoft.Json.Linq;
using WebSocketSharp.Server;

namespace PacStub
{
    public class Terminal
    {
        public string Tpi;
        public string Status = "AVAILABLE";
        public bool Signature;
        // SALE or REFUND and the amount in pence, each successful one since the last end-of-day report
        public List<KeyValuePair<string, int>> Transactions = new List<KeyValuePair<string, int>>();

        // TPI, TPI:STATUS or TPI:STATUS:SIGNATURE
        public static Terminal Parse(string text)
        {
            var parts = text.Split(':');
            return new Terminal
            {
                Tpi = parts[0],
                Status = parts.Length > 1 ? parts[1] : "AVAILABLE",
                Signature = parts.Length > 2 && parts[2] == "SIGNATURE"
            };
        }
    }

    public class Pac
    {
        public readonly List<Terminal> Terminals = new List<Terminal>();
        readonly WebSocketServer server;

        public Pac(int port, string token, IEnumerable<string> terminals)
        {
            Terminals.AddRange(terminals.Select(Terminal.Parse));
            server = new WebSocketServer(IPAddress.Loopback, port, true) { ReuseAddress = true };
            string pfx = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "localhost.pfx");
            server.SslConfiguration.ServerCertificate = new X509Certificate2(pfx, "pacstub");
            server.AddWebSocketService("/pac", () => new Session(this, token));
        }

        public Terminal Find(string tpi) => Terminals.FirstOrDefault(t => t.Tpi == tpi);
        public void Start() => server.Start();
        public void Stop() => server.Stop();

        public static void Main(string[] args)
        {
            var pac = new Pac(int.Parse(args[0]), args[1], args.Skip(2));
            pac.Start();
            Console.WriteLine("PAC stand-in on wss://localhost:" + args[0] + "/pac; Ctrl+C stops it");
            System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
        }
    }

    class Session : WebSocketBehavior
    {
        readonly Pac pac;
        JObject waiting; // the sale or refund whose signature is being verified

        public Session(Pac pac, string token)
        {
            this.pac = pac;
            OriginValidator = origin => Context.QueryString["token"] == token;
        }

        void Answer(JObject message)
        {
            message["jsonrpc"] = "2.0";
            Console.WriteLine("-> " + message.ToString(Newtonsoft.Json.Formatting.None));
            Send(message.ToString());
        }

        protected override void OnMessage(WebSocketSharp.MessageEventArgs e)
        {
            var request = JObject.Parse(e.Data);
            Console.WriteLine("<- " + request.ToString(Newtonsoft.Json.Formatting.None));
            var id = request["id"];
            var p = request["params"] as JObject;
            switch ((string)request["method"])
            {
                case "connectedTerminals":
                    Answer(new JObject { ["id"] = id, ["result"] = new JArray(pac.Terminals.Select(t => new JObject { ["tpi"] = t.Tpi, ["status"] = t.Status })) });
                    break;
                case "sale":
                case "refund":
                    var terminal = pac.Find((string)p["tpi"]);
                    if (terminal == null || terminal.Status != "AVAILABLE")
                    {
                        Answer(new JObject { ["id"] = id, ["error"] = new JObject { ["code"] = -32001, ["message"] = "Terminal " + p["tpi"] + " is not available" } });
                        break;
                    }
                    Answer(new JObject { ["method"] = "terminalNotification", ["params"] = new JObject { ["tpi"] = terminal.Tpi, ["notificationValue"] = "TRANSACTION_STARTED" } });
                    if (terminal.Signature)
                    {
                        waiting = request;
                        Answer(new JObject { ["id"] = id, ["method"] = "signatureVerificationRequest", ["params"] = new JObject { ["tpi"] = terminal.Tpi } });
                    }
                    else
                        Finish(request, true);
                    break;
                case "reportEndOfDay":
                    var day = pac.Find((string)p["tpi"]);
                    var result = new JObject { ["tpi"] = day.Tpi };
                    foreach (var type in new[] { "SALE", "REFUND" })
                    {
                        var kept = day.Transactions.Where(t => t.Key == type).ToList();
                        result[type.ToLower() + "Count"] = kept.Count;
                        result[type.ToLower() + "Total"] = kept.Sum(t => t.Value);
                    }
                    day.Transactions.Clear();
                    Answer(new JObject { ["id"] = id, ["result"] = result });
                    break;
                default:
                    if (request["result"] != null && waiting != null && (int)id == (int)waiting["id"])
                    {
                        var signed = waiting;
                        waiting = null;
                        Finish(signed, (bool)request["result"]["accepted"]);
                    }
                    break;
            }
        }

        void Finish(JObject request, bool accepted)
        {
            var p = request["params"];
            string type = (string)request["method"] == "sale" ? "SALE" : "REFUND";
            if (accepted)
                pac.Find((string)p["tpi"]).Transactions.Add(new KeyValuePair<string, int>(type, (int)p["amount"]));
            Answer(new JObject
            {
                ["id"] = request["id"],
                ["result"] = new JObject { ["tpi"] = p["tpi"], ["transactionType"] = type, ["amount"] = p["amount"], ["transactionResult"] = accepted ? "SUCCESSFUL" : "DECLINED" }
            });
        }
    }
}
