/*
 * Runs a three-tab window in which a structure explorer (random search or genetic algorithm) and a
 * structure optimizer work either on their own or in turns inside a search loop. Initialize builds
 * both views around one shared IMolecularMechanics, wires their events and sets the cycle range.
 * It must be called before any toolbar handler, because every handler uses the views. Three
 * running flags keep the explorer and optimizer apart, and EnableGui turns the flags into button
 * and tab states after each change. Structures pass from explorer to optimizer when the optimizer
 * starts, and back to the explorer on each explorer reset.
 */
#region Using Directives

using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing.Imaging;
using System.Windows.Forms;
using Base;

#endregion

namespace Chemistry
{
	public partial class FrmChemSpaceExplorer3D : Form
	{
		#region Events	
		
		/// <summary>
		/// Each pair is raised around a single Run call with this form as sender; the search pair
		/// brackets the whole search loop.
		/// </summary>
		public event EventHandler StructureExplorerStart;
		public event EventHandler StructureExplorerStop;
		public event EventHandler StructureOptimizerStart;
		public event EventHandler StructureOptimizerStop;
		public event EventHandler StructureSearchStart;
		public event EventHandler StructureSearchStop;
				
		#endregion
		
		#region Fields
		
		/// <summary>
		/// Shared by the explorer, the optimizer and the energy calculations in
		/// SelectedStructureChanged; it is null until Initialize.
		/// </summary>
		IMolecularMechanics molecularMechanics = null;
				
		/// <summary>
		/// Holds the cursor saved by ShowCursor; a non-null value means a wait cursor is showing
		/// and still has to be restored.
		/// </summary>
		Cursor prevCursor = null;				

		private StructureExplorerView structureExplorerView = null;
		private StructureOptimizerView structureOptimizerView = null;
		
		/// <summary>
		/// Explorer and optimizer never run together through these methods: each Run, Stop and
		/// Reset of one stage returns early while the other stage's flag is set.
		/// </summary>
		bool structureExplorerRunning = false;
		bool structureOptimizerRunning = false;

		bool structureSearchRunning = false;
		/// <summary>
		/// Completed search cycles. The count persists between search runs and is set back to 0
		/// only by ResetStructureSearch; the cycle control can lower it.
		/// </summary>
		int countStructureSearchCycles = 0;
		/// <summary>
		/// This default of 100 holds only until Initialize sets the limit from the cycle control.
		/// </summary>
		int maxStructureSearchCycles = 100;
		
		/// <summary>
		/// True when the next optimizer run should take fresh structures from the explorer.
		/// Explorer runs and resets and optimizer resets set it; supplying clears it, so repeated
		/// optimizer runs keep refining the same set.
		/// </summary>
		bool canSupplyStructuresToOptimizer = true;
		
		#endregion

		#region Constructor

		public FrmChemSpaceExplorer3D()
		{
			InitializeComponent();			
		}
		
		#endregion
		
		#region Properties
		
		public IMolecularMechanics MolecularMechanics
		{
			get {return molecularMechanics;}
		}
		
		#endregion

		#region Methods
		
		/// <summary>
		/// Pairs a view with an explorer of the matching algorithm. Any other explorer type leaves
		/// the view null, and Initialize would then fail when it sets Dock.
		/// </summary>
		private static StructureExplorerView CreateStructureExplorerView(
			StructureExplorationType structureExplorationType, 
			StructureExplorerType structureExplorerType, 
			IMolecularMechanics molecularMechanics)
		{
			StructureExplorerView view = null;				
			switch (structureExplorerType)
			{
				case StructureExplorerType.RandomSearch:
					view = new StructureExplorerViewRS();
					StructureExplorerRS rs = new StructureExplorerRS(molecularMechanics, structureExplorationType);								
					view.StructureExplorer = rs;
					break;
				case StructureExplorerType.GeneticAlgorithm:
					view = new StructureExplorerViewGA();							
					StructureExplorerGA ga = new StructureExplorerGA(molecularMechanics, structureExplorationType);								
					view.StructureExplorer = ga;
					break;
			}
			return view;
		}
		
