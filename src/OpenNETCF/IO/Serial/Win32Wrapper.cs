using System;
using System.Runtime.InteropServices;

namespace OpenNETCF.IO.Serial
{
	#region Global CE Types & Enumerations

	/// <summary>
	/// Sequential layout mirrors the native OVERLAPPED structure, so field order and sizes must not
	/// change.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	internal struct OVERLAPPED
	{
		/// <summary>
		/// Pointer-sized fields use UIntPtr so the struct size follows the platform word size.
		/// </summary>
		internal UIntPtr Internal;
		internal UIntPtr InternalHigh;
		internal UInt32 Offset;
		internal UInt32 OffsetHigh;
		/// <summary>
		/// Event handle signaled when the overlapped operation completes.
		/// </summary>
		internal IntPtr hEvent;
	}
	
	/// <summary>
	/// Operation codes for changing a native event object; the values must match the platform's.
	/// </summary>
	internal enum EventFlags : int
	{
		EVENT_PULSE				= 1,
		EVENT_RESET				= 2,
		EVENT_SET				= 3
	}

	internal enum APIConstants : uint
	{
		WAIT_OBJECT_0	= 0x00000000,
		WAIT_ABANDONED	= 0x00000080,
		WAIT_ABANDONED_0= 0x00000080,
		/// <summary>
		/// WAIT_FAILED and INFINITE share 0xFFFFFFFF, as WAIT_ABANDONED and WAIT_ABANDONED_0 share
		/// 0x80. Converting such a value back to a name cannot tell them apart.
		/// </summary>
		WAIT_FAILED		= 0xFFFFFFFF,
		INFINITE		= 0xFFFFFFFF
	}

	/// <summary>
	/// Win32 error codes as returned by Marshal.GetLastWin32Error; listed out of numeric order.
	/// </summary>
	internal enum APIErrors : int
	{
		ERROR_FILE_NOT_FOUND	= 2,
		ERROR_INVALID_NAME		= 123,
		ERROR_ACCESS_DENIED		= 5,
		ERROR_INVALID_HANDLE	= 6,
		/// <summary>
		/// 997 means an overlapped operation is still in progress, not that it failed.
		/// </summary>
		ERROR_IO_PENDING		= 997
	}

	#endregion

	#region Defines

	#region Serial Port Structures

	// for Serial Port Support on WinCE
	// Values taken form winbase.h

	[Flags]
	internal enum CPS : uint
	{
		/// <summary>
		/// A fixed marker constant, not a bit to combine with others.
		/// </summary>
		COMMPROP_INITIALIZED	= 0xE73CF52E,
	}

	[Flags]
	internal enum SP : int
	{
		/// <summary>
		/// Bits of the settable-parameters mask; several can be set at once, so test each with a
		/// bitwise AND.
		/// </summary>
		SP_PARITY			= 0x0001,
		SP_BAUD				= 0x0002,
		SP_DATABITS			= 0x0004,
		SP_STOPBITS			= 0x0008,
		SP_HANDSHAKING		= 0x0010,
		SP_PARITY_CHECK		= 0x0020,
		SP_RLSD				= 0x0040
	}

	[Flags]
	public enum SEP : int
	{
		/// <summary>
		/// Only one flag is defined.
		/// </summary>
		SEP_SERIALCOMM		= 0x00000001
	}

	/// <summary>
	/// Subtype codes are plain values, not flags. They jump from 0x06 to 0x21 and then to 0x100.
	/// </summary>
	public enum PST : int
	{
		PST_UNSPECIFIED			= 0x00000000,
		PST_RS232				= 0x00000001,
		PST_PARALLELPORT		= 0x00000002,
		PST_RS422				= 0x00000003,
		PST_RS423				= 0x00000004,
		PST_RS449				= 0x00000005,
		PST_MODEM				= 0x00000006,
		PST_FAX					= 0x00000021,
		PST_SCANNER				= 0x00000022,
		PST_NETWORK_BRIDGE		= 0x00000100,
		PST_LAT					= 0x00000101,
		PST_TCPIP_TELNET		= 0x00000102,
		PST_X25					= 0x00000103
	}

