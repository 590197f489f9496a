// Stands in for the maker's portal, the SOAP 1.1 web service PmsApi.asmx (document/literal, wrapped) that the scheduled
// and portal jobs (Norvedex.Pms.Jobs, namespace https://secure.portal.example/Api) and the immediate jobs (Norvedex.Pms.ImmediateJobs, namespace
// https://portal.lodging.example/Api) call. An HTTP endpoint on 127.0.0.1 that answers each operation in the namespace it
// was asked in, from what it is sent and has stored (in memory, per portal account):
//  - the portal time is this machine's clock;
//  - SendUpdatesToPortal2 stores each upload (zipped, binary-serialized entity history) with the highest entity history id
//    in it; GetLastUpdateIDImportedByPortal answers the highest id stored (0 before any); GetUpdatesFromPortal2 hands back
//    the first upload holding ids after the given one (OK), else OK_NoMoreData; the restore calls hand back the uploads
//    in order, each upload one serial number;
//  - GetValidMovementTicket hands out a new ticket (in the form the PMS reads, MovementTicket.cs: the time and the account)
//    and stores it; SetComputerMoving and ValidateMovementTicket(2) succeed
//    only with the stored ticket;
//  - no newer client version and no job files are offered;
//  - as a licence server it refuses: every computer activation or move (AuthenticationFailed), every authorization
//    (RequestAuthorization answers Unauthorized), no computer is active (GetComputerStatus answers Inactive), and every card
//    service call (Hapi*) is refused with AuthenticationFailed.
// Start: start.sh (port PORTAL_PORT, default 7413).
using System;
using System.Collections.Generic;
using System.Formats.Nrbf;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml;
using System.Xml.Linq;

namespace PortalStub
{
    static class Program
    {
        static readonly XNamespace Env = "http://schemas.xmlsoap.org/soap/envelope/";
        static readonly object Lock = new();
        static readonly Dictionary<int, Account> Accounts = new();

        class Upload { public byte[] Data; public double MaxId; public int Count; }
        class Account { public string Ticket; public readonly List<Upload> Uploads = new(); }

        static int Main(string[] args)
        {
            int port = int.Parse(args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("PORTAL_PORT") ?? "7413");
            var listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Console.WriteLine($"portal stand-in listening on http://127.0.0.1:{port}/Api/PmsApi.asmx");
            while (true)
            {
                TcpClient c = listener.AcceptTcpClient();
                new Thread(() => { try { Serve(c); } catch (IOException) { } }) { IsBackground = true }.Start(); // a caller gone
            }
        }

        /// <summary>One HTTP request: a POST of a SOAP envelope is answered with the operation's response or a fault.</summary>
        static void Serve(TcpClient client)
        {
            using (client)
            {
                NetworkStream s = client.GetStream();
                var head = new StringBuilder();
                int b;
                while (!head.ToString().EndsWith("\r\n\r\n") && (b = s.ReadByte()) >= 0) head.Append((char)b);
                if (head.Length == 0) return;
                string[] lines = head.ToString().Split("\r\n");
                var headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                foreach (string l in lines.Skip(1).Where(l => l.Contains(':'))) headers[l[..l.IndexOf(':')].Trim()] = l[(l.IndexOf(':') + 1)..].Trim();
                if (headers.TryGetValue("Expect", out string expect) && expect.Contains("100-continue", StringComparison.OrdinalIgnoreCase))
                    s.Write(Encoding.ASCII.GetBytes("HTTP/1.1 100 Continue\r\n\r\n"));
                var body = new MemoryStream();
                if (headers.TryGetValue("Content-Length", out string length))
                    Copy(s, body, int.Parse(length));
                else if (headers.TryGetValue("Transfer-Encoding", out string te) && te.Contains("chunked"))
                    for (int n; (n = Convert.ToInt32(ReadLine(s).Split(';')[0], 16)) > 0; ReadLine(s)) Copy(s, body, n);
                string status = "200 OK", reply;
                try
                {
                    if (!lines[0].StartsWith("POST ")) throw new InvalidOperationException("only SOAP posts are answered");
                    body.Position = 0;
                    reply = Soap(XDocument.Load(body));
                }
                catch (Exception e)
                {
                    Console.WriteLine($"{DateTime.Now:s} fault: {e.Message}");
                    status = "500 Internal Server Error";
                    reply = Envelope(new XElement(Env + "Fault", new XElement("faultcode", "soap:Server"), new XElement("faultstring", e.Message)));
                }
                byte[] bytes = Encoding.UTF8.GetBytes(reply);
                s.Write(Encoding.ASCII.GetBytes($"HTTP/1.1 {status}\r\nContent-Type: text/xml; charset=utf-8\r\nContent-Length: {bytes.Length}\r\nConnection: close\r\n\r\n"));
                s.Write(bytes);
            }
        }

