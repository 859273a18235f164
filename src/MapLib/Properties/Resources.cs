using System.Drawing;

namespace MapLib.Properties {
	//-------------------------------------------------------------=======
	// The images embedded from this folder. The zoom buttons' art is missing: both are blank
	// placeholders.
	internal static class Resources {
		private static Bitmap Load(string name) {
			return new Bitmap(typeof(Resources).Assembly.GetManifestResourceStream("MapLib.Properties."+name+".png"));
		}
		internal static Bitmap zoom2 { get { return Load("zoom2"); } }
		internal static Bitmap Magnifying_Glass2 { get { return Load("Magnifying_Glass2"); } }
	}
}
