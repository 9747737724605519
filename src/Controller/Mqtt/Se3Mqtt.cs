/*
 * Connects to an MQTT broker for one site and turns the messages on se3/{site}/{device}/{subject}
 * topics into updates of the application's device list, live measurements, high-res records and
 * measurement database. Incoming messages are handled one at a time under a lock and dispatched by
 * subject. Cache messages are unpacked into their records and written inside one database
 * transaction on a worker task. A list of devices heard from since the last connect or disconnect
 * decides when the high-res interval is sent to a device. A site change disconnects, and the
 * disconnect handler reconnects with the stored settings and the new site.
 */
using System;
using System.Collections.Generic;
using MQTTnet;
using MQTTnet.Client;
using MQTTnet.Extensions.ManagedClient;
using ElreTec.DebugTools;
using ElreTec.Model;
using static ElreTec.Model.WirelessDevices;
using System.Linq;
using System.Threading.Tasks;

namespace ElreTec.Controller.Mqtt
{
    public class Se3Mqtt
    {
        /// <summary>
        /// A single managed client serves every connect; its event handlers are attached once in
        /// the constructor.
        /// </summary>
        IManagedMqttClient _mqttClient = new MqttFactory().CreateManagedMqttClient();
        /// <summary>
        /// Broker settings saved by Connect so that ReConnect can repeat the same connection.
        /// </summary>
        string _brokerUrl;
        string _user;
        string _pass;
        int _port;

        /// <summary>
        /// Ids of devices that have sent any message since the last Connect or Disconnect; each one
        /// gets the high-res interval on its first message.
        /// </summary>
        List<int> _onlineDevs = new List<int>();

        public Se3Mqtt()
        {
            WirelessDevices.OnMeasurementReceived += WirelessDevices_OnMeasurementReceived;
            Common.OnWirelessRefreshRateChange += Common_OnWirelessRefreshRateChange;
            Common.OnSiteIdChanged += Common_OnSiteIdChanged;
            _mqttClient.ConnectedAsync += _mqttClient_ConnectedAsync;
            _mqttClient.DisconnectedAsync += _mqttClient_DisconnectedAsync;
            _mqttClient.ConnectingFailedAsync += _mqttClient_ConnectingFailedAsync;
            _mqttClient.ApplicationMessageReceivedAsync += _mqttClient_ApplicationMessageRecivedAsync;
        }

        public void SetConnected(bool connected)
        {
            WirelessDevices.MqttConnected = connected;
        }


        /// <summary>
        /// Site used to build the outgoing res topics and passed again by ReConnect; both Connect
        /// and a site change set it.
        /// </summary>
        string _latestSiteId = "";

       
        /// <summary>
        /// Changes the site by disconnecting and, when the client was connected, letting the
        /// disconnect handler reconnect with the new site.
        /// </summary>
        private void Common_OnSiteIdChanged(string siteId)
        {
            try
            {
                if (_mqttClient != null && _mqttClient.IsConnected)
                {
                    // Marks this disconnect as a site change so that _mqttClient_DisconnectedAsync
                    // calls ReConnect. If the client was not connected, no reconnect follows.
                    _reconnecting = true;
                    
                }
                // The new site must be stored before Disconnect, because the disconnect handler
                // may call ReConnect, which reads _latestSiteId.
                _latestSiteId = siteId;
                Disconnect();
                
            }
            catch(Exception ex)
            {
                DebugLog.Log(ex.Message);
            }
        }

        /// <summary>
        /// Sends the shared refresh rate to every device heard from since the last connect; the
        /// handler reads Common.WirelessRefreshRateSecs rather than its parameter.
        /// </summary>
        private void Common_OnWirelessRefreshRateChange(int refreshRateSecs)
        {
            foreach(int devId in _onlineDevs)
            {
                SetHighResInterval(devId, Common.WirelessRefreshRateSecs);
            }
           
        }

        System.DateTime t1 = System.DateTime.Now;
        /// <summary>
        /// Writes each received measurement's id and time to the console, with an extra line when
        /// the time is more than 24 hours before or after now.
        /// </summary>
        private void WirelessDevices_OnMeasurementReceived(int id, Common.MeasurementFromWirelessV2 meas, int rssi)
        {
            System.DateTime t2 = System.DateTime.Now;
            System.TimeSpan ts = t2 - meas.MeasurementTime;
            if (meas.MeasurementTime < System.DateTime.Now.AddHours(-24) || meas.MeasurementTime > System.DateTime.Now.AddHours(24))
            {
                Console.WriteLine("hmmm " + meas.MeasurementTime.ToString());
            }

            Console.WriteLine(id + " " + meas.MeasurementTime.ToString());
        }

