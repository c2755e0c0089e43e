// Stand-in for the Scaleform GFx Unity integration: the display properties of one display object.
namespace Scaleform
{
	public class SFDisplayInfo
	{
		public bool Visible { get; set; }
		public double X { get; set; }
		public double Y { get; set; }
	}
}
