/*
 * Runs a genetic-algorithm structure search from a Windows Forms view and shows its progress.
 * Assigning StructureExplorer checks the object, subscribes to its change events, builds a tree of
 * the algorithm's parts whose node tags feed the property grid, and fills the status labels and
 * the structure grid. Run steps the explorer one cycle at a time on the UI thread and pumps
 * messages between cycles so that Stop can end the loop. It refreshes the views every
 * refreshPeriod cycles and once more at the end. Search-setting and population-size changes call
 * OnResetNeeded, while operator swaps only retarget the matching tree node's tag.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using Base;
using Chemistry;
using Evolution;

/*
 This class is the GUI for the problem specific reactor object [StructureExplorer].
 */
namespace Chemistry
{
	/// <summary>
	/// Summary description for StructureExplorerView.
	/// </summary>
	public class StructureExplorerViewGA : StructureExplorerView
	{
		/// <summary>
		/// These ids let ExtendedTreeNode.FindTreeNode locate nodes later. Termination condition
		/// nodes take 11, 12 and upward, so they stay clear of ids 1 to 10.
		/// </summary>
		private const int nodeIdStructureExplorerGA = 1;
		private const int nodeIdGeneticAlgorithm = 2;
		private const int nodeIdPopulation = 3;
		private const int nodeIdRecombination = 4;
		private const int nodeIdMutation = 5;
		private const int nodeIdSelection = 6;
		private const int nodeIdRateOfRecombination = 7;
		private const int nodeIdRateOfMutation = 8;
		private const int nodeIdRateOfSelection = 9;
		private const int nodeIdNiching = 10;
		private const int nodeIdTerminationCondition = 11;

		/// <summary>
		/// These are indices into modelTreeImageList. Their order matches the images keyed 0 to 10
		/// in InitializeComponent, so adding an image means changing both places.
		/// </summary>
		private const int imageIndexStructureExplorerGA = 0;
		private const int imageIndexGeneticAlgorithm = 1;
		private const int imageIndexPopulation = 2;
		private const int imageIndexRecombination = 3;
		private const int imageIndexMutation = 4;
		private const int imageIndexSelection = 5;
		private const int imageIndexRateOfRecombination = 6;
		private const int imageIndexRateOfMutation = 7;
		private const int imageIndexRateOfSelection = 8;
		private const int imageIndexNiching = 9;
		private const int imageIndexTerminationCondition = 10;

		private System.Windows.Forms.ImageList modelTreeImageList;
		private System.Windows.Forms.Panel panelModel;
		private System.Windows.Forms.Splitter splitterV;
		private System.Windows.Forms.Panel panelMain;
		private System.Windows.Forms.DataGridView gridViewStructures;
		private System.Windows.Forms.Panel panelInfo;
		private System.Windows.Forms.GroupBox groupBoxInfo;
		private System.Windows.Forms.Button buttonExport;
		private System.Windows.Forms.Label labelTextCyclesDone;
		private System.Windows.Forms.Label labelCyclesDone;
		private System.Windows.Forms.Label labelTimeElapsed;
		private System.Windows.Forms.Label labelTextLowestEnergy;
		private System.Windows.Forms.Label labelTextTimeElapsed;
		private System.Windows.Forms.Label labelLowestEnergy;
		private System.Windows.Forms.TreeView treeView;
		private System.Windows.Forms.PropertyGrid propertyGrid;
		private System.Windows.Forms.Splitter splitterH;
		private System.Windows.Forms.DataGridViewTextBoxColumn ColumnEnergy;
		private System.Windows.Forms.DataGridViewTextBoxColumn ColumnConformer;
		private System.Windows.Forms.DataGridViewTextBoxColumn ColumnFitness;

		/// <summary>
		/// Null until the StructureExplorer setter runs; Reset and Run return early while it is
		/// null.
		/// </summary>
		private StructureExplorerGA structureExplorer = null;

		/// <summary>
		/// True while Run's loop is active. Stop clears it, and Reset does nothing while it is set.
		/// </summary>
		private bool running = false;
		/// <summary>
		/// Cycles between view refreshes in Run; it must be nonzero or the modulo there throws.
		/// </summary>
		private int refreshPeriod = 10;

		/// <summary>
		/// The stopwatch times one refresh interval at a time, and each reading is added to
		/// timeElapsed. The total therefore builds up across runs until Reset clears it.
		/// </summary>
		private Stopwatch stopwatch = new Stopwatch();
		private TimeSpan timeElapsed = new TimeSpan();

		private System.ComponentModel.IContainer components = null;

