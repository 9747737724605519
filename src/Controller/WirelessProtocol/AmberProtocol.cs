/*
 * Talks to an Amber radio module over an FTDI serial link: it frames outgoing commands, parses
 * incoming bytes back into frames, and turns them into events or into replies for a waiting
 * request. Bytes from FtdiInterface.OnRxData feed a state machine. A checked frame becomes a
 * wireless message (command 0x81) or a raw message. A reply whose low nibble matches
 * _commandInProgress is stored in _rawResponse and signals _cmdResponse. Each request resets that
 * event, records its command, writes its frame and then waits up to two seconds, while a
 * background poller reports newly plugged modules and _ftdiLock keeps enumeration, opening and
 * closing apart.
 */
using ElreTec.Controller.WirelessProtocol;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;


/// <summary>
/// Class that handles the messaging from the desktop computer to and from the PCB device
/// </summary>
namespace ElreTec.Controller.WirelessProtocol
{
	public class AmberProtocol
	{
		//https://github.com/FTDIChip/FTD2XX_NET
		private int _rxState;
		private FtdiInterface _ftdiInterface = new FtdiInterface();
		private AutoResetEvent _cmdResponse = new AutoResetEvent(false);
		private bool _isOpened;
		/// <summary>
		/// Command code of the request awaiting a reply; a received frame counts as that reply when
		/// it has bit 0x40 set and its low four bits equal this value.
		/// </summary>
		private byte _commandInProgress;
		private AmberRawRx _rawResponse;
		private AmberRawRx _rxMessage;
		/// <summary>
		/// Payload bytes still to read in state 3; counts down to zero.
		/// </summary>
		private int _length;
		/// <summary>
		/// Running XOR of the start, command, length and payload bytes of the frame being parsed.
		/// </summary>
		private byte checksum;
		/// <summary>
		/// Snapshot from the previous poll, used only to tell which serial numbers are new.
		/// </summary>
		private List<AmberDevice> _devices = new List<AmberDevice>();
		/// <summary>
		/// Serializes FTDI enumeration, opening and closing between the poller thread and callers.
		/// </summary>
		private object _ftdiLock = new object();


		public event RawMessage OnRawMessage;
		public event WirelessMessage OnWirelessMessage;
		public event DeviceChange OnDeviceArrived;
		public event DeviceRemoved OnDeviceRemoved;
		

		public class AmberDevice
		{
			public string SerialNumber { get; set; }
			public string AmberType { get; set; }
			public string ComPort { get; set; }
		}

		public class AmberRawRx
		{
			public byte Command { get; set; }
			public byte[] Message { get; set; }
			public void Copy(AmberRawRx rx)
			{
				Command = rx.Command;
				Message = new byte[rx.Message.Length];
				Array.Copy(rx.Message, Message, rx.Message.Length);
			}
		}

		public class WirelessRx
		{
			public byte Command { get; set; }
			public byte[] Message { get; set; }
			public int RSSI { get; set; }
			public void Copy(AmberRawRx rx)
			{
				Command = rx.Command;
				// The last payload byte carries the signal strength and is left out of Message; it
				// is made negative by filling the upper bits, so 0xC8 becomes 0xFFFFFFC8, that is
				// -56.
				Message = new byte[rx.Message.Length-1];
				Array.Copy(rx.Message, Message, rx.Message.Length - 1);
				RSSI = (int)(0xFFFFFF00 | rx.Message[rx.Message.Length - 1]);				
			}
		}

		public enum Commands
		{
			CMD_DATA_REQ = 0x0,
			CMD_DATAEX_REQ = 0x1,
			CMD_DATARETRY_REQ = 0x2,
			CMD_SET_MODE_REQ = 0x04,
			CMD_RESET_REQ = 0x05,
			CMD_SET_CHANNEL_REQ = 0x06,
			CMD_SET_PAPOWER_REQ = 0x11,
			CMD_SET_DESTNETID_REQ = 0x07,
			CMD_SET_DESTADDR_REQ = 0x08,
			CMD_SET_REQ = 0x09,
			CMD_GET_REQ = 0x0A,
			CMD_SERIALNO_REQ = 0x0B,
			CMD_FWRELEASE_REQ = 0x0C,
			CMD_RSSI_REQ = 0x0D,
			CMD_ERRORFLAGS_REQ = 0x0E,
			CMD_FACTORY_RESET_REQ = 0x12,
		}


