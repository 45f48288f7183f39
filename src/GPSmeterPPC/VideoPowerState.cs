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

	/// <summary>
	/// Switches the display through the display driver, as on Pocket PC: ExtEscape with
	/// SETPOWERMANAGEMENT on the screen's device context.
	/// </summary>
	public class Video
	{
		private const int SETPOWERMANAGEMENT = 6147;

		[DllImport("coredll.dll")]
		private static extern IntPtr GetDC(IntPtr hwnd);

		[DllImport("coredll.dll")]
		private static extern int ReleaseDC(IntPtr hwnd, IntPtr hdc);

		[DllImport("coredll.dll")]
		private static extern int ExtEscape(IntPtr hdc, int nEscape, int cbInput, byte[] lpszInData, int cbOutput, IntPtr lpszOutData);

		public static void PowerOff()
		{
			// VIDEO_POWER_MANAGEMENT: Length, DPMSVersion, PowerState.
			byte[] vpm = new byte[12];
			BitConverter.GetBytes(vpm.Length).CopyTo(vpm, 0);
			BitConverter.GetBytes(1).CopyTo(vpm, 4);
			BitConverter.GetBytes((uint)VideoPowerState.VideoPowerOff).CopyTo(vpm, 8);
			IntPtr hdc = GetDC(IntPtr.Zero);
			ExtEscape(hdc, SETPOWERMANAGEMENT, vpm.Length, vpm, 0, IntPtr.Zero);
			ReleaseDC(IntPtr.Zero, hdc);
		}
	}
}