		public StructureExplorerViewGA()
		{
			// This call is required by the Windows Form Designer.
			InitializeComponent();

			// Rows only mirror explorer state, so editing and multi-selection are off. Entering a
			// row picks the current structure through RowEnter.
			gridViewStructures.ReadOnly = true;
			gridViewStructures.MultiSelect = false;
			gridViewStructures.SelectionMode = DataGridViewSelectionMode.FullRowSelect;

			for (int i=0; i<gridViewStructures.Columns.Count; i++)
				gridViewStructures.Columns[i].HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;

			GuiHelpers.SetDoubleBuffered(gridViewStructures, true);

			//
			// Appearance
			//
			splitterH.BackColor = Color.FromArgb(214, 219, 233);
			splitterV.BackColor = Color.FromArgb(214, 219, 233);

			// Disable export button
			buttonExport.Enabled = false;
		}
		/// <summary>
		/// Rebuilds the tree from scratch for the current explorer and tags each node with the
		/// object the property grid shows when that node is selected. Returns the root, which is
		/// also selected and fully expanded.
		/// </summary>
		private TreeNode SetupModelTree()
		{
			// BeginUpdate and EndUpdate suppress repainting while the nodes are added.
			treeView.BeginUpdate();

			// Clearing also removes the placeholder root added in InitializeComponent.
			treeView.Nodes.Clear();

			ExtendedTreeNode explorerRoot = new ExtendedTreeNode(nodeIdStructureExplorerGA, "Structure Explorer");
			explorerRoot.Tag = structureExplorer;
			explorerRoot.ImageIndex = imageIndexStructureExplorerGA;
			explorerRoot.SelectedImageIndex = imageIndexStructureExplorerGA;

			//
			// Genetic algorithm
			//

			GeneticAlgorithm ga = structureExplorer.GeneticAlgorithm;

			ExtendedTreeNode gaRoot = new ExtendedTreeNode(nodeIdGeneticAlgorithm, ga.Name);
			gaRoot.Tag = ga;
			gaRoot.ImageIndex = imageIndexGeneticAlgorithm;
			gaRoot.SelectedImageIndex = imageIndexGeneticAlgorithm;

			explorerRoot.Nodes.Add(gaRoot);

			// Population
			ExtendedTreeNode gaPopulation = new ExtendedTreeNode(nodeIdPopulation, "Population");
			gaPopulation.Tag = ga.Population;
			gaPopulation.ImageIndex = imageIndexPopulation;
			gaPopulation.SelectedImageIndex = imageIndexPopulation;

			gaRoot.Nodes.Add(gaPopulation);

			// Recombination
			ExtendedTreeNode gaRecombination = new ExtendedTreeNode(nodeIdRecombination, "Recombination");
			gaRecombination.Tag = ga.Recombinator;
			gaRecombination.ImageIndex = imageIndexRecombination;
			gaRecombination.SelectedImageIndex = imageIndexRecombination;

			gaRoot.Nodes.Add(gaRecombination);

			ExtendedTreeNode gaRateOfRecombination = new ExtendedTreeNode(nodeIdRateOfRecombination, "Rate");
			gaRateOfRecombination.Tag = ga.RateOfRecombination;
			gaRateOfRecombination.ImageIndex = imageIndexRateOfRecombination;
			gaRateOfRecombination.SelectedImageIndex = imageIndexRateOfRecombination;

			gaRecombination.Nodes.Add(gaRateOfRecombination);

			// Mutation
			ExtendedTreeNode gaMutation = new ExtendedTreeNode(nodeIdMutation, "Mutation");
			gaMutation.Tag = ga.Mutator;
			gaMutation.ImageIndex = imageIndexMutation;
			gaMutation.SelectedImageIndex = imageIndexMutation;

			gaRoot.Nodes.Add(gaMutation);

			ExtendedTreeNode gaRateOfMutation = new ExtendedTreeNode(nodeIdRateOfMutation, "Rate");
			gaRateOfMutation.Tag = ga.RateOfMutation;
			gaRateOfMutation.ImageIndex = imageIndexRateOfMutation;
			gaRateOfMutation.SelectedImageIndex = imageIndexRateOfMutation;

			gaMutation.Nodes.Add(gaRateOfMutation);

			// Selection
			ExtendedTreeNode gaSelection = new ExtendedTreeNode(nodeIdSelection, "Selection");
			gaSelection.Tag = ga.Selector;
			gaSelection.ImageIndex = imageIndexSelection;
			gaSelection.SelectedImageIndex = imageIndexSelection;

			gaRoot.Nodes.Add(gaSelection);

			ExtendedTreeNode gaRateOfSelection = new ExtendedTreeNode(nodeIdRateOfSelection, "Rate");
			gaRateOfSelection.Tag = ga.RateOfSelection;
			gaRateOfSelection.ImageIndex = imageIndexRateOfSelection;
			gaRateOfSelection.SelectedImageIndex = imageIndexRateOfSelection;

			gaSelection.Nodes.Add(gaRateOfSelection);

			// Niching
			ExtendedTreeNode gaNiching = new ExtendedTreeNode(nodeIdNiching, "Niching");
			gaNiching.Tag = ga.NicheBuilder;
			gaNiching.ImageIndex = imageIndexNiching;
			gaNiching.SelectedImageIndex = imageIndexNiching;

			gaRoot.Nodes.Add(gaNiching);

			// Termination criteria
			for (int i=0; i<ga.CountTerminationConditions; i++)
			{
				// One node per termination condition. With three conditions the nodes are labelled
				// 1 to 3 and get ids 11, 12 and 13.
				TerminationCondition tc = ga.GetTerminationCondition(i);			

				ExtendedTreeNode gaTerminationCondition = new ExtendedTreeNode(nodeIdTerminationCondition+i, "Termination Condition " + (i+1));
				gaTerminationCondition.Tag = tc;
				gaTerminationCondition.ImageIndex = imageIndexTerminationCondition;
				gaTerminationCondition.SelectedImageIndex = imageIndexTerminationCondition;

				gaRoot.Nodes.Add(gaTerminationCondition);
			}

			treeView.Nodes.Add(explorerRoot);			

			GuiHelpers.SetTreeNodeBackColors(treeView.Nodes[0], treeView.BackColor);

			// Selecting the root raises AfterSelect, which puts the explorer itself into the
			// property grid.
			treeView.SelectedNode = treeView.Nodes[0];
			treeView.Nodes[0].ExpandAll();
			treeView.EndUpdate();

			return explorerRoot;
		}

