/*
 * Shows the state of one structure optimizer: a one-node tree whose selection fills a property
 * grid, a status panel with counters, and a grid with one row per structure. Setting the
 * StructureOptimizer property rebuilds the tree and refreshes both views. Run then calls
 * DoNextCycle in a loop on the UI thread and pumps messages between cycles, so Stop and other UI
 * events can be handled while it runs. Grid clicks and selection changes make a structure current
 * and raise SelectedStructureChanged, but only while not running. The two export buttons write
 * structures through StructureExporter, or the grid's contents as a CSV file.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;
using System.Data;
using System.ComponentModel;
using Base;

namespace Chemistry{
	public partial class StructureOptimizerView : UserControl{
		/// <summary>
		/// Both export buttons start disabled. UpdatePanelInfo enables them once the optimizer
		/// reports at least one structure.
		/// </summary>
		public StructureOptimizerView(){
			InitializeComponent();
			gridViewStructures.ReadOnly = true;
			gridViewStructures.MultiSelect = false;
			gridViewStructures.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
			for(int i = 0; i < gridViewStructures.Columns.Count; i++) gridViewStructures.Columns[i].HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
			GuiHelpers.SetDoubleBuffered(gridViewStructures, true);
			splitterH.BackColor = Color.FromArgb(214, 219, 233);
			splitterV.BackColor = Color.FromArgb(214, 219, 233);
			buttonExport.Enabled = false;
			buttonExportTable.Enabled = false;
		}

		#region Properties

		/// <summary>
		/// The field is typed StructureOptimizerChemSpace3D, so the value is cast with as. The tree
		/// and views are rebuilt only when a different instance (by reference) is assigned.
		/// </summary>
		internal StructureOptimizer StructureOptimizer{
			get{ return structureOptimizer; }
			set{
				if(value == null) throw new ArgumentNullException("StructureOptimizer");
				if(structureOptimizer != value){
					structureOptimizer = value as StructureOptimizerChemSpace3D;
					SetupModelTree();
					UpdateViews();
				}
			}
		}
		#endregion
		#region Events

		/// <summary>
		/// Raised after a grid click or a row selection has changed the optimizer's current
		/// structure; it carries no data about which one.
		/// </summary>
		public event EventHandler SelectedStructureChanged;
		#endregion
		#region Variables

		/// <summary>
		/// Index into modelTreeImageList, used for the root node's normal and selected icon.
		/// </summary>
		private int imageIndexStructureOptimizer = 0;
		private StructureOptimizerChemSpace3D structureOptimizer = null;
		/// <summary>
		/// True only while Run's loop is active. Reset and the grid handlers do nothing while it is
		/// set, and Stop clears it to end the loop.
		/// </summary>
		private bool running = false;
		/// <summary>
		/// Times one pass of Run's loop; each pass's time is added to timeElapsed, which keeps
		/// growing across Run calls until Reset.
		/// </summary>
		private Stopwatch stopwatch = new Stopwatch();
		private TimeSpan timeElapsed = new TimeSpan();
		#endregion
		#region Methods

		#region Model Tree and Grid View

		/// <summary>
		/// Replaces the designer's root node with one whose Tag is the current optimizer. Selecting
		/// it fires treeView_AfterSelect, which shows that optimizer in the property grid.
		/// </summary>
		private TreeNode SetupModelTree(){
			treeView.BeginUpdate();
			treeView.Nodes.Clear();
			TreeNode nodeRoot = new TreeNode("Structure Optimizer");
			nodeRoot.Tag = structureOptimizer;
			nodeRoot.ImageIndex = imageIndexStructureOptimizer;
			nodeRoot.SelectedImageIndex = imageIndexStructureOptimizer;
			treeView.Nodes.Add(nodeRoot);
			GuiHelpers.SetTreeNodeBackColors(treeView.Nodes[0], treeView.BackColor);
			treeView.SelectedNode = treeView.Nodes[0];
			treeView.Nodes[0].ExpandAll();
			treeView.EndUpdate();
			return nodeRoot;
		}
		/// <summary>
		/// The property grid shows and edits whatever object was stored in the node's Tag.
		/// </summary>
		private void treeView_AfterSelect(object sender, TreeViewEventArgs e){
			propertyGrid.SelectedObject = e.Node.Tag;
		}
		#endregion
		#region Start/Stop, Update

		/// <summary>
		/// The loop in Run sees the cleared flag at its next check, which comes after DoEvents
		/// returns.
		/// </summary>
		public void Stop(){
			structureOptimizer.Cancel();
			running = false;
		}
		/// <summary>
		/// Refused while running, so the optimizer and the timers are never reset in the middle of
		/// a cycle.
		/// </summary>
		public void Reset(){
			if(structureOptimizer == null) return;
			if(running) return;
			structureOptimizer.Reset();
			stopwatch.Reset();
			timeElapsed = new TimeSpan();
			UpdateViews();
		}
		/// <summary>
		/// The stopwatch stops before UpdateViews and restarts before DoEvents. Each timed pass
		/// therefore covers DoEvents plus the next cycle, but not the refresh of the views.
		/// </summary>
		public void Run(){
			if(structureOptimizer == null) return;
			if(running) return;
			running = true;
			stopwatch.Reset();
			stopwatch.Start();
			while(running){
				bool doNextCycle = structureOptimizer.DoNextCycle();
				stopwatch.Stop();
				timeElapsed = timeElapsed.Add(stopwatch.Elapsed);
				UpdateViews();
				stopwatch.Reset();
				stopwatch.Start();
				Application.DoEvents();
				// The loop goes on only while both the flag and DoNextCycle's result are true. For
				// example, a Stop handled during DoEvents ends the loop even if doNextCycle was
				// true.
				running = running ? doNextCycle : false;
			}
			// Adds the time since the last restart, which covers the final DoEvents, so that no
			// interval is lost.
			stopwatch.Stop();
			timeElapsed = timeElapsed.Add(stopwatch.Elapsed);
			stopwatch.Reset();
			running = false;
		}
		public void UpdateViews(){
			UpdatePanelInfo();
			UpdateGridViewStructures();
		}
		/// <summary>
		/// Nothing changes when the count already matches, and zero clears all rows. Growing
		/// appends rows, while shrinking clears and re-adds: 5 rows to 8 adds 3, and 8 rows to 5
		/// clears and adds 5. After any change, every row is renumbered from 1 and styled again.
		/// </summary>
		private static void SetCountGridViewRows(DataGridView gridView, int countRows){
			if(gridView.Rows.Count != countRows){
				if(countRows == 0) gridView.Rows.Clear();
				else{
					int delta = gridView.Rows.Count - countRows;
					if(delta < 0) gridView.Rows.Add(Math.Abs(delta));
					if(delta > 0){
						gridView.Rows.Clear();
						gridView.Rows.Add(countRows);
					}
					for(int i = 0; i < gridView.Rows.Count; i++){
						gridView.Rows[i].HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
						gridView.Rows[i].HeaderCell.Value = (i + 1).ToString();
						gridView.Rows[i].Cells[0].Style.BackColor = cellEoptColor;
						gridView.Rows[i].Cells[1].Style.BackColor = cellEnatColor;
						gridView.Rows[i].Cells[0].ToolTipText = "Click to post the optimized structure to ChemSpace3D.";
						gridView.Rows[i].Cells[1].ToolTipText = "Click to post the native structure to ChemSpace3D.";
					}
				}
			}
		}
		/// <summary>
		/// Rows are resized first so that indexes 0 to countRows-1 exist. The cell order must match
		/// the designer's column order: Eopt, Enat, ΔE, Gradient, Converged, Found, Used.
		/// </summary>
		public void UpdateGridViewStructures(){
			if(structureOptimizer == null) return;
			if(!structureOptimizer.IsInitialized) return;
			DataGridView gridView = gridViewStructures;
			int countRows = structureOptimizer.CountStructures;
			SetCountGridViewRows(gridView, countRows);
			for(int i = 0; i < countRows; i++){
				gridView.Rows[i].Cells[0].Value = structureOptimizer.GetEnergy(i).ToString("F5");
				gridView.Rows[i].Cells[1].Value = structureOptimizer.GetEnergyNative(i).ToString("F5");
				gridView.Rows[i].Cells[2].Value = structureOptimizer.GetEnergyDelta(i).ToString("F5");
				gridView.Rows[i].Cells[3].Value = structureOptimizer.GetRmsGradient(i).ToString("F5");
				gridView.Rows[i].Cells[4].Value = structureOptimizer.GetConverged(i) ? "yes" : "NO";
				gridView.Rows[i].Cells[5].Value = structureOptimizer.GetFound(i).ToString();
				gridView.Rows[i].Cells[6].Value = structureOptimizer.GetUsed(i).ToString();
			}
			gridView.Update();
		}
		/// <summary>
		/// The lowest energy is shown with four decimals, while the grid uses five.
		/// </summary>
		public void UpdatePanelInfo(){
			if(structureOptimizer == null) return;
			if(!structureOptimizer.IsInitialized) return;
			labelCyclesDone.Text = structureOptimizer.CountCycles.ToString();
			labelLowestEnergy.Text = structureOptimizer.LowestEnergy.ToString("F4");
			labelTimeElapsed.Text = timeElapsed.ToString();
			labelConformers.Text = structureOptimizer.CountStructures.ToString();
			// Both exports need optimized structures.
			buttonExport.Enabled = buttonExportTable.Enabled = structureOptimizer.CountStructures > 0;
		}
		#endregion
		#region Export

		/// <summary>
		/// The exporter defaults to Hin format and a file name made from the molecular system name.
		/// A suffix is chosen from the exporter's export mode before the dialog opens. After OK,
		/// the structures returned by GetStructuresFromProcess(-1) are queued and exported, and the
		/// number written is reported.
		/// </summary>
		private void buttonExport_Click(object sender, EventArgs e){
			using(FrmConfigStructureExporter dialog = new FrmConfigStructureExporter()){
				StructureExporter structureExporter = new StructureExporter(structureOptimizer.MolecularMechanics);
				structureExporter.StructureExportFormat = StructureExportFormat.Hin;
				structureExporter.FileNameIdent = structureOptimizer.MolecularMechanics.MolecularModel.MolecularSystem.Name;
				switch(structureExporter.StructureExportMode){
					case StructureExportMode.Natives: structureExporter.FileNameSuffix = "Native"; break;
					case StructureExportMode.Optimizeds: structureExporter.FileNameSuffix = "Relaxed"; break;
					case StructureExportMode.NativesAndOptimizeds: structureExporter.FileNameSuffix = "Relaxed+Native"; break;
				}
				dialog.StructureExporter = structureExporter;
				dialog.Text = "Export Structures";
				dialog.Icon = this.ParentForm.Icon;
				if(dialog.ShowDialog() == DialogResult.OK){
					structureExporter.AddStructuresToProcess(structureOptimizer.GetStructuresFromProcess(-1));
					int count = structureExporter.Export();
					MessageBoxes.ShowInformation(this, count.ToString() + " structures exported to:\n" + structureExporter.TargetDirectory, this.ParentForm.Text);
				}
			}
		}
		/// <summary>
		/// Writes a header line from each column's ToString, then one line per row. The separator
		/// goes only between fields, so no line ends with it. The file is overwritten, not appended
		/// to.
		/// </summary>
		private void WriteDataTable(string path, DataTable datatable, char seperator){
			using(StreamWriter sw = new StreamWriter(path, false, System.Text.Encoding.Default)){
				int iColumn = datatable.Columns.Count;
				for(int i = 0; i < iColumn; i++){
					sw.Write(datatable.Columns[i]);
					if(i < iColumn - 1) sw.Write(seperator);
				}
				sw.Write(sw.NewLine);
				foreach(DataRow dr in datatable.Rows){
					for(int i = 0; i < iColumn; i++){
						sw.Write(dr[i].ToString());
						if(i < iColumn - 1) sw.Write(seperator);
					}
					sw.Write(sw.NewLine);
				}
			}
		}
		/// <summary>
		/// Same layout as WriteDataTable, but the header uses the grid's HeaderText. It calls
		/// ToString on every cell value, so it expects each row to have been filled by
		/// UpdateGridViewStructures; users cannot add rows to the grid.
		/// </summary>
		private void WriteEnergyTable(string path, DataGridView datatable, char seperator){
			using(StreamWriter sw = new StreamWriter(path, false, System.Text.Encoding.Default)){
				int iColumn = datatable.Columns.Count;
				for(int i = 0; i < iColumn; i++){
					sw.Write(datatable.Columns[i].HeaderText);
					if(i < iColumn - 1) sw.Write(seperator);
				}
				sw.Write(sw.NewLine);
				foreach(DataGridViewRow row in datatable.Rows){
					for(int i = 0; i < iColumn; i++){
						sw.Write(row.Cells[i].Value.ToString());
						if(i < iColumn - 1) sw.Write(seperator);
					}
					sw.Write(sw.NewLine);
				}
			}
		}
		/// <summary>
		/// Uses a semicolon separator, and only the rows currently in the grid are written.
		/// </summary>
		private void buttonExportTable_Click(object sender, EventArgs e){
			using(SaveFileDialog saveFileDialog = new SaveFileDialog()){
				saveFileDialog.Title = "Save Energy Table";
				saveFileDialog.Filter = "CSV-file (*.csv)|*.csv";
				if(saveFileDialog.ShowDialog() == DialogResult.OK){
					WriteEnergyTable(saveFileDialog.FileName, gridViewStructures, ';');
					MessageBoxes.ShowInformation("Energy table successfully exported to: " + saveFileDialog.FileName, "ChemSpaceExplorer3D");
				}
			}
		}
		#endregion
		#region Grid View Structures

		/// <summary>
		/// Both energy columns share one base color. CellMouseLeave restores it after the hover
		/// highlight.
		/// </summary>
		private static Color cellEoptColor = Color.LightSteelBlue;
		private static Color cellEnatColor = Color.LightSteelBlue;
		/// <summary>
		/// Column 0 makes the optimized structure current and column 1 the native one. Rows beyond
		/// CountStructures are ignored.
		/// </summary>
		private void gridViewStructures_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e){
			if(structureOptimizer == null) return;
			if(running) return;
			if(e.ColumnIndex == 0 || e.ColumnIndex == 1){
				int i = e.RowIndex;
				if(i < structureOptimizer.CountStructures){
					bool native = e.ColumnIndex == 1;
					structureOptimizer.SetCurrentStructure(i, native);
					if(SelectedStructureChanged != null) SelectedStructureChanged(this, new EventArgs());
				}
			}
		}
		/// <summary>
		/// Highlights the hovered energy cell. DoEvents lets the new color paint at once.
		/// </summary>
		private void gridViewStructures_CellMouseEnter(object sender, DataGridViewCellEventArgs e){
			if(structureOptimizer == null) return;
			if(running) return;
			if(e.ColumnIndex == 0 || e.ColumnIndex == 1){
				if(e.RowIndex >= 0){
					DataGridViewCell cell = gridViewStructures.Rows[e.RowIndex].Cells[e.ColumnIndex];
					cell.Style.BackColor = Color.Azure;
					Application.DoEvents();
				}
			}
		}
		/// <summary>
		/// Restores each column's base color; this must match the color set in
		/// SetCountGridViewRows.
		/// </summary>
		private void gridViewStructures_CellMouseLeave(object sender, DataGridViewCellEventArgs e){
			if(structureOptimizer == null) return;
			if(running) return;
			if(e.ColumnIndex == 0 || e.ColumnIndex == 1){
				if(e.RowIndex >= 0){
					DataGridViewCell cell = gridViewStructures.Rows[e.RowIndex].Cells[e.ColumnIndex];
					if(e.ColumnIndex == 0) cell.Style.BackColor = cellEoptColor;
					if(e.ColumnIndex == 1) cell.Style.BackColor = cellEnatColor;
					Application.DoEvents();
				}
			}
		}
		/// <summary>
		/// Selecting a whole row always makes its optimized structure current, never the native
		/// one.
		/// </summary>
		private void gridViewStructures_SelectionChanged(object sender, EventArgs e){
			if(structureOptimizer == null) return;
			if(running) return;
			if(gridViewStructures.SelectedRows.Count == 1){
				int rowIndex = gridViewStructures.SelectedRows[0].Index;
				if(rowIndex < structureOptimizer.CountStructures){
					structureOptimizer.SetCurrentStructure(rowIndex, false);
					if(SelectedStructureChanged != null) SelectedStructureChanged(this, new EventArgs());
				}
			}
		}
		#endregion
		#endregion

	}
}
