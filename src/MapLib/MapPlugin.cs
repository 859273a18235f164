using System;
using System.Drawing;

namespace MapLib {
	//-------------------------------------------------------------=======
	// A program's addition to MapForm: installed once at Load, then told of clicks, moves and
	// double-clicks on the picture, by the point in picture coordinates.
	public abstract class MapPlugin {
		public Action<Point> OnClick=null;
		public Action<Point> OnMove=null;
		public Action<Point> OnDoubleCLick=null;

		public abstract void Install();
	}
}