		/// <summary>
		/// The property grid edits whatever object the selected node carries in its Tag.
		/// </summary>
		private void treeView_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{		
			propertyGrid.SelectedObject = e.Node.Tag;
		}

		//
		// Public properties
		//

		public override StructureExplorer StructureExplorer
		{
			get
			{
				return structureExplorer;
			}
			set
			{
				// Rejects null and any explorer that is not the GA type, because the tree and the
				// handlers read GeneticAlgorithm members.
				if (value == null)
					throw new ArgumentNullException("StructureExplorer");

				if ((value as StructureExplorerGA) == null)
					throw new ArgumentException("The specified structure explorer must be of type [StructureExplorerGA]", "StructureExplorer");

				// Assigning the same instance again does nothing, so its handlers are not
				// subscribed twice. The field is set before SetupModelTree and UpdateViews, which
				// both read it.
				if (structureExplorer != value)
				{
					// Wipe any existing reactor
					structureExplorer = value as StructureExplorerGA;

					//
					// Attach listeners
					//

					// Genetic algorithm
					structureExplorer.EncodeTorsionsChanged +=new EventHandler(StructureExplorer_EncodeTorsionsChanged);
					// The encoding, increment, raster and range events all lead to OnResetNeeded.
					// The ligand energy scale and distance mode handlers are empty.
					structureExplorer.TorsionalIncrementChanged +=new EventHandler(StructureExplorer_TorsionalIncrementChanged);
					structureExplorer.RotationalIncrementChanged +=new EventHandler(StructureExplorer_RotationalIncrementChanged);
					structureExplorer.TranslationalIncrementChanged +=new EventHandler(StructureExplorer_TranslationalIncrementChanged);
					structureExplorer.TranslationalRangeChanged +=new EventHandler(StructureExplorer_TranslationalRangeChanged);

					structureExplorer.StretchingCoordinateRasterChanged +=new EventHandler(StructureExplorer_StretchingCoordinateRasterChanged);
					structureExplorer.FoldingCoordinateRasterChanged +=new EventHandler(StructureExplorer_FoldingCoordinateRasterChanged);
					structureExplorer.TorsionCoordinateRasterChanged +=new EventHandler(StructureExplorer_TorsionCoordinateRasterChanged);

					structureExplorer.LigandEnergyScaleChanged +=new EventHandler(StructureExplorer_LigandEnergyScaleChanged);

					structureExplorer.DistanceCalculationModeChanged +=new EventHandler(StructureExplorer_DistanceCalculationModeChanged);

					// Operator changes retarget the matching tree node, and a population size
					// change requests a reset.
					structureExplorer.GeneticAlgorithm.MutationOperatorChanged+=new EventHandler(GeneticAlgorithm_MutationOperatorChanged);
					structureExplorer.GeneticAlgorithm.RecombinationOperatorChanged+=new EventHandler(GeneticAlgorithm_RecombinationOperatorChanged);
					structureExplorer.GeneticAlgorithm.SelectionOperatorChanged+=new EventHandler(GeneticAlgorithm_SelectionOperatorChanged);
					structureExplorer.GeneticAlgorithm.NicheBuildingChanged+=new System.EventHandler(GeneticAlgorithm_NicheBuildingChanged);
					structureExplorer.GeneticAlgorithm.Population.SizeChanged+=new EventHandler(Population_SizeChanged);

					//
					// Set up model tree
					//
					SetupModelTree();
					// Fills the labels and grid at once if the new explorer is already
					// initialized; otherwise both are left as they are.
					UpdateViews();
				}
			}
		}
		public override void Stop()
		{
			// Only clears the flag. Run sees it after its current cycle and message pump have
			// finished.
			running = false;
		}
		public override void Reset()
		{
			if (structureExplorer == null)
				return;

			// A reset during a run is ignored. Otherwise the explorer, the timer and the
			// accumulated time are all cleared before the views refresh.
			if (!running)
			{
				structureExplorer.Reset();
				
				stopwatch.Reset();
				timeElapsed = new TimeSpan();
				UpdateViews();
			}
		}

