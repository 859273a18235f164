/*
 * Keeps a raster map image with a geographic extent, a zoomable view onto it, and named layers of
 * items drawn over that view. Positions pass through three spaces: longitude/latitude to map-image
 * pixels (Map2Img, Img2Map), and image pixels to picture pixels through the ImageSource window
 * (Img2Pic, Pic2Img). InitMap must run before any drawing or conversion, Reset or MoveTo supply
 * the client rectangle, and InitLayers gives layers their bitmaps before Draw. Each Draw rebuilds
 * a 25-pixel SquareMap grid from the visible items' picture positions. Hit tests (GetNearOn,
 * GetTextOn) and the merging of same-key address markers read that grid, so they reflect the view
 * as last drawn.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using GraphicsPath = System.Drawing.Drawing2D.GraphicsPath;

namespace MapLib
{
    using MapPosition = MapAddress.MapPosition;

    /// <summary>
    /// Holds the view state (client rectangle, centre in image pixels, zoom factor), the layers,
    /// the selection set and the square grid built while drawing.
    /// </summary>
    public class Map
    {
        /// <summary>
        /// Used as a set: only the presence of a key counts, and Select ignores null.
        /// </summary>
        private Dictionary<MapItem, bool> selected_ = new Dictionary<MapItem, bool>();
        public bool IsSelected(MapItem it) { return selected_.ContainsKey(it); }
        public void Select(MapItem it) { if (it != null) selected_[it] = true; }
        public void Unselect(MapItem it) { selected_.Remove(it); }
        public void UnselectAll() { selected_.Clear(); }
        public Dictionary<MapItem, string> Flags = new Dictionary<MapItem, string>();

        /// <summary>
        /// Layer visibility keyed by the layer object; a layer missing here counts as hidden.
        /// </summary>
        public Dictionary<Layer, bool> chkLayers_ = new Dictionary<Layer, bool>();
        private Dictionary<string, Layer> layers_ = new Dictionary<string, Layer>();
        public Layer[] Layers { get { return layers_.Values.ToArray(); } }

        /// <summary>
        /// Stores the flag and then returns it through the one-argument overload.
        /// </summary>
        public bool LayerVisible(Layer la, bool vis)
        {
            chkLayers_[la] = vis;
            return LayerVisible(la);
        }
        public bool LayerVisible(Layer la)
        {
            return chkLayers_.ContainsKey(la) ? chkLayers_[la] : false;
        }
        /// <summary>
        /// The layer name must already be registered through AddLayer, otherwise the dictionary
        /// lookup throws.
        /// </summary>
        public void Add(string layer, MapItem it, int group)
        {
            Layer lay = layers_[layer];
            lay.Add(it, group);
        }
        public void Add(string layer, MapItem it)
        {
            Layer lay = layers_[layer];
            lay.Add(it);
        }
        /// <summary>
        /// Visibility is dropped first; the name is then found by a linear search, because layers_
        /// is keyed by name, not by layer.
        /// </summary>
        public void RemoveLayer(Layer la)
        {
            chkLayers_.Remove(la);
            string id = FindLayerId(la);
            if (id != null) layers_.Remove(id);
        }
        /// <summary>
        /// Compares by reference and returns the first matching name, or null if the layer is not
        /// registered.
        /// </summary>
        public string FindLayerId(Layer l)
        {
            foreach (var key in layers_.Keys)
            {
                if (layers_[key] == l) return key;
            }
            return null;
        }
        /// <summary>
        /// Re-using a name replaces the earlier layer under it, but the earlier layer's visibility
        /// entry stays in chkLayers_.
        /// </summary>
        public Layer AddLayer(string name, Layer lay, bool visible = true)
        {
            layers_[name] = lay;
            chkLayers_[lay] = visible;
            return lay;
        }
       
        /// <summary>
        /// Layers that already have a bitmap keep it, so a later call with a new size does not
        /// resize them. Keys are copied first because the loop writes through the dictionary.
        /// </summary>
        public void InitLayers(int width, int height)
        {
            var keys = layers_.Keys.ToArray();
            foreach (var key in keys)
            {
                if (layers_[key].Img == null)
                {
                    layers_[key].Img = new Bitmap(width, height);
                }
            }
        }
        /// <summary>
        /// The window of the map image shown in the client. Its width is the image width divided by
        /// scale_, and its height follows the client's aspect ratio. Example: a 1000 px image at
        /// scale_ 0.5 with an 800x600 client and centre (500,250) gives width 2000, height
        /// 2000*600/800 = 1500, and rectangle (-500,-500,2000,1500).
        /// </summary>
        public RectangleF ImageSource
        {
            get
            {
                var wMap = mWidth_;
                var hMap = wMap * client_.Height / client_.Width;
                return new RectangleF(mCenter_.X - wMap / 2,
                    mCenter_.Y - hMap / 2, wMap, hMap);

            }
        }
        /// <summary>
        /// The map image is drawn first and the layers are drawn on top of it. Drawing the layers
        /// also refills the square grid.
        /// </summary>
        public void Draw(Graphics gr)
        {
            gr.DrawImage(ImgMap,
                ImageDest, ImageSource, GraphicsUnit.Pixel);
            DrawLayers(gr);
        }

        public void MoveTo(float mouseX, float mouseY, Rectangle client, float scale)
        {
            client_ = client;
            // Pic2Img reads the scale still in force, so the image point under the mouse in the
            // view as drawn becomes the new center.
            mCenter_ = Pic2Img(mouseX, mouseY);

            // Percent to factor: 200 becomes 2, which halves the width of ImageSource and so
            // doubles the zoom.
            scale_ = scale / 100f;
        }

        public PointF Center { get { return mCenter_; } }
        private Rectangle client_;
        private PointF mCenter_;
        /// <summary>
        /// Layers are drawn in dictionary order. Each layer's items are put into the grid just
        /// before that layer draws, so combining in Layer.Draw sees this layer and the ones before
        /// it.
        /// </summary>
        private void DrawLayers(Graphics gr)
        {
            // The grid is rebuilt on every draw because picture positions change with centre and
            // scale.
            squares_.Clear();
            foreach (var key in layers_.Keys)
            {
                if (!LayerVisible(layers_[key])) continue;

                // Each layer renders into its own bitmap set up by InitLayers. A null Img makes
                // this call fail.
                var g2 = Graphics.FromImage(layers_[key].Img);
                g2.Clear(Color.Transparent);

                foreach (var it in layers_[key].Items)
                {
                    if (!layers_[key].VisibleItem(it)) continue;
                    squares_.Add(it, this);
                }
                layers_[key].Draw(g2, this);
                g2.Dispose();

                // The layer bitmap is composited at the client origin. This relies on the bitmap
                // matching the client size that InitLayers was given.
                gr.DrawImage(layers_[key].Img, 0, 0);
            }
        }

        public Image ImgMap { get { return imgMap_; } }
        private Image imgMap_ = null;
        private RectangleF geo_;
        /// <summary>
        /// The extent is stored with Left as X and Bottom as Y, so geo_.Top actually holds the
        /// bottom latitude and geo_.Height equals Top minus Bottom.
        /// </summary>
        public void InitMap(string path, float Left, float Right, float Top, float Bottom)
        {
            imgMap_ = Image.FromFile(path);
            geo_ = new RectangleF(Left, Bottom, Right - Left, Top - Bottom);

            // The view starts centred on the image; integer division drops half a pixel for odd
            // sizes.
            mCenter_ = new PointF(ImgMap.Width / 2, ImgMap.Height / 2);
        }

        /// <summary>
        /// Longitude/latitude to picture pixels, going through image pixels.
        /// </summary>
        public PointF MapToPicture(MapPosition mapPoint)
        {
            var imgPoint = Map2Img(mapPoint);
            return Img2Pic(imgPoint);
        }
        /// <summary>
        /// Linear map from the ImageSource window onto the client. With the window from ImageSource
        /// above, image point (500,250) gives (1000*800/2000, 750*600/1500) = (400,300), the client
        /// centre.
        /// </summary>
        private PointF Img2Pic(PointF p)
        {
            var imgSrc = ImageSource;

            var x = ((p.X - imgSrc.Left) * client_.Width) / imgSrc.Width;
            var y = ((p.Y - imgSrc.Top) * client_.Height) / imgSrc.Height;

            return new PointF(x, y);
        }
        /// <summary>
        /// The inverse of Img2Pic, computed from the current client_ and scale_.
        /// </summary>
        public PointF Pic2Img(float x, float y)
        {
            var imgSrc = ImageSource;

            var a = imgSrc.Left + x * imgSrc.Width / client_.Width;
            var b = imgSrc.Top + y * imgSrc.Height / client_.Height;

            return new PointF(a, b);
        }
        /// <summary>
        /// Returns {longitude, latitude}, in that order, for a client pixel.
        /// </summary>
        public double[] PictureToMap(int x, int y)
        {
            var imgPos = Pic2Img(x, y);
            return Img2Map(imgPos);
        }
        /// <summary>
        /// Longitude grows to the right. Latitude is flipped because image Y grows downward.
        /// Example: extent lng 30..40 and lat 50..60 with a 1000x500 image puts (lng 35, lat 55) at
        /// x = 5/10*1000 = 500 and y = 500 - 5/10*500 = 250.
        /// </summary>
        private PointF Map2Img(MapPosition p)
        {
            float xMap = ((float)p.Lng - geo_.Left) / geo_.Width * imgMap_.Width;
            float yMap = imgMap_.Height - ((float)p.Lat - geo_.Top) / 
                geo_.Height * imgMap_.Height;

            return new PointF(xMap, yMap);
        }

        /// <summary>
        /// The exact inverse of Map2Img, using the same flip on Y.
        /// </summary>
        private double[] Img2Map(PointF p)
        {
            double lng = p.X * geo_.Width / imgMap_.Width + geo_.Left;
            double lat = (imgMap_.Height - p.Y) * geo_.Height / imgMap_.Height + geo_.Top;

            return new double[] { lng, lat};
        }

        private RectangleF ImageDest { get { return new RectangleF(
                    0, 0, client_.Width, client_.Height); } }

        /// <summary>
        /// Visible width of the image in image pixels, so a larger scale_ shows less of the image.
        /// </summary>
        float mWidth_ { get { return ImgMap.Width / scale_; } }
        private float scale_ = 0.5f;
        float round = 20;
        Square.SquareMap squares_ = new Square.SquareMap();
        /// <summary>
        /// Item sizes stay at 1 below a zoom factor of 2, then grow slowly. Factor 2 gives 1 +
        /// log10(1) = 1, so the curve is continuous; factor 11 gives 2.
        /// </summary>
        public float ItemScale { get { return scale_ < 2 ? 
                    1 : 
                    1 + (float)Math.Log10(scale_ - 1); } }

        /// <summary>
        /// Scale is a percentage, as in MoveTo, but the centre is kept.
        /// </summary>
        public void Reset(Rectangle clientRectangle, float scale)
        {
            client_ = clientRectangle;
            scale_ = scale / 100f;
        }

        /// <summary>
        /// Searches the grid filled by the last Draw, in picture pixels.
        /// </summary>
        public MapItem[] GetNearOn(PointF p, int radius)
        {
            return squares_.FindNear(p, radius, this);
        }
        /// <summary>
        /// Returns an empty string when the point's grid cell holds no items.
        /// </summary>
        public string GetTextOn(PointF p)
        {
            var sq = squares_.GetSquare(p);
            return sq == null ? "" : sq.Text;
        }
        public Square GetSquare(PointF p)
        {
            return squares_.GetSquare(p);
        }
        // для сопоставления нарисованных символов
        public void DrawedAt(MapItem[] it, params PointF[] p)
        {
            foreach (var i in it) DrawedAt(i, p);
        }
        /// <summary>
        /// Records the picture points where an item was actually drawn in the grid's realPoints_.
        /// They are cleared with the grid on every Draw.
        /// </summary>
        public void DrawedAt(MapItem it, params PointF[] p)
        {
            squares_.DrawedAt(it, p);
        }

        /// <summary>
        /// A named set of items with optional numbered groups whose visibility filters the items.
        /// Img is the layer's own drawing surface.
        /// </summary>
        public class Layer
        {
            private Dictionary<int, Group> groups_ = new Dictionary<int, Group>();
            public void RemoveItems()
            {
                items_.Clear();
                byGroups_.Clear();
            }
            /// <summary>
            /// Items not assigned to a group are always visible. A grouped item needs its group id
            /// registered through AddGroup, otherwise the lookup throws.
            /// </summary>
            public bool VisibleItem(MapItem it)
            {
                return it != null && 
                    (!byGroups_.ContainsKey(it) || groups_[byGroups_[it]].Visible);
            }
            public Dictionary<int,Group> Groups { get { return groups_; } }
            public class Group
            {
                public int Id;
                public string Title;
                public bool Visible = false;
            }

            /// <summary>
            /// Dictionary.Add throws on a duplicate id. Groups made here default to visible, unlike
            /// a bare Group whose Visible starts false.
            /// </summary>
            public void AddGroup(int id, string title, bool visible = true)
            {
                var g = new Group();
                g.Id = id;
                g.Title = title;
                g.Visible = visible;

                groups_.Add(id, g);
            }

            string title_ = "";
            public string Title { get { return title_; } }

            public Image Img = null;

            protected List<MapItem> items_ = new List<MapItem>();
            protected Dictionary<MapItem, int> byGroups_ = new Dictionary<MapItem, int>();

            public Layer(string t) { title_ = t; }

            /// <summary>
            /// Visible address items that share a CombineKey and fall in the same grid cell are
            /// drawn once, as a counted marker at the cell centre. The `drawed` set stops the other
            /// members of such a cluster from drawing again later in the loop. All other items draw
            /// themselves.
            /// </summary>
            public virtual void Draw(Graphics gr, Map map)
            {
                var drawed = new Dictionary<AddressMapItem, bool>();

                foreach (var item in items_)
                {
                    if (!VisibleItem(item)) continue;
                    var adItem = item as AddressMapItem;
                   
                    if (adItem != null && drawed.ContainsKey(adItem)) continue;

                    if (adItem == null ||  adItem.CombineKey == null)
                    {
                        item.Draw(gr, map);
                    }
                    else
                    {
                        // ищем близжайшие + поиск на сходство адресов  
                        var key = adItem.CombineKey;
                        // The grid is keyed in picture pixels, so the position is projected the
                        // same way SquareMap.Add did.
                        var pt = map.MapToPicture(adItem.Position);
                       
                        var sq = map.GetSquare(pt);
                        // No cell means the item was not registered in this draw pass, so it is
                        // drawn on its own.
                        if (sq == null)
                        {
                            adItem.Draw(gr, map);
                            continue;
                        }
                        // The cell can also hold items from layers drawn earlier, so the cluster
                        // is not limited to this layer. The item itself is in the cell, so the
                        // list always includes it.
                        var idential = new List<AddressMapItem>();
                        foreach (var eit in sq.Items)
                        {
                            var ademit = eit as AddressMapItem;
                            if (ademit == null) continue;
                            // String comparison by value. Items with a null key never match a
                            // non-null key.
                            if (ademit.CombineKey != adItem.CombineKey) continue;
                            idential.Add(ademit);
                        }
                        // Only the item itself matched, so nothing is merged.
                        if (idential.Count <= 1)
                        {
                            adItem.Draw(gr, map);
                        }
                        else
                        {
                            // The marker shows as selected if any member of the cluster is
                            // selected. Every member is marked drawn, including ones from other
                            // layers, which this loop never visits.
                            var isSelected = false;
                            foreach (var eit in idential)
                            {
                                if (map.IsSelected(eit)) isSelected = true;
                                drawed[eit] = true;
                            }
                            // рисуем их
                            adItem.DrawCombined(gr, map, sq, idential.ToArray(), isSelected);
                        }
                    }
                }
            }
            public MapItem[] Items { get { return items_.ToArray(); } }

            /// <summary>
            /// Sets the back-reference so the item knows its layer. Adding the same item twice puts
            /// it in the list twice.
            /// </summary>
            public void Add(MapItem it)
            {
                items_.Add(it);
                it.Layer = this;
            }
            /// <summary>
            /// A later call for the same item overwrites its group id.
            /// </summary>
            public void Add(MapItem it, int group)
            {
                Add(it);
                byGroups_[it] = group;
            }
        }
        /// <summary>
        /// Points are the positions used to place an item in the grid and to test distance in
        /// FindNear. Draw renders into the layer bitmap.
        /// </summary>
        public abstract class MapItem
        {
            protected Layer layer_ = null;
            public abstract MapPosition[] Points { get; }
            protected MapItem() { }
            public abstract string GroupTitle { get; }
            public abstract string Title { get; }
            public abstract GraphicsPath Draw(Graphics gr, Map map);
            public Layer Layer
            {
                get { return layer_; }
                set { layer_ = value; }
            }
            public virtual string Text { get { return Title; } }
        }

        /// <summary>
        /// An item between two geocoded addresses. Its Points trace the straight segment between
        /// them so that it registers in every grid cell it crosses.
        /// </summary>
        public abstract class PairMapItem : MapItem
        {
            MapPosition position1_ = null;
            MapPosition position2_ = null;
            public MapAddress Address1 { get { return addr1_; } }
            public MapAddress Address2 { get { return addr2_; } }
            public MapPosition Position1 { get { return position1_; } }
            public MapPosition Position2 { get { return position2_; } }

            MapAddress addr1_ = null;
            MapAddress addr2_ = null;
            string title_ = "";
            public override string Title { get { return title_; } }
            private List<MapPosition> points_ = new List<MapPosition>();
            public PairMapItem(string title1, string addr1,
                string title2, string addr2)
            {
                addr1_ = new MapAddress(title1, addr1);
                addr2_ = new MapAddress(title2, addr2);
                title_ = title1+"-"+title2;
                position1_ = addr1_.Position;
                position2_ = addr2_.Position;

                // Points are the endpoints plus 98 inner points at steps of i/100 for i = 1..98,
                // so 100 in all. The last step, from 0.98 to the end, is twice as long as the
                // others.
                var count = 100;
                points_.Add(position1_);
                for (int i = 1; i < count - 1; i++)
                {
                    var a = position1_.Lat + i * (position2_.Lat - position1_.Lat) / count;
                    var b = position1_.Lng + i * (position2_.Lng - position1_.Lng ) / count;
                    var c = new MapPosition("", a, b);
                    points_.Add(c);
                }

                points_.Add(position2_);
            }

            public override MapPosition[] Points
            {
                get
                {
                    return points_.ToArray();
                }
            }
        }

        /// <summary>
        /// An item at one geocoded address. Items given the same CombineKey can be merged into one
        /// counted circle by Layer.Draw.
        /// </summary>
        public abstract class AddressMapItem : MapItem
        {
            /// <summary>
            /// Shared styles for the merged marker. The selected style is 1.2 times larger and
            /// filled pink.
            /// </summary>
            private static DrawCircle style = new DrawCircle(10, Color.Red, 0, 1f, Color.Transparent,
                   new Font("Arial", 10), Color.Transparent);
            private static DrawCircle styleSelected = new DrawCircle(1.2f * 10, Color.Red, 0, 1f, Color.Transparent,
                   new Font("Arial", 10), Color.Pink);

            public string CombineKey = null;
            public virtual int Size { get { return 25; } }

            private MapPosition position_ = null;
            private MapAddress addr_ = null;
            public MapAddress Address { get { return addr_; } }
            public MapPosition Position { get { return position_; } }
            public AddressMapItem(string title, string address)
            {
                addr_ = new MapAddress(title, address);
                position_ = addr_.Position;
            }

            public override MapPosition[] Points
            {
                get
                {
                    return new MapPosition[] { Position };
                }
            }

            public override string Title
            {
                get
                {
                    return addr_.Title;
                }
            }
            /// <summary>
            /// Draws one circle at the grid cell's centre, labelled with the number of merged
            /// items.
            /// </summary>
            public virtual void DrawCombined(Graphics gr, Map map, 
                Square sq, AddressMapItem[] items, 
                bool selected)
            {
                var draw = selected ? styleSelected : style;
                draw.Draw(gr, sq.Center, items.Length.ToString());
            }

        }
           

        /// <summary>
        /// A coloured straight line between two addresses. Each end is built from an address's full
        /// address and its map address.
        /// </summary>
        public class CustomLine : Map.PairMapItem
        {
            Color clr_;

            public CustomLine(IAddress a1, IAddress a2, Color clr) :
                base(a1.FullAddress, a1.MapAddress, a2.FullAddress, a2.MapAddress)
            {
                clr_ = clr;
            }

            public override string GroupTitle
            {
                get
                {
                    return "Custom Lines";
                }
            }

            /// <summary>
            /// The line is drawn straight between the two projected endpoints; the interpolated
            /// Points are used only for grid registration and hit tests. It always returns null.
            /// </summary>
            public override GraphicsPath Draw(Graphics gr, Map map)
            {
                var p1 = map.MapToPicture(Position1);
                var p2 = map.MapToPicture(Position2);

                // A selected line is drawn 5 wide instead of 2, and both widths grow with zoom
                // through ItemScale.
                var pen = map.IsSelected(this) ?
                    new Pen(clr_, 5 * map.ItemScale) :
                    new Pen(clr_, 2 * map.ItemScale);

                gr.DrawLine(pen, p1, p2);
                pen.Dispose();

                map.DrawedAt(this, p1, p2);

                return null;
            }

            public override string Title
            {
                get
                {
                    return Address1.Address + " - " + Address2.Address;
                }
            }
        }

        /// <summary>
        /// A 25-pixel cell of the picture-space grid, holding the items that have at least one
        /// projected point in it.
        /// </summary>
        public class Square
        {
            /// <summary>
            /// Cell size in picture pixels; grid keys are multiples of it.
            /// </summary>
            public const int size_ = 25;
            Point point_ = new Point();
            public PointF Center { get { 
                    // The stored grid point is the centre: SquarePlace rounds to the nearest one.
                    return new PointF(point_.X, point_.Y); } }

            /// <summary>
            /// Item texts are grouped under their GroupTitle, with titles in sorted order and one
            /// line each. Example: "Custom Lines:" followed by one line per line item in the cell.
            /// </summary>
            public string Text
            {
                get
                {
                    var strs = new List<string>();
                    var items = new SortedList<string, List<string>>();
                    foreach (var it in items_)
                    {
                        if (!items.ContainsKey(it.GroupTitle)) items[it.GroupTitle] = new List<string>();
                        items[it.GroupTitle].Add(it.Text);
                    }
                    foreach (var tit in items.Keys)
                    {
                        strs.Add(tit + ":");
                        strs.AddRange(items[tit].ToArray());
                    }
                    return string.Join("\n", strs.ToArray());
                }
            }
            List<MapItem> items_ = new List<MapItem>();
            public MapItem[] Items { get { return items_.ToArray(); } }
            public Square(int x, int y)
            {
                point_.X = x;
                point_.Y = y;
            }

            public void Add(MapItem it)
            {
                // A line registers once a square, however many of its points fall in it.
                if (!items_.Contains(it)) items_.Add(it);
            }
            /// <summary>
            /// A sparse grid of cells keyed by x, then y, with both keys multiples of size_.
            /// </summary>
            public class SquareMap
            {
                Dictionary<int, Dictionary<int, Square>> squares_ = 
                    new Dictionary<int, Dictionary<int, Square>>();
                Dictionary<MapItem, PointF[]> realPoints_ = new Dictionary<MapItem, PointF[]>();
                /// <summary>
                /// Looks at grid points r cells away from p, in steps of π/4 around the circle. It
                /// returns a new Square for each point not yet occupied. The returned squares are
                /// not added to the grid.
                /// </summary>
                public Square[] FindEmpty(PointF p, int r)
                {
                    var sqs = new List<Square>();
                    var mid = SquarePlace(p);

                    double step = Math.PI / 4;
                    for (double a = 0; a <= 2 * Math.PI; a+= step)
                    {
                        var x = (int)(mid.X + r * size_ * Math.Cos(a));
                        var y = (int)(mid.Y + r * size_ * Math.Sin(a));
                        var pt = SquarePlace(new PointF(x, y));
                        var sq = Get(pt.X, pt.Y);
                        if (sq != null) continue;

                        sqs.Add(new Square(pt.X, pt.Y));
                    }

                    return sqs.ToArray();
                }
                /// <summary>
                /// A cell's items count if any of their Points projects within radius pixels of p.
                /// </summary>
                public MapItem[] FindNear(PointF p, float radius, Map map)
                {
                    var items = new List<MapItem>();
                    // The cell reach is radius/25 rounded up. Example: radius 30 gives 1 remainder
                    // 5, so rr = 2, and a 5x5 block of cells is scanned.
                    var rr = (int)(radius / size_);
                    if (radius % size_ != 0) rr++;

                    var mid = SquarePlace(p);

                    for (int x = mid.X - rr * size_; x <= mid.X + rr * size_; x += size_)
                    {
                        for (int y = mid.Y - rr * size_; y <= mid.Y + rr * size_; y += size_)
                        {
                            var sq = Get(x, y);
                            if (sq == null || sq.items_.Count == 0) continue;
                            // рисунок ищем
                            foreach (var it in sq.items_)
                            {
                                var points = it.Points;
                                if (points == null || points.Length == 0) continue;
                                foreach (var point in points)
                                {
                                    var pt = map.MapToPicture(point);
                                    var dist = Math.Sqrt(
                                        (pt.X - p.X) * (pt.X - p.X) + (pt.Y - p.Y) * (pt.Y - p.Y));

                                    if (dist > radius) continue;

                                    items.Add(it); break;
                                }
                            }
                        }
                    }
                    
                    return items.ToArray();
                }
                /// <summary>
                /// Snaps to the nearest multiple of size_. Math.Round rounds halves to even, so
                /// 62.5 gives 2.5, then 2, then 50, and (37,12) gives (25,0).
                /// </summary>
                private Point SquarePlace(PointF p)
                {
                    int x = (int)(size_ * Math.Round(p.X / size_));
                    int y = (int)(size_ * Math.Round(p.Y / size_));

                    return new Point(x, y);
                }
                private Square Get(int x, int y)
                {
                    return squares_.ContainsKey(x) && squares_[x].ContainsKey(y) ?
                        squares_[x][y] : null;
                }
                public Square GetSquare(PointF pf)
                {
                    var p = SquarePlace(pf);
                    return Get(p.X, p.Y);
                }
                public void Clear()
                {
                    squares_.Clear();
                    realPoints_.Clear();
                }
                public void DrawedAt(MapItem i, PointF[] p)
                {
                    realPoints_[i] = p;
                }
                public void DrawedAt(MapItem[] it, PointF[] p)
                {
                    foreach (var i in it) DrawedAt(i, p);
                }
                /// <summary>
                /// Repeats SquarePlace's rounding for each projected point and creates cells on
                /// demand. Square.Add keeps each item once per cell.
                /// </summary>
                public void Add(MapItem it, Map map)
                {
                    var pts = it.Points;
                    if (pts == null) return;
                    foreach (var p in pts)
                    {
                        var pt = map.MapToPicture(p);
                        var x = (int)(size_ * Math.Round(pt.X / size_));
                        var y = (int)(size_ * Math.Round(pt.Y / size_));
                        if (!squares_.ContainsKey(x)) squares_[x] = new Dictionary<int, Square>();
                        if (!squares_[x].ContainsKey(y))
                        {
                            squares_[x][y] = new Square(x, y);
                        }

                        squares_[x][y].Add(it);
                    }
                }
            }
        }
    }
}
