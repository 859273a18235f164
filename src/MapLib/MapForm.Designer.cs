namespace MapLib
{
    partial class MapForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
			this.pic = new System.Windows.Forms.PictureBox();
			this.udScale = new System.Windows.Forms.NumericUpDown();
			this.button2 = new System.Windows.Forms.Button();
			this.button1 = new System.Windows.Forms.Button();
			this.mnuLayers = new System.Windows.Forms.ToolStripMenuItem();
			this.menuStrip1 = new System.Windows.Forms.MenuStrip();
			this.toolbar = new System.Windows.Forms.FlowLayoutPanel();
			this.tblLeft = new System.Windows.Forms.TableLayoutPanel();
			this.tbl = new System.Windows.Forms.TableLayoutPanel();
			this.pnCentral = new System.Windows.Forms.Panel();
			this.lbl = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.pic)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.udScale)).BeginInit();
			this.menuStrip1.SuspendLayout();
			this.toolbar.SuspendLayout();
			this.tbl.SuspendLayout();
			this.pnCentral.SuspendLayout();
			this.SuspendLayout();
			// 
			// pic
			// 
			this.pic.BackColor = System.Drawing.Color.Transparent;
			this.pic.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pic.Location = new System.Drawing.Point(0, 0);
			this.pic.Name = "pic";
			this.pic.Size = new System.Drawing.Size(924, 575);
			this.pic.TabIndex = 3;
			this.pic.TabStop = false;
			this.pic.Click += new System.EventHandler(this.pic_Click_1);
			this.pic.MouseClick += new System.Windows.Forms.MouseEventHandler(this.pic_MouseClick);
			this.pic.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.pic_MouseDoubleClick);
			this.pic.Resize += new System.EventHandler(this.pic_Resize);
			// 
			// udScale
			// 
			this.udScale.Increment = new decimal(new int[] {
            25,
            0,
            0,
            0});
			this.udScale.Location = new System.Drawing.Point(31, 3);
			this.udScale.Maximum = new decimal(new int[] {
            3200,
            0,
            0,
            0});
			this.udScale.Minimum = new decimal(new int[] {
            25,
            0,
            0,
            0});
			this.udScale.Name = "udScale";
			this.udScale.Size = new System.Drawing.Size(42, 20);
			this.udScale.TabIndex = 5;
			this.udScale.Value = new decimal(new int[] {
            200,
            0,
            0,
            0});
			this.udScale.ValueChanged += new System.EventHandler(this.udScale_ValueChanged);
			// 
			// button2
			// 
			this.button2.AutoSize = true;
			this.button2.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.button2.Image = global::MapLib.Properties.Resources.zoom2;
			this.button2.Location = new System.Drawing.Point(3, 3);
			this.button2.Name = "button2";
			this.button2.Size = new System.Drawing.Size(22, 22);
			this.button2.TabIndex = 7;
			this.button2.UseVisualStyleBackColor = true;
			this.button2.Click += new System.EventHandler(this.button2_Click);
			// 
			// button1
			// 
			this.button1.AutoSize = true;
			this.button1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.button1.Image = global::MapLib.Properties.Resources.Magnifying_Glass2;
			this.button1.Location = new System.Drawing.Point(79, 3);
			this.button1.Name = "button1";
			this.button1.Size = new System.Drawing.Size(22, 22);
			this.button1.TabIndex = 6;
			this.button1.UseVisualStyleBackColor = true;
			this.button1.Click += new System.EventHandler(this.button1_Click);
			// 
			// mnuLayers
			// 
			this.mnuLayers.Name = "mnuLayers";
			this.mnuLayers.Size = new System.Drawing.Size(52, 26);
			this.mnuLayers.Text = "Layers";
			// 
			// menuStrip1
			// 
			this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuLayers});
			this.menuStrip1.Location = new System.Drawing.Point(0, 0);
			this.menuStrip1.MinimumSize = new System.Drawing.Size(0, 30);
			this.menuStrip1.Name = "menuStrip1";
			this.menuStrip1.Size = new System.Drawing.Size(1330, 30);
			this.menuStrip1.TabIndex = 1;
			this.menuStrip1.Text = "menuStrip1";
			// 
			// toolbar
			// 
			this.toolbar.AutoSize = true;
			this.toolbar.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.toolbar.Controls.Add(this.button2);
			this.toolbar.Controls.Add(this.udScale);
			this.toolbar.Controls.Add(this.button1);
			this.toolbar.Location = new System.Drawing.Point(231, 0);
			this.toolbar.Name = "toolbar";
			this.toolbar.Size = new System.Drawing.Size(104, 28);
			this.toolbar.TabIndex = 4;
			// 
			// tblLeft
			// 
			this.tblLeft.AutoScroll = true;
			this.tblLeft.AutoSize = true;
			this.tblLeft.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.tblLeft.ColumnCount = 1;
			this.tblLeft.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.tblLeft.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tblLeft.Location = new System.Drawing.Point(3, 3);
			this.tblLeft.MinimumSize = new System.Drawing.Size(300, 0);
			this.tblLeft.Name = "tblLeft";
			this.tblLeft.RowCount = 1;
			this.tblLeft.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.tblLeft.Size = new System.Drawing.Size(394, 575);
			this.tblLeft.TabIndex = 0;
			// 
			// tbl
			// 
			this.tbl.ColumnCount = 2;
			this.tbl.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 400F));
			this.tbl.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tbl.Controls.Add(this.pnCentral, 1, 0);
			this.tbl.Controls.Add(this.tblLeft, 0, 0);
			this.tbl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tbl.Location = new System.Drawing.Point(0, 30);
			this.tbl.Name = "tbl";
			this.tbl.RowCount = 1;
			this.tbl.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tbl.Size = new System.Drawing.Size(1330, 581);
			this.tbl.TabIndex = 5;
			// 
			// pnCentral
			// 
			this.pnCentral.Controls.Add(this.lbl);
			this.pnCentral.Controls.Add(this.pic);
			this.pnCentral.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnCentral.Location = new System.Drawing.Point(403, 3);
			this.pnCentral.Name = "pnCentral";
			this.pnCentral.Size = new System.Drawing.Size(924, 575);
			this.pnCentral.TabIndex = 6;
			// 
			// lbl
			// 
			this.lbl.AutoSize = true;
			this.lbl.Location = new System.Drawing.Point(324, 52);
			this.lbl.Name = "lbl";
			this.lbl.Size = new System.Drawing.Size(0, 13);
			this.lbl.TabIndex = 4;
			// 
			// MapForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(1330, 611);
			this.Controls.Add(this.tbl);
			this.Controls.Add(this.toolbar);
			this.Controls.Add(this.menuStrip1);
			this.MainMenuStrip = this.menuStrip1;
			this.Name = "MapForm";
			this.Text = "NewMapForm";
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.Load += new System.EventHandler(this.NewMapForm_Load);
			((System.ComponentModel.ISupportInitialize)(this.pic)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.udScale)).EndInit();
			this.menuStrip1.ResumeLayout(false);
			this.menuStrip1.PerformLayout();
			this.toolbar.ResumeLayout(false);
			this.toolbar.PerformLayout();
			this.tbl.ResumeLayout(false);
			this.tbl.PerformLayout();
			this.pnCentral.ResumeLayout(false);
			this.pnCentral.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.PictureBox pic;
        private System.Windows.Forms.NumericUpDown udScale;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.ToolStripMenuItem mnuLayers;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.FlowLayoutPanel toolbar;
        private System.Windows.Forms.TableLayoutPanel tblLeft;
        private System.Windows.Forms.TableLayoutPanel tbl;
        private System.Windows.Forms.Panel pnCentral;
        private System.Windows.Forms.Label lbl;
    }
}
