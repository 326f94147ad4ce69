// Stand-in for the WiFi device (the vehicle) that PCWiFi drives: it listens on 127.0.0.1
// port 8001 and prints what it is sent, one line a byte. It answers nothing.
using System;
using System.Net;
using System.Net.Sockets;

namespace PCWiFi
{
    class Program
    {
        static void Main()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 8001);
            listener.Start();
            while (true)
            {
                using (TcpClient tcpClient = listener.AcceptTcpClient())
                using (NetworkStream networkStream = tcpClient.GetStream())
                {
                    Console.WriteLine("connected");
                    Byte[] data = new Byte[256];
                    int count;
                    while ((count = networkStream.Read(data, 0, data.Length)) > 0)
                    {
                        for (int i = 0; i < count; i++)
                        {
                            Console.WriteLine((char)data[i]);
                        }
                    }
                    Console.WriteLine("disconnected");
                }
            }
        }
    }
}