		/// <summary>
		/// Each call adds new views to the tabs and hooks new handlers, so the form expects to be
		/// initialized only once.
		/// </summary>
		public void Initialize(IMolecularMechanics molecularMechanics, 
			StructureExplorationType structureExplorationType, StructureExplorerType structureExplorerType)
		{
			this.molecularMechanics = molecularMechanics;
			
			structureExplorerView = CreateStructureExplorerView(
				structureExplorationType, structureExplorerType, molecularMechanics);
			structureExplorerView.Dock = DockStyle.Fill;
			tabPageStructureExplorer.Controls.Add(structureExplorerView);
										
			structureOptimizerView = new StructureOptimizerView();						
			structureOptimizerView.StructureOptimizer = new StructureOptimizerChemSpace3D(molecularMechanics);
			structureOptimizerView.Dock = DockStyle.Fill;
			tabPageStructureOptimizer.Controls.Add(structureOptimizerView);
				
			structureExplorerView.SelectedStructureChanged += 
				new EventHandler(StructureExplorerView_SelectedStructureChanged);
			structureOptimizerView.SelectedStructureChanged += 
				new EventHandler(StructureOptimizerView_SelectedStructureChanged);
				
			structureExplorerView.ResetNeeded += 
				new EventHandler(StructureExplorerView_ResetNeeded);
			
			// Random search counts cycles in steps of 500 from 500 to 50000; the genetic algorithm
			// counts 1 to 50 with a default of 10. Setting Value also raises ValueChanged, which
			// stores the same limit.
			if (structureExplorationType == StructureExplorationType.ConformationalSearch)
			{
				if (structureExplorerType == StructureExplorerType.RandomSearch)
				{
					numericUpDownMaxIterationCycles.Minimum = 500;
					numericUpDownMaxIterationCycles.Maximum = 50000;
					numericUpDownMaxIterationCycles.Increment = 500;
					numericUpDownMaxIterationCycles.Value = 500;
					maxStructureSearchCycles = 500;
				}
				if (structureExplorerType == StructureExplorerType.GeneticAlgorithm)
				{
					numericUpDownMaxIterationCycles.Minimum = 1;
					numericUpDownMaxIterationCycles.Maximum = 50;
					numericUpDownMaxIterationCycles.Increment = 1;
					numericUpDownMaxIterationCycles.Value = 10;
					maxStructureSearchCycles = 10;
				}
			}
			else
			{
				// For docking, the limit comes from the control's current value after the new
				// minimum has clamped it, so a control still at its initial 0 becomes 1 and allows
				// one cycle.
				numericUpDownMaxIterationCycles.Minimum = 1;
				numericUpDownMaxIterationCycles.Maximum = 50;
				maxStructureSearchCycles = (int)numericUpDownMaxIterationCycles.Value;
				numericUpDownMaxIterationCycles.Increment = 500;
			}
			
			EnableGui();
		}
		
		/// <summary>
		/// Closing is refused without a prompt while any stage or search is running; otherwise the
		/// user has to confirm.
		/// </summary>
		private void FrmChemSpaceExplorer3D_FormClosing(object sender, FormClosingEventArgs e)
		{
			bool canClose = (!structureExplorerRunning && !structureOptimizerRunning && !structureSearchRunning);
			if (canClose)
			{
				if (MessageBoxes.ShowQuestion(this, 
					"Do you really want to close ChemSpaceExplorer3D", this.Text) == DialogResult.No)
				{	
					canClose = false;
				}
			}
			e.Cancel = ! canClose;
		}

		private void StructureExplorerView_ResetNeeded(object sender, EventArgs e)
		{
			ResetStructureExplorer();
		}
		
		/// <summary>
		/// Maps the tab index straight onto View. The search tab (index 2) has no member, so the
		/// selection switch ignores it. The setter writes only on a real change, which avoids a
		/// redundant SelectedIndexChanged.
		/// </summary>
		[Browsable(false)]
		private View ActiveView
		{
			get { return (View)tabControl.SelectedIndex; }
			set
			{
				if (tabControl.SelectedIndex != (int)value)
					tabControl.SelectedIndex = (int)value;
			}
		}
						
		/// <summary>
		/// Refreshes only the view that has just become visible.
		/// </summary>
		private void tabControl_SelectedIndexChanged(object sender, EventArgs e)
		{
			switch (ActiveView)
			{
				case View.StructureExplorer: UpdateExplorerViews(); break;				
				case View.StructureOptimizer : UpdateOptimizerViews(); break;
			}
		}
		
		private void UpdateOptimizerViews()
		{
			structureOptimizerView.UpdateViews();						
		}
		
		private void UpdateExplorerViews()
		{
			structureExplorerView.UpdateViews();						
		}
		
		private void StructureExplorerView_SelectedStructureChanged(object sender, EventArgs e)
		{
			SelectedStructureChanged();
		}

		private void StructureOptimizerView_SelectedStructureChanged(object sender, EventArgs e)
		{
			SelectedStructureChanged();
		}
		
