using System;
using System.Net.Sockets;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices; // for DLLImport-Attribute
using System.Windows.Forms;
using OpenNETCF.Diagnostics;

using OpenNETCF.IO.Serial;

namespace GPSmeterPPC
{
	/// <summary>
	/// Explicit values 1 to 4, ordered from full power to off, on a uint base.
	/// </summary>
	public enum VideoPowerState : uint{
		VideoPowerOn =		0x00000001,
		VideoPowerStandBy =	0x00000002,
		VideoPowerSuspend =	0x00000003,
		VideoPowerOff =	0x00000004
	}
}
