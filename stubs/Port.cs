// Stand-in for OpenNETCF.IO.Serial.Port, BasicPortSettings and StopBits (outside library).
// A port name is a device file in the folder named by the GPSMETER_PORT_DIR environment variable
// (the working directory when unset), so COMn can be a real serial device, a pseudo-terminal or
// a file. A reader thread buffers what arrives; the port stops being open when the device ends.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace OpenNETCF.IO.Serial
{
	public enum StopBits
	{
		one,
		onePointFive,
		two
	}

	public class BasicPortSettings
	{
		public BaudRates BaudRate = BaudRates.CBR_19200;
		public byte ByteSize = 8;
		public Parity Parity = Parity.none;
		public StopBits StopBits = StopBits.one;
	}

	public class Port : IDisposable
	{
		public const string PortFolderSetting = "GPSMETER_PORT_DIR";

		private readonly string devicepath;
		private readonly List<byte> inbuffer = new List<byte>();
		private FileStream device;
		private volatile bool isopen;

		public Port(string portName, BasicPortSettings settings)
		{
			string folder = Environment.GetEnvironmentVariable(PortFolderSetting);
			if (string.IsNullOrEmpty(folder)) folder = Directory.GetCurrentDirectory();
			devicepath = Path.Combine(folder, portName);
		}

		public bool IsOpen
		{
			get { return isopen; }
		}

		/// <summary>
		/// Takes everything buffered so far.
		/// </summary>
		public byte[] Input
		{
			get
			{
				lock (inbuffer)
				{
					byte[] data = inbuffer.ToArray();
					inbuffer.Clear();
					return data;
				}
			}
		}

		public bool Open()
		{
			try
			{
				device = new FileStream(devicepath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite, 1);
			}
			catch (Exception)
			{
				return false;
			}
			isopen = true;
			Thread reader = new Thread(Reader);
			reader.IsBackground = true;
			reader.Start(device);
			return true;
		}

		private void Reader(object state)
		{
			FileStream stream = (FileStream)state;
			byte[] chunk = new byte[256];
			try
			{
				while (stream == device)
				{
					int count = stream.Read(chunk, 0, chunk.Length);
					if (count > 0)
					{
						lock (inbuffer)
							for (int i = 0; i < count; i++) inbuffer.Add(chunk[i]);
					}
					// A plain file that is still there is a quiet device: wait for more. A device
					// whose file is gone has ended.
					else if (File.Exists(devicepath)) Thread.Sleep(100);
					else break;
				}
			}
			catch (Exception)
			{
			}
			if (stream == device) isopen = false;
		}

		public bool Close()
		{
			isopen = false;
			FileStream stream = device;
			device = null;
			if (stream != null) stream.Close();
			return true;
		}

		public void Dispose()
		{
			Close();
		}
	}
}