	[Flags]
	internal enum PCF : int
	{
		/// <summary>
		/// Provider capability bits; combine and test them with bitwise operators.
		/// </summary>
		PCF_DTRDSR				= 0x0001,
		PCF_RTSCTS				= 0x0002,
		PCF_RLSD				= 0x0004,
		PCF_PARITY_CHECK		= 0x0008,
		PCF_XONXOFF				= 0x0010,
		PCF_SETXCHAR			= 0x0020,
		PCF_TOTALTIMEOUTS		= 0x0040,
		PCF_INTTIMEOUTS			= 0x0080,
		PCF_SPECIALCHARS		= 0x0100,
		PCF_16BITMODE			= 0x0200
	}

	/// <summary>
	/// Stop-bit flags sit in bits 16 to 18 and parity flags in bits 24 to 28, so one value can
	/// carry both without overlap.
	/// </summary>
	[Flags]
	internal enum SB : int
	{
		/// <summary>
		/// One, one and a half, and two stop bits.
		/// </summary>
		STOPBITS_10				= 0x00010000,
		STOPBITS_15				= 0x00020000,
		STOPBITS_20				= 0x00040000,
		PARITY_NONE				= 0x01000000,
		PARITY_ODD				= 0x02000000,
		PARITY_EVEN				= 0x04000000,
		PARITY_MARK				= 0x08000000,
		PARITY_SPACE			= 0x10000000
	}

	[Flags]
	internal enum DB : int
	{
		/// <summary>
		/// One bit per data width, so several widths combine: 5 to 8 bits together give 0x000F.
		/// </summary>
		DATABITS_5				= 0x0001,
		DATABITS_6				= 0x0002,
		DATABITS_7				= 0x0004,
		DATABITS_8				= 0x0008,
		DATABITS_16				= 0x0010,
		DATABITS_16X			= 0x0020
	}
	#endregion

	/// <summary>
	/// This enumeration represents the possible baud rate settings.
	/// </summary>
	public enum BaudRates : int
	{
		/// <summary>
		/// Equivalent to a BaudRate of 110
		/// </summary>
		CBR_110		= 110,
		/// <summary>
		/// Equivalent to a BaudRate of 300
		/// </summary>
		CBR_300		= 300,
		/// <summary>
		/// Equivalent to a BaudRate of 600
		/// </summary>
		CBR_600		= 600,
		/// <summary>
		/// Equivalent to a BaudRate of 1200
		/// </summary>
		CBR_1200	= 1200,
		/// <summary>
		/// Equivalent to a BaudRate of 2400
		/// </summary>
		CBR_2400	= 2400,
		/// <summary>
		/// Equivalent to a BaudRate of 4800
		/// </summary>
		CBR_4800	= 4800,
		/// <summary>
		/// Equivalent to a BaudRate of 9600
		/// </summary>
		CBR_9600	= 9600,
		/// <summary>
		/// Equivalent to a BaudRate of 14,400
		/// </summary>
		CBR_14400	= 14400,
		/// <summary>
		/// Equivalent to a BaudRate of 19,200
		/// </summary>
		CBR_19200	= 19200,
		/// <summary>
		/// Equivalent to a BaudRate of 38,400
		/// </summary>
		CBR_38400	= 38400,
		/// <summary>
		/// Equivalent to a BaudRate of 56,000
		/// </summary>
		CBR_56000	= 56000,
		/// <summary>
		/// Equivalent to a BaudRate of 57,600
		/// </summary>
		CBR_57600	= 57600,
		/// <summary>
		/// Equivalent to a BaudRate of 115,200
		/// </summary>
		CBR_115200	= 115200,
		/// <summary>
		/// Equivalent to a BaudRate of 128,000
		/// </summary>
		CBR_128000	= 128000,
		/// <summary>
		/// Equivalent to a BaudRate of 230,400
		/// </summary>
		CBR_230400	= 230400,
		/// <summary>
		/// Equivalent to a BaudRate of 256,000
		/// </summary>
		CBR_256000	= 256000,
		/// <summary>
		/// Equivalent to a BaudRate of 460,800
		/// </summary>
		CBR_460800	= 460800,
		/// <summary>
		/// Equivalent to a BaudRate of 921,600
		/// </summary>
		CBR_921600	= 921600
	}

