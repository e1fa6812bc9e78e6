// Stand-in for the MACUI track bar (EConTech.Windows.MACUI.MACTrackBar), with only the members
// ZipEnable calls: a Windows Forms TrackBar underneath does the work; the colours and sizes that
// only style the original's drawing are kept as plain properties.
using System.Drawing;
using System.Windows.Forms;

namespace EConTech.Windows.MACUI
{
	public delegate void ValueChangedHandler(object sender, decimal value);

	public class MACTrackBar : TrackBar
	{
		public MACTrackBar()
		{
			SetStyle(ControlStyles.SupportsTransparentBackColor, true);
			base.ValueChanged += delegate
			{
				if (ValueChanged != null)
					ValueChanged(this, Value);
			};
		}

		public new event ValueChangedHandler ValueChanged;

		public TickStyle TextTickStyle { get; set; }

		public Color BorderColor { get; set; }

		public Color TickColor { get; set; }

		public Color TrackerColor { get; set; }

		public Color TrackLineColor { get; set; }

		public Size TrackerSize { get; set; }

		public int TrackLineHeight { get; set; }

		public int TickHeight { get; set; }

		public int IndentHeight { get; set; }
	}
}
