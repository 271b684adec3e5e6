// Stand-in for the web time service that RealTime asks: answers every HTTP request on 127.0.0.1
// with this machine's current time as d/M/yyyy/H. RealTime reaches it through the http_proxy
// variable, so the request it gets names the real service's address, which is never asked.
using System;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;

public static class TimeService
{
    static void Main(string[] args)
    {
        var listener = new TcpListener(IPAddress.Loopback, args.Length > 0 ? int.Parse(args[0]) : 8081);
        listener.Start();
        Console.WriteLine("time service on " + listener.LocalEndpoint);
        Serve(listener, Now);
    }

    public static string Now()
    {
        return DateTime.Now.ToString("d'/'M'/'yyyy'/'H", CultureInfo.InvariantCulture);
    }

    /// <summary>Answers each request with what answer gives at that moment.</summary>
    public static void Serve(TcpListener listener, Func<string> answer)
    {
        while (true)
        {
            using (TcpClient client = listener.AcceptTcpClient())
            using (NetworkStream stream = client.GetStream())
            {
                var reader = new StreamReader(stream, Encoding.ASCII);
                while (!string.IsNullOrEmpty(reader.ReadLine())) { }

                string body = answer();
                byte[] response = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Type: text/plain\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n" + body);
                stream.Write(response, 0, response.Length);
            }
        }
    }
}