		public override void Run()
		{
			if (structureExplorer == null)
				return;

			// A second Run call arriving through Application.DoEvents returns here, so the loop is
			// never entered twice.
			if (running)
				return;

			running = true;
			stopwatch.Reset();
			stopwatch.Start();

			// Counts only this run's cycles, for refresh timing; the cycle total on screen comes
			// from the explorer.
			int currentCycle = 0;
			while (running)
			{
				bool shouldRun = structureExplorer.DoNextCycle();
				currentCycle++;

				// With refreshPeriod 10, a run that ends after 25 cycles refreshes at cycles 10
				// and 20, then once more after the loop.
				if (currentCycle % refreshPeriod == 0)
				{
					// The stopwatch is paused while the views update, so refresh time is left out
					// of timeElapsed.
					stopwatch.Stop();

					timeElapsed = timeElapsed.Add(stopwatch.Elapsed);

					UpdateViews();
					stopwatch.Reset();
					stopwatch.Start();
				}

				// Handles pending UI messages so the form stays responsive and a Stop click can
				// clear running.
				Application.DoEvents();

				// Keeps running false if Stop was called during DoEvents. Otherwise the loop goes
				// on only while DoNextCycle returned true.
				running = running ? shouldRun : false;
			}

			// Adds the time since the last refresh, so the total covers the whole run.
			stopwatch.Stop();
			timeElapsed = timeElapsed.Add(stopwatch.Elapsed);

			UpdateViews();

			stopwatch.Reset();
			running = false;
		}
		public override void UpdateViews()
		{
			UpdatePanelInfo();
			UpdateGridViewStructures();
		}
		//
		// Private methods
		//
		private static void SetCountGridViewRows(DataGridView gridView, int countRows)
		{
			// Makes the grid hold exactly countRows rows. Growing appends rows: going from 5 to 8
			// adds 3. Shrinking clears and re-adds: going from 8 to 5 leaves 5 fresh rows. Row
			// headers are then renumbered 1 to n. For zero rows the grid is simply cleared.
			if (gridView.Rows.Count == countRows)
				return;

			if (countRows == 0)
				gridView.Rows.Clear();
			else
			{
				int diff = gridView.Rows.Count - countRows;

				if (diff < 0)
					gridView.Rows.Add(Math.Abs(diff));

				if (diff > 0)
				{
					gridView.Rows.Clear();
					gridView.Rows.Add(countRows);
				}
	
				for (int i=0; i<gridView.Rows.Count; i++)
				{
					gridView.Rows[i].HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
					gridView.Rows[i].HeaderCell.Value = (i+1).ToString();
				}
			}
		}

		/// <summary>
		/// Shows the explorer's cycle count, its lowest energy to four decimals and the accumulated
		/// time, then enables export. Nothing changes until the explorer is initialized.
		/// </summary>
		public void UpdatePanelInfo()
		{
			if (structureExplorer != null)
			{
				if (structureExplorer.IsInitialized)
				{
					labelCyclesDone.Text = structureExplorer.CountCycles.ToString();
					labelLowestEnergy.Text = structureExplorer.LowestEnergy.ToString("F4");
					labelTimeElapsed.Text = timeElapsed.ToString();
					buttonExport.Enabled = true;
				}
			}
		}

