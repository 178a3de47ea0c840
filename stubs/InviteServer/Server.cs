// Stand-in for the game's invite server: answers the form posts that InvitationManager sends to
// <host>/checkEmail and <host>/enterInviteCode with the JSON (status, msg) that Result reads.
// checkEmail answers status "1" for any address; enterInviteCode is an access check, so it always
// refuses. Listens on loopback only and is reached as an HTTPS proxy: it accepts the CONNECT tunnel
// and answers inside it over TLS, with a certificate for the game's host made at start, which the
// game trusts when SSL_CERT_FILE names the file Main writes it to.
using System;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace InviteServer
{
    public class Server
    {
        public const string Refusal = "This invite code is not valid.";
        public static readonly X509Certificate2 Certificate = MakeCertificate();
        readonly TcpListener listener;

        public int Port => ((IPEndPoint)listener.LocalEndpoint).Port;

        public Server(int port)
        {
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Task.Run(Serve);
        }

        public void Stop()
        {
            listener.Stop();
        }

        static void Main(string[] args)
        {
            var server = new Server(args.Length > 0 ? int.Parse(args[0]) : 8731);
            File.WriteAllText(args.Length > 1 ? args[1] : "invite-server.pem", Certificate.ExportCertificatePem());
            Console.WriteLine("invite server on 127.0.0.1:" + server.Port);
            Thread.Sleep(Timeout.Infinite);
        }

        static X509Certificate2 MakeCertificate()
        {
            using RSA key = RSA.Create(2048);
            var request = new CertificateRequest("CN=studio.example", key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
            var names = new SubjectAlternativeNameBuilder();
            names.AddDnsName("studio.example");
            request.CertificateExtensions.Add(names.Build());
            return request.CreateSelfSigned(DateTimeOffset.Now.AddDays(-1), DateTimeOffset.Now.AddDays(30));
        }

        async Task Serve()
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = await listener.AcceptTcpClientAsync();
                }
                catch (Exception)
                {
                    return;
                }
                _ = Task.Run(() => Answer(client));
            }
        }

        static void Answer(TcpClient client)
        {
            using (client)
            {
                NetworkStream network = client.GetStream();
                var tunnel = new StreamReader(network, Encoding.ASCII);
                while (!string.IsNullOrEmpty(tunnel.ReadLine()))
                {
                }
                network.Write(Encoding.ASCII.GetBytes("HTTP/1.1 200 Connection Established\r\n\r\n"));
                var stream = new SslStream(network);
                stream.AuthenticateAsServer(Certificate);
                var reader = new StreamReader(stream, Encoding.ASCII);
                string path = reader.ReadLine()?.Split(' ')[1] ?? string.Empty;
                int length = 0;
                string line;
                while (!string.IsNullOrEmpty(line = reader.ReadLine()))
                {
                    if (line.StartsWith("Content-Length:", StringComparison.OrdinalIgnoreCase))
                    {
                        length = int.Parse(line.Substring(15));
                    }
                }
                reader.ReadBlock(new char[length], 0, length);
                string status = "200 OK";
                string json;
                if (path.EndsWith("/checkEmail"))
                {
                    json = "{\"status\":\"1\",\"msg\":\"\"}";
                }
                else if (path.EndsWith("/enterInviteCode"))
                {
                    json = "{\"status\":\"0\",\"msg\":\"" + Refusal + "\"}";
                }
                else
                {
                    status = "404 Not Found";
                    json = "{}";
                }
                byte[] reply = Encoding.ASCII.GetBytes("HTTP/1.1 " + status + "\r\nContent-Type: application/json\r\nContent-Length: "
                    + json.Length + "\r\nConnection: close\r\n\r\n" + json);
                stream.Write(reply, 0, reply.Length);
            }
        }
    }
}