		public enum DataRates
		{
			DR_38400 = 0x00,
			DR_2400 = 0x01,
			DR_100000 = 0x02,
		}

		public delegate void RawMessage(AmberRawRx msg);

		public delegate void WirelessMessage(WirelessRx msg);
		public delegate void DeviceChange(AmberDevice device);
		public delegate void DeviceRemoved();

		public bool IsOpen
		{
			get
			{
				return _isOpened;
			}
		}

		public AmberProtocol()
		{
			_ftdiInterface.OnRxData += _ftdiInterface_OnRxData;
			_ftdiInterface.OnPortClosed += _ftdiInterface_OnPortClosed;
		}

		private void _ftdiInterface_OnPortClosed()
		{
			if (this.OnDeviceRemoved != null)
				OnDeviceRemoved();
		}

		/// <summary>
		/// The poller loops forever on a background thread, so it does not keep the process alive;
		/// OnDeviceArrived is raised on that thread.
		/// </summary>
		public void StartFindDevices()
		{
			Thread deviceMonitor = new Thread(NewDevicesMonitor);
			deviceMonitor.IsBackground = true;
			deviceMonitor.Start();
		}

		private void _ftdiInterface_OnRxData(byte[] rx)
		{
			for (int i = 0; i < rx.Length; i++)
			{
				switch (_rxState)
				{
					case 0:
						// Bytes before a start byte are skipped, which also resynchronizes the
						// parser after a broken frame.
						if (rx[i] == 0x02)
						{
							checksum = rx[i];
							_rxState = 1;
							_rxMessage = new AmberRawRx();
						}
						break;
					case 1:
						_rxMessage.Command = rx[i];
						checksum ^= rx[i];
						_rxState = 2;
						break;
					case 2:
						_length = rx[i];
						checksum ^= rx[i];
						// A zero length skips straight to the checksum state.
						_rxMessage.Message = new byte[_length];
						if (_length > 0)
							_rxState = 3;
						else
							_rxState = 4;
						break;
					case 3:
						// Message.Length - _length gives the write index: with length 3 the bytes
						// land at 0, 1 and 2 as _length drops through 3, 2 and 1.
						_rxMessage.Message[_rxMessage.Message.Length - _length] = rx[i];
						checksum ^= rx[i];
						_length--;
						if (_length == 0)
							_rxState = 4;
						break;
					case 4:
						// A frame whose checksum does not match is dropped without any event; in
						// both cases the state returns to 0 below.
						if (rx[i] == checksum)
						{
							if (_rxMessage.Command == 0x81)
							{
								// An empty 0x81 frame is discarded, since WirelessRx.Copy needs at
								// least the signal strength byte.
								if (_rxMessage.Message.Length > 0)
								{
									WirelessRx msg = new WirelessRx();
									msg.Copy(_rxMessage);
									if (OnWirelessMessage != null)
										OnWirelessMessage(msg);
								}
							}
							else
							{
								AmberRawRx msg = new AmberRawRx();
								msg.Copy(_rxMessage);
								
								// Bit 0x40 marks a reply: the serial number request 0x0B is
								// answered with 0x4B, and 0x4B & 0x0F gives 0x0B. Replies are
								// passed to OnRawMessage as well.
								if ((_rxMessage.Command & 0x40) > 0x00)
								{
									if ((_rxMessage.Command & 0x0F) == _commandInProgress)
									{
										// A separate copy is kept so the waiting request reads
										// data that later frames do not overwrite.
										_rawResponse = new AmberRawRx();
										_rawResponse.Copy(_rxMessage);
										_cmdResponse.Set();
									}
								}
								if (OnRawMessage != null)
									OnRawMessage(msg);
							}
						}
						_rxState = 0;
						break;
				}
			}
		}

		private AmberRawRx AwaitAnswer()
		{
			// _cmdResponse is auto-reset, so a successful wait consumes the signal; a timeout
			// returns null.
			if (_cmdResponse.WaitOne(2000)) //max wait2secs
				return _rawResponse;
			else
				return null;
		}		