		/// <summary>
		/// Sizes the grid to the explorer's structure count and fills each row with its energy to
		/// five decimals and a + or - conformer mark.
		/// </summary>
		public void UpdateGridViewStructures()
		{
			if (structureExplorer != null)
			{
				if (structureExplorer.IsInitialized)
				{
					DataGridView dgv = gridViewStructures;

					int countStructures = structureExplorer.CountStructures;

					SetCountGridViewRows(dgv, countStructures);

					for (int i=0; i<countStructures; i++)
					{
						dgv.Rows[i].Cells[0].Value = structureExplorer.GetEnergy(i).ToString("F5");
						dgv.Rows[i].Cells[1].Value = structureExplorer.IsPotentialConformer(i) ? "+" : "-";
					}

					// Update repaints the grid immediately, because Run keeps the UI thread busy
					// between refreshes.
					dgv.Update();
				}
			}
		}

		//
		// Button event handlers
		//

		private void buttonExport_Click(object sender, System.EventArgs e)
		{
			// Sets up an exporter in SDF format, named after the molecular system with a Raw
			// suffix. If the dialog returns OK, up to 100 structures are taken from the explorer
			// and written out. The count written and the target directory are then reported.
			using (FrmConfigStructureExporter frmConfig = new FrmConfigStructureExporter())
			{
				StructureExporter structureExporter = new StructureExporter(structureExplorer.MolecularMechanics);
				structureExporter.StructureExportFormat = StructureExportFormat.Sdf;
				structureExporter.FileNameIdent = structureExplorer.MolecularMechanics.MolecularModel.MolecularSystem.Name;
				structureExporter.FileNameSuffix = "Raw";

				
				frmConfig.StructureExporter = structureExporter;				
				frmConfig.Text = "Export Structures";
				frmConfig.Icon = ParentForm.Icon;

				if (frmConfig.ShowDialog() == DialogResult.OK)
				{
					int maxCount = 100;
					structureExporter.AddStructuresToProcess(structureExplorer.GetStructuresFromProcess(maxCount));
					int countStructures = structureExporter.Export();

					MessageBoxes.ShowInformation(this, countStructures.ToString() + " structures exported to:\n" + structureExporter.TargetDirectory, ParentForm.Text);
				}
			}
		}

		private void gridViewStructures_RowEnter(object sender, System.Windows.Forms.DataGridViewCellEventArgs e)
		{
			// Only a row index below the explorer's structure count selects a structure and raises
			// OnSelectedStructureChanged.
			int rowIndex = e.RowIndex;

			if (rowIndex < structureExplorer.CountStructures)
			{
				structureExplorer.SetCurrentStructure(rowIndex);
				OnSelectedStructureChanged();
			}
		}

		//
		// Event listners
		//
		private void GeneticAlgorithm_MutationOperatorChanged(object sender, EventArgs e)
		{
			// Update treeview
			ExtendedTreeNode node = ExtendedTreeNode.FindTreeNode(treeView.Nodes[0] as ExtendedTreeNode, nodeIdMutation);

			// Finds the node by its fixed id under the root built by SetupModelTree and points it
			// at the new mutator, so the property grid shows the new mutator the next time the
			// node is selected.
			node.Tag = structureExplorer.GeneticAlgorithm.Mutator;
		}
		private void GeneticAlgorithm_RecombinationOperatorChanged(object sender, EventArgs e)
		{
			// Update treeview
			ExtendedTreeNode node = ExtendedTreeNode.FindTreeNode(treeView.Nodes[0] as ExtendedTreeNode, nodeIdRecombination);

			// Same lookup for the recombination node, now tagged with the new recombinator.
			node.Tag = structureExplorer.GeneticAlgorithm.Recombinator;
		}
		private void GeneticAlgorithm_SelectionOperatorChanged(object sender, EventArgs e)
		{
			// Update treeview
			ExtendedTreeNode node = ExtendedTreeNode.FindTreeNode(treeView.Nodes[0] as ExtendedTreeNode, nodeIdSelection);

			// Same lookup for the selection node, now tagged with the new selector.
			node.Tag = structureExplorer.GeneticAlgorithm.Selector;
		}
		private void GeneticAlgorithm_NicheBuildingChanged(object sender, EventArgs e)
		{
			// Update treeview
			ExtendedTreeNode node = ExtendedTreeNode.FindTreeNode(treeView.Nodes[0] as ExtendedTreeNode, nodeIdNiching);

			// Same lookup for the niching node, now tagged with the new niche builder.
			node.Tag = structureExplorer.GeneticAlgorithm.NicheBuilder;
		}
		private void Population_SizeChanged(object sender, EventArgs e)
		{
			// Forwards to OnResetNeeded, as the search-setting handlers below do.
			OnResetNeeded();
		}