        static void Copy(Stream from, Stream to, int n)
        {
            var buffer = new byte[n];
            from.ReadExactly(buffer);
            to.Write(buffer);
        }

        static string ReadLine(Stream s)
        {
            var line = new StringBuilder();
            for (int b; (b = s.ReadByte()) >= 0 && b != '\n';) if (b != '\r') line.Append((char)b);
            return line.ToString();
        }

        static string Envelope(XElement content) =>
            "<?xml version=\"1.0\" encoding=\"utf-8\"?>" + new XElement(Env + "Envelope", new XAttribute(XNamespace.Xmlns + "soap", Env),
                new XElement(Env + "Body", content)).ToString(SaveOptions.DisableFormatting);

        /// <summary>The operation is the Body's element; its response element holds {op}Result and the out parameters, in the
        /// request's namespace. A null answer is left out (the proxy reads null).</summary>
        static string Soap(XDocument request)
        {
            XElement call = request.Root.Element(Env + "Body").Elements().First();
            XNamespace ns = call.Name.Namespace;
            string op = call.Name.LocalName;
            var args = call.Elements().ToDictionary(e => e.Name.LocalName, e => e.Value);
            List<(string Name, object Value)> answer;
            lock (Lock) answer = Answer(op, args);
            Console.WriteLine($"{DateTime.Now:s} {op} ({ns.NamespaceName}) account {Arg(args, "accountId")}: {answer[0].Value}");
            return Envelope(new XElement(ns + (op + "Response"),
                answer.Select((a, i) => (Name: i == 0 ? op + "Result" : a.Name, a.Value)).Where(a => a.Value != null)
                      .Select(a => new XElement(ns + a.Name, Text(a.Value)))));
        }

        static string Text(object value) => value switch
        {
            byte[] bytes => Convert.ToBase64String(bytes),
            DateTime time => XmlConvert.ToString(time, XmlDateTimeSerializationMode.Local),
            double d => XmlConvert.ToString(d),
            int i => XmlConvert.ToString(i),
            _ => value.ToString(),
        };

        static string Arg(Dictionary<string, string> args, string name) => args.TryGetValue(name, out string v) ? v : null;

        static List<(string, object)> R(object result, params (string, object)[] outs) => outs.Prepend(("", result)).ToList();

