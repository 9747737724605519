// Replacement of the MQTTnet 4.x managed client that the program calls (that version is not served
// for net48): MQTT 3.1.1 over TCP or a WebSocket, written from the program's calls and the MQTT
// 3.1.1 specification. Subscriptions made before or between connections are applied once connected,
// messages queued while disconnected are sent then, and a lost connection is tried again after the
// auto-reconnect delay. Everything is sent and subscribed at QoS 0.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using MQTTnet.Client;

namespace MQTTnet.Extensions.ManagedClient
{
    /// <summary>
    /// Implements an MQTT 3.1.1 client behind the program's managed-client calls. StartAsync starts
    /// a background thread that connects and then, under the shared lock, replays the remembered
    /// subscriptions and the queued messages. The thread then reads packets until the connection
    /// drops and retries after AutoReconnectDelay. SubscribeAsync and EnqueueAsync write straight
    /// to the live stream, or keep their input until the next connection.
    /// </summary>
    public interface IManagedMqttClient
    {
        bool IsConnected { get; }

        event Func<MqttClientConnectedEventArgs, Task> ConnectedAsync;
        event Func<MqttClientDisconnectedEventArgs, Task> DisconnectedAsync;
        event Func<ConnectingFailedEventArgs, Task> ConnectingFailedAsync;
        event Func<MqttApplicationMessageReceivedEventArgs, Task> ApplicationMessageReceivedAsync;

        Task StartAsync(ManagedMqttClientOptions options);
        Task StopAsync();
        Task SubscribeAsync(string topic);
        Task EnqueueAsync(MqttApplicationMessage applicationMessage);
    }

    public class ManagedMqttClient : IManagedMqttClient
    {
        const int Connect = 0x10, ConnAck = 0x20, Publish = 0x30, Subscribe = 0x82, PingReq = 0xC0, Disconnect = 0xE0;

        readonly object _lock = new object();
        readonly List<string> _subscriptions = new List<string>();
        readonly Queue<MqttApplicationMessage> _pending = new Queue<MqttApplicationMessage>();
        CancellationTokenSource _started;
        volatile Stream _stream;
        int _packetId;

        public bool IsConnected
        {
            get { return _stream != null; }
        }

        public event Func<MqttClientConnectedEventArgs, Task> ConnectedAsync;
        public event Func<MqttClientDisconnectedEventArgs, Task> DisconnectedAsync;
        public event Func<ConnectingFailedEventArgs, Task> ConnectingFailedAsync;
        public event Func<MqttApplicationMessageReceivedEventArgs, Task> ApplicationMessageReceivedAsync;