		private void NewDevicesMonitor()
		{
			while (true)
			{
				List<AmberDevice> devicesList = new List<AmberDevice>();
				List<FtdiInterface.FtdiDevice> msg;
				lock (_ftdiLock)
				{
					msg = _ftdiInterface.GetAttachedDevices();
				}
				foreach (var device in msg)
				{
					if (device.Description.Contains("AMB"))
					{
						AmberDevice amberDevice = new AmberDevice();
						amberDevice.AmberType = device.Description;
						amberDevice.ComPort = device.ComPort;
						amberDevice.SerialNumber = device.SerialNumber;

						devicesList.Add(amberDevice);

						// A device counts as arrived when its serial number was absent from the
						// previous poll; removal is not reported here.
						if (!_devices.Exists(x => x.SerialNumber == amberDevice.SerialNumber))
						{
							if (this.OnDeviceArrived != null)
								OnDeviceArrived(amberDevice);
						}
					}
				}

				// The whole snapshot is replaced on each pass, every two seconds.
				_devices = devicesList;
				Thread.Sleep(2000);
			}
		}

		/// <summary>
		/// Same filtering as the poller, but one pass that returns every matching module and raises
		/// no events.
		/// </summary>
		public List<AmberDevice> GetAmberDevices()
		{
			List<AmberDevice> devicesList = new List<AmberDevice>();
			List<FtdiInterface.FtdiDevice> msg;
			lock (_ftdiLock)
			{
				msg = _ftdiInterface.GetAttachedDevices();
			}
			foreach (var device in msg)
			{
				if (device.Description.Contains("AMB"))
				{
					AmberDevice amberDevice = new AmberDevice();
					amberDevice.AmberType = device.Description;
					amberDevice.ComPort = device.ComPort;
					amberDevice.SerialNumber = device.SerialNumber;
					devicesList.Add(amberDevice);
				}
			}
			return devicesList;
		}

		public async Task<bool> Start(string comport)
		{
			lock (_ftdiLock)
			{
				_isOpened = _ftdiInterface.OpenComport(comport);
			}
			// An opened port is kept as open only when the module answers the serial number
			// request with a non-zero number before the timeout.
			if (_isOpened)
				_isOpened = (await RequestSerialNumber()) != 0; //If it doesn't answer serial no, assume it could not open
			return _isOpened;
		}

		public async Task<bool> StartFromSerial(string serial)
		{
			bool opened = false;
			try
			{
				var devices = GetAmberDevices();
				// First throws when no module has this serial; that, and any failure in Start,
				// ends in the catch and yields false.
				AmberDevice ambDevice = devices.First(x => x.SerialNumber == serial);
				// Takes whatever Start reported.
				opened = await Start(ambDevice.ComPort);
			}
			catch
			{

			}
			return opened;
		}

		public void Close()
		{
			lock (_ftdiLock)
			{
				_ftdiInterface.Close();
			}
			_isOpened = false;
		}

		public async Task<uint> RequestSerialNumber()
		{			
			// Resetting first and setting the expected command before writing clears any stale
			// signal from an earlier reply and lets a fast reply be matched.
			_cmdResponse.Reset();
			_commandInProgress = (byte)Commands.CMD_SERIALNO_REQ;
			bool status = _ftdiInterface.Write(BuildTxMessage((byte)Commands.CMD_SERIALNO_REQ, null));
			AmberRawRx rx = null;
			// The blocking wait runs on a pool thread so the caller's thread is not held.
			await Task.Run(() => rx = AwaitAnswer());

			// The first four payload bytes are read in the machine's byte order; a timeout or a
			// shorter payload gives 0.
			if (rx != null && rx.Message != null && rx.Message.Length >= sizeof(uint))
				return BitConverter.ToUInt32(rx.Message, 0);
			else
				return 0;
		}

		public async Task<byte[]> ReadAllRegisters()
		{
			_cmdResponse.Reset();
			_commandInProgress = (byte)Commands.CMD_GET_REQ;
			bool status = _ftdiInterface.Write(BuildTxMessage((byte)Commands.CMD_GET_REQ, new byte[] { 0x00, 0x60 }));
			AmberRawRx rx = null;
			await Task.Run(() => rx = AwaitAnswer());

			// The reply payload is returned unchanged, or null after the two-second timeout.
			if (rx != null)
				return rx.Message;
			else
				return null;
		}

		/// <summary>
		/// Mode 2 packages have no retries.
		/// If there is a channel conflict, data might be lost. (It does not check if the channel was free).
		/// </summary>
		public bool BroadcastData(byte[] data)
		{
			// Returns only whether the frame was written; no reply is awaited.
			return _ftdiInterface.Write(BuildTxMessage((byte)Commands.CMD_DATA_REQ, data));
		}

