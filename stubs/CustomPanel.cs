// A small working stand-in, written from its callers, for the CSharpCustomPanelControl gradient panel,
// built on Windows Forms.
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace CSharpCustomPanelControl
{
	public enum LinearGradientMode
	{
		Horizontal,
		Vertical,
		ForwardDiagonal,
		BackwardDiagonal
	}

	/// <summary>
	/// A panel whose background runs from BackColor to white in the direction of GradientMode.
	/// </summary>
	public class CustomPanel : Panel
	{
		private LinearGradientMode gradientMode;

		public CustomPanel()
		{
			SetStyle(ControlStyles.ResizeRedraw, true);
		}

		public LinearGradientMode GradientMode
		{
			get { return gradientMode; }
			set
			{
				gradientMode = value;
				Invalidate();
			}
		}

		protected override void OnPaintBackground(PaintEventArgs e)
		{
			if (ClientRectangle.Width == 0 || ClientRectangle.Height == 0)
			{
				return;
			}
			using (LinearGradientBrush brush = new LinearGradientBrush(ClientRectangle, BackColor, Color.White, (System.Drawing.Drawing2D.LinearGradientMode)gradientMode))
			{
				e.Graphics.FillRectangle(brush, ClientRectangle);
			}
		}
	}
}
