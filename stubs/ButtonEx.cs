// Stand-in for OpenNETCF.Windows.Forms.ButtonEx (outside library): a plain
// System.Windows.Forms.Button whose ImageAlign and TextAlign take OpenNETCF's ContentAlignment.
namespace OpenNETCF.Windows.Forms
{
	public class ButtonEx : System.Windows.Forms.Button
	{
		public new OpenNETCF.Drawing.ContentAlignment ImageAlign
		{
			get { return (OpenNETCF.Drawing.ContentAlignment)base.ImageAlign; }
			set { base.ImageAlign = (System.Drawing.ContentAlignment)value; }
		}

		public new OpenNETCF.Drawing.ContentAlignment TextAlign
		{
			get { return (OpenNETCF.Drawing.ContentAlignment)base.TextAlign; }
			set { base.TextAlign = (System.Drawing.ContentAlignment)value; }
		}
	}
}
