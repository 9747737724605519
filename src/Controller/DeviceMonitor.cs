/*
 * Watches wireless devices and sends one alarm email when a device stops reporting. The
 * constructor subscribes to two model events, and both lead to IndicateOnline, which adds the
 * device id to a shared list or refreshes its timestamp and clears its offline flag. A background
 * thread started by the constructor scans that list once a second under the same lock. A device
 * whose last report is older than the configured offline period, in minutes, is flagged offline
 * and its email is sent on a separate thread. The flag is cleared only by a new report, so each
 * silent spell produces one email.
 */
using ElreTec.DebugTools;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace ElreTec.Controller
{
    public class DeviceMonitor
    {
        /// <summary>
        /// Background thread running CheckDevices for the life of the monitor.
        /// </summary>
        Thread _deviceChecker;
        /// <summary>
        /// Set by the finalizer to stop the checker loop on its next pass.
        /// </summary>
        bool _terminate;
        /// <summary>
        /// Guards _onlineDevices, which the event handlers and the checker thread both touch.
        /// </summary>
        object _listLock = new object();
        List<OnlineDevices> _onlineDevices = new List<OnlineDevices>();

        public DeviceMonitor()
        {
            Model.Common.OnNewHighResRecord += Common_OnNewHighResRecord;
            Model.WirelessDevices.OnMeasurementReceived += WirelessDevices_OnMeasurementReceived;
            _deviceChecker = new Thread(CheckDevices);
            _deviceChecker.IsBackground = true;
            _deviceChecker.Start();
        }

        /// <summary>
        /// Asks the checker loop to stop and waits at most 2000 ms for it.
        /// </summary>
        ~DeviceMonitor()
        {
            _terminate = true;
            _deviceChecker.Join(2000);
        }

        void CheckDevices()
        {
            while (!_terminate)
            {
                lock(_listLock)
                {
                    foreach (var device in _onlineDevices)
                    {
                        // Read on every pass, so a changed setting applies within about a second;
                        // with 5 minutes and a last report at 10:00:00, the device is flagged at
                        // the first check after 10:05:00.
                        int offlinePeriod = Model.Common.EmailAlarmSettingsWireless.OfflinePeriod;
                        // The !IsOffline test keeps an already flagged device from being emailed
                        // again every second.
                        if (DateTime.Now.AddMinutes(-1 * offlinePeriod) > device.LastOnline && !device.IsOffline)
                        {
                            device.IsOffline = true;
                            // Returns at once because the mail goes out on its own thread, so the
                            // list lock is not held during SMTP.
                            SendAlarmEmail(device);
                        }
                    }
                }
                Thread.Sleep(1000);
            }
        }

        void WirelessDevices_OnMeasurementReceived(int id, Model.Common.MeasurementFromWirelessV2 meas, int rssi)
        {
            IndicateOnline(id);
        }

        void Common_OnNewHighResRecord(int id, Model.Common.HighResRecordV2 record)
        {
            IndicateOnline(id);
        }

        /// <summary>
        /// Registers an unseen id as online now, or stamps an existing one with the current time
        /// and clears its offline flag so a later silence can alarm again.
        /// </summary>
        void IndicateOnline(int id)
        {
            lock(_listLock)
            {
                if (!_onlineDevices.Exists(x => x.Id == id))
                {
                    _onlineDevices.Add(new OnlineDevices { Id = id, LastOnline = DateTime.Now, IsOffline = false });
                } else
                {
                    OnlineDevices tmp = _onlineDevices.First(x => x.Id == id);
                    tmp.LastOnline = DateTime.Now;
                    tmp.IsOffline = false;
                }
            }
        }

        /// <summary>
        /// Builds and sends the alarm on a new thread, using the stored email configuration for the
        /// server and credentials and the wireless alarm settings for recipients. Any failure,
        /// whether in the device lookup, in address parsing or in sending, is written to DebugLog
        /// and swallowed. device.LastOnline is read when the thread runs.
        /// </summary>
        private void SendAlarmEmail(OnlineDevices device)
        {
            Thread thrMail = new Thread(() =>
            {
                try
                {
                    Model.KnownDevice dev = Model.Common.DeviceFromUniqueId(device.Id.ToString());
                    var ec = Model.Common.GetEmailConfig();
                    string sender = ec.Sender;
                    string password = ec.Password;
                    string smtphost = ec.Host;
                    System.Net.Mail.MailMessage mailMsg = new System.Net.Mail.MailMessage();
                    foreach (string rcp in Model.Common.EmailAlarmSettingsWireless.Emails)
                    {
                        mailMsg.To.Add(rcp);
                    }

                    // From
                    System.Net.Mail.MailAddress mailAddress = new System.Net.Mail.MailAddress(sender, "AlnoTor wireless monitor");
                    mailMsg.From = mailAddress;

                    // Subject and Body
                    mailMsg.Subject = string.Format("Device {0} is not sending measurements", dev.Name);
                    mailMsg.Body = string.Format("Device is not sending measurements to the Alnotor cloud any more. Last measurement was received at " + device.LastOnline.ToString() + "\r\n" +
                        "This is an auto - generated message - please do not reply!");

                    System.Net.Mail.SmtpClient mailClient = new System.Net.Mail.SmtpClient();
                    mailClient.Port = ec.Port;
                    mailClient.Host = smtphost;
                    mailClient.EnableSsl = ec.UseSSL;
                    // Timeout is in milliseconds, so this is two minutes.
                    mailClient.Timeout = 120 * 1000;
                    mailClient.DeliveryMethod = System.Net.Mail.SmtpDeliveryMethod.Network;
                    mailClient.UseDefaultCredentials = false;
                    mailClient.Credentials = new System.Net.NetworkCredential(sender, password);

                    try
                    {
                        mailClient.Send(mailMsg);
                    }
                    catch (Exception ex)
                    {
                        DebugLog.Log(ex.Message);
                    }
                }
                catch (Exception ex)
                {
                    DebugLog.Log(ex.Message);
                }
            });
            thrMail.Start();
        }

        /// <summary>
        /// Per-device state: its id, the time of its last report, and whether an alarm has been
        /// sent since then.
        /// </summary>
        class OnlineDevices
        {
            public int Id { get; set; }
            public DateTime LastOnline { get; set; }
            public bool IsOffline { get; set; }
        }
    }
}