	/// <summary>
	/// This enumeration represents the possible parity settings.
	/// </summary>
	public enum Parity
	{
		/// <summary>
		/// No parity bit
		/// </summary>
		none,
		/// <summary>
		/// Odd parity
		/// </summary>
		odd,
		/// <summary>
		/// Even parity
		/// </summary>
		even,
		/// <summary>
		/// Parity bit set to '1'
		/// </summary>
		mark,
		/// <summary>
		/// Parity bit set to '0'
		/// </summary>
		space
	};

	/// <summary>
	/// This enumeration represents the possible handshake protocol settings.
	/// </summary>
	public enum Handshake
	{
		/// <summary>
		/// No handshaking
		/// </summary>
		none,
		/// <summary>
		/// XON/XOFF handshaking (ie Software)
		/// </summary>
		XonXoff,
		/// <summary>
		/// CTS/RTS handshaking (ie Hardware)
		/// </summary>
		CtsRts,
		/// <summary>
		/// DSR/DTR handshaking
		/// </summary>
		DsrDtr
	}

	/// <summary>
	/// This enumeration represents the possible RTS control flow settings.
	/// </summary>
	public enum RTSControlFlows
	{
		/// <summary>
		/// RTS is Disabled
		/// </summary>
		disable = 0,
		/// <summary>
		/// RTS is Enabled
		/// </summary>
		enable,
		/// <summary>
		/// Use the RequestToSend property
		/// </summary>
		handshake,
		/// <summary>
		/// Automatically toggles the RTS line during sending and
		/// then reverts to its previous state
		/// </summary>
		toggle
	}

	/// <summary>
	/// This enumeration represents the possible DTR control flow settings.
	/// </summary>
	public enum DTRControlFlows
	{
		/// <summary>
		/// DTR is Disabled
		/// </summary>
		disable = 0,
		/// <summary>
		/// DTR is Enabled
		/// </summary>		
		enable,
		/// <summary>
		/// Use the DataTerminalReady property
		/// </summary>				
		handshake
	}

	/// <summary>
	/// This enumeration represents the possible bitmask values of the modem status.
	/// </summary>
	[Flags]
	public enum CommModemStatusFlags : int		//	MSR
	{
		/// <summary>
		/// The modem is reporting a change in the Clear-To-Send
		/// </summary>
		MS_CTS_ON		= 0x0010,
		/// <summary>
		/// The modem is reporting a change in the Data-Set-Ready
		/// </summary>
		MS_DSR_ON		= 0x0020,
		/// <summary>
		/// The modem is reporting a change in the Ring Indicator
		/// </summary>
		MS_RING_ON		= 0x0040,
		/// <summary>
		/// The modem is reporting a change in the Data-Carrier-Detect
		/// </summary>
		MS_RLSD_ON		= 0x0080
	}

