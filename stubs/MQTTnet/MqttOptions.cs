// Replacement of the MQTTnet 4.x options, message and event-argument types that the program calls
// (that version is not served for net48). Written from the program's calls; the client is in
// ManagedMqttClient.cs.
using System;
using System.Security.Authentication;

namespace MQTTnet
{
    /// <summary>
    /// One message: topic and payload bytes, sent at QoS 0 without the retain flag.
    /// </summary>
    public class MqttApplicationMessage
    {
        public string Topic { get; set; }
        public byte[] Payload { get; set; }
    }

    /// <summary>
    /// Creates the clients.
    /// </summary>
    public class MqttFactory
    {
        public Extensions.ManagedClient.IManagedMqttClient CreateManagedMqttClient()
        {
            return new Extensions.ManagedClient.ManagedMqttClient();
        }
    }
}

namespace MQTTnet.Client
{
    public class MqttClientOptionsBuilderTlsParameters
    {
        public bool UseTls { get; set; }
        public SslProtocols SslProtocol { get; set; }
    }

    /// <summary>
    /// Where and as whom to connect: a TCP server, or a WebSocket server (wss:// when TLS is asked
    /// for; the TLS protocol is left to the system).
    /// </summary>
    public class MqttClientOptions
    {
        public string ClientId { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public string Server { get; set; }
        public int Port { get; set; } = 1883;
        public string WebSocketServer { get; set; }
        public MqttClientOptionsBuilderTlsParameters Tls { get; set; }
        public TimeSpan KeepAlivePeriod { get; set; } = TimeSpan.FromSeconds(15);
    }

    public class MqttClientOptionsBuilder
    {
        readonly MqttClientOptions _options = new MqttClientOptions();

        public MqttClientOptionsBuilder WithClientId(string value)
        {
            _options.ClientId = value;
            return this;
        }

        public MqttClientOptionsBuilder WithCredentials(string username, string password)
        {
            _options.UserName = username;
            _options.Password = password;
            return this;
        }

        public MqttClientOptionsBuilder WithTcpServer(string server, int? port = null)
        {
            _options.Server = server;
            _options.Port = port ?? 1883;
            return this;
        }

        public MqttClientOptionsBuilder WithWebSocketServer(string uri)
        {
            _options.WebSocketServer = uri;
            return this;
        }

        public MqttClientOptionsBuilder WithTls(MqttClientOptionsBuilderTlsParameters parameters)
        {
            _options.Tls = parameters;
            return this;
        }

        public MqttClientOptions Build()
        {
            return _options;
        }
    }

    public class MqttApplicationMessageReceivedEventArgs : EventArgs
    {
        public MqttApplicationMessageReceivedEventArgs(MqttApplicationMessage message)
        {
            ApplicationMessage = message;
        }

        public MqttApplicationMessage ApplicationMessage { get; }
    }

    public class MqttClientConnectedEventArgs : EventArgs
    {
    }

    public class MqttClientDisconnectedEventArgs : EventArgs
    {
    }
}

namespace MQTTnet.Extensions.ManagedClient
{
    /// <summary>
    /// The client options plus the pause before each new connection attempt.
    /// </summary>
    public class ManagedMqttClientOptions
    {
        public Client.MqttClientOptions ClientOptions { get; set; }
        public TimeSpan AutoReconnectDelay { get; set; } = TimeSpan.FromSeconds(5);
    }

    public class ManagedMqttClientOptionsBuilder
    {
        readonly ManagedMqttClientOptions _options = new ManagedMqttClientOptions();

        public ManagedMqttClientOptionsBuilder WithAutoReconnectDelay(TimeSpan value)
        {
            _options.AutoReconnectDelay = value;
            return this;
        }

        public ManagedMqttClientOptionsBuilder WithClientOptions(Client.MqttClientOptions value)
        {
            _options.ClientOptions = value;
            return this;
        }

        public ManagedMqttClientOptions Build()
        {
            return _options;
        }
    }

    public class ConnectingFailedEventArgs : EventArgs
    {
        public ConnectingFailedEventArgs(Exception exception)
        {
            Exception = exception;
        }

        public Exception Exception { get; }
    }
}
