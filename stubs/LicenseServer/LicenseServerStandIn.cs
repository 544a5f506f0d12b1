// STAND-IN for the servers IxneMex talks to, which cannot be had here. One program serves, on
// this machine:
//   - the license web service (SOAP: checkoutLicense, renewLicense, checkinLicense),
//   - the internal concurrent-license server (TCP, LicenseUtil's MessagePacket protocol on
//     LicenseUtil.LICENSE_SERVER_PORT), and
//   - the usage-statistics and error-report web services (SOAP: SubmitUsageStatistics,
//     SubmitErrorReport), whose submissions are recorded and answered with the empty response.
// As a licence server's stand-in it ALWAYS REFUSES: every license answer is a "FAILED! ..."
// string naming what was asked, and no license data is ever handed out.
// Every request received is written as one line to the record file, when one is given, with
// every field it carried; a request that arrived through a proxy (an absolute URL in its
// request line) is marked so.
//
// Both listen on the address given: the web services on the port given, the concurrent-license
// server on LicenseUtil.LICENSE_SERVER_PORT. The web services are answered for any host name in
// the request, so that a request sent through a proxy at this address is answered too.
//
//   mono LicenseServerStandIn.exe <address> <web service port> [<record file>]
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security;
using System.Text;
using System.Threading;
using System.Xml;
using IxneMex.License;

namespace IxneMex.Stubs
{
    public class LicenseServerStandIn : IDisposable
    {
        private readonly TcpListener webServiceListener;
        private readonly TcpListener licenseServerListener;
        private readonly string recordFile;
        private readonly object recordLock = new object();

        /// <param name="recordFile">file that gets a line per request, or null</param>
        public LicenseServerStandIn(IPAddress address, int webServicePort, string recordFile)
        {
            this.recordFile = recordFile;
            webServiceListener = Listen(address, webServicePort, AnswerSoap);
            licenseServerListener = Listen(address, LicenseUtil.LICENSE_SERVER_PORT, AnswerPacket);
        }

        public void Dispose()
        {
            webServiceListener.Stop();
            licenseServerListener.Stop();
        }

        private static TcpListener Listen(IPAddress address, int port, Action<Socket> answer)
        {
            TcpListener listener = new TcpListener(address, port);
            listener.Start();
            new Thread(delegate()
            {
                while (true)
                {
                    Socket socket;
                    try
                    {
                        socket = listener.AcceptSocket();
                    }
                    catch (Exception)
                    {
                        return;
                    }
                    ThreadPool.QueueUserWorkItem(delegate { answer(socket); });
                }
            }) { IsBackground = true }.Start();
            return listener;
        }

        /// <summary>
        /// Answers one HTTP request holding a document/literal SOAP call: the body's element names
        /// the operation and its children are the fields. License operations are refused;
        /// submissions are only recorded.
        /// </summary>
        private void AnswerSoap(Socket socket)
        {
            using (NetworkStream stream = new NetworkStream(socket, true))
            {
                string url = "";
                try
                {
                    url = ReadLine(stream).Split(' ')[1];
                    Dictionary<string, string> headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                    for (string line = ReadLine(stream); line.Length > 0; line = ReadLine(stream))
                        headers[line.Substring(0, line.IndexOf(':'))] = line.Substring(line.IndexOf(':') + 1).Trim();
                    string expect;
                    if (headers.TryGetValue("Expect", out expect) && expect.Equals("100-continue", StringComparison.OrdinalIgnoreCase))
                        Write(stream, "HTTP/1.1 100 Continue\r\n\r\n");

                    byte[] content = new byte[int.Parse(headers["Content-Length"])];
                    for (int read = 0; read < content.Length; )
                        read += stream.Read(content, read, content.Length - read);
                    XmlDocument request = new XmlDocument();
                    request.LoadXml(Encoding.UTF8.GetString(content));
                    XmlElement operation = request.GetElementsByTagName("Body", "http://schemas.xmlsoap.org/soap/envelope/")
                        .Cast<XmlElement>().Single().ChildNodes.OfType<XmlElement>().Single();
                    List<string> fields = operation.ChildNodes.OfType<XmlElement>().Select(f => f.LocalName + "=" + f.InnerText).ToList();

                    // A client sends the whole URL, not only its path, when it goes through a proxy.
                    Record(operation.LocalName + (url.StartsWith("http://") ? " via proxy" : ""), url, fields);

                    string result = "";
                    if (!operation.LocalName.StartsWith("Submit"))
                    {
                        result = "<" + operation.LocalName + "Result>" +
                                 SecurityElement.Escape(Refusal("license service", operation.LocalName, fields)) +
                                 "</" + operation.LocalName + "Result>";
                    }
                    byte[] body = Encoding.UTF8.GetBytes(
                        "<?xml version=\"1.0\" encoding=\"utf-8\"?>" +
                        "<soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body>" +
                        "<" + operation.LocalName + "Response xmlns=\"" + operation.NamespaceURI + "\">" + result +
                        "</" + operation.LocalName + "Response></soap:Body></soap:Envelope>");
                    Write(stream, "HTTP/1.1 200 OK\r\nContent-Type: text/xml; charset=utf-8\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n");
                    stream.Write(body, 0, body.Length);
                }
                catch (Exception e)
                {
                    Record("bad request", url, new List<string> { e.Message });
                    try
                    {
                        Write(stream, "HTTP/1.1 400 Bad Request\r\nContent-Length: 0\r\nConnection: close\r\n\r\n");
                    }
                    catch (IOException)
                    {
                    }
                }
            }
        }

