/*
 * Shows a Map in a window, with the rendered map in a picture box, the items of visible layers in
 * a tree on the left, a Layers menu to toggle layers and groups, and a toolbar of zoom controls
 * that other code can add to. Zoom, resize, tree selection or check changes, menu toggles and
 * double-click moves all end in Reset, which lays out the map at the current scale, selects the
 * tree's selected item, redraws into the picture's bitmap and repaints. The signalblock flag stops
 * event handlers from calling Reset until Load has initialised the map and created pic.Image, and
 * while a double-click move runs. Plugins are installed during Load and get mouse positions in
 * picture coordinates.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace MapLib
{
    public partial class MapForm : Form
    {
        /// <summary>
        /// Starts true so that events raised while the form is built and laid out do nothing before
        /// Load creates pic.Image, which Reset draws into.
        /// </summary>
        bool signalblock = true;
        Map map_ = new Map();        
        TreeView tree = null;
        public List<MapPlugin> Plugins = new List<MapPlugin>();
        public bool ShowHintOnMove = true;
        public bool MoveScreenOnDoubleClick = true;

        /// <summary>
        /// The tree becomes a new row of tblLeft. Its handlers are attached before it is filled,
        /// but signalblock keeps them inert. The Layers menu stays empty until Load.
        /// </summary>
        public MapForm(Map map)
        {
            InitializeComponent();
            signalblock = true;
            map_ = map;
            tree = new TreeView();
            AddLeftControl(tree);
            tree.Dock = DockStyle.Fill;            
            tree.AfterCheck += tree_AfterCheck;
            tree.AfterSelect += tree_AfterSelect;
            //== data
            signalblock = true;
            tree.AllowDrop = false;
            RefreshTreeLayers();
            tree.ExpandAll();
        }

        void map_ResetMap(System.Drawing.Drawing2D.GraphicsPath path)
        {
            Reset(path);
        }

        /// <summary>
        /// Builds one menu item per layer, hidden layers included, with Checked showing visibility,
        /// and a sub-item for each group. Clearing first means repeated calls leave no stale items
        /// or handlers.
        /// </summary>
        private void RefreshMenuLayers()
        {
            mnuLayers.DropDownItems.Clear();
            foreach (var layer in map_.Layers)
            {
                var mi = new ToolStripMenuItem(layer.Title);
                mi.Tag = layer;
                mi.Checked = map_.LayerVisible(layer);
                mi.Click += new EventHandler(mi_Click);
                mnuLayers.DropDownItems.Add(mi);
                
                //group
                if (layer.Groups.Count > 0)
                {
                    foreach (var grp in layer.Groups.Values)
                    {
                        var gi = new ToolStripMenuItem(grp.Title);
                        gi.Tag = grp;
                        gi.Checked = grp.Visible;
                        gi.Click += new EventHandler(gi_Click);
                        mi.DropDownItems.Add(gi);
                    }
                }
            }
        }

        /// <summary>
        /// Checked is flipped by hand here, and the new state becomes the group's visibility before
        /// the tree is rebuilt and the map redrawn.
        /// </summary>
        void gi_Click(object sender, EventArgs e)
        {            
            var mi = sender as ToolStripMenuItem;
            if (mi != null)
            {
                mi.Checked = !mi.Checked;
                var grp = mi.Tag as Map.Layer.Group;
                if (grp != null)
                {
                    grp.Visible = mi.Checked;
                    RefreshTreeLayers();
                    Reset();
                }
            }
        }

        /// <summary>
        /// Same as gi_Click, but the Tag is a layer and visibility is set through
        /// map_.LayerVisible.
        /// </summary>
        void mi_Click(object sender, EventArgs e)
        {
            var mi = sender as ToolStripMenuItem;
            if (mi != null)
            {
                mi.Checked = !mi.Checked;
                var layer = mi.Tag as Map.Layer;
                if (layer != null)
                {
                    map_.LayerVisible(layer, mi.Checked);
                    RefreshTreeLayers();
                    Reset();
                }
            }
        }

        void mi_CheckedChanged(object sender, EventArgs e)
        {            
        }        


        /// <summary>
        /// Only visible layers get a top-level node. Item nodes carry their MapItem in Tag, which
        /// Reset reads to pick the selection. Layer nodes have no Tag, so selecting one selects
        /// nothing. Clearing the nodes also drops the current selection.
        /// </summary>
        private void RefreshTreeLayers()
        {
            tree.Nodes.Clear();
            foreach (var layer in map_.Layers)
            {
                if (!map_.LayerVisible(layer))
                    continue;

                var nLayer = tree.Nodes.Add(layer.Title);
                foreach (var item in layer.Items)
                {
                    var node = nLayer.Nodes.Add(item.Title);
                    node.Tag = item;                    
                }                              
            }
        }

        /// <summary>
        /// The first call fills the empty row 0. Each later call adds a row: an empty table keeps
        /// RowCount 1 and puts the control in row 0, and a second call raises RowCount to 2 and
        /// uses row 1. Every call adds an AutoSize row style.
        /// </summary>
        public void AddLeftControl(Control c)
        {
            var cEnd = tblLeft.GetControlFromPosition(0, tblLeft.RowCount - 1);
            if (cEnd != null)
                tblLeft.RowCount++;

            tblLeft.RowStyles.Add(new RowStyle(SizeType.AutoSize));

            tblLeft.Controls.Add(c, 0, tblLeft.RowCount - 1);
            c.Dock = DockStyle.Fill;

        }

        /// <summary>
        /// The bitmap is sized to the map image, not to the picture box. Reset runs here while
        /// signalblock is still true, because Reset does not check the flag. Clearing the flag last
        /// turns on the event handlers.
        /// </summary>
        private void NewMapForm_Load(object sender, EventArgs e)
        {
            map_.InitMap(Global.MapPath, -85.20529f, -83.656715f, 34.08275f, 33.47034f);
            pic.Image = new Bitmap(map_.ImgMap.Width, map_.ImgMap.Height);
            Reset();           
            //== mouse move
            pic.MouseMove += pic_MouseMove;
            //== plugins 
            InstallPlugins();            
            RefreshMenuLayers();
            RefreshTreeLayers();
            signalblock = false;
        }

        /// <summary>
        /// Plugins are told of every move before the hint is updated. The label sits in pnCentral,
        /// so the cursor point is converted and then moved 5 pixels right and down.
        /// </summary>
        void pic_MouseMove(object sender, MouseEventArgs e)
        {
            if (signalblock)
                return;

            foreach (var plugin in Plugins)
            {
                if (plugin.OnMove != null)                
                    plugin.OnMove(e.Location);                 
            }

            if (ShowHintOnMove)
            {
                lbl.Text = map_.GetTextOn(e.Location);
                if (lbl.Text.Length > 0)
                {
                    var p = PictureToClient(e.Location);
                    p.X += 5;
                    p.Y += 5;
                    lbl.Location = p;
                }
            }
            else
            {
                lbl.Text = "";
            }
        }

        /// <summary>
        /// signalblock is held true during the move so that events raised by Focus or MoveTo do not
        /// start another Reset. Plugins see the click before the map moves.
        /// </summary>
        void pic_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (signalblock)
                return;

            signalblock = true;
            foreach (var plugin in Plugins)
            {
                if (plugin.OnDoubleCLick != null)                
                    plugin.OnDoubleCLick(e.Location);                 
            }

            if (MoveScreenOnDoubleClick)
            {
                pic.Focus();
                map_.MoveTo(e.X, e.Y, pic.ClientRectangle, (float)udScale.Value);
                Reset();
            }
            signalblock = false;
        }

        private void pic_Click_1(object sender, EventArgs e)
        {
            if (signalblock)
                return;

            pic.Focus();            
        }

        void tree_AfterSelect(object sender, TreeViewEventArgs e)
        {
            if (signalblock)
                return;

            Reset();
        }

        void tree_AfterCheck(object sender, TreeViewEventArgs e)
        {
            if (signalblock)
                return;

            Reset();
        }

        private void pic_Resize(object sender, EventArgs e)
        {
            if (signalblock)
                return;
            Reset();
        }

        private void udScale_ValueChanged(object sender, EventArgs e)
        {
            if (signalblock)
                return;
            Reset();
        }

        /// <summary>
        /// Raises the scale by 100 while the result stays within the 3200 maximum. At 3100 it goes
        /// to 3200, and at 3150 it stays put.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            if (udScale.Value <= 3100)
                udScale.Value += 100;
            Reset();
        }

        /// <summary>
        /// Steps down by 100 from 200 upward, then halves toward the 25 minimum. For example, 200
        /// becomes 100, then 50, then 25, and after that nothing changes.
        /// </summary>
        private void button2_Click(object sender, EventArgs e)
        {
            if (udScale.Value >= 200)
                udScale.Value -= 100;
            else
                if (udScale.Value > udScale.Minimum)
                    udScale.Value = Math.Max(udScale.Minimum, udScale.Value / 2);
            Reset();
        }

        /// <summary>
        /// The layers are sized to the picture before the map is reset at the chosen scale. Flags
        /// and selection are rebuilt on every call. The bitmap is cleared to transparent before
        /// drawing. A path limits the repaint to that region, and Update paints at once rather than
        /// waiting for the message loop.
        /// </summary>
        public void Reset(System.Drawing.Drawing2D.GraphicsPath path = null)
        {

            map_.InitLayers(pic.ClientRectangle.Width, pic.ClientRectangle.Height);
            map_.Reset(pic.ClientRectangle, (float)udScale.Value);            
            map_.Flags.Clear();
            map_.UnselectAll();
            map_.Select(tree.SelectedNode == null ? null : tree.SelectedNode.Tag as Map.MapItem);
            var g = Graphics.FromImage(pic.Image);
            g.Clear(Color.Transparent);
            map_.Draw(g);
            g.Dispose();

            if (path == null)
            {
                pic.Invalidate();
            }
            else
            {                
                using (var region = new Region(path))
                    pic.Invalidate(region);
            }            
            pic.Update();
        }

        /// <summary>
        /// Unlike the other mouse handlers, this one does not check signalblock.
        /// </summary>
        private void pic_MouseClick(object sender, MouseEventArgs e)
        {
            foreach (var plugin in Plugins)
            {
                if (plugin.OnClick != null)
                    plugin.OnClick(e.Location);                
            }
        }

        /// <summary>
        /// BringToFront places the control above pic in pnCentral, so it draws over the map.
        /// </summary>
        public void AddMapControl(Control c)
        {
            pnCentral.Controls.Add(c);
            c.Parent = pnCentral;
            c.BringToFront();
        }

        public void RemoveMapControl(Control c)
        {
            pnCentral.Controls.Remove(c);
        }

        public void AddToolControl(Control c)
        {
            toolbar.Controls.Add(c);
        }

        public void RemoveToolControl(Control c)
        {
            toolbar.Controls.Remove(c);
        }

        /// <summary>
        /// data is kept in Tag. The button is returned so the caller can attach a Click handler.
        /// </summary>
        public Button AddToolButton(string text, object data = null, Image img = null)
        {
            var b = new Button();
            b.Text = text;            
            b.AutoSize = true;
            b.Tag = data;            
            b.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            if (img != null)
            {
                b.Image = img;
            }
            AddToolControl(b);
            return b;
        }
        
        /// <summary>
        /// Converts through screen coordinates, so it holds wherever pic sits within pnCentral.
        /// </summary>
        public Point PictureToClient(Point e)
        {
             var p = pic.PointToScreen(e);
             return pnCentral.PointToClient(p);
        }

        /// <summary>
        /// Runs once from Load, so plugins added to Plugins later are installed only if this is
        /// called again.
        /// </summary>
        public void InstallPlugins()
        {
            foreach (var plugin in Plugins)
            {
                plugin.Install();
            }
        }
    }
}
