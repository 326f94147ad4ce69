/*
 * Drives a remote device over TCP by sending single-letter commands from window buttons. Clicking
 * C while disconnected connects to the host named by the DeviceAddress app setting on port 8001;
 * clicking it while connected sends "S", then closes the stream and socket. Closing the window
 * does the same teardown. The S, F, B, L and R buttons each write their own letter while
 * connected. The opened flag is the shared state: each handler checks it before it touches
 * networkStream.
 */
using System;
using System.Configuration;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Net.Sockets;

namespace PCWiFi
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Null until the first successful connect; each new connect replaces both this and
        /// networkStream.
        /// </summary>
        TcpClient tcpClient;
        NetworkStream networkStream;
        /// <summary>
        /// True only between a successful connect and the next teardown, so writes never reach a
        /// stream that is null or already closed.
        /// </summary>
        bool opened = false;
        public MainWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// If no connection is open, nothing is sent and nothing is closed.
        /// </summary>
        private void Windows_Closed(object sender, EventArgs e)
        {
            if (opened)
            {
                Byte[] data = System.Text.Encoding.UTF8.GetBytes("S");
                try
                {
                    networkStream.Write(data, 0, data.Length);
                }
                catch (IOException)
                {
                    // The device has already dropped the connection: no stop can reach it, but
                    // the stream and socket still close.
                }
                // The stream closes before its client, and only after the final "S" write has been
                // attempted.
                networkStream.Close();
                tcpClient.Close();
                opened = false;
                C.Content = "CONNECT";
            }
        }

        private void C_Click(object sender, RoutedEventArgs e)
        {
            if (!opened)
            {
                try
                {
                    // The constructor resolves the host and connects before it returns. A refused
                    // or unreachable host throws SocketException, which leaves opened false and
                    // the button text unchanged.
                    tcpClient = new TcpClient(ConfigurationManager.AppSettings["DeviceAddress"], 8001);
                    networkStream = tcpClient.GetStream();
                    opened = true;
                    C.Content = "DISCONNECT";
                }
                catch (SocketException)
                {
                    MessageBox.Show("SOCKETEXCEPTION");
                }
            }
            else
            {
                // This branch repeats the Windows_Closed teardown, so the device gets "S" before a
                // manual disconnect too.
                Byte[] data = System.Text.Encoding.UTF8.GetBytes("S");
                try
                {
                    networkStream.Write(data, 0, data.Length);
                }
                catch (IOException)
                {
                    // The device has already dropped the connection: no stop can reach it, but
                    // the stream and socket still close.
                }
                networkStream.Close();
                tcpClient.Close();
                opened = false;
                C.Content = "CONNECT";
            }
        }

        private void S_Click(object sender, RoutedEventArgs e)
        {
            if (opened)
            {
                // Each command letter is ASCII, so UTF-8 encodes it as exactly one byte.
                Byte[] data = System.Text.Encoding.UTF8.GetBytes("S");
                try
                {
                    networkStream.Write(data, 0, data.Length);
                }
                catch (IOException)
                {
                    // A failed write only shows a message. opened stays true, so the connection
                    // still counts as open until C is clicked or the window closes.
                    MessageBox.Show("SOCKETEXCEPTION");
                }
            }
        }

        private void F_Click(object sender, RoutedEventArgs e)
        {
            if (opened)
            {
                Byte[] data = System.Text.Encoding.UTF8.GetBytes("F");
                try
                {
                    networkStream.Write(data, 0, data.Length);
                }
                catch (IOException)
                {
                    MessageBox.Show("SOCKETEXCEPTION");
                }
            }
        }

        private void B_Click(object sender, RoutedEventArgs e)
        {
            if (opened)
            {
                Byte[] data = System.Text.Encoding.UTF8.GetBytes("B");
                try
                {
                    networkStream.Write(data, 0, data.Length);
                }
                catch (IOException)
                {
                    MessageBox.Show("SOCKETEXCEPTION");
                }
            }
        }

        private void L_Click(object sender, RoutedEventArgs e)
        {
            if (opened)
            {
                Byte[] data = System.Text.Encoding.UTF8.GetBytes("L");
                try
                {
                    networkStream.Write(data, 0, data.Length);
                }
                catch (IOException)
                {
                    MessageBox.Show("SOCKETEXCEPTION");
                }
            }
        }

        private void R_Click(object sender, RoutedEventArgs e)
        {
            if (opened)
            {
                // Same single-byte write as the other direction buttons, differing only in the
                // letter sent.
                Byte[] data = System.Text.Encoding.UTF8.GetBytes("R");
                try
                {
                    networkStream.Write(data, 0, data.Length);
                }
                catch (IOException)
                {
                    MessageBox.Show("SOCKETEXCEPTION");
                }
            }
        }
    }
}
