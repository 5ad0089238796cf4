// Stand-in for the game's server (not the real one): a tiny HTTP/1.1 listener on 127.0.0.1 that accepts the game's posts and answers {"code":0}.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;

namespace StandIns
{
    /// <summary>
    /// Listens on a free loopback port; logs "[server] {METHOD} /{path} {body}".
    /// </summary>
    public class GameServerStandIn
    {
        private const string Answer = "{\"code\":0}";

        private TcpListener m_Listener;
        private Thread m_Thread;

        /// <summary>
        /// Starts listening; returns the base address "http://127.0.0.1:{port}/".
        /// </summary>
        public string Start()
        {
            m_Listener = new TcpListener(IPAddress.Loopback, 0);
            m_Listener.Start();
            TcpListener listener = m_Listener;
            m_Thread = new Thread(() => Serve(listener)) { IsBackground = true, Name = "GameServerStandIn" };
            m_Thread.Start();
            return "http://127.0.0.1:" + ((IPEndPoint)m_Listener.LocalEndpoint).Port + "/";
        }

        public void Stop()
        {
            if (m_Listener == null)
            {
                return;
            }
            m_Listener.Stop();
            m_Thread.Join(2000);
            m_Listener = null;
        }

        private void Serve(TcpListener listener)
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = listener.AcceptTcpClient();
                }
                catch (Exception)
                {
                    return;
                }
                using (client)
                {
                    try
                    {
                        client.ReceiveTimeout = 5000;
                        Handle(client.GetStream());
                    }
                    catch (Exception e)
                    {
                        Debug.LogWarning("[server] bad request: " + e.Message);
                    }
                }
            }
        }

        private void Handle(NetworkStream stream)
        {
            List<byte> head = new List<byte>();
            while (head.Count < 4 || head[head.Count - 4] != '\r' || head[head.Count - 3] != '\n' || head[head.Count - 2] != '\r' || head[head.Count - 1] != '\n')
            {
                int b = stream.ReadByte();
                if (b < 0)
                {
                    return;
                }
                head.Add((byte)b);
            }
            string[] lines = Encoding.ASCII.GetString(head.ToArray()).Split("\r\n");
            string[] requestLine = lines[0].Split(' ');
            int length = 0;
            foreach (string line in lines)
            {
                int colon = line.IndexOf(':');
                string name = colon > 0 ? line.Substring(0, colon).Trim().ToLowerInvariant() : string.Empty;
                if (name == "content-length")
                {
                    length = int.Parse(line.Substring(colon + 1).Trim());
                }
                else if (name == "expect" && line.Substring(colon + 1).Trim().ToLowerInvariant() == "100-continue")
                {
                    Send(stream, "HTTP/1.1 100 Continue\r\n\r\n");
                }
            }
            byte[] body = new byte[length];
            for (int read = 0; read < length;)
            {
                int n = stream.Read(body, read, length - read);
                if (n <= 0)
                {
                    return;
                }
                read += n;
            }
            string path = requestLine.Length > 1 ? requestLine[1].TrimStart('/') : string.Empty;
            string text = Encoding.UTF8.GetString(body);
            Debug.Log(("[server] " + requestLine[0] + " /" + path + " " + text).TrimEnd());
            Send(stream, "HTTP/1.1 200 OK\r\nContent-Type: application/json\r\nContent-Length: " + Answer.Length + "\r\nConnection: close\r\n\r\n" + Answer);
        }

        private static void Send(NetworkStream stream, string text)
        {
            byte[] bytes = Encoding.ASCII.GetBytes(text);
            stream.Write(bytes, 0, bytes.Length);
        }
    }
}
