// Stand-in for the online clock that OfflineController asks for the day count of its daily rewards (the Hong
// Kong Observatory time service, https://www.hko.gov.hk/cgi-bin/gts/time5a.pr?a=2). It listens on 127.0.0.1
// and answers as that service does, "0=" and the machine's current Unix time in milliseconds (the code reads
// the first 10 digits after '=' as seconds). Starting it points the engine stand-in's WWW at it, so no run or
// test reaches the real service.
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;

namespace TimeServer
{
    public sealed class OnlineClockServer : IDisposable
    {
        public const string ServiceUrl = "https://www.hko.gov.hk/cgi-bin/gts/time5a.pr";
        public const string ServicePath = "/cgi-bin/gts/time5a.pr";

        static readonly object s_sharedLock = new object();
        static OnlineClockServer s_shared;

        readonly TcpListener m_listener;
        readonly CancellationTokenSource m_stop = new CancellationTokenSource();
        int m_requestCount;

        // One server for the whole process, started on first use (the player and TestWorld call this).
        public static OnlineClockServer Shared
        {
            get
            {
                lock (s_sharedLock)
                {
                    if (s_shared == null) s_shared = Start();
                    return s_shared;
                }
            }
        }

        // A new server on a free port of 127.0.0.1, with WWW's redirect of the service pointed at it.
        public static OnlineClockServer Start()
        {
            var server = new OnlineClockServer();
            WWW.AddRedirect(ServiceUrl, server.Url);
            return server;
        }

        OnlineClockServer()
        {
            m_listener = new TcpListener(IPAddress.Loopback, 0);
            m_listener.Start();
            Port = ((IPEndPoint)m_listener.LocalEndpoint).Port;
            Task.Run(AcceptLoop);
        }

        public int Port { get; private set; }
        public string Url { get { return "http://127.0.0.1:" + Port + ServicePath; } }
        // Time requests answered so far.
        public int RequestCount { get { return Volatile.Read(ref m_requestCount); } }

        // The service's answer for a moment: "0=" and Unix milliseconds.
        public static string Answer(DateTime utc)
        {
            return "0=" + new DateTimeOffset(utc.ToUniversalTime()).ToUnixTimeMilliseconds();
        }

        public void Dispose()
        {
            WWW.RemoveRedirect(ServiceUrl);
            m_stop.Cancel();
            m_listener.Stop();
            lock (s_sharedLock) if (s_shared == this) s_shared = null;
        }

        async Task AcceptLoop()
        {
            while (!m_stop.IsCancellationRequested)
            {
                TcpClient client;
                try { client = await m_listener.AcceptTcpClientAsync(m_stop.Token).ConfigureAwait(false); }
                catch (Exception) { return; }
                _ = Task.Run(() => Serve(client));
            }
        }

        void Serve(TcpClient client)
        {
            try
            {
                using (client)
                using (NetworkStream stream = client.GetStream())
                {
                    stream.ReadTimeout = 5000;
                    var head = new StringBuilder();
                    var buffer = new byte[1024];
                    while (head.ToString().IndexOf("\r\n\r\n", StringComparison.Ordinal) < 0)
                    {
                        int read = stream.Read(buffer, 0, buffer.Length);
                        if (read <= 0) break;
                        head.Append(Encoding.ASCII.GetString(buffer, 0, read));
                    }
                    string[] requestLine = head.ToString().Split(new[] { "\r\n" }, StringSplitOptions.None)[0].Split(' ');
                    string path = requestLine.Length > 1 ? requestLine[1] : string.Empty;
                    string status = "404 Not Found", body = string.Empty;
                    if (requestLine[0] == "GET" && path.StartsWith(ServicePath, StringComparison.Ordinal))
                    {
                        Interlocked.Increment(ref m_requestCount);
                        status = "200 OK";
                        body = Answer(DateTime.UtcNow);
                    }
                    byte[] bodyBytes = Encoding.ASCII.GetBytes(body);
                    byte[] headBytes = Encoding.ASCII.GetBytes("HTTP/1.1 " + status + "\r\nContent-Type: text/plain\r\nContent-Length: "
                        + bodyBytes.Length + "\r\nConnection: close\r\n\r\n");
                    stream.Write(headBytes, 0, headBytes.Length);
                    stream.Write(bodyBytes, 0, bodyBytes.Length);
                }
            }
            catch (Exception)
            {
                // A client that went away gets no answer.
            }
        }
    }
}