		/// <summary>
		/// The exploration type is always read from the explorer, even when the selection changed
		/// in the optimizer. The calculation runs on the shared molecularMechanics instance, and
		/// exploration types not listed here trigger nothing.
		/// </summary>
		private void SelectedStructureChanged()
		{
			// A conformer shows its total energy; a docked ligand its ligand-target energy.
			switch (structureExplorerView.StructureExplorer.StructureExplorationType)
			{
				case StructureExplorationType.ConformationalSearch:
					molecularMechanics.Perform(MolecularMechanicsCalculation.TotalEnergy);
					break;
				case StructureExplorationType.DockingRigidLigand :
				case StructureExplorationType.DockingFlexibleLigand :
				case StructureExplorationType.DockingFlexibleLigandFixed :
					molecularMechanics.Perform(MolecularMechanicsCalculation.LigandTargetEnergy);
					break;
			}
		}
		
		/// <summary>
		/// Optimizer results are pulled into the explorer before the reset, so inside a search each
		/// new exploration starts from the last optimized structures. During a search only the
		/// genetic algorithm switches to the explorer tab.
		/// </summary>
		private void ResetStructureExplorer()
		{
			if (structureOptimizerRunning) return;
			if (!structureExplorerRunning)
			{
				SupplyStructuresToExplorer();
				if (structureSearchRunning)
				{
					if (structureExplorerView.StructureExplorer.StructureExplorerType == 
						StructureExplorerType.GeneticAlgorithm)
						ActiveView = View.StructureExplorer;
				}
				else
					ActiveView = View.StructureExplorer;
				structureExplorerView.Reset();
				canSupplyStructuresToOptimizer = true;
				EnableGui();
			}
		}
		
		/// <summary>
		/// Order: set the flag, show the wait cursor, disable the GUI, raise Start, Run, raise
		/// Stop, then clear the flag and restore. A nested call would trip the ShowCursor
		/// assertion, but the running flag rules that out.
		/// </summary>
		private void RunStructureExplorer()
		{
			if (structureOptimizerRunning) return;
			if (!structureExplorerRunning)
			{
				structureExplorerRunning = true;
				if (structureSearchRunning)
				{
					if (structureExplorerView.StructureExplorer.StructureExplorerType == 
						StructureExplorerType.GeneticAlgorithm)
						ActiveView = View.StructureExplorer;
				}
				else
					ActiveView = View.StructureExplorer;
				ShowCursor(Cursors.WaitCursor);
				EnableGui();
				if (StructureExplorerStart != null)
					StructureExplorerStart(this, new EventArgs());
				structureExplorerView.Run();
				if (StructureExplorerStop != null)
					StructureExplorerStop(this, new EventArgs());
				canSupplyStructuresToOptimizer = true;
				structureExplorerRunning = false;
				EnableGui();
				RestoreCursor();
			}
		}
		
		/// <summary>
		/// Also clears structureSearchRunning, so stopping the explorer in the middle of a search
		/// ends the loop once Run returns. Stop is enabled only while the flag is set.
		/// </summary>
		private void StopStructureExplorer()
		{
			if (structureOptimizerRunning) return;
			if (structureExplorerRunning)
			{
				structureExplorerRunning = false;
				structureExplorerView.Stop();
				structureSearchRunning = false;
				EnableGui();
			}
		}

		/// <summary>
		/// Unlike the explorer reset, this moves no structures; it only re-arms supplying for the
		/// next optimizer run.
		/// </summary>
		private void ResetStructureOptimizer()
		{
			if (structureExplorerRunning) return;
			if (!structureOptimizerRunning)
			{
				ActiveView = View.StructureOptimizer;
				structureOptimizerView.Reset();
				canSupplyStructuresToOptimizer = true;
				EnableGui();
			}
		}
		
		/// <summary>
		/// Structures are supplied only when the flag is set. A second run without an explorer run
		/// or reset in between continues on the optimizer's current set.
		/// </summary>
		private void RunStructureOptimizer()
		{
			if (structureExplorerRunning) return;
			if (!structureOptimizerRunning)
			{
				if (canSupplyStructuresToOptimizer)
				{
					SupplyStructuresToOptimizer();
					canSupplyStructuresToOptimizer = false;
				}
				structureOptimizerRunning = true;
				ActiveView = View.StructureOptimizer;
				ShowCursor(Cursors.WaitCursor);
				EnableGui();
				if (StructureOptimizerStart != null)
					StructureOptimizerStart(this, new EventArgs());
				structureOptimizerView.Run();
				if (StructureOptimizerStop != null)
					StructureOptimizerStop(this, new EventArgs());
				structureOptimizerRunning = false;
				EnableGui();
				RestoreCursor();
			}
		}
		
