namespace Chemistry{
	partial class StructureOptimizerView{
		/// <summary> 
		/// Erforderliche Designervariable.
		/// </summary>
		private System.ComponentModel.IContainer components= null;

		/// <summary> 
		/// Verwendete Ressourcen bereinigen.
		/// </summary>
		/// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
		protected override void Dispose(bool disposing){
			if( disposing && (components!= null) ){
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Vom Komponenten-Designer generierter Code

		/// <summary> 
		/// Erforderliche Methode für die Designerunterstützung. 
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent(){
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StructureOptimizerView));
			System.Windows.Forms.TreeNode treeNode5 = new System.Windows.Forms.TreeNode("Structure Optimizer");
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle7 = new System.Windows.Forms.DataGridViewCellStyle();
			this.modelTreeImageList = new System.Windows.Forms.ImageList(this.components);
			this.panelModel = new System.Windows.Forms.Panel();
			this.propertyGrid = new System.Windows.Forms.PropertyGrid();
			this.splitterH = new System.Windows.Forms.Splitter();
			this.treeView = new System.Windows.Forms.TreeView();
			this.splitterV = new System.Windows.Forms.Splitter();
			this.panelMain = new System.Windows.Forms.Panel();
			this.gridViewStructures = new System.Windows.Forms.DataGridView();
			this.panelInfo = new System.Windows.Forms.Panel();
			this.groupBoxInfo = new System.Windows.Forms.GroupBox();
			this.buttonExportTable = new System.Windows.Forms.Button();
			this.buttonExport = new System.Windows.Forms.Button();
			this.labelTextCyclesDone = new System.Windows.Forms.Label();
			this.labelConformers = new System.Windows.Forms.Label();
			this.labelCyclesDone = new System.Windows.Forms.Label();
			this.labelTextConformers = new System.Windows.Forms.Label();
			this.labelTextLowestEnergy = new System.Windows.Forms.Label();
			this.labelTimeElapsed = new System.Windows.Forms.Label();
			this.labelLowestEnergy = new System.Windows.Forms.Label();
			this.labelTextTimeElapsed = new System.Windows.Forms.Label();
			this.ColumnEopt = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.ColumnEnat = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.ColumnDeltaE = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.ColumnGradient = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.ColumnConverged = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.ColumnFound = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.ColumnUsed = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.panelModel.SuspendLayout();
			this.panelMain.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.gridViewStructures)).BeginInit();
			this.panelInfo.SuspendLayout();
			this.groupBoxInfo.SuspendLayout();
			this.SuspendLayout();
			// 
			// modelTreeImageList
			// 
			this.modelTreeImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("modelTreeImageList.ImageStream")));
			this.modelTreeImageList.TransparentColor = System.Drawing.Color.Transparent;
			this.modelTreeImageList.Images.SetKeyName(0, "NablaEnergyIndexed24x24.png");
			// 
			// panelModel
			// 
			this.panelModel.Controls.Add(this.propertyGrid);
			this.panelModel.Controls.Add(this.splitterH);
			this.panelModel.Controls.Add(this.treeView);
			this.panelModel.Dock = System.Windows.Forms.DockStyle.Right;
			this.panelModel.Location = new System.Drawing.Point(820, 0);
			this.panelModel.Name = "panelModel";
			this.panelModel.Size = new System.Drawing.Size(200, 600);
			this.panelModel.TabIndex = 7;
			// 
			// propertyGrid
			// 
			this.propertyGrid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.propertyGrid.Location = new System.Drawing.Point(0, 353);
			this.propertyGrid.Name = "propertyGrid";
			this.propertyGrid.Size = new System.Drawing.Size(200, 247);
			this.propertyGrid.TabIndex = 16;
			// 
			// splitterH
			// 
			this.splitterH.Cursor = System.Windows.Forms.Cursors.HSplit;
			this.splitterH.Dock = System.Windows.Forms.DockStyle.Top;
			this.splitterH.Location = new System.Drawing.Point(0, 350);
			this.splitterH.Name = "splitterH";
			this.splitterH.Size = new System.Drawing.Size(200, 3);
			this.splitterH.TabIndex = 15;
			this.splitterH.TabStop = false;
			// 
			// treeView
			// 
			this.treeView.BackColor = System.Drawing.Color.Azure;
			this.treeView.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.treeView.Dock = System.Windows.Forms.DockStyle.Top;
			this.treeView.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.treeView.HideSelection = false;
			this.treeView.ImageIndex = 0;
			this.treeView.ImageList = this.modelTreeImageList;
			this.treeView.ItemHeight = 24;
			this.treeView.Location = new System.Drawing.Point(0, 0);
			this.treeView.Name = "treeView";
			treeNode5.Name = "NodeRoot";
			treeNode5.Text = "Structure Optimizer";
			this.treeView.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
            treeNode5});
			this.treeView.SelectedImageIndex = 0;
			this.treeView.Size = new System.Drawing.Size(200, 350);
			this.treeView.TabIndex = 14;
			this.treeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeView_AfterSelect);
			// 
			// splitterV
			// 
			this.splitterV.Dock = System.Windows.Forms.DockStyle.Right;
			this.splitterV.Location = new System.Drawing.Point(817, 0);
			this.splitterV.Name = "splitterV";
			this.splitterV.Size = new System.Drawing.Size(3, 600);
			this.splitterV.TabIndex = 8;
			this.splitterV.TabStop = false;
			// 
			// panelMain
			// 
			this.panelMain.Controls.Add(this.gridViewStructures);
			this.panelMain.Controls.Add(this.panelInfo);
			this.panelMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelMain.Location = new System.Drawing.Point(0, 0);
			this.panelMain.Name = "panelMain";
			this.panelMain.Size = new System.Drawing.Size(817, 600);
			this.panelMain.TabIndex = 9;
			// 
			// gridViewStructures
			// 
			this.gridViewStructures.AllowUserToAddRows = false;
			this.gridViewStructures.AllowUserToDeleteRows = false;
			this.gridViewStructures.AllowUserToResizeRows = false;
			this.gridViewStructures.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
			this.gridViewStructures.BorderStyle = System.Windows.Forms.BorderStyle.None;
			dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
			dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
			dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
			dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
			dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
			dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
			this.gridViewStructures.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
			this.gridViewStructures.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.gridViewStructures.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ColumnEopt,
            this.ColumnEnat,
            this.ColumnDeltaE,
            this.ColumnGradient,
            this.ColumnConverged,
            this.ColumnFound,
            this.ColumnUsed});
			this.gridViewStructures.Dock = System.Windows.Forms.DockStyle.Fill;
			this.gridViewStructures.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
			this.gridViewStructures.Location = new System.Drawing.Point(0, 130);
			this.gridViewStructures.MultiSelect = false;
			this.gridViewStructures.Name = "gridViewStructures";
			this.gridViewStructures.ReadOnly = true;
			this.gridViewStructures.RowHeadersWidth = 50;
			this.gridViewStructures.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this.gridViewStructures.Size = new System.Drawing.Size(817, 470);
			this.gridViewStructures.TabIndex = 4;
			this.gridViewStructures.CellMouseLeave += new System.Windows.Forms.DataGridViewCellEventHandler(this.gridViewStructures_CellMouseLeave);
			this.gridViewStructures.CellMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.gridViewStructures_CellMouseClick);
			this.gridViewStructures.CellMouseEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.gridViewStructures_CellMouseEnter);
			this.gridViewStructures.SelectionChanged += new System.EventHandler(this.gridViewStructures_SelectionChanged);
			// 
			// panelInfo
			// 
			this.panelInfo.Controls.Add(this.groupBoxInfo);
			this.panelInfo.Dock = System.Windows.Forms.DockStyle.Top;
			this.panelInfo.Location = new System.Drawing.Point(0, 0);
			this.panelInfo.Name = "panelInfo";
			this.panelInfo.Padding = new System.Windows.Forms.Padding(3);
			this.panelInfo.Size = new System.Drawing.Size(817, 130);
			this.panelInfo.TabIndex = 3;
			// 
			// groupBoxInfo
			// 
			this.groupBoxInfo.BackColor = System.Drawing.Color.Transparent;
			this.groupBoxInfo.Controls.Add(this.buttonExportTable);
			this.groupBoxInfo.Controls.Add(this.buttonExport);
			this.groupBoxInfo.Controls.Add(this.labelTextCyclesDone);
			this.groupBoxInfo.Controls.Add(this.labelConformers);
			this.groupBoxInfo.Controls.Add(this.labelCyclesDone);
			this.groupBoxInfo.Controls.Add(this.labelTextConformers);
			this.groupBoxInfo.Controls.Add(this.labelTextLowestEnergy);
			this.groupBoxInfo.Controls.Add(this.labelTimeElapsed);
			this.groupBoxInfo.Controls.Add(this.labelLowestEnergy);
			this.groupBoxInfo.Controls.Add(this.labelTextTimeElapsed);
			this.groupBoxInfo.Dock = System.Windows.Forms.DockStyle.Fill;
			this.groupBoxInfo.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.groupBoxInfo.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.groupBoxInfo.ForeColor = System.Drawing.SystemColors.ControlText;
			this.groupBoxInfo.Location = new System.Drawing.Point(3, 3);
			this.groupBoxInfo.Name = "groupBoxInfo";
			this.groupBoxInfo.Size = new System.Drawing.Size(811, 124);
			this.groupBoxInfo.TabIndex = 20;
			this.groupBoxInfo.TabStop = false;
			this.groupBoxInfo.Text = "Status";
			// 
			// buttonExportTable
			// 
			this.buttonExportTable.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonExportTable.Location = new System.Drawing.Point(685, 66);
			this.buttonExportTable.Name = "buttonExportTable";
			this.buttonExportTable.Size = new System.Drawing.Size(120, 23);
			this.buttonExportTable.TabIndex = 21;
			this.buttonExportTable.TabStop = false;
			this.buttonExportTable.Text = "Export Table...";
			this.buttonExportTable.UseVisualStyleBackColor = true;
			this.buttonExportTable.Click += new System.EventHandler(this.buttonExportTable_Click);
			// 
			// buttonExport
			// 
			this.buttonExport.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonExport.Location = new System.Drawing.Point(685, 95);
			this.buttonExport.Name = "buttonExport";
			this.buttonExport.Size = new System.Drawing.Size(120, 23);
			this.buttonExport.TabIndex = 20;
			this.buttonExport.TabStop = false;
			this.buttonExport.Text = "Export Structures...";
			this.buttonExport.UseVisualStyleBackColor = true;
			this.buttonExport.Click += new System.EventHandler(this.buttonExport_Click);
			// 
			// labelTextCyclesDone
			// 
			this.labelTextCyclesDone.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelTextCyclesDone.ForeColor = System.Drawing.SystemColors.ControlText;
			this.labelTextCyclesDone.Location = new System.Drawing.Point(6, 22);
			this.labelTextCyclesDone.Name = "labelTextCyclesDone";
			this.labelTextCyclesDone.Size = new System.Drawing.Size(110, 23);
			this.labelTextCyclesDone.TabIndex = 12;
			this.labelTextCyclesDone.Text = "Cycles done:";
			this.labelTextCyclesDone.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// labelConformers
			// 
			this.labelConformers.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelConformers.ForeColor = System.Drawing.SystemColors.ControlText;
			this.labelConformers.Location = new System.Drawing.Point(122, 91);
			this.labelConformers.Name = "labelConformers";
			this.labelConformers.Size = new System.Drawing.Size(69, 23);
			this.labelConformers.TabIndex = 19;
			this.labelConformers.Text = "0";
			this.labelConformers.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// labelCyclesDone
			// 
			this.labelCyclesDone.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelCyclesDone.ForeColor = System.Drawing.SystemColors.ControlText;
			this.labelCyclesDone.Location = new System.Drawing.Point(122, 22);
			this.labelCyclesDone.Name = "labelCyclesDone";
			this.labelCyclesDone.Size = new System.Drawing.Size(69, 23);
			this.labelCyclesDone.TabIndex = 13;
			this.labelCyclesDone.Text = "0";
			this.labelCyclesDone.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// labelTextConformers
			// 
			this.labelTextConformers.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelTextConformers.ForeColor = System.Drawing.SystemColors.ControlText;
			this.labelTextConformers.Location = new System.Drawing.Point(6, 91);
			this.labelTextConformers.Name = "labelTextConformers";
			this.labelTextConformers.Size = new System.Drawing.Size(110, 23);
			this.labelTextConformers.TabIndex = 18;
			this.labelTextConformers.Text = "Conformers:";
			this.labelTextConformers.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// labelTextLowestEnergy
			// 
			this.labelTextLowestEnergy.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelTextLowestEnergy.ForeColor = System.Drawing.SystemColors.ControlText;
			this.labelTextLowestEnergy.Location = new System.Drawing.Point(6, 45);
			this.labelTextLowestEnergy.Name = "labelTextLowestEnergy";
			this.labelTextLowestEnergy.Size = new System.Drawing.Size(110, 23);
			this.labelTextLowestEnergy.TabIndex = 14;
			this.labelTextLowestEnergy.Text = "Lowest energy:";
			this.labelTextLowestEnergy.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// labelTimeElapsed
			// 
			this.labelTimeElapsed.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelTimeElapsed.ForeColor = System.Drawing.SystemColors.ControlText;
			this.labelTimeElapsed.Location = new System.Drawing.Point(122, 68);
			this.labelTimeElapsed.Name = "labelTimeElapsed";
			this.labelTimeElapsed.Size = new System.Drawing.Size(69, 23);
			this.labelTimeElapsed.TabIndex = 17;
			this.labelTimeElapsed.Text = "0";
			this.labelTimeElapsed.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// labelLowestEnergy
			// 
			this.labelLowestEnergy.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelLowestEnergy.ForeColor = System.Drawing.SystemColors.ControlText;
			this.labelLowestEnergy.Location = new System.Drawing.Point(122, 45);
			this.labelLowestEnergy.Name = "labelLowestEnergy";
			this.labelLowestEnergy.Size = new System.Drawing.Size(69, 23);
			this.labelLowestEnergy.TabIndex = 15;
			this.labelLowestEnergy.Text = "0";
			this.labelLowestEnergy.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// labelTextTimeElapsed
			// 
			this.labelTextTimeElapsed.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelTextTimeElapsed.ForeColor = System.Drawing.SystemColors.ControlText;
			this.labelTextTimeElapsed.Location = new System.Drawing.Point(6, 68);
			this.labelTextTimeElapsed.Name = "labelTextTimeElapsed";
			this.labelTextTimeElapsed.Size = new System.Drawing.Size(110, 23);
			this.labelTextTimeElapsed.TabIndex = 16;
			this.labelTextTimeElapsed.Text = "Time elapsed:";
			this.labelTextTimeElapsed.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// ColumnEopt
			// 
			dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
			this.ColumnEopt.DefaultCellStyle = dataGridViewCellStyle2;
			this.ColumnEopt.HeaderText = "Eopt [kcal/mol]";
			this.ColumnEopt.Name = "ColumnEopt";
			this.ColumnEopt.ReadOnly = true;
			this.ColumnEopt.ToolTipText = "Energy of the optimized  structure";
			// 
			// ColumnEnat
			// 
			this.ColumnEnat.HeaderText = "Enat [kcal/mol]";
			this.ColumnEnat.Name = "ColumnEnat";
			this.ColumnEnat.ReadOnly = true;
			this.ColumnEnat.ToolTipText = "Energy of the native structure";
			// 
			// ColumnDeltaE
			// 
			dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
			this.ColumnDeltaE.DefaultCellStyle = dataGridViewCellStyle3;
			this.ColumnDeltaE.HeaderText = "ΔE [kcal/mol]";
			this.ColumnDeltaE.Name = "ColumnDeltaE";
			this.ColumnDeltaE.ReadOnly = true;
			this.ColumnDeltaE.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			this.ColumnDeltaE.ToolTipText = "Energy difference between the native and optimized structure";
			// 
			// ColumnGradient
			// 
			dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
			this.ColumnGradient.DefaultCellStyle = dataGridViewCellStyle4;
			this.ColumnGradient.HeaderText = "Gradient";
			this.ColumnGradient.Name = "ColumnGradient";
			this.ColumnGradient.ReadOnly = true;
			this.ColumnGradient.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			this.ColumnGradient.ToolTipText = "Energy gradient";
			// 
			// ColumnConverged
			// 
			dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
			this.ColumnConverged.DefaultCellStyle = dataGridViewCellStyle5;
			this.ColumnConverged.HeaderText = "Converged";
			this.ColumnConverged.Name = "ColumnConverged";
			this.ColumnConverged.ReadOnly = true;
			this.ColumnConverged.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			this.ColumnConverged.ToolTipText = "Is geometry optimization converged";
			// 
			// ColumnFound
			// 
			dataGridViewCellStyle6.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
			this.ColumnFound.DefaultCellStyle = dataGridViewCellStyle6;
			this.ColumnFound.HeaderText = "Found";
			this.ColumnFound.Name = "ColumnFound";
			this.ColumnFound.ReadOnly = true;
			this.ColumnFound.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			this.ColumnFound.ToolTipText = "How many times the structure was found";
			// 
			// ColumnUsed
			// 
			dataGridViewCellStyle7.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
			this.ColumnUsed.DefaultCellStyle = dataGridViewCellStyle7;
			this.ColumnUsed.HeaderText = "Used";
			this.ColumnUsed.Name = "ColumnUsed";
			this.ColumnUsed.ReadOnly = true;
			this.ColumnUsed.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			this.ColumnUsed.ToolTipText = "How many times the structure was used as starting structure";
			// 
			// StructureOptimizerView
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.panelMain);
			this.Controls.Add(this.splitterV);
			this.Controls.Add(this.panelModel);
			this.Name = "StructureOptimizerView";
			this.Size = new System.Drawing.Size(1020, 600);
			this.panelModel.ResumeLayout(false);
			this.panelMain.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.gridViewStructures)).EndInit();
			this.panelInfo.ResumeLayout(false);
			this.groupBoxInfo.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		private System.Windows.Forms.ImageList modelTreeImageList;
		private System.Windows.Forms.Panel panelModel;
		private System.Windows.Forms.Splitter splitterV;
		private System.Windows.Forms.Panel panelMain;

		private System.Windows.Forms.DataGridView gridViewStructures;
		private System.Windows.Forms.Panel panelInfo;
		private System.Windows.Forms.GroupBox groupBoxInfo;
		private System.Windows.Forms.Button buttonExport;
		private System.Windows.Forms.Label labelTextCyclesDone;
		private System.Windows.Forms.Label labelConformers;
		private System.Windows.Forms.Label labelCyclesDone;
		private System.Windows.Forms.Label labelTextConformers;
		private System.Windows.Forms.Label labelTextLowestEnergy;
		private System.Windows.Forms.Label labelTimeElapsed;
		private System.Windows.Forms.Label labelLowestEnergy;
		private System.Windows.Forms.Label labelTextTimeElapsed;
		private System.Windows.Forms.TreeView treeView;
		private System.Windows.Forms.PropertyGrid propertyGrid;
		private System.Windows.Forms.Splitter splitterH;
		private System.Windows.Forms.Button buttonExportTable;
		private System.Windows.Forms.DataGridViewTextBoxColumn ColumnEopt;
		private System.Windows.Forms.DataGridViewTextBoxColumn ColumnEnat;
		private System.Windows.Forms.DataGridViewTextBoxColumn ColumnDeltaE;
		private System.Windows.Forms.DataGridViewTextBoxColumn ColumnGradient;
		private System.Windows.Forms.DataGridViewTextBoxColumn ColumnConverged;
		private System.Windows.Forms.DataGridViewTextBoxColumn ColumnFound;
		private System.Windows.Forms.DataGridViewTextBoxColumn ColumnUsed;
	}
}
