using System.Windows.Forms;
using System.Drawing;

namespace OpenNETCF.Drawing
{
	// Summary:
	//     Specifies the alignment of text on the drawing surface.
	public enum ContentAlignment
	{
		// Summary:
		//     The content is vertically aligned at the bottom, and horizontally
		//     aligned at the center of the control.
		BottomCenter = 512,
		//
		// Summary:
		//     The content is vertically aligned at the bottom, and is horizontally
		//     aligned at the left of the control.
		BottomLeft = 256,
		//
		// Summary:
		//     The content is vertically aligned at the bottom, and is horizontally
		//     aligned at the right of the control.
		BottomRight = 1024,
		//
		// Summary:
		//     The content is vertically aligned in the middle, and is horizontally
		//     aligned at the center of the control.
		MiddleCenter = 32,
		//
		// Summary:
		//     The content is vertically aligned in the middle, and is horizontally
		//     aligned at the left of the control.
		MiddleLeft = 16,
		//
		// Summary:
		//     The content is vertically aligned in the middle, and is horizontally
		//     aligned at the right of the control.
		MiddleRight = 64,
		//
		// Summary:
		//     The content is vertically aligned at the top, and is horizontally
		//     aligned at the center of the control.
		TopCenter = 2,
		//
		// Summary:
		//     The content is vertically aligned at the top, and is horizontally
		//     aligned at the left of the control.
		TopLeft = 1,
		//
		// Summary:
		//     The content is vertically aligned at the top, and is horizontally
		//     aligned at the right of the control.
		TopRight = 4,
	}
}