		private void StopStructureOptimizer()
		{
			if (structureExplorerRunning) return;
			if (structureOptimizerRunning)
			{
				structureOptimizerRunning = false;
				structureOptimizerView.Stop();
				structureSearchRunning = false;
				EnableGui();
			}
		}

		private void RunStructureSearch()
		{
			// The guard returns before the flag is set, so a search cannot start while a single
			// stage is running.
			if (structureExplorerRunning || structureOptimizerRunning) return;
			structureSearchRunning = true;
			if (StructureSearchStart != null)
				StructureSearchStart(this, new EventArgs());
			
			// The count is kept across runs and only lowered by the cycle limit or a search reset,
			// so a new run continues from where the last one ended. Each cycle feeds optimizer results back
			// into the explorer, explores, then optimizes; a stop of either stage clears
			// structureSearchRunning, which ends the loop before the count is advanced.
			while (countStructureSearchCycles < maxStructureSearchCycles)
			{
				ResetStructureExplorer();
				RunStructureExplorer();
				if (! structureSearchRunning) { break; }
				RunStructureOptimizer();
				if (! structureSearchRunning) { break; }
				++countStructureSearchCycles;
			}
			
			// If the limit has already been reached, for example count 10 with max 10, the loop
			// body never runs, only Start and Stop fire, and a new search does nothing until it is
			// reset or the limit is raised.
			if (StructureSearchStop != null)
				StructureSearchStop(this, new EventArgs());
			structureSearchRunning = false;
			EnableGui();
		}
		
		/// <summary>
		/// The search flag is cleared first; the stage Stop methods clear it again, so the loop
		/// breaks after whichever stage returns.
		/// </summary>
		private void StopStructureSearch()
		{
			structureSearchRunning = false;
			if (structureOptimizerRunning) StopStructureOptimizer();
			if (structureExplorerRunning) StopStructureExplorer();
		}
		
		/// <summary>
		/// Ignored during a search. Resetting the explorer also hands the optimizer's structures
		/// back to it before the cycle count returns to 0.
		/// </summary>
		private void ResetStructureSearch()
		{
			if (!structureSearchRunning)
			{
				ResetStructureExplorer();
				ResetStructureOptimizer();
				countStructureSearchCycles = 0;
			}
		}
			
		private void SupplyStructuresToOptimizer()
		{
			// -1 is passed through as the count to take; its meaning lies in
			// GetStructuresFromProcess. The cast holds because Initialize always creates a
			// StructureOptimizerChemSpace3D.
			StructureExplorer se = structureExplorerView.StructureExplorer;
			int countTake = -1;
			StructureInfo[] structureInfos = se.GetStructuresFromProcess(countTake);
			(structureOptimizerView.StructureOptimizer as StructureOptimizerChemSpace3D)
				.AddStructuresToProcess(structureInfos, true);
		}
		
		private void SupplyStructuresToExplorer()
		{
			StructureOptimizer so = structureOptimizerView.StructureOptimizer;
			int countTake = -1;
			StructureInfo[] structureInfos = (so as
				StructureOptimizerChemSpace3D).GetStructuresFromProcess(countTake);
			structureExplorerView.StructureExplorer.SelectStructuresToProcess(structureInfos);
		}
			
		/// <summary>
		/// Clamps the completed count to the new limit. Example: count 30, limit lowered to 20,
		/// count becomes 20, so the next search loop ends at once.
		/// </summary>
		private void numericUpDownMaxIterationCycles_ValueChanged(object sender, EventArgs e)
		{
			this.maxStructureSearchCycles = (int)numericUpDownMaxIterationCycles.Value;
			if (this.countStructureSearchCycles > this.maxStructureSearchCycles)
				this.countStructureSearchCycles = this.maxStructureSearchCycles;
		}
		
		private void toolStripButtonRunExplorer_Click(object sender, EventArgs e)
		{
			RunStructureExplorer();
		}
		
		private void toolStripButtonStopExplorer_Click(object sender, EventArgs e)
		{
			StopStructureExplorer();
		}		
		
		private void toolStripButtonResetExplorer_Click(object sender, EventArgs e)
		{
			ResetStructureExplorer();
		}

		private void toolStripButtonRunOptimizer_Click(object sender, EventArgs e)
		{
			RunStructureOptimizer();
		}
		
		private void toolStripButtonStopOptimizer_Click(object sender, EventArgs e)
		{
			StopStructureOptimizer();
		}
		
		private void toolStripButtonResetOptimizer_Click(object sender, EventArgs e)
		{
			ResetStructureOptimizer();
		}

		private void toolStripButtonRunSearch_Click(object sender, EventArgs e)
		{
			RunStructureSearch();
		}
		
