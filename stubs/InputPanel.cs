// Plain stand-in for Microsoft.WindowsCE.Forms.InputPanel, the Pocket PC's soft keyboard
// (a device this machine does not have): it only keeps its Enabled state.
namespace Microsoft.WindowsCE.Forms
{
	public class InputPanel
	{
		public bool Enabled { get; set; }
	}
}
