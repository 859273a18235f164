/*
 * Draws a line map into a bitmap and checks the conversion between map and picture coordinates,
 * picking items by point, hiding groups and layers, and drawing markers with a shared key as one
 * circle. The MapForm tests drive the window through its control names and its protected mouse
 * handlers, since no real mouse is present. They set Global.MapPath first because the form opens
 * that image.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

using MapLib;
using Xunit;

using static TestData;

// The map window (under xvfb-run), and drawing and picking on the map.
public class MapTests {
	/// <summary>
	/// Counts Draw calls so that a test can tell which markers were drawn one by one and which were
	/// folded into a shared circle.
	/// </summary>
	class Marker:Map.AddressMapItem {
		public int Drawn=0;
		public Marker(string address):base("marker",address) { }
		public override string GroupTitle { get { return "Markers"; } }
		public override System.Drawing.Drawing2D.GraphicsPath Draw(Graphics gr,Map map) { Drawn++; return null; }
	}
	/// <summary>
	/// Counts Install calls and records each click point that the form passes on.
	/// </summary>
	class Plugin:MapPlugin {
		public int Installs=0;
		public List<Point> Clicks=new List<Point>();
		public Plugin() { OnClick=p => Clicks.Add(p); }
		public override void Install() { Installs++; }
	}
	static SimpleAddress Oak=Addr("12 Oak St","Decatur","30030"), Church=Addr("50 Church St","Marietta","30060");

	// A map over the box that MapForm gives InitMap, with a layer "Lines" holding one line in group 1.
	static Map LineMap(out Map.CustomLine line) {
		Map map=new Map();
		Map.Layer lines=map.AddLayer("lines",new Map.Layer("Lines"));
		// Group id 1 is the key that the other tests use as Layers[0].Groups[1].
		lines.AddGroup(1,"Route 1");
		line=new Map.CustomLine(Oak,Church,Color.Blue);
		lines.Add(line,1);
		return map;
	}
	static Map DrawnMap(out Map.CustomLine line,out Bitmap bmp) {
		Map map=LineMap(out line);
		// The bounds run from west to east longitude, then from north to south latitude, so
		// picture y grows southward.
		map.InitMap(MapImage(),-85.20529f,-83.656715f,34.08275f,33.47034f);
		map.Reset(new Rectangle(0,0,1549,613),100);
		map.InitLayers(1549,613);
		bmp=new Bitmap(1549,613);
		map.Draw(Graphics.FromImage(bmp));
		return map;
	}
	static void Raise(Control c,string handler,MouseEventArgs e) {
		typeof(Control).GetMethod(handler,BindingFlags.NonPublic|BindingFlags.Instance).Invoke(c,new object[] { e });
	}
	static T Find<T>(Form f,string name) where T:Control { return (T)f.Controls.Find(name,true)[0]; }

	[Fact]
	public void LinesAreDrawnAndFoundWhereTheyWereDrawn() {
		Map.CustomLine line;
		Bitmap bmp;
		Map map=DrawnMap(out line,out bmp);
		PointF p=map.MapToPicture(line.Position1);
		// The line's start lies about 59% across and 50% down the picture, the same shares as its
		// longitude and latitude within the box.
		Assert.Equal(909.74,p.X,0.01);
		Assert.Equal(308.75,p.Y,0.01);
		// The result is longitude first, then latitude, and it comes back within 0.002 degrees of
		// the start.
		double[] back=map.PictureToMap(910,309);
		Assert.Equal(-84.2963,back[0],0.002);
		Assert.Equal(33.7748,back[1],0.002);
		Assert.Equal(Color.Blue.ToArgb(),bmp.GetPixel(909,308).ToArgb());
		// Distinct is there because GetNearOn may return an item more than once.
		Assert.Equal(new Map.MapItem[] { line },map.GetNearOn(p,5).Distinct());
		// The text is the group title, a newline, then the item title.
		Assert.Equal("Custom Lines:\n"+line.Title,map.GetTextOn(p));
		Assert.Equal("12 Oak St, Decatur, GA 30030 - 50 Church St, Marietta, GA 30060",line.Title);
		Assert.Empty(map.GetNearOn(new PointF(100,100),5));
		Map.Square.SquareMap squares=new Map.Square.SquareMap();
		// Once the line is added, its square counts as taken, so a search for one empty square
		// from 25 pixels up and to the left must skip it.
		squares.Add(line,map);
		PointF taken=squares.GetSquare(p).Center;
		Assert.DoesNotContain(taken,squares.FindEmpty(new PointF(taken.X-25,taken.Y-25),1).Select(s => s.Center));
	}

	[Fact]
	public void HiddenGroupsAndLayersAreNotDrawn() {
		Map.CustomLine line;
		Bitmap bmp;
		Map map=DrawnMap(out line,out bmp);
		PointF p=map.MapToPicture(line.Position1);
		// Hiding group 1 leaves the fresh bitmap's pixel fully transparent and the hover text
		// empty.
		map.Layers[0].Groups[1].Visible=false;
		map.Draw(Graphics.FromImage(bmp=new Bitmap(1549,613)));
		Assert.Equal("",map.GetTextOn(p));
		Assert.Equal(0,bmp.GetPixel(909,308).A);
		map.Layers[0].Groups[1].Visible=true;
		// Hiding the layer hides it even though its group is visible again.
		map.LayerVisible(map.Layers[0],false);
		map.Draw(Graphics.FromImage(bmp));
		Assert.Empty(map.GetNearOn(p,5));
		Assert.Equal(0,bmp.GetPixel(909,308).A);
	}

	[Fact]
	public void MarkersWithOneKeyAreDrawnAsOneCircle() {
		Map.CustomLine line;
		Bitmap bmp;
		Map map=DrawnMap(out line,out bmp);
		// The line layer is hidden so that its blue can't mix with the marker pixels.
		map.LayerVisible(map.Layers[0],false);
		Map.Layer marks=map.AddLayer("marks",new Map.Layer("Marks"));
		Marker a=new Marker(Oak.MapAddress), b=new Marker(Oak.MapAddress), c=new Marker(Oak.MapAddress), d=new Marker(Church.MapAddress);
		a.CombineKey=b.CombineKey="client";
		d.CombineKey="other";
		foreach(Marker m in new[] { a,b,c,d }) marks.Add(m);
		map.InitLayers(1549,613);
		map.Draw(Graphics.FromImage(bmp=new Bitmap(1549,613)));
		// a and b share a key, so neither draws itself and one circle is drawn for both. c has no
		// key and d has a key of its own, so each is drawn once.
		Assert.Equal(new[] { 0,0,1,1 },new[] { a.Drawn,b.Drawn,c.Drawn,d.Drawn });
		PointF centre=map.GetSquare(map.MapToPicture(a.Position)).Center;
		// Red at 10 pixels from the centre and transparent at 13 put the circle's edge between
		// those distances.
		Assert.Equal(Color.Red.ToArgb(),bmp.GetPixel((int)centre.X+10,(int)centre.Y).ToArgb());
		Assert.Equal(0,bmp.GetPixel((int)centre.X+13,(int)centre.Y).A);
	}

	[Fact]
	public void MapFormShowsTheLayersAndHandsEventsToPlugins() {
		Map.CustomLine line;
		Map map=LineMap(out line);
		Global.MapPath=MapImage();
		Plugin plugin=new Plugin();
		using(MapForm f=new MapForm(map)) {
			f.Plugins.Add(plugin);
			f.Show();
			// Show raises the form's Load, which installs each plugin exactly once.
			Assert.Equal(1,plugin.Installs);
			TreeView tree=Find<TableLayoutPanel>(f,"tblLeft").Controls.OfType<TreeView>().Single();
			Assert.Equal(line.Title,tree.Nodes[0].Nodes[0].Text);
			PictureBox pic=Find<PictureBox>(f,"pic");
			Point p=Point.Round(map.MapToPicture(line.Position1));
			Raise(pic,"OnMouseMove",new MouseEventArgs(MouseButtons.None,0,p.X,p.Y,0));
			// Moving over the line puts the same text in lbl that GetTextOn gives.
			Assert.Equal("Custom Lines:\n"+line.Title,Find<Label>(f,"lbl").Text);
			Raise(pic,"OnMouseClick",new MouseEventArgs(MouseButtons.Left,1,p.X,p.Y,0));
			Assert.Equal(new[] { p },plugin.Clicks);
			PointF centre=map.Center;
			// Double-clicking at 10,10 moves the map's centre.
			Raise(pic,"OnMouseDoubleClick",new MouseEventArgs(MouseButtons.Left,2,10,10,0));
			Assert.NotEqual(centre,map.Center);
			Control left=new Button(), map1=new Button(), tool=new Button();
			f.AddLeftControl(left);
			f.AddMapControl(map1);
			f.AddToolControl(tool);
			// AddToolButton creates its button in the toolbar, like AddToolControl.
			Assert.Equal(new[] { "tblLeft","pnCentral","toolbar","toolbar" },
				new[] { left,map1,tool,f.AddToolButton("B") }.Select(c => c.Parent.Name));
		}
	}

	[Fact]
	public void LayersMenuHidesAndZoomButtonsStepTheScale() {
		Map.CustomLine line;
		Map map=LineMap(out line);
		Global.MapPath=MapImage();
		using(MapForm f=new MapForm(map)) {
			f.Show();
			// The first menu's first item is the layer, and its sub-items are that layer's groups.
			ToolStripMenuItem layerItem=(ToolStripMenuItem)((ToolStripMenuItem)f.MainMenuStrip.Items[0]).DropDownItems[0];
			Assert.Equal("Route 1",layerItem.DropDownItems[0].Text);
			layerItem.DropDownItems[0].PerformClick();
			Assert.False(map.Layers[0].Groups[1].Visible);
			layerItem.PerformClick();
			// Clicking the layer item hides the layer, and the tree then has no nodes.
			Assert.False(map.LayerVisible(map.Layers[0]));
			Assert.Empty(Find<TableLayoutPanel>(f,"tblLeft").Controls.OfType<TreeView>().Single().Nodes);
			NumericUpDown scale=Find<NumericUpDown>(f,"udScale");
			Button zoomOut=Find<Button>(f,"button2"), zoomIn=Find<Button>(f,"button1");
			List<decimal> steps=new List<decimal>();
			foreach(Button b in new[] { zoomIn,zoomOut,zoomOut,zoomOut,zoomOut,zoomOut }) {
				b.PerformClick();
				steps.Add(scale.Value);
			}
			// button1 zooms in and button2 zooms out: one click in gives 300, then each click out
			// halves or steps down through 200, 100, 50 and 25, and 25 is the floor.
			Assert.Equal(new decimal[] { 300,200,100,50,25,25 },steps);
			scale.Value=3200;
			zoomIn.PerformClick();
			// At 3200, zooming in leaves the scale where it is.
			Assert.Equal(3200,scale.Value);
		}
	}
}