        /// <summary>
        /// Set only when a site change disconnects a connected client, and cleared by the
        /// disconnect handler when it reconnects.
        /// </summary>
        bool _reconnecting =false;

        /// <summary>
        /// Always returns true, even when setup throws. Failure shows only through
        /// WirelessDevices.MqttConnected. ReConnect comes back through here.
        /// </summary>
        public bool Connect(string siteId, string url, string user, string pass, int port)
        {
            try
            {
                _latestSiteId = siteId;
                _brokerUrl = url;
                _user = user;
                _pass = pass;
                _port = port;

                var builder = new MqttClientOptionsBuilder();

                // The cloud host is reached over a TLS WebSocket at "url:port", for example
                // "host:8084"; any other broker uses plain TCP on the given host and port.
                if (_brokerUrl == Common.MqttCloudHost.Url)
                {
                    // A new GUID client id is made on every connect, so no two connections share
                    // an id.
                    builder.WithClientId(Guid.NewGuid().ToString())
                        .WithWebSocketServer(_brokerUrl + ":" + _port.ToString())
                    .WithCredentials(_user, _pass)
                    .WithTls(new MqttClientOptionsBuilderTlsParameters()
                    {
                      
                        UseTls = true,
                        SslProtocol = System.Security.Authentication.SslProtocols.None
                    });

                }
                else
                {
                    builder.WithClientId(Guid.NewGuid().ToString())
                                       .WithTcpServer(_brokerUrl, _port)
                                       .WithCredentials(_user, _pass);
                }

                // The managed client waits 60 seconds before each automatic reconnect attempt.
                var options = new ManagedMqttClientOptionsBuilder()
                        .WithAutoReconnectDelay(TimeSpan.FromSeconds(60))
                        .WithClientOptions(builder.Build())
                        .Build();



                // The "+" wildcard matches one topic level, the device id. The subscriptions are
                // registered before StartAsync, and the managed client applies them once it
                // connects.
                _mqttClient.SubscribeAsync("se3/" + siteId + "/+/highres");
                _mqttClient.SubscribeAsync("se3/" + siteId + "/+/highres_v2");
                _mqttClient.SubscribeAsync("se3/" + siteId + "/+/highres_v3");
                _mqttClient.SubscribeAsync("se3/" + siteId + "/+/highres_v4");


                _mqttClient.SubscribeAsync("se3/" + siteId + "/+/ns");
                _mqttClient.SubscribeAsync("se3/" + siteId + "/+/ns_v2");
                _mqttClient.SubscribeAsync("se3/" + siteId + "/+/ns_v3");
                _mqttClient.SubscribeAsync("se3/" + siteId + "/+/ns_v4");

                _mqttClient.SubscribeAsync("se3/" + siteId + "/+/device");
                // Cache messages carry many records at once and go through HandleCachedTopic.
                _mqttClient.SubscribeAsync("se3/" + siteId + "/+/cache");
                
                // Not awaited; a connection result arrives later through the Connected,
                // Disconnected and ConnectingFailed handlers.
                _mqttClient.StartAsync(options);
                // Clearing the list makes each device receive the high-res interval again on its
                // first message after this connect.
                _onlineDevs.Clear();
            }
            catch (Exception ex)
            {
                Console.WriteLine("MQTT: " + ex.Message);
                WirelessDevices.MqttConnected = false;
            }

            return true;
        }

        /// <summary>
        /// Set the high res measurement interval in seconds
        /// </summary>
        public void SetHighResInterval(int id, int intervalSecs)
        {
            // Four bytes in the machine's byte order; on a little-endian machine 10 becomes 0A 00
            // 00 00.
            var bytes = BitConverter.GetBytes(intervalSecs);
            // For site "s1" and device 1234 the topic is "se3/s1/1234/res".
            string topic = "se3/" + _latestSiteId + "/" + id.ToString() + "/res";
            var message = new MqttApplicationMessage();
            message.Topic = topic;
            message.Payload = bytes;
            // Queued on the managed client and not awaited, so the message goes out once the
            // client is connected.
            _mqttClient.EnqueueAsync(message);
        }