		private void toolStripButtonStopSearch_Click(object sender, EventArgs e)
		{
			StopStructureSearch();
		}
		
		private void toolStripButtonResetSearch_Click(object sender, EventArgs e)
		{
			ResetStructureSearch();
		}		
		
		/// <summary>
		/// A running search takes precedence over the stage flags, so throughout a search only Stop
		/// Search is enabled, even between stages. When nothing runs, every Run and Reset button is
		/// on and every Stop button is off.
		/// </summary>
		private void EnableGui()
		{
			if (structureSearchRunning)
			{
				tabControl.Enabled = false;
				toolStripButtonRunExplorer.Enabled = false;
				toolStripButtonStopExplorer.Enabled = false;
				toolStripButtonResetExplorer.Enabled = false;
				toolStripButtonRunOptimizer.Enabled = false;
				toolStripButtonStopOptimizer.Enabled = false;
				toolStripButtonResetOptimizer.Enabled = false;
				toolStripButtonRunSearch.Enabled = false;
				toolStripButtonStopSearch.Enabled = true;
				toolStripButtonResetSearch.Enabled = false; 
			}
			else
			{
				if (structureExplorerRunning)
				{
					tabControl.Enabled = false;
					toolStripButtonRunExplorer.Enabled = false;
					toolStripButtonStopExplorer.Enabled = true;
					toolStripButtonResetExplorer.Enabled = false;
					toolStripButtonRunOptimizer.Enabled = false;
					toolStripButtonStopOptimizer.Enabled = false;
					toolStripButtonResetOptimizer.Enabled = false;					
					toolStripButtonRunSearch.Enabled = false;
					toolStripButtonStopSearch.Enabled = false;
					toolStripButtonResetSearch.Enabled = false;
				}
				else if (structureOptimizerRunning)
				{
					tabControl.Enabled = false;
					toolStripButtonRunExplorer.Enabled = false;
					toolStripButtonStopExplorer.Enabled = false;
					toolStripButtonResetExplorer.Enabled = false;
					toolStripButtonRunOptimizer.Enabled = false;
					toolStripButtonStopOptimizer.Enabled = true;
					toolStripButtonResetOptimizer.Enabled = false;
					toolStripButtonRunSearch.Enabled = false;
					toolStripButtonStopSearch.Enabled = false;
					toolStripButtonResetSearch.Enabled = false;
				}
				else
				{
					tabControl.Enabled = true;
					toolStripButtonRunExplorer.Enabled = true;
					toolStripButtonStopExplorer.Enabled = false;
					toolStripButtonResetExplorer.Enabled = true;
					toolStripButtonRunOptimizer.Enabled = true;
					toolStripButtonStopOptimizer.Enabled = false;
					toolStripButtonResetOptimizer.Enabled = true;
					toolStripButtonRunSearch.Enabled = true;
					toolStripButtonStopSearch.Enabled = false;
					toolStripButtonResetSearch.Enabled = true;
				}
			}			
			// The docking exploration types work without the optimizer, so its tab is
			// turned off for them after every state change.
			if (structureExplorerView.StructureExplorer.StructureExplorationType == 
				StructureExplorationType.DockingFlexibleLigand || structureExplorerView.StructureExplorer.StructureExplorationType == 
				StructureExplorationType.DockingRigidLigand || structureExplorerView.StructureExplorer.StructureExplorationType == 
				StructureExplorationType.DockingFlexibleLigandFixed)
			{
				tabPageStructureOptimizer.Visible = false;
				tabPageStructureOptimizer.Enabled = false;
			}
		}
				
		/// <summary>
		/// Does nothing unless ShowCursor saved a cursor, so an extra call is harmless.
		/// </summary>
		private void RestoreCursor()
		{
			if (prevCursor != null)
			{
				Cursor = prevCursor;
				prevCursor = null;
			}
		}
		
		/// <summary>
		/// Calls must alternate with RestoreCursor; the assertion flags a second wait cursor shown
		/// before the first was restored.
		/// </summary>
		private void ShowCursor(Cursor cursor)
		{
			System.Diagnostics.Debug.Assert(prevCursor == null, 
				"Unexpected call of ShowCursor: Previous cursor was not restored");
			prevCursor = Cursor;
			Cursor = cursor;
		}

		#endregion

		#region Nested Types

		/// <summary>
		/// Values match the tab order in tabControl, which ActiveView depends on when it casts the
		/// index.
		/// </summary>
		private enum View
		{
			StructureExplorer = 0,
			StructureOptimizer = 1
		}

		#endregion
	}
}
