namespace Chemistry
{
	partial class FrmChemSpaceExplorer3D
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmChemSpaceExplorer3D));
			this.toolStrip = new System.Windows.Forms.ToolStrip();
			this.toolStripButtonRunExplorer = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonStopExplorer = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonResetExplorer = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.toolStripButtonRunOptimizer = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonStopOptimizer = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonResetOptimizer = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.toolStripButtonRunSearch = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonStopSearch = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonResetSearch = new System.Windows.Forms.ToolStripButton();
			this.statusStrip = new System.Windows.Forms.StatusStrip();
			this.panelViews = new System.Windows.Forms.Panel();
			this.tabControl = new System.Windows.Forms.TabControl();
			this.tabPageStructureExplorer = new System.Windows.Forms.TabPage();
			this.tabPageStructureOptimizer = new System.Windows.Forms.TabPage();
			this.tabPageStructureSearch = new System.Windows.Forms.TabPage();
			this.splitter1 = new System.Windows.Forms.Splitter();
			this.labelMaxIterationCycles = new System.Windows.Forms.Label();
			this.numericUpDownMaxIterationCycles = new System.Windows.Forms.NumericUpDown();
			this.toolStrip.SuspendLayout();
			this.panelViews.SuspendLayout();
			this.tabControl.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownMaxIterationCycles)).BeginInit();
			this.SuspendLayout();
			// 
			// toolStrip
			// 
			this.toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.toolStrip.ImageScalingSize = new System.Drawing.Size(24, 24);
			this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.toolStripButtonRunExplorer,
			this.toolStripButtonStopExplorer,
			this.toolStripButtonResetExplorer,
			this.toolStripSeparator1,
			this.toolStripButtonRunOptimizer,
			this.toolStripButtonStopOptimizer,
			this.toolStripButtonResetOptimizer,
			this.toolStripSeparator2,
			this.toolStripButtonRunSearch,
			this.toolStripButtonStopSearch,
			this.toolStripButtonResetSearch});
			this.toolStrip.Location = new System.Drawing.Point(0, 0);
			this.toolStrip.Name = "toolStrip";
			this.toolStrip.Padding = new System.Windows.Forms.Padding(2, 0, 1, 0);
			this.toolStrip.Size = new System.Drawing.Size(820, 31);
			this.toolStrip.TabIndex = 0;
			// 
			// toolStripButtonRunExplorer
			// 
			this.toolStripButtonRunExplorer.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripButtonRunExplorer.Image = global::Chemistry.Properties.Resources.ToolButtonRun;
			this.toolStripButtonRunExplorer.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonRunExplorer.Name = "toolStripButtonRunExplorer";
			this.toolStripButtonRunExplorer.Size = new System.Drawing.Size(28, 28);
			this.toolStripButtonRunExplorer.ToolTipText = "Run Structure Explorer";
			this.toolStripButtonRunExplorer.Click += new System.EventHandler(this.toolStripButtonRunExplorer_Click);
			// 
			// toolStripButtonStopExplorer
			// 
			this.toolStripButtonStopExplorer.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripButtonStopExplorer.Image = global::Chemistry.Properties.Resources.ToolButtonStop;
			this.toolStripButtonStopExplorer.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonStopExplorer.Name = "toolStripButtonStopExplorer";
			this.toolStripButtonStopExplorer.Size = new System.Drawing.Size(28, 28);
			this.toolStripButtonStopExplorer.ToolTipText = "Stop Structure Explorer";
			this.toolStripButtonStopExplorer.Click += new System.EventHandler(this.toolStripButtonStopExplorer_Click);
			// 
			// toolStripButtonResetExplorer
			// 
			this.toolStripButtonResetExplorer.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripButtonResetExplorer.Image = global::Chemistry.Properties.Resources.ToolButtonReset;
			this.toolStripButtonResetExplorer.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonResetExplorer.Name = "toolStripButtonResetExplorer";
			this.toolStripButtonResetExplorer.Size = new System.Drawing.Size(28, 28);
			this.toolStripButtonResetExplorer.ToolTipText = "Reset Structure Explorer";
			this.toolStripButtonResetExplorer.Click += new System.EventHandler(this.toolStripButtonResetExplorer_Click);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.AutoSize = false;
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(16, 31);
			// 
			// toolStripButtonRunOptimizer
			// 
			this.toolStripButtonRunOptimizer.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripButtonRunOptimizer.Image = global::Chemistry.Properties.Resources.ToolButtonRun;
			this.toolStripButtonRunOptimizer.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonRunOptimizer.Name = "toolStripButtonRunOptimizer";
			this.toolStripButtonRunOptimizer.Size = new System.Drawing.Size(28, 28);
			this.toolStripButtonRunOptimizer.ToolTipText = "Run Structure Optimizer";
			this.toolStripButtonRunOptimizer.Click += new System.EventHandler(this.toolStripButtonRunOptimizer_Click);
			// 
			// toolStripButtonStopOptimizer
			// 
			this.toolStripButtonStopOptimizer.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripButtonStopOptimizer.Image = global::Chemistry.Properties.Resources.ToolButtonStop;
			this.toolStripButtonStopOptimizer.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonStopOptimizer.Name = "toolStripButtonStopOptimizer";
			this.toolStripButtonStopOptimizer.Size = new System.Drawing.Size(28, 28);
			this.toolStripButtonStopOptimizer.ToolTipText = "Stop Structure Optimizer";
			this.toolStripButtonStopOptimizer.Click += new System.EventHandler(this.toolStripButtonStopOptimizer_Click);
			// 
			// toolStripButtonResetOptimizer
			// 
			this.toolStripButtonResetOptimizer.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripButtonResetOptimizer.Image = global::Chemistry.Properties.Resources.ToolButtonReset;
			this.toolStripButtonResetOptimizer.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonResetOptimizer.Name = "toolStripButtonResetOptimizer";
			this.toolStripButtonResetOptimizer.Size = new System.Drawing.Size(28, 28);
			this.toolStripButtonResetOptimizer.ToolTipText = "Reset Structure Optimizer";
			this.toolStripButtonResetOptimizer.Click += new System.EventHandler(this.toolStripButtonResetOptimizer_Click);
			// 
			// toolStripSeparator2
			// 
			this.toolStripSeparator2.AutoSize = false;
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			this.toolStripSeparator2.Size = new System.Drawing.Size(16, 31);
			// 
			// toolStripButtonRunSearch
			// 
			this.toolStripButtonRunSearch.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripButtonRunSearch.Image = global::Chemistry.Properties.Resources.ToolButtonRun;
			this.toolStripButtonRunSearch.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonRunSearch.Name = "toolStripButtonRunSearch";
			this.toolStripButtonRunSearch.Size = new System.Drawing.Size(28, 28);
			this.toolStripButtonRunSearch.ToolTipText = "Run Structure Search";
			this.toolStripButtonRunSearch.Click += new System.EventHandler(this.toolStripButtonRunSearch_Click);
			// 
			// toolStripButtonStopSearch
			// 
			this.toolStripButtonStopSearch.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripButtonStopSearch.Image = global::Chemistry.Properties.Resources.ToolButtonStop;
			this.toolStripButtonStopSearch.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonStopSearch.Name = "toolStripButtonStopSearch";
			this.toolStripButtonStopSearch.Size = new System.Drawing.Size(28, 28);
			this.toolStripButtonStopSearch.ToolTipText = "Stop Structure Search";
			this.toolStripButtonStopSearch.Click += new System.EventHandler(this.toolStripButtonStopSearch_Click);
			// 
			// toolStripButtonResetSearch
			// 
			this.toolStripButtonResetSearch.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.toolStripButtonResetSearch.Image = global::Chemistry.Properties.Resources.ToolButtonReset;
			this.toolStripButtonResetSearch.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.toolStripButtonResetSearch.Name = "toolStripButtonResetSearch";
			this.toolStripButtonResetSearch.Size = new System.Drawing.Size(28, 28);
			this.toolStripButtonResetSearch.ToolTipText = "Reset Structure Search";
			this.toolStripButtonResetSearch.Click += new System.EventHandler(this.toolStripButtonResetSearch_Click);
			// 
			// statusStrip
			// 
			this.statusStrip.AutoSize = false;
			this.statusStrip.Location = new System.Drawing.Point(0, 610);
			this.statusStrip.Name = "statusStrip";
			this.statusStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.ManagerRenderMode;
			this.statusStrip.Size = new System.Drawing.Size(820, 22);
			this.statusStrip.TabIndex = 1;
			this.statusStrip.Text = "statusStrip1";
			// 
			// panelViews
			// 
			this.panelViews.BackColor = System.Drawing.SystemColors.Control;
			this.panelViews.Controls.Add(this.tabControl);
			this.panelViews.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelViews.Location = new System.Drawing.Point(0, 31);
			this.panelViews.Name = "panelViews";
			this.panelViews.Size = new System.Drawing.Size(817, 579);
			this.panelViews.TabIndex = 2;
			// 
			// tabControl
			// 
			this.tabControl.Controls.Add(this.tabPageStructureExplorer);
			this.tabControl.Controls.Add(this.tabPageStructureOptimizer);
			this.tabControl.Controls.Add(this.tabPageStructureSearch);
			this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabControl.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.tabControl.ItemSize = new System.Drawing.Size(96, 25);
			this.tabControl.Location = new System.Drawing.Point(0, 0);
			this.tabControl.Name = "tabControl";
			this.tabControl.Padding = new System.Drawing.Point(0, 0);
			this.tabControl.SelectedIndex = 0;
			this.tabControl.Size = new System.Drawing.Size(817, 579);
			this.tabControl.TabIndex = 0;
			this.tabControl.SelectedIndexChanged += new System.EventHandler(this.tabControl_SelectedIndexChanged);
			// 
			// tabPageStructureExplorer
			// 
			this.tabPageStructureExplorer.BackColor = System.Drawing.Color.Transparent;
			this.tabPageStructureExplorer.Location = new System.Drawing.Point(4, 29);
			this.tabPageStructureExplorer.Name = "tabPageStructureExplorer";
			this.tabPageStructureExplorer.Padding = new System.Windows.Forms.Padding(3);
			this.tabPageStructureExplorer.Size = new System.Drawing.Size(809, 546);
			this.tabPageStructureExplorer.TabIndex = 0;
			this.tabPageStructureExplorer.Text = "Structure Explorer";
			// 
			// tabPageStructureOptimizer
			// 
			this.tabPageStructureOptimizer.Location = new System.Drawing.Point(4, 29);
			this.tabPageStructureOptimizer.Name = "tabPageStructureOptimizer";
			this.tabPageStructureOptimizer.Padding = new System.Windows.Forms.Padding(3);
			this.tabPageStructureOptimizer.Size = new System.Drawing.Size(809, 546);
			this.tabPageStructureOptimizer.TabIndex = 1;
			this.tabPageStructureOptimizer.Text = "Structure Optimizer";
			// 
			// tabPageStructureSearch
			// 
			this.tabPageStructureSearch.BackColor = System.Drawing.SystemColors.Control;
			this.tabPageStructureSearch.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("tabPageStructureSearch.BackgroundImage")));
			this.tabPageStructureSearch.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
			this.tabPageStructureSearch.Location = new System.Drawing.Point(4, 29);
			this.tabPageStructureSearch.Name = "tabPageStructureSearch";
			this.tabPageStructureSearch.Size = new System.Drawing.Size(809, 546);
			this.tabPageStructureSearch.TabIndex = 2;
			this.tabPageStructureSearch.Text = "StructureSearch";
			// 
			// splitter1
			// 
			this.splitter1.Dock = System.Windows.Forms.DockStyle.Right;
			this.splitter1.Location = new System.Drawing.Point(817, 31);
			this.splitter1.Name = "splitter1";
			this.splitter1.Size = new System.Drawing.Size(3, 579);
			this.splitter1.TabIndex = 4;
			this.splitter1.TabStop = false;
			// 
			// labelMaxIterationCycles
			// 
			this.labelMaxIterationCycles.Location = new System.Drawing.Point(294, 3);
			this.labelMaxIterationCycles.Name = "labelMaxIterationCycles";
			this.labelMaxIterationCycles.Size = new System.Drawing.Size(123, 23);
			this.labelMaxIterationCycles.TabIndex = 0;
			this.labelMaxIterationCycles.Text = "Maximum Search Cycles";
			this.labelMaxIterationCycles.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// numericUpDownMaxIterationCycles
			// 
			this.numericUpDownMaxIterationCycles.Location = new System.Drawing.Point(423, 5);
			this.numericUpDownMaxIterationCycles.Name = "numericUpDownMaxIterationCycles";
			this.numericUpDownMaxIterationCycles.Size = new System.Drawing.Size(74, 20);
			this.numericUpDownMaxIterationCycles.TabIndex = 1;
			this.numericUpDownMaxIterationCycles.Tag = "";
			this.numericUpDownMaxIterationCycles.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.numericUpDownMaxIterationCycles.ValueChanged += new System.EventHandler(this.numericUpDownMaxIterationCycles_ValueChanged);
			// 
			// FrmChemSpaceExplorer3D
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(820, 632);
			this.Controls.Add(this.numericUpDownMaxIterationCycles);
			this.Controls.Add(this.labelMaxIterationCycles);
			this.Controls.Add(this.panelViews);
			this.Controls.Add(this.splitter1);
			this.Controls.Add(this.statusStrip);
			this.Controls.Add(this.toolStrip);
			this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "FrmChemSpaceExplorer3D";
			this.Text = "ChemSpaceXplorer3D";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FrmChemSpaceExplorer3D_FormClosing);
			this.toolStrip.ResumeLayout(false);
			this.toolStrip.PerformLayout();
			this.panelViews.ResumeLayout(false);
			this.tabControl.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownMaxIterationCycles)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private System.Windows.Forms.ToolStrip toolStrip;
		private System.Windows.Forms.StatusStrip statusStrip;
		private System.Windows.Forms.Panel panelViews;
		private System.Windows.Forms.Splitter splitter1;
		private System.Windows.Forms.TabControl tabControl;
		private System.Windows.Forms.TabPage tabPageStructureExplorer;
		private System.Windows.Forms.TabPage tabPageStructureOptimizer;
		private System.Windows.Forms.ToolStripButton toolStripButtonRunExplorer;
		private System.Windows.Forms.ToolStripButton toolStripButtonStopExplorer;
		private System.Windows.Forms.ToolStripButton toolStripButtonResetExplorer;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripButton toolStripButtonRunOptimizer;
		private System.Windows.Forms.ToolStripButton toolStripButtonStopOptimizer;
		private System.Windows.Forms.ToolStripButton toolStripButtonResetOptimizer;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
		private System.Windows.Forms.ToolStripButton toolStripButtonRunSearch;
		private System.Windows.Forms.ToolStripButton toolStripButtonStopSearch;
		private System.Windows.Forms.TabPage tabPageStructureSearch;
		private System.Windows.Forms.NumericUpDown numericUpDownMaxIterationCycles;
		private System.Windows.Forms.Label labelMaxIterationCycles;
		private System.Windows.Forms.ToolStripButton toolStripButtonResetSearch;
	}
}