        /// <summary>
        /// Repeats Connect with the saved settings, which adds the subscriptions for _latestSiteId
        /// again and starts the client.
        /// </summary>
        public void ReConnect()
        {
            Connect(_latestSiteId, _brokerUrl, _user, _pass, _port);

        }

        public void Disconnect()
        {
            try
            {
                if (_mqttClient != null)
                {
                    // StopAsync is not awaited; the loop below spins until the client reports that
                    // it is no longer connected.
                    _mqttClient.StopAsync();

                    do
                    {

                    } while (_mqttClient.IsConnected);
                }
                
                // Devices must send again after a reconnect before they are counted as online.
                _onlineDevs.Clear();
            }
            catch (Exception ex)
            {
                DebugLog.Log(ex.Message);
            }
        }

        /// <summary>
        /// Reads the third segment of a topic, so "se3/s1/1234/ns" gives 1234. A non-numeric
        /// segment gives 0, because TryParse writes 0 when it fails. A topic with fewer than three
        /// segments throws.
        /// </summary>
        int GetIdFromTopic(string topic)
        {
            int id = -1;
            string[] split = topic.Split('/');
            int.TryParse(split[2], out id);
            return id;
        }

        /// <summary>
        /// Reads the fourth segment, so "se3/s1/1234/ns_v2" gives "ns_v2". A topic with fewer than
        /// four segments throws, and the callers catch and log that.
        /// </summary>
        string GetSubjectFromTopic(string topic)
        {
            string[] split = topic.Split('/');
            return split[3];
        }
        /// <summary>
        /// publishLock lets only one incoming message be handled at a time; transactionLock lets
        /// only one cache import hold a database transaction at a time.
        /// </summary>
        object publishLock = new object();
        object transactionLock = new object();