		private void StructureExplorer_EncodeTorsionsChanged(object sender, System.EventArgs e)
		{
			OnResetNeeded();
		}
		private void StructureExplorer_TorsionalIncrementChanged(object sender, System.EventArgs e)
		{
			OnResetNeeded();
		}
		private void StructureExplorer_FoldingCoordinateRasterChanged(object sender, System.EventArgs e)
		{
			OnResetNeeded();
		}
		private void StructureExplorer_StretchingCoordinateRasterChanged(object sender, System.EventArgs e)
		{
			OnResetNeeded();
		}
		private void StructureExplorer_TorsionCoordinateRasterChanged(object sender, System.EventArgs e)
		{
			OnResetNeeded();
		}
		private void StructureExplorer_RotationalIncrementChanged(object sender, System.EventArgs e)
		{
			OnResetNeeded();
		}
		private void StructureExplorer_TranslationalIncrementChanged(object sender, System.EventArgs e)
		{
			OnResetNeeded();
		}
		private void StructureExplorer_TranslationalRangeChanged(object sender, System.EventArgs e)
		{
			OnResetNeeded();
		}
		private void StructureExplorer_LigandEnergyScaleChanged(object sender, System.EventArgs e)
		{
		}
		private void StructureExplorer_DistanceCalculationModeChanged(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// Disposes the components container, which owns the tree's image list, before the base
		/// class disposes.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// This method is required for Windows Forms designer support.
		/// Do not change the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StructureExplorerViewGA));
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.TreeNode treeNode1 = new System.Windows.Forms.TreeNode("Structure Explorer");
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
			System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
			this.modelTreeImageList = new System.Windows.Forms.ImageList(this.components);
			this.panelMain = new System.Windows.Forms.Panel();
			this.gridViewStructures = new System.Windows.Forms.DataGridView();
			this.panelInfo = new System.Windows.Forms.Panel();
			this.groupBoxInfo = new System.Windows.Forms.GroupBox();
			this.buttonExport = new System.Windows.Forms.Button();
			this.labelTextCyclesDone = new System.Windows.Forms.Label();
			this.labelCyclesDone = new System.Windows.Forms.Label();
			this.labelTimeElapsed = new System.Windows.Forms.Label();
			this.labelTextLowestEnergy = new System.Windows.Forms.Label();
			this.labelTextTimeElapsed = new System.Windows.Forms.Label();
			this.labelLowestEnergy = new System.Windows.Forms.Label();
			this.splitterV = new System.Windows.Forms.Splitter();
			this.panelModel = new System.Windows.Forms.Panel();
			this.propertyGrid = new System.Windows.Forms.PropertyGrid();
			this.splitterH = new System.Windows.Forms.Splitter();
			this.treeView = new System.Windows.Forms.TreeView();
			this.ColumnEnergy = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.ColumnConformer = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.ColumnFitness = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.panelMain.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.gridViewStructures)).BeginInit();
			this.panelInfo.SuspendLayout();
			this.groupBoxInfo.SuspendLayout();
			this.panelModel.SuspendLayout();
			this.SuspendLayout();
			// 
			// modelTreeImageList
			// 
			this.modelTreeImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("modelTreeImageList.ImageStream")));
			this.modelTreeImageList.TransparentColor = System.Drawing.Color.Transparent;
			this.modelTreeImageList.Images.SetKeyName(0, "EnergyIndexed24x24.png");
			this.modelTreeImageList.Images.SetKeyName(1, "GA24x24.png");
			this.modelTreeImageList.Images.SetKeyName(2, "SumGenoTypesIndexed24x24.png");
			this.modelTreeImageList.Images.SetKeyName(3, "Recombination24x24.png");
			this.modelTreeImageList.Images.SetKeyName(4, "Mutation24x24.png");
			this.modelTreeImageList.Images.SetKeyName(5, "Selection24x24.png");
			this.modelTreeImageList.Images.SetKeyName(6, "RateRecombination24x24.png");
			this.modelTreeImageList.Images.SetKeyName(7, "RateMutation24x24.png");
			this.modelTreeImageList.Images.SetKeyName(8, "RateSelection24x24.png");
			this.modelTreeImageList.Images.SetKeyName(9, "Niching24x24.png");
			this.modelTreeImageList.Images.SetKeyName(10, "TerminationCondition24x24.png");
			// 
			// panelMain
			// 
			this.panelMain.Controls.Add(this.gridViewStructures);
			this.panelMain.Controls.Add(this.panelInfo);
			this.panelMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelMain.Location = new System.Drawing.Point(0, 0);
			this.panelMain.Name = "panelMain";
			this.panelMain.Size = new System.Drawing.Size(597, 600);
			this.panelMain.TabIndex = 6;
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
																			   this.ColumnEnergy,
																			   this.ColumnConformer,
																			   this.ColumnFitness});
			this.gridViewStructures.Dock = System.Windows.Forms.DockStyle.Fill;
			this.gridViewStructures.Location = new System.Drawing.Point(0, 130);
			this.gridViewStructures.Name = "gridViewStructures";
			this.gridViewStructures.RowHeadersWidth = 50;
			this.gridViewStructures.Size = new System.Drawing.Size(597, 470);
			this.gridViewStructures.TabIndex = 1;
			this.gridViewStructures.RowEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.gridViewStructures_RowEnter);
			// 
			// panelInfo
			// 
			this.panelInfo.BackColor = System.Drawing.SystemColors.Control;
			this.panelInfo.Controls.Add(this.groupBoxInfo);
			this.panelInfo.Dock = System.Windows.Forms.DockStyle.Top;
			this.panelInfo.Location = new System.Drawing.Point(0, 0);
			this.panelInfo.Name = "panelInfo";
			this.panelInfo.Padding = new System.Windows.Forms.Padding(3);
			this.panelInfo.Size = new System.Drawing.Size(597, 130);
			this.panelInfo.TabIndex = 0;
			// 
			// groupBoxInfo
			// 
			this.groupBoxInfo.BackColor = System.Drawing.Color.Transparent;
			this.groupBoxInfo.Controls.Add(this.buttonExport);
			this.groupBoxInfo.Controls.Add(this.labelTextCyclesDone);
			this.groupBoxInfo.Controls.Add(this.labelCyclesDone);
			this.groupBoxInfo.Controls.Add(this.labelTimeElapsed);
			this.groupBoxInfo.Controls.Add(this.labelTextLowestEnergy);
			this.groupBoxInfo.Controls.Add(this.labelTextTimeElapsed);
			this.groupBoxInfo.Controls.Add(this.labelLowestEnergy);
			this.groupBoxInfo.Dock = System.Windows.Forms.DockStyle.Fill;
			this.groupBoxInfo.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.groupBoxInfo.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.groupBoxInfo.ForeColor = System.Drawing.SystemColors.ControlText;
			this.groupBoxInfo.Location = new System.Drawing.Point(3, 3);
			this.groupBoxInfo.Name = "groupBoxInfo";
			this.groupBoxInfo.Size = new System.Drawing.Size(591, 124);
			this.groupBoxInfo.TabIndex = 12;
			this.groupBoxInfo.TabStop = false;
			this.groupBoxInfo.Text = "Status";
			// 
			// buttonExport
			// 
			this.buttonExport.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonExport.Location = new System.Drawing.Point(465, 95);
			this.buttonExport.Name = "buttonExport";
			this.buttonExport.Size = new System.Drawing.Size(120, 23);
			this.buttonExport.TabIndex = 21;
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
			this.labelTextCyclesDone.TabIndex = 6;
			this.labelTextCyclesDone.Text = "Cycles done:";
			this.labelTextCyclesDone.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// labelCyclesDone
			// 
			this.labelCyclesDone.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelCyclesDone.ForeColor = System.Drawing.SystemColors.ControlText;
			this.labelCyclesDone.Location = new System.Drawing.Point(122, 22);
			this.labelCyclesDone.Name = "labelCyclesDone";
			this.labelCyclesDone.Size = new System.Drawing.Size(100, 23);
			this.labelCyclesDone.TabIndex = 7;
			this.labelCyclesDone.Text = "0";
			this.labelCyclesDone.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// labelTimeElapsed
			// 
			this.labelTimeElapsed.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelTimeElapsed.ForeColor = System.Drawing.SystemColors.ControlText;
			this.labelTimeElapsed.Location = new System.Drawing.Point(122, 68);
			this.labelTimeElapsed.Name = "labelTimeElapsed";
			this.labelTimeElapsed.Size = new System.Drawing.Size(100, 23);
			this.labelTimeElapsed.TabIndex = 11;
			this.labelTimeElapsed.Text = "0";
			this.labelTimeElapsed.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// labelTextLowestEnergy
			// 
			this.labelTextLowestEnergy.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelTextLowestEnergy.ForeColor = System.Drawing.SystemColors.ControlText;
			this.labelTextLowestEnergy.Location = new System.Drawing.Point(6, 45);
			this.labelTextLowestEnergy.Name = "labelTextLowestEnergy";
			this.labelTextLowestEnergy.Size = new System.Drawing.Size(110, 23);
			this.labelTextLowestEnergy.TabIndex = 8;
			this.labelTextLowestEnergy.Text = "Lowest energy:";
			this.labelTextLowestEnergy.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// labelTextTimeElapsed
			// 
			this.labelTextTimeElapsed.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelTextTimeElapsed.ForeColor = System.Drawing.SystemColors.ControlText;
			this.labelTextTimeElapsed.Location = new System.Drawing.Point(6, 68);
			this.labelTextTimeElapsed.Name = "labelTextTimeElapsed";
			this.labelTextTimeElapsed.Size = new System.Drawing.Size(110, 23);
			this.labelTextTimeElapsed.TabIndex = 10;
			this.labelTextTimeElapsed.Text = "Time elapsed:";
			this.labelTextTimeElapsed.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// labelLowestEnergy
			// 
			this.labelLowestEnergy.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.labelLowestEnergy.ForeColor = System.Drawing.SystemColors.ControlText;
			this.labelLowestEnergy.Location = new System.Drawing.Point(122, 45);
			this.labelLowestEnergy.Name = "labelLowestEnergy";
			this.labelLowestEnergy.Size = new System.Drawing.Size(100, 23);
			this.labelLowestEnergy.TabIndex = 9;
			this.labelLowestEnergy.Text = "0";
			this.labelLowestEnergy.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// splitterV
			// 
			this.splitterV.Dock = System.Windows.Forms.DockStyle.Right;
			this.splitterV.Location = new System.Drawing.Point(597, 0);
			this.splitterV.Name = "splitterV";
			this.splitterV.Size = new System.Drawing.Size(3, 600);
			this.splitterV.TabIndex = 5;
			this.splitterV.TabStop = false;
			// 
			// panelModel
			// 
			this.panelModel.Controls.Add(this.propertyGrid);
			this.panelModel.Controls.Add(this.splitterH);
			this.panelModel.Controls.Add(this.treeView);
			this.panelModel.Dock = System.Windows.Forms.DockStyle.Right;
			this.panelModel.Location = new System.Drawing.Point(600, 0);
			this.panelModel.Name = "panelModel";
			this.panelModel.Size = new System.Drawing.Size(200, 600);
			this.panelModel.TabIndex = 4;
			// 
			// propertyGrid
			// 
			this.propertyGrid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.propertyGrid.Location = new System.Drawing.Point(0, 353);
			this.propertyGrid.Name = "propertyGrid";
			this.propertyGrid.Size = new System.Drawing.Size(200, 247);
			this.propertyGrid.TabIndex = 18;
			// 
			// splitterH
			// 
			this.splitterH.Cursor = System.Windows.Forms.Cursors.HSplit;
			this.splitterH.Dock = System.Windows.Forms.DockStyle.Top;
			this.splitterH.Location = new System.Drawing.Point(0, 350);
			this.splitterH.Name = "splitterH";
			this.splitterH.Size = new System.Drawing.Size(200, 3);
			this.splitterH.TabIndex = 17;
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
			treeNode1.Name = "NodeRoot";
			treeNode1.Text = "Structure Explorer";
			this.treeView.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
																		treeNode1});
			this.treeView.SelectedImageIndex = 0;
			this.treeView.Size = new System.Drawing.Size(200, 350);
			this.treeView.TabIndex = 14;
			this.treeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeView_AfterSelect);
			// 
			// ColumnEnergy
			// 
			dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
			this.ColumnEnergy.DefaultCellStyle = dataGridViewCellStyle2;
			this.ColumnEnergy.HeaderText = "E [kcal/mol]";
			this.ColumnEnergy.Name = "ColumnEnergy";
			this.ColumnEnergy.ReadOnly = true;
			this.ColumnEnergy.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			this.ColumnEnergy.ToolTipText = "Energy of the trial structure";
			// 
			// ColumnConformer
			// 
			dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
			this.ColumnConformer.DefaultCellStyle = dataGridViewCellStyle4;
			this.ColumnConformer.HeaderText = "Conformer";
			this.ColumnConformer.Name = "ColumnConformer";
			this.ColumnConformer.ReadOnly = true;
			this.ColumnConformer.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			this.ColumnConformer.ToolTipText = "Potential conformers (marked with *)";
			// 
			// ColumnFitness
			// 
			dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
			this.ColumnFitness.DefaultCellStyle = dataGridViewCellStyle3;
			this.ColumnFitness.HeaderText = "Fitness";
			this.ColumnFitness.Name = "ColumnFitness";
			this.ColumnFitness.ReadOnly = true;
			this.ColumnFitness.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			this.ColumnFitness.ToolTipText = "The fitness calculated by the Genetic Algorithm";
			// 
			// StructureExplorerViewGA
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.panelMain);
			this.Controls.Add(this.splitterV);
			this.Controls.Add(this.panelModel);
			this.Name = "StructureExplorerViewGA";
			this.Size = new System.Drawing.Size(800, 600);
			this.panelMain.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.gridViewStructures)).EndInit();
			this.panelInfo.ResumeLayout(false);
			this.groupBoxInfo.ResumeLayout(false);
			this.panelModel.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