		public bool SendMode2Data(byte channel, byte net, byte dest, byte[] data)
		{
			// Payload layout: channel, network id and destination address, then the data bytes
			// from index 3.
			byte[] message = new byte[data.Length + 3];
			message[0] = channel;
			message[1] = net;
			message[2] = dest;

			Array.Copy(data, 0, message, 3, data.Length);
			return _ftdiInterface.Write(BuildTxMessage((byte)Commands.CMD_DATAEX_REQ, message));
		}

		public async Task<bool> SetRetries(byte retries)
		{
			bool isOk = false;
			// Each setter sends command 0x09 with a payload of register code, length 1 and value,
			// and reports the acknowledgement result of WriteWithAck.
			byte[] data = new byte[3];
			data[0] = 0x14; //Command
			data[1] = 0x01; //len			
			data[2] = retries;
			await Task.Run(() => isOk = WriteWithAck(0x09, data));
			return isOk;
		}

		public async Task<bool> SetDataRate(DataRates datarate)
		{
			bool isOk = false;
			byte[] data = new byte[3];
			data[0] = 0x5C; //Command
			data[1] = 0x01; //len			
			data[2] = (byte)datarate;
			await Task.Run(() => isOk = WriteWithAck(0x09, data));
			return isOk;
		}

		public async Task<bool> SetTxPower(byte power)
		{
			bool isOk = false;
			byte[] data = new byte[3];
			data[0] = 0x29; //Command
			data[1] = 0x01; //len			
			data[2] = power;
			await Task.Run(() => isOk = WriteWithAck(0x09, data));
			return isOk;
		}

		public async Task<bool> SetOwnNetId(byte netId)
		{
			bool isOk = false;
			byte[] data = new byte[3];
			data[0] = 0x1C; //Command
			data[1] = 0x01; //len			
			data[2] = netId;
			await Task.Run(() => isOk = WriteWithAck(0x09, data));
			return isOk;
		}

		public async Task<bool> SetDestNetId(byte netId)
		{
			bool isOk = false;
			byte[] data = new byte[3];
			data[0] = 0x18; //Command
			data[1] = 0x01; //len			
			data[2] = netId;
			await Task.Run(() => isOk = WriteWithAck(0x09, data));
			return isOk;
		}

		public async Task<bool> SetOwnAddr(byte addr)
		{
			bool isOk = false;
			byte[] data = new byte[3];
			data[0] = 0x1D; //Command
			data[1] = 0x01; //len			
			data[2] = addr;
			await Task.Run(() => isOk = WriteWithAck(0x09, data));
			return isOk;
		}

		public async Task<bool> SetRadioChannel(byte channel)
		{
			bool isOk = false;
			byte[] data = new byte[3];
			// The channel is clamped to 100..140, so 90 is sent as 100 and 150 as 140.
			if (channel < 100)
				channel = 100;
			if (channel > 140)
				channel = 140;
			data[0] = 0x2A; //Command
			data[1] = 0x01; //len			
			data[2] = channel;
			await Task.Run(() => isOk = WriteWithAck(0x09, data));
			return isOk;
		}

		public bool ResetDevice()
		{                     // Reset Command
			// No reply is awaited.
			return _ftdiInterface.Write(BuildTxMessage((byte)Commands.CMD_RESET_REQ, null)); 
		}

		//Writes a message and waits for an ack or timeout.
		private bool WriteWithAck(byte command, byte[] data)
		{
			bool success = false;
			_cmdResponse.Reset();
			_commandInProgress = command;
			if (_ftdiInterface.Write(BuildTxMessage(command, data)))
			{
				AmberRawRx rx = AwaitAnswer();
				// Success needs a reply whose first payload byte is 0x00; a failed write, a
				// timeout or an empty payload give false.
				if (rx != null && rx.Message != null && rx.Message.Length > 0)
					success = rx.Message[0] == 0x00;
			}

			return success;
		}

		private byte[] BuildTxMessage(byte command, byte[] data)
		{
			if (data == null)
				data = new byte[0];

			// The frame is start byte, command, length, payload, then the XOR of all preceding
			// bytes: a serial number request with no data gives 02 0B 00 and checksum 02^0B^00 =
			// 09.
			byte[] message = new byte[4 + data.Length];
			message[0] = 0x02;
			message[1] = command;
			message[2] = (byte)data.Length;
			Array.Copy(data, 0, message, 3, data.Length);
			int pos = 3 + data.Length;
			byte checksum = 0;
			for (int i = 0; i < message.Length - 1; i++)
				checksum ^= message[i];
			message[pos] = checksum;
			return message;
		}
	}
}
