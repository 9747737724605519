// Part of the replacement of the MQTTnet managed client: the WebSocket connection that
// MqttClientOptionsBuilder.WithWebSocketServer asks for, as a stream of MQTT bytes.
using System;
using System.IO;
using System.Net.WebSockets;
using System.Threading;

namespace MQTTnet.Extensions.ManagedClient
{
    /// <summary>
    /// MQTT over a WebSocket (System.Net.WebSockets.ClientWebSocket): a server given as
    /// "host:port" is reached at wss:// with TLS and at ws:// without, as MQTTnet does; one given
    /// with its scheme is taken as it is. No subprotocol is asked for, so a plain WebSocket-to-TCP
    /// bridge in front of a broker takes the connection too. Each write goes out as one binary
    /// message; reads hand on the bytes of the messages received, one after another.
    /// </summary>
    sealed class WebSocketStream : Stream
    {
        readonly ClientWebSocket _socket = new ClientWebSocket();
        readonly byte[] _message = new byte[4096];
        int _next, _end;

        public WebSocketStream(string server, bool tls)
        {
            bool schemed = server.StartsWith("ws://", StringComparison.OrdinalIgnoreCase) || server.StartsWith("wss://", StringComparison.OrdinalIgnoreCase);
            _socket.ConnectAsync(new Uri(schemed ? server : (tls ? "wss://" : "ws://") + server), CancellationToken.None).GetAwaiter().GetResult();
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            while (_next == _end)
            {
                WebSocketReceiveResult received = _socket.ReceiveAsync(new ArraySegment<byte>(_message), CancellationToken.None).GetAwaiter().GetResult();
                if (received.MessageType == WebSocketMessageType.Close)
                    return 0;
                _next = 0;
                _end = received.Count;
            }
            int n = Math.Min(count, _end - _next);
            Array.Copy(_message, _next, buffer, offset, n);
            _next += n;
            return n;
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            // One send at a time, as the WebSocket allows.
            lock (_socket)
            {
                _socket.SendAsync(new ArraySegment<byte>(buffer, offset, count), WebSocketMessageType.Binary, true, CancellationToken.None).GetAwaiter().GetResult();
            }
        }

        public override void Flush()
        {
        }

        /// <summary>Ends the connection at once; a read waiting on it fails.</summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
                _socket.Dispose();
            base.Dispose(disposing);
        }

        public override bool CanRead => true;
        public override bool CanWrite => true;
        public override bool CanSeek => false;
        public override long Length => throw new NotSupportedException();
        public override long Position { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
        public override long Seek(long offset, SeekOrigin origin) => throw new NotSupportedException();
        public override void SetLength(long value) => throw new NotSupportedException();
    }
}