        static List<(string, object)> Answer(string op, Dictionary<string, string> a)
        {
            int paid = int.Parse(Arg(a, "accountId") ?? "0", CultureInfo.InvariantCulture);
            if (!Accounts.TryGetValue(paid, out Account account)) Accounts[paid] = account = new Account();
            List<Upload> uploads = account.Uploads;
            string now = DateTime.Now.ToString(CultureInfo.InvariantCulture);
            if (op.StartsWith("Hapi"))
                return op is "HapiCreateCustomer" or "HapiCreatePaymentGateWay" or "HapiCreatePanPrivate" or "HapiCreatePanReveal"
                    ? R("AuthenticationFailed")
                    : R("AuthenticationFailed", ("errorMessage", "The card service refuses this account."));
            switch (op)
            {
                case "GetPortalTime":
                    return R("Success", ("currentPortalTime", DateTime.Now));
                case "GetLastUpdateIDImportedByPortal":
                    return R("Success", ("lastUpdateIDImportedByPortal", uploads.Count == 0 ? 0.0 : uploads.Max(u => u.MaxId)));
                case "GetValidMovementTicket":
                    account.Ticket = NewTicket(paid);
                    return R("Success", ("ticket", account.Ticket));
                case "SetComputerMoving":
                case "ValidateMovementTicket":
                case "ValidateMovementTicket2":
                    return R(account.Ticket != null && account.Ticket == Arg(a, "ticket") ? "Success" : "Failure");
                case "GetComputerStatus":
                case "GetComputerStatus2":
                    return R("Success", ("status", "Inactive"));
                case "ActivateComputer":
                case "MoveComputer":
                    return R("AuthenticationFailed");
                case "RequestAuthorization":
                    return R("Success", ("authorizationStatus", "Unauthorized"));
                case "SendUpdatesToPortal2":
                    uploads.Add(Read(Convert.FromBase64String(Arg(a, "entityHistoryCollectionFromClient") ?? "")));
                    return R("Success", ("currentPortalTime", now));
                case "GetUpdatesFromPortal2":
                {
                    double last = double.Parse(Arg(a, "lastUpdateIDImportedByClient"), CultureInfo.InvariantCulture);
                    Upload next = uploads.FirstOrDefault(u => u.MaxId > last);
                    return R(next == null ? "OK_NoMoreData" : "OK", ("entityHistoryCollectionFromPortal", next?.Data), ("currentPortalTime", now));
                }
                case "GetRestoreInformation2":
                case "GetRestoreInformationDiagnostic2":
                    return R("Success", ("minSerialNumber", uploads.Count == 0 ? -1 : 1), ("maxSerialNumber", uploads.Count == 0 ? -1 : uploads.Count),
                        ("numberOfEntities", uploads.Sum(u => u.Count)), ("currentPortalTime", now),
                        ("instanceId", op.EndsWith("Diagnostic2") ? Arg(a, "clientInfo")?[..Math.Min(32, Arg(a, "clientInfo").Length)] : null));
                case "GetRestoreChunk":
                {
                    int last = int.Parse(Arg(a, "lastReceivedSerialNumber"), CultureInfo.InvariantCulture);
                    Upload chunk = last >= 0 && last < uploads.Count ? uploads[last] : null;
                    return R("Success", ("entityHistoryCollection", chunk?.Data), ("numberOfEntities", chunk?.Count ?? 0), ("lastSerialInChunk", chunk == null ? last : last + 1));
                }
                case "CheckForNewClientVersion": // no path: no newer version
                case "SetClientDownloadComplete":
                case "SetJobDownloadComplete":
                    return R("Success");
                case "GetJobFileDownloadUrl": // no job files
                    return R(null);
                case "GetLatestJobFiles":
                    return R("");
                default:
                    throw new NotSupportedException("the portal stand-in does not answer " + op);
            }
        }

        /// <summary>A movement ticket as MovementTicket.SetBase(int, DateTime) makes one: 15 bytes (the time's binary form, the
        /// account, then 12, 13, 14) in Base32 with a "9", in groups of five.</summary>
        static string NewTicket(int paid)
        {
            byte[] bytes = Enumerable.Range(0, 15).Select(i => (byte)i).ToArray();
            BitConverter.GetBytes(DateTime.Now.ToBinary()).CopyTo(bytes, 0);
            BitConverter.GetBytes(paid).CopyTo(bytes, 8);
            var text = new StringBuilder();
            for (int i = 0, buffer = 0, bits = 0; i < bytes.Length; i++)
                for (buffer = (buffer << 8) | bytes[i], bits += 8; bits >= 5;)
                    text.Append("ABCDEFGHIJKLMNOPQRSTUVWXYZ234567"[(buffer >> (bits -= 5)) & 31]);
            return string.Join("-", (text + "9").Chunk(5).Select(c => new string(c)));
        }

        /// <summary>An upload as the jobs send it: Deflate of a binary-serialized EntityHistoryCollection; read without
        /// its types, for the ids of the EntityHistory records in it.</summary>
        static Upload Read(byte[] zipped)
        {
            var raw = new MemoryStream();
            using (var z = new DeflateStream(new MemoryStream(zipped), CompressionMode.Decompress)) z.CopyTo(raw);
            raw.Position = 0;
            NrbfDecoder.Decode(raw, out IReadOnlyDictionary<SerializationRecordId, SerializationRecord> records);
            double[] ids = records.Values.OfType<ClassRecord>().Where(r => r.TypeName.Name == "EntityHistory")
                .Select(r => r.GetDouble(r.MemberNames.First(n => n == "_id" || n.EndsWith("+_id")))).ToArray();
            return new Upload { Data = zipped, Count = ids.Length, MaxId = ids.Length == 0 ? 0 : ids.Max() };
        }
    }
}