	/// <summary>
	/// This enumeration represents the possible bitmask values of the communication events.
	/// </summary>
	[Flags]
	public enum CommEventFlags : int	//	EV
	{
		/// <summary>
		/// None received
		/// </summary>
		NONE		= 0x0000,
		/// <summary>
		/// Receive buffer contains at least one character
		/// </summary>
		RXCHAR		= 0x0001,
		/// <summary>
		/// Special character is received
		/// </summary>
		RXFLAG		= 0x0002,
		/// <summary>
		/// Transmit buffer is empty
		/// </summary>
		TXEMPTY		= 0x0004,
		/// <summary>
		/// Change in the Clear-To-Send
		/// </summary>
		CTS			= 0x0008,
		/// <summary>
		/// Change in the Data-Set-Ready
		/// </summary>
		DSR			= 0x0010,
		/// <summary>
		/// Change in the Carrier-Detect
		/// </summary>
		RLSD		= 0x0020,
		/// <summary>
		/// A break has been received
		/// </summary>
		BREAK		= 0x0040,
		/// <summary>
		/// A line status error occurred.
		/// Line status errors are <see cref="CommErrorFlags">CommErrorFlags</see>
		/// </summary>
		ERR			= 0x0080,
		/// <summary>
		/// Ring indicator detected
		/// </summary>
		RING		= 0x0100,
		/// <summary>
		/// Printer error occurred
		/// </summary>
		PERR		= 0x0200,
		/// <summary>
		/// Receive buffer is 80 percent full
		/// </summary>
		RX80FULL	= 0x0400,
		/// <summary>
		/// Provider specific event 1
		/// </summary>
		EVENT1		= 0x0800,
		/// <summary>
		/// Provider specific event 2
		/// </summary>
		EVENT2		= 0x1000,
		/// <summary>
		/// Power event
		/// </summary>
		POWER		= 0x2000,

		/// <summary>
		/// Supported events on Windows CE
		/// </summary>
		ALLCE		= (RXCHAR | RXFLAG | TXEMPTY | CTS | DSR | RLSD | BREAK | ERR | RING | PERR | RX80FULL | POWER | EVENT1 | EVENT2),
		/// <summary>
		/// Supported events on Desktop (and Pocket PC?)
		/// </summary>
		ALLPC		= (RXCHAR | RXFLAG | TXEMPTY | CTS | DSR | RLSD | BREAK | ERR | RING)
	}

	/// <summary>
	/// This enumeration represents the possible bitmask values of the communication errors.
	/// </summary>
	[Flags]
	public enum CommErrorFlags : int	//	CE
	{
		/// <summary>
		/// The hardware receive buffer has overflowed
		/// </summary>
		RXOVER	= 0x0001,			// CE_RXOVER
		/// <summary>
		/// The receive buffer has overflowed
		/// </summary>
		OVERRUN	= 0x0002,			// CE_OVERRUN
		/// <summary>
		/// The hardware detected a parity error
		/// </summary>
		RXPARITY= 0x0004,			// CE_RXPARITY
		/// <summary>
		/// The hardware detected a framing error
		/// </summary>
		FRAME	= 0x0008,			// CE_FRAME
		/// <summary>
		/// The hardware detected a break condition
		/// </summary>
		BREAK	= 0x0010,			// CE_BREAK
		/// <summary>
		/// The transmit buffer is full
		/// </summary>
		TXFULL	= 0x0100,			// CE_TXFULL // Windows CE only
		/// <summary>
		/// IO Error
		/// </summary>
		IOE		= 0x0400,			// CE_IOE	// Windows CE only
		/// <summary>
		/// A port mode error
		/// </summary>
		MODE	= 0x8000			// CE_MODE	// Windows CE only
	}

	/// <summary>
	/// Codes for the native escape function. 7 is not defined here, so the values are not
	/// contiguous.
	/// </summary>
	internal enum CommEscapes : uint
	{
		SETXOFF		=	1,		// SETXOFF
		SETXON		=	2,		// SETXON
		SETRTS		=	3,		// SETRTS
		CLRRTS		=	4,		// CLRRTS
		SETDTR		=	5,		// SETDTR
		CLRDTR		=	6,		// CLRDTR
		SETBREAK	=	8,		// SETBREAK
		CLRBREAK	=	9,		// CLRBREAK
		SETIR		=	10,
		CLRIR		=	11

	}
	#endregion

}