        private static string ReadLine(Stream stream)
        {
            StringBuilder line = new StringBuilder();
            for (int b = stream.ReadByte(); b != '\n'; b = stream.ReadByte())
            {
                if (b < 0)
                    throw new IOException("Connection closed.");
                if (b != '\r')
                    line.Append((char)b);
            }
            return line.ToString();
        }

        private static void Write(Stream stream, string text)
        {
            byte[] bytes = Encoding.ASCII.GetBytes(text);
            stream.Write(bytes, 0, bytes.Length);
        }

        /// <summary>
        /// Receives one MessagePacket and answers it with a packet of the same message type whose
        /// only item is the refusal.
        /// </summary>
        private void AnswerPacket(Socket socket)
        {
            using (socket)
            {
                try
                {
                    LicenseUtil licenseUtil = new LicenseUtil();
                    LicenseUtil.MessagePacket request = licenseUtil.receiveMessage(socket);
                    List<string> items = request.messageItemList.Cast<object>().Select(i => i.ToString()).ToList();
                    Record(request.messageType, socket.LocalEndPoint.ToString(), items);

                    LicenseUtil.MessagePacket answer = new LicenseUtil.MessagePacket();
                    answer.messageType = request.messageType;
                    answer.messageItemList.Add(Refusal("concurrent-license server", request.messageType, items));
                    licenseUtil.sendMessage(socket, answer.encode());
                }
                catch (Exception e)
                {
                    Record("bad packet", socket.LocalEndPoint.ToString(), new List<string> { e.Message });
                }
            }
        }

        private static string Refusal(string server, string request, List<string> fields)
        {
            return "FAILED! The " + server + " stand-in refuses " + request + " (" + String.Join(", ", fields) + ").";
        }

        private void Record(string request, string url, List<string> fields)
        {
            if (recordFile == null)
                return;
            string line = String.Join("\t", new[] { request, url }.Concat(fields)).Replace("\r", "\\r").Replace("\n", "\\n");
            lock (recordLock)
            {
                File.AppendAllText(recordFile, line + Environment.NewLine);
            }
        }

        public static void Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: LicenseServerStandIn.exe <address> <web service port> [<record file>]");
                Environment.Exit(2);
            }
            using (new LicenseServerStandIn(IPAddress.Parse(args[0]), int.Parse(args[1]), args.Length > 2 ? args[2] : null))
            {
                Console.WriteLine("License server stand-in: web services at http://" + args[0] + ":" + args[1] +
                                  "/, concurrent-license server at " + args[0] + ":" + LicenseUtil.LICENSE_SERVER_PORT +
                                  ". It refuses every license. Press Ctrl+C to stop.");
                Thread.Sleep(Timeout.Infinite);
            }
        }
    }
}