        /// <summary>
        /// Dispatches each broker message by its topic's subject. Every branch except cache acts
        /// only for devices already known to Common. Exceptions are logged and the message is
        /// dropped.
        /// </summary>
        private Task _mqttClient_ApplicationMessageRecivedAsync(MqttApplicationMessageReceivedEventArgs arg)
        {
            lock (publishLock)
            {

                try
                {
                    int id = GetIdFromTopic(arg.ApplicationMessage.Topic);
                    string subject = GetSubjectFromTopic(arg.ApplicationMessage.Topic);

                    // The first message from any id, even from a device Common does not know, adds
                    // the id to the list and sends the current interval.
                    if (!_onlineDevs.Contains(id))
                    {
                        _onlineDevs.Add(id);

                        SetHighResInterval(id, Common.WirelessRefreshRateSecs);
                    }
                    // A device message records that the device now arrives over MQTT and replaces
                    // its measuring-point name and firmware versions with those from the gateway
                    // payload.
                    if (subject == "device")
                    {
                        if (Common.IsDeviceKnown(id.ToString()))
                        {
                            // capture the connection type just in case we switched the device from wireless to usb or vice versa
                            KnownDevice dev = Common.DeviceFromUniqueId(id.ToString());
                            dev.ConnectedOnUsb = false;
                            dev.WirelessId = id;
                            dev.WirelessDeviceType = WirelessType.Mqtt;
                            GatewayDevice gwDev = new GatewayDevice(arg.ApplicationMessage.Payload.ToArray());

                            // The location is used as the measuring-point name, or the device name
                            // when the location is empty.
                            if (gwDev.DeviceVersion.Location == "")
                            {
                                dev.MeasPointName = gwDev.DeviceVersion.Name;
                            }
                            else
                            {
                                dev.MeasPointName = gwDev.DeviceVersion.Location;
                            }
                            // The firmware list is replaced, not merged: the device version first,
                            // then the gateway version.
                            dev.FwVersions.Clear();
                            dev.FwVersions.Add(gwDev.DeviceVersion);
                            dev.FwVersions.Add(gwDev.GatewayVersion);

                            Common.UpdateKnownDevice(dev);
                            // The interval is sent on every device message, not only on first
                            // contact.
                            SetHighResInterval(id, Common.WirelessRefreshRateSecs);
                        }
                    }
                    else if (subject == "ns")
                    {
                        // Live measurement in the ns format; the ns_v2, ns_v3 and ns_v4 branches
                        // below follow the same steps with their own parser.
                        if (Common.IsDeviceKnown(id.ToString()))
                        {
                            KnownDevice dev = Common.DeviceFromUniqueId(id.ToString());

                            // The device record is updated only when it still shows USB or a
                            // wireless type other than MQTT, so repeated messages do not rewrite
                            // it.
                            if (dev.ConnectedOnUsb || dev.WirelessDeviceType != WirelessType.Mqtt)
                            {
                                // capture the connection type just in case we switched the device from wireless to usb or vice versa
                                dev.ConnectedOnUsb = false;
                                dev.WirelessId = id;
                                dev.WirelessDeviceType = WirelessType.Mqtt;
                                Common.UpdateKnownDevice(dev);
                            }

                            // for local
                            if (!Common.NoiseWebService.IsLoggedIn())
                            {
                                // Only when Common.NoiseWebService is not logged in, the device is
                                // added to the local measurement database if it is not there yet.
                                if (!Common.MeasurementDatabase.DeviceExists(id))
                                {
                                    Common.MeasurementDatabase.AddDevice(dev.Name, id);
                                }
                            }
                            // The received signal strength is passed as 0 for all MQTT
                            // measurements.
                            WirelessDevices.NewMeasurement(id, arg.ApplicationMessage.Payload, 0);
                        }
                    }
                    else if (subject == "highres")
                    {
                        // High-res records go straight to Common for known devices; highres_v2, v3
                        // and v4 below do the same with their own method.
                        if (Common.IsDeviceKnown(id.ToString()))
                        {
                            Common.NewHighResRecord(id, arg.ApplicationMessage.Payload);
                        }

                    }
                    else if (subject == "ns_v2")
                    {
                        // Same steps as ns, passed to NewMeasurementV2.
                        if (Common.IsDeviceKnown(id.ToString()))
                        {
                            KnownDevice dev = Common.DeviceFromUniqueId(id.ToString());

                            if (dev.ConnectedOnUsb || dev.WirelessDeviceType != WirelessType.Mqtt)
                            {
                                // capture the connection type just in case we switched the device from wireless to usb or vice versa
                                dev.ConnectedOnUsb = false;
                                dev.WirelessId = id;
                                dev.WirelessDeviceType = WirelessType.Mqtt;
                                Common.UpdateKnownDevice(dev);
                            }

                            // for local
                            if (!Common.NoiseWebService.IsLoggedIn())
                            {
                                if (!Common.MeasurementDatabase.DeviceExists(id))
                                {
                                    Common.MeasurementDatabase.AddDevice(dev.Name, id);
                                }
                            }
                            WirelessDevices.NewMeasurementV2(id, arg.ApplicationMessage.Payload, 0);
                        }
                    }
                    else if (subject == "ns_v3")
                    {
                        // Same steps as ns, passed to NewMeasurementV3.
                        if (Common.IsDeviceKnown(id.ToString()))
                        {
                            KnownDevice dev = Common.DeviceFromUniqueId(id.ToString());

                            if (dev.ConnectedOnUsb || dev.WirelessDeviceType != WirelessType.Mqtt)
                            {
                                // capture the connection type just in case we switched the device from wireless to usb or vice versa
                                dev.ConnectedOnUsb = false;
                                dev.WirelessId = id;
                                dev.WirelessDeviceType = WirelessType.Mqtt;
                                Common.UpdateKnownDevice(dev);
                            }

                            // for local
                            if (!Common.NoiseWebService.IsLoggedIn())
                            {
                                if (!Common.MeasurementDatabase.DeviceExists(id))
                                {
                                    Common.MeasurementDatabase.AddDevice(dev.Name, id);
                                }
                            }
                            WirelessDevices.NewMeasurementV3(id, arg.ApplicationMessage.Payload, 0);
                        }
                    }
                    else if (subject == "ns_v4")
                    {
                        // Same steps as ns, passed to NewMeasurementV4.
                        if (Common.IsDeviceKnown(id.ToString()))
                        {
                            KnownDevice dev = Common.DeviceFromUniqueId(id.ToString());

                            if (dev.ConnectedOnUsb || dev.WirelessDeviceType != WirelessType.Mqtt)
                            {
                                // capture the connection type just in case we switched the device from wireless to usb or vice versa
                                dev.ConnectedOnUsb = false;
                                dev.WirelessId = id;
                                dev.WirelessDeviceType = WirelessType.Mqtt;
                                Common.UpdateKnownDevice(dev);
                            }

                            // for local
                            if (!Common.NoiseWebService.IsLoggedIn())
                            {
                                if (!Common.MeasurementDatabase.DeviceExists(id))
                                {
                                    Common.MeasurementDatabase.AddDevice(dev.Name, id);
                                }
                            }
                            WirelessDevices.NewMeasurementV4(id, arg.ApplicationMessage.Payload, 0);
                        }
                    }
                    else if (subject == "highres_v2")
                    {
                        // Same as highres, passed to NewHighResRecordV2.
                        if (Common.IsDeviceKnown(id.ToString()))
                        {
                            Common.NewHighResRecordV2(id, arg.ApplicationMessage.Payload);
                        }

                    }
                    else if (subject == "highres_v3")
                    {
                        if (Common.IsDeviceKnown(id.ToString()))
                        {
                            Common.NewHighResRecordV3(id, arg.ApplicationMessage.Payload);

                        }

                    }
                    else if (subject == "highres_v4")
                    {
                        if (Common.IsDeviceKnown(id.ToString()))
                        {
                            Common.NewHighResRecordV4(id, arg.ApplicationMessage.Payload);

                        }

                    }

                    else if (subject == "cache")
                    {
                        // The cache import runs on its own task, so this handler and publishLock
                        // are released before the import finishes; transactionLock orders the
                        // imports.
                        HandleCachedTopic(arg.ApplicationMessage.Topic, arg.ApplicationMessage.Payload);
                    }
                }
                catch (Exception ex)
                {
                    // Any failure, including a malformed topic, drops this message only; the
                    // handler still returns a completed task.
                    DebugLog.Log(ex.Message);
                }
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// Fire-and-forget. Exceptions outside the per-record try are logged. A null payload does
        /// nothing.
        /// </summary>
        public async void  HandleCachedTopic(string topic, byte[] data)
        {
            try
            {
                // The decode and database work runs on the thread pool; the caller gets control
                // back at the first await.
                await Task.Run(() =>
                {


                    if (data != null)
                    {
                        // The device id comes from the outer cache topic. Each record's own topic
                        // supplies only its subject.
                        int id = GetIdFromTopic(topic);
                        var cache = Mqtt.Cache.DecodeCachePayload(data);
                        // Holding the lock from CreateTables to CommitTransaction keeps the
                        // records of two caches out of one transaction.
                        lock (transactionLock)
                        {
                            // The device's tables are created before the transaction starts,
                            // whether or not any record turns out to be usable.
                            Common.MeasurementDatabase.CreateTables(id);
                            Common.MeasurementDatabase.StartTransaction();

                            foreach (var topicPayload in cache)
                            {
                                try
                                {
                                    string subject = GetSubjectFromTopic(topicPayload.Topic);

                                    // Checked again for each record, so records for an unknown id
                                    // are logged one by one and skipped.
                                    if (Common.IsDeviceKnown(id.ToString()))
                                    {
                                        if (subject == "device")
                                        {
                                            KnownDevice dev = Common.DeviceFromUniqueId(id.ToString());
                                            dev.ConnectedOnUsb = false;
                                            dev.WirelessId = id;
                                            dev.WirelessDeviceType = WirelessType.Mqtt;
                                            // Unlike the live device branch, this branch leaves
                                            // the measuring-point name unchanged and sends no
                                            // interval.
                                            GatewayDevice gwDev = new GatewayDevice(topicPayload.Payload);


                                            dev.FwVersions.Clear();
                                            dev.FwVersions.Add(gwDev.DeviceVersion);
                                            dev.FwVersions.Add(gwDev.GatewayVersion);


                                            Common.UpdateKnownDevice(dev);
                                        }
                                        else if (subject == "ns")
                                        {

                                            KnownDevice dev = Common.DeviceFromUniqueId(id.ToString());

                                            if (dev.ConnectedOnUsb || dev.WirelessDeviceType != WirelessType.Mqtt)
                                            {
                                                // capture the connection type just in case we switched the device from wireless to usb or vice versa
                                                dev.ConnectedOnUsb = false;
                                                dev.WirelessId = id;
                                                dev.WirelessDeviceType = WirelessType.Mqtt;
                                                Common.UpdateKnownDevice(dev);
                                            }
                                            // Cached records go to the Cached methods rather than
                                            // the live NewMeasurement methods, and local database
                                            // registration is not done here.
                                            WirelessDevices.CachedMeasurement(id, topicPayload.Payload, 0);
                                        }
                                        else if (subject == "highres")
                                        {
                                            Common.CachedHighResRecord(id, topicPayload.Payload);
                                        }
                                        else if (subject == "ns_v2")
                                        {

                                            KnownDevice dev = Common.DeviceFromUniqueId(id.ToString());

                                            if (dev.ConnectedOnUsb || dev.WirelessDeviceType != WirelessType.Mqtt)
                                            {
                                                // capture the connection type just in case we switched the device from wireless to usb or vice versa
                                                dev.ConnectedOnUsb = false;
                                                dev.WirelessId = id;
                                                dev.WirelessDeviceType = WirelessType.Mqtt;
                                                Common.UpdateKnownDevice(dev);
                                            }
                                            WirelessDevices.CachedMeasurementV2(id, topicPayload.Payload, 0);
                                        }
                                        else if (subject == "ns_v3")
                                        {

                                            KnownDevice dev = Common.DeviceFromUniqueId(id.ToString());

                                            if (dev.ConnectedOnUsb || dev.WirelessDeviceType != WirelessType.Mqtt)
                                            {
                                                // capture the connection type just in case we switched the device from wireless to usb or vice versa
                                                dev.ConnectedOnUsb = false;
                                                dev.WirelessId = id;
                                                dev.WirelessDeviceType = WirelessType.Mqtt;
                                                Common.UpdateKnownDevice(dev);
                                            }
                                            WirelessDevices.CachedMeasurementV3(id, topicPayload.Payload, 0);
                                        }
                                        else if (subject == "ns_v4")
                                        {

                                            KnownDevice dev = Common.DeviceFromUniqueId(id.ToString());

                                            if (dev.ConnectedOnUsb || dev.WirelessDeviceType != WirelessType.Mqtt)
                                            {
                                                // capture the connection type just in case we switched the device from wireless to usb or vice versa
                                                dev.ConnectedOnUsb = false;
                                                dev.WirelessId = id;
                                                dev.WirelessDeviceType = WirelessType.Mqtt;
                                                Common.UpdateKnownDevice(dev);
                                            }
                                            WirelessDevices.CachedMeasurementV4(id, topicPayload.Payload, 0);
                                        }
                                        else if (subject == "highres_v2")
                                        {
                                            Common.CachedHighResRecordV2(id, topicPayload.Payload);
                                        }
                                        else if (subject == "highres_v3")
                                        {
                                            Common.CachedHighResRecordV3(id, topicPayload.Payload);
                                        }
                                        else if (subject == "highres_v4")
                                        {
                                            Common.CachedHighResRecordV4(id, topicPayload.Payload);
                                        }

                                    }
                                    else
                                    {
                                        DebugLog.Log("Unknown device ID");
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // A failing record is logged and the loop continues, so the
                                    // other records in the cache are still written.
                                    DebugLog.Log(ex.Message);
                                }
                            }

                            DebugLog.Log("Added cache..");
                            // Commits after the loop even when some records failed. A failure
                            // before the loop ends the task without a commit.
                            Common.MeasurementDatabase.CommitTransaction();
                        }
                    }
                });
            }
            catch (Exception ex)
            {
                // Catches what the task throws outside the per-record catch, such as a failure in
                // CreateTables or StartTransaction.
                DebugLog.Log(ex.Message);
            }
        }


        /// <summary>
        /// Sets WirelessDevices.MqttConnected, which is the only place other code sees a successful
        /// connection.
        /// </summary>
        private Task _mqttClient_ConnectedAsync(MqttClientConnectedEventArgs arg)
        {
            SetConnected(true);
            DebugLog.Log("Connected to mqtt broker " + _brokerUrl + ":" + _port.ToString());
            
            return Task.CompletedTask;
        }

        /// <summary>
        /// Every disconnect clears the flag. Only a disconnect started by a site change reconnects
        /// here; other drops are left to the managed client's automatic reconnect.
        /// </summary>
        private Task _mqttClient_DisconnectedAsync(MqttClientDisconnectedEventArgs arg)
        {
            SetConnected(false);

            if (_reconnecting)
            {
                _reconnecting = false;
                ReConnect();
            }

            DebugLog.Log("Disconnected");
            
            return Task.CompletedTask;
        }

        /// <summary>
        /// Only logged; the connected flag keeps its previous value.
        /// </summary>
        private Task _mqttClient_ConnectingFailedAsync(ConnectingFailedEventArgs arg)
        {
           
            DebugLog.Log(arg.Exception.Message);
            return Task.CompletedTask;
        }
    }
}
