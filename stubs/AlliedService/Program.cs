// Stand-in for the Allied web service (POST http://www.alliedelec.com/ws/{partner}/globalfind.ashx?term=...),
// which cannot be reached here. It listens on loopback, takes the request as an HTTP proxy would
// (http_proxy=http://127.0.0.1:PORT) and answers with the Product elements of catalog.xml, beside it,
// that have an element whose text contains the term, ignoring case.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Xml;

namespace AlliedService
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length != 1 || !int.TryParse(args[0], out var port))
            {
                Console.Error.WriteLine("usage: AlliedService.exe PORT");
                return 2;
            }
            var listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Console.WriteLine("listening on 127.0.0.1:" + port);
            Serve(listener);
            return 0;
        }

        /// <summary>
        /// Answers one request a connection until the listener is stopped.
        /// </summary>
        public static void Serve(TcpListener listener)
        {
            var catalog = new XmlDocument();
            catalog.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "catalog.xml"));
            while (true)
            {
                TcpClient client;
                try
                {
                    client = listener.AcceptTcpClient();
                }
                catch (Exception e) when (e is SocketException || e is ObjectDisposedException || e is InvalidOperationException)
                {
                    return;
                }
                using (client)
                using (var stream = client.GetStream())
                {
                    Answer(stream, catalog);
                }
            }
        }

        private static void Answer(Stream stream, XmlDocument catalog)
        {
            var reader = new StreamReader(stream, Encoding.ASCII);
            var target = (reader.ReadLine() ?? string.Empty).Split(' ');
            while (!string.IsNullOrEmpty(reader.ReadLine()))
            {
            }
            var status = "404 Not Found";
            var body = new StringBuilder();
            var url = target.Length == 3 ? new Uri(new Uri("http://localhost/"), target[1]) : null;
            if (url != null && url.AbsolutePath.EndsWith("/globalfind.ashx", StringComparison.OrdinalIgnoreCase))
            {
                var term = url.Query.Split('?', '&').Where(pair => pair.StartsWith("term=")).Select(pair => Uri.UnescapeDataString(pair.Substring(5))).FirstOrDefault() ?? string.Empty;
                status = "200 OK";
                body.Append("<?xml version=\"1.0\" encoding=\"utf-8\"?><Products>");
                foreach (XmlElement product in catalog.GetElementsByTagName("Product"))
                {
                    if (product.ChildNodes.Cast<XmlNode>().Any(node => node.InnerText.IndexOf(term, StringComparison.OrdinalIgnoreCase) >= 0))
                    {
                        body.Append(product.OuterXml);
                    }
                }
                body.Append("</Products>");
            }
            var content = Encoding.UTF8.GetBytes(body.ToString());
            // The body ends where the connection closes.
            var head = Encoding.ASCII.GetBytes("HTTP/1.1 " + status + "\r\nContent-Type: text/xml; charset=utf-8\r\nConnection: close\r\n\r\n");
            stream.Write(head, 0, head.Length);
            stream.Write(content, 0, content.Length);
        }
    }
}