        /// <summary>
        /// Connects on a thread of its own and keeps the connection until StopAsync.
        /// </summary>
        public Task StartAsync(ManagedMqttClientOptions options)
        {
            lock (_lock)
            {
                if (_started != null)
                    throw new InvalidOperationException("The managed client is already started.");
                var started = _started = new CancellationTokenSource();
                new Thread(() => Run(options, started)) { IsBackground = true, Name = "MQTT client" }.Start();
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// Ends the connection at once (IsConnected is false on return) and forgets the
        /// subscriptions. DisconnectedAsync follows from the client's thread, so a handler that
        /// starts the client again does not connect before this returns.
        /// </summary>
        public Task StopAsync()
        {
            lock (_lock)
            {
                if (_started != null)
                {
                    _started.Cancel();
                    _started = null;
                    _subscriptions.Clear();
                    Stream stream = _stream;
                    _stream = null;
                    if (stream != null)
                    {
                        TrySend(stream, Disconnect, new byte[0]);
                        stream.Close();
                    }
                }
            }
            return Task.CompletedTask;
        }

        public Task SubscribeAsync(string topic)
        {
            lock (_lock)
            {
                if (!_subscriptions.Contains(topic))
                {
                    _subscriptions.Add(topic);
                    if (_stream != null)
                        TrySend(_stream, Subscribe, SubscribeBody(topic));
                }
            }
            return Task.CompletedTask;
        }

        public Task EnqueueAsync(MqttApplicationMessage applicationMessage)
        {
            lock (_lock)
            {
                // Every PUBLISH goes out with header 0x30, which means QoS 0 and retain off
                // whatever the message asks for. MQTTnet sends each message with its own QoS level
                // and retain flag.
                if (_stream == null || !TrySend(_stream, Publish, PublishBody(applicationMessage)))
                    _pending.Enqueue(applicationMessage);
            }
            return Task.CompletedTask;
        }

        void Run(ManagedMqttClientOptions options, CancellationTokenSource started)
        {
            MqttClientOptions o = options.ClientOptions;
            while (!started.IsCancellationRequested)
            {
                TcpClient tcp = new TcpClient();
                Stream stream = null, connecting = null;
                try
                {
                    if (o.WebSocketServer != null)
                    {
                        connecting = new WebSocketStream(o.WebSocketServer, o.Tls != null && o.Tls.UseTls);
                    }
                    else
                    {
                        tcp.Connect(o.Server, o.Port);
                        connecting = tcp.GetStream();
                    }
                    Send(connecting, Connect, ConnectBody(o));
                    var (header, body) = Read(connecting);
                    if (header != ConnAck || body.Length < 2 || body[1] != 0)
                        throw new IOException("The broker refused the connection (CONNACK code " + (body.Length > 1 ? body[1] : -1) + ")");
                    lock (_lock)
                    {
                        if (started.IsCancellationRequested)
                            break;
                        _stream = stream = connecting;
                        foreach (string topic in _subscriptions)
                            Send(stream, Subscribe, SubscribeBody(topic));
                        while (_pending.Count > 0)
                        {
                            Send(stream, Publish, PublishBody(_pending.Peek()));
                            _pending.Dequeue();
                        }
                    }
                    Raise(ConnectedAsync, new MqttClientConnectedEventArgs());
                    Receive(stream, o.KeepAlivePeriod);
                }
                catch (Exception ex)
                {
                    if (stream == null && !started.IsCancellationRequested)
                        Raise(ConnectingFailedAsync, new ConnectingFailedEventArgs(ex));
                }
                finally
                {
                    connecting?.Close();
                    tcp.Close();
                }
                if (stream != null)
                {
                    lock (_lock)
                    {
                        if (_stream == stream)
                            _stream = null;
                    }
                    Raise(DisconnectedAsync, new MqttClientDisconnectedEventArgs());
                }
                started.Token.WaitHandle.WaitOne(options.AutoReconnectDelay);
            }
        }

        /// <summary>
        /// Hands each PUBLISH to ApplicationMessageReceivedAsync until the connection ends. A PINGREQ
        /// goes out every keep-alive period; when nothing has come back for two periods the
        /// connection counts as lost.
        /// </summary>
        void Receive(Stream stream, TimeSpan keepAlive)
        {
            int lastReceived = Environment.TickCount;
            using (new Timer(_ =>
            {
                lock (_lock)
                {
                    if (Environment.TickCount - lastReceived > 2 * keepAlive.TotalMilliseconds)
                        stream.Close();
                    else
                        TrySend(stream, PingReq, new byte[0]);
                }
            }, null, keepAlive, keepAlive))
            {
                while (true)
                {
                    var (header, body) = Read(stream);
                    lastReceived = Environment.TickCount;
                    if ((header & 0xF0) == Publish)
                    {
                        // The topic length is read and the payload starts right after the topic,
                        // as for QoS 0. No packet identifier is read and no PUBACK or PUBREC is
                        // sent, whereas MQTTnet acknowledges incoming QoS 1 and 2 messages.
                        int topicLength = body[0] << 8 | body[1];
                        var message = new MqttApplicationMessage
                        {
                            Topic = Encoding.UTF8.GetString(body, 2, topicLength),
                            Payload = new byte[body.Length - 2 - topicLength]
                        };
                        Array.Copy(body, 2 + topicLength, message.Payload, 0, message.Payload.Length);
                        Raise(ApplicationMessageReceivedAsync, new MqttApplicationMessageReceivedEventArgs(message));
                    }
                }
            }
        }

        /// <summary>
        /// Runs the handlers one after another; a handler's exception does not end the connection.
        /// </summary>
        static void Raise<T>(Func<T, Task> handlers, T args)
        {
            if (handlers == null)
                return;
            foreach (Func<T, Task> handler in handlers.GetInvocationList())
            {
                try
                {
                    handler(args).Wait();
                }
                catch (Exception ex)
                {
                    Console.WriteLine("MQTT handler: " + ex.Message);
                }
            }
        }

        static byte[] ConnectBody(MqttClientOptions o)
        {
            var body = new MemoryStream();
            PutString(body, "MQTT");
            body.WriteByte(4);
            bool hasUser = !string.IsNullOrEmpty(o.UserName);
            bool hasPass = hasUser && o.Password != null;
            // The clean-session flag is set on every connection and no will is sent, whereas
            // MQTTnet takes the clean-session choice and any will from the client options.
            body.WriteByte((byte)(0x02 | (hasUser ? 0x80 : 0) | (hasPass ? 0x40 : 0)));
            int keepAlive = (int)o.KeepAlivePeriod.TotalSeconds;
            body.WriteByte((byte)(keepAlive >> 8));
            body.WriteByte((byte)keepAlive);
            PutString(body, o.ClientId ?? "");
            if (hasUser)
                PutString(body, o.UserName);
            if (hasPass)
                PutString(body, o.Password);
            return body.ToArray();
        }

        byte[] SubscribeBody(string topic)
        {
            var body = new MemoryStream();
            _packetId = _packetId % 0xFFFF + 1;
            body.WriteByte((byte)(_packetId >> 8));
            body.WriteByte((byte)_packetId);
            PutString(body, topic);
            // The requested QoS is always 0, whereas MQTTnet's subscribe calls let the caller
            // choose the level.
            body.WriteByte(0);
            return body.ToArray();
        }

        static byte[] PublishBody(MqttApplicationMessage message)
        {
            var body = new MemoryStream();
            PutString(body, message.Topic);
            byte[] payload = message.Payload ?? new byte[0];
            body.Write(payload, 0, payload.Length);
            return body.ToArray();
        }

        static void PutString(MemoryStream body, string s)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(s);
            body.WriteByte((byte)(bytes.Length >> 8));
            body.WriteByte((byte)bytes.Length);
            body.Write(bytes, 0, bytes.Length);
        }

        /// <summary>
        /// Writes one control packet: the header byte, the remaining length in 7-bit groups, the body.
        /// </summary>
        static bool Send(Stream stream, int header, byte[] body)
        {
            var packet = new MemoryStream();
            packet.WriteByte((byte)header);
            int length = body.Length;
            do
            {
                int digit = length % 128;
                length /= 128;
                packet.WriteByte((byte)(length > 0 ? digit | 0x80 : digit));
            } while (length > 0);
            packet.Write(body, 0, body.Length);
            stream.Write(packet.GetBuffer(), 0, (int)packet.Length);
            stream.Flush();
            return true;
        }

        static bool TrySend(Stream stream, int header, byte[] body)
        {
            try
            {
                return Send(stream, header, body);
            }
            catch (Exception)
            {
                return false;
            }
        }

        static (int header, byte[] body) Read(Stream stream)
        {
            int header = ReadByte(stream);
            int length = 0, shift = 0, digit;
            do
            {
                digit = ReadByte(stream);
                length |= (digit & 0x7F) << shift;
                shift += 7;
            } while ((digit & 0x80) != 0);
            byte[] body = new byte[length];
            for (int read = 0, n; read < length; read += n)
            {
                n = stream.Read(body, read, length - read);
                if (n <= 0)
                    throw new EndOfStreamException();
            }
            return (header, body);
        }

        static int ReadByte(Stream stream)
        {
            int b = stream.ReadByte();
            if (b < 0)
                throw new EndOfStreamException();
            return b;
        }
    }
}
