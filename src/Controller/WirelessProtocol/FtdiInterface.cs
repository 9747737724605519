/*
 * Finds FTDI-attached Amber modules and runs the serial link to one of them. Enumeration uses the
 * FTD2XX_NET library and opens each matching device briefly to learn its COM port. OpenComport
 * opens a SerialPort at fixed settings, forwards received bytes through OnRxData and starts a
 * monitor thread. The monitor thread reports a closed port through OnPortClosed and, under Mono,
 * polls for incoming data itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.IO.Ports;
using System.Runtime.InteropServices;

//https://github.com/FTDIChip/FTD2XX_NET
namespace ElreTec.Controller.WirelessProtocol
{
	public class FtdiInterface
	{
		private string _lasterror = "";
		private SerialPort _port;
		public string LastError { get { return _lasterror; } }
		public delegate void RxData(byte[] rx);
		public delegate void PortClosed();
		public event RxData OnRxData;
		public event PortClosed OnPortClosed;
		private Thread _conMonitor;
		private bool _terminate;
		/// <summary>
		/// Mono is detected by the presence of the Mono.Runtime type; the monitor thread uses this
		/// to decide whether to poll for data.
		/// </summary>
		private static readonly bool _isMono = Type.GetType("Mono.Runtime") != null;

		public class FtdiDevice
		{
			public string SerialNumber { get; set; }
			public string Description { get; set; }
			public string ComPort { get; set; }
		}

		[DllImport("kernel32.dll")]
		private static extern IntPtr LoadLibrary(string dllToLoad);

		[DllImport("kernel32.dll")]
		private static extern bool FreeLibrary(IntPtr hModule);

		public bool IsDriverInstalled()
		{
			// Only checks that the native FTDI library can be loaded, then releases it.
			IntPtr pDll = LoadLibrary("FTD2XX.DLL");
			if (pDll == IntPtr.Zero)
				return false;

			FreeLibrary(pDll);
			return true;
		}

		public List<FtdiDevice> GetAttachedDevices()
		{
			List<FtdiDevice> devicelist = new List<FtdiDevice>();
			try
			{
				//Just to prevent code crash when ftdi drivers are not installed.
				if (!IsDriverInstalled())
					return devicelist;

				FTD2XX_NET.FTDI ftdi = new FTD2XX_NET.FTDI();
				uint deviceCount = 0;
				FTD2XX_NET.FTDI.FT_STATUS status = ftdi.GetNumberOfDevices(ref deviceCount);
				FTD2XX_NET.FTDI.FT_DEVICE_INFO_NODE[] nodes = new FTD2XX_NET.FTDI.FT_DEVICE_INFO_NODE[deviceCount];
				status = ftdi.GetDeviceList(nodes);
				for (int i = 0; i < nodes.Length; i++)
				{
					// Only modules whose description contains AMB are kept; a module without a COM
					// port is left out.
					if (nodes[i].Description.Contains("AMB"))
					{
						FtdiDevice device = new FtdiDevice();
						device.SerialNumber = nodes[i].SerialNumber;
						device.Description = nodes[i].Description;

						ftdi.OpenBySerialNumber(nodes[i].SerialNumber);
						string comport = "";
						ftdi.GetCOMPort(out comport);
						ftdi.Close();
						if (comport != "")
						{
							device.ComPort = comport;
							devicelist.Add(device);
						}
					}
				}
			}
			catch (Exception ex)
			{
				// Any exception ends enumeration; the devices found so far are returned and the
				// message is kept in LastError.
				_lasterror = ex.Message;
			}
			return devicelist;
		}		

		public bool OpenComport(string comport)
		{
			bool opened = false;
			try
			{
				// A previously opened port is closed before the new one replaces it.
				if (_port != null && _port.IsOpen)
				{
					_port.Close();
					_port.Dispose();
				}

				string[] ports = SerialPort.GetPortNames();

				_port = new SerialPort(comport, 115200, Parity.None, 8, StopBits.One);
				_port.DataReceived += _port_DataReceived;
				_port.Disposed += _port_Disposed;
				_port.Open();
				opened = true;

				_terminate = false;
				// A monitor thread is started only when none is running, so reopening reuses the
				// existing one.
				if (_conMonitor == null || !_conMonitor.IsAlive)
				{
					_conMonitor = new Thread(() =>
					{
						while (!_terminate)
						{
							// About once a second, after 100 sleeps of 10 ms, the port is checked;
							// a closed port raises OnPortClosed and stops the loop only when a
							// handler is attached.
							if (_port == null || !_port.IsOpen)
							{
								if (OnPortClosed != null)
								{
									OnPortClosed();
									_terminate = true;
								}
							}
							// Mono never raises DataReceived, so there the monitor passes on what has arrived.
							for (int i = 0; i < 100; i++)
							{
								try
								{
									if (_isMono && _port != null && _port.IsOpen && _port.BytesToRead > 0)
										_port_DataReceived(_port, null);
								}
								catch (Exception ex)
								{
									_lasterror = ex.Message;
								}
								Thread.Sleep(10);
							}
						}
					});
					_conMonitor.IsBackground = true;
					_conMonitor.Start();
				}
			}
			catch (Exception ex)
			{
				_lasterror = ex.Message;
			}
			return opened;
		}

		private void _port_Disposed(object sender, EventArgs e)
		{
		}

		public void Close()
		{
			// Setting _terminate ends the monitor thread's loop.
			_terminate = true;
			if (_port != null && _port.IsOpen)
			{
				_port.Close();
				_port.Dispose();
			}
		}

		private void _port_DataReceived(object sender, SerialDataReceivedEventArgs e)
		{
			// Reads just the bytes available now; frame boundaries are left to the subscriber's
			// parser.
			int bytes = _port.BytesToRead;
			byte[] rx = new byte[bytes];
			_port.Read(rx, 0, bytes);
			if (OnRxData != null)
				OnRxData(rx);
		}

		public bool Write(byte[] msg)
		{
			bool ok = false;

			try
			{
				if (_port != null && _port.IsOpen)
				{
					_port.Write(msg, 0, msg.Length);
					ok = true;
				}
			}
			catch (Exception ex)
			{
				_lasterror = ex.Message;
			}

			// A closed port or a failed write is also reported through OnPortClosed, besides
			// returning false.
			if (!ok)
			{
				if (OnPortClosed != null)
					OnPortClosed();
			}

			return ok;
		}
	}
}
