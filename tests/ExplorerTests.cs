/*
 * Drives the chemistry workbench form through reflection to check the structure explorer window
 * that its Compute menu opens for conformational search and docking. The constructor builds a
 * fresh workbench for each test. A test loads data files into one molecular system, opens an
 * explorer through a menu item, presses its tool buttons, and compares labels, grids and the
 * status bar with the explorer and optimizer objects they show. Modal windows are answered from
 * Application.Idle handlers, which still fire inside a modal loop that would otherwise hold the
 * test thread. Priv.Pump gives queued events time to run after steps that post work to the form.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Base;
using Chemistry;
using Evolution;
using Xunit;
using static Tests.TestData;

namespace Tests
{
	/// <summary>
	/// ChemSpaceExplorer3D as the workbench opens it from Compute > Conformational Search and
	/// Compute > Docking: its explorer, optimizer and search tabs, and its closing.
	/// </summary>
	public class ExplorerTests : IDisposable
	{
		/// <summary>
		/// The workbench under test, built anew for each test and disposed in Dispose.
		/// </summary>
		private readonly FrmChemSpace3D form;
		/// <summary>
		/// Set by OpenExplorer from the workbench's own field; it stays null in tests that open no
		/// explorer.
		/// </summary>
		private FrmChemSpaceExplorer3D explorer;

		public ExplorerTests()
		{
			ChemistryKernel.Initialize();
			// The log is replaced so a test can read its entries, as the error check on a failed
			// opening does, and it is cleared again in Dispose.
			MessageHandler.Log = new Log();
			this.form = new FrmChemSpace3D();
			this.form.Show();
			// Lets the shown form handle its queued creation and paint events before a test
			// starts.
			Priv.Pump(100);
		}

		public void Dispose()
		{
			// the explorer and the workbench ask before they close
			EventHandler yes = (sender, e) => Answer("Yes");
			// While the form disposes, each idle pass presses Yes in any open message box; the
			// handler is removed afterwards so no later form gets it.
			Application.Idle += yes;
			this.form.Dispose();
			Application.Idle -= yes;
			MessageHandler.Log = null;
		}

		/// <summary>
		/// Presses a button of the message box that is open, if one is.
		/// </summary>
		private static void Answer(string button)
		{
			// Message boxes are matched by type name among the visible open forms; if none is open
			// nothing happens, and First throws if the box has no button with that text.
			Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f.GetType().Name == "MessageBoxForm");
			if (box != null)
				Priv.AllControls(box).OfType<Button>().First(b => b.Text == button).PerformClick();
		}

		/// <summary>
		/// Answers each modal window that opens while the action runs.
		/// </summary>
		private static void WithDialogs(Action<Form> answer, Action action)
		{
			// Remembers the window already handled, so one modal window is answered once although
			// Idle fires many times while it stays open.
			Form answered = null;
			EventHandler idle = (sender, e) =>
			{
				// Takes the last visible modal form in Application.OpenForms, so a window opened
				// over a dialog is handled before the dialog below it.
				Form open = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && f.Modal);
				if (open != null && open != answered)
				{
					answered = open;
					answer(open);
				}
			};
			// The handler is attached only for the duration of the action, and the finally block
			// detaches it even when the action throws.
			Application.Idle += idle;
			try { action(); }
			finally { Application.Idle -= idle; }
		}

		private MolecularEditor3D Editor
		{
			// Read from the form's private field on each access, so it follows the model that each
			// Load creates.
			get { return Priv.Get<MolecularEditor3D>(this.form, "molecularEditor"); }
		}

		private MolecularSystem MolecularSystem
		{
			get { return Editor.MolecularModel.MolecularSystem; }
		}

		// Reads the files into one system, as File > Open does with several files.
		private void Load(params string[] files)
		{
			string[] paths = Array.ConvertAll(files, file => DataPath(file));
			// Only the first returned system becomes the model; the tests that load peptide and
			// pentane together find both ligand and target in it.
			IList<MolecularSystem> systems = (IList<MolecularSystem>)Priv.Call(this.form, "DoLoadMolecularSystems", paths, true);
			Priv.Call(this.form, "CreateMolecularModel", systems[0]);
			Priv.Pump(100);
		}

		private ToolStripMenuItem ComputeItem(string name)
		{
			// The menu's DropDownOpening handler recomputes the items' state, so Enabled is
			// current for the model and the open explorer before it is read.
			Priv.Call(this.form, "menuItemCompute_DropDownOpening", this, EventArgs.Empty);
			return Priv.Get<ToolStripMenuItem>(this.form, name);
		}

		private void OpenExplorer(string menuItem)
		{
			ComputeItem(menuItem).PerformClick();
			Priv.Pump(50);
			// The click must leave the explorer in the workbench's field, otherwise the test fails
			// here.
			this.explorer = Priv.Get<FrmChemSpaceExplorer3D>(this.form, "chemSpaceExplorer3D");
			Assert.NotNull(this.explorer);
		}

		private void Press(string button)
		{
			// Tests read results right after this returns, so a run completes inside PerformClick;
			// the Stop tests rely on timer ticks being handled during it.
			Priv.Get<ToolStripButton>(this.explorer, button).PerformClick();
		}

		private StructureExplorerView ExplorerView
		{
			get { return Priv.Get<StructureExplorerView>(this.explorer, "structureExplorerView"); }
		}

		private StructureOptimizerView OptimizerView
		{
			get { return Priv.Get<StructureOptimizerView>(this.explorer, "structureOptimizerView"); }
		}

		private static string Label(Control view, string label)
		{
			return Priv.Get<Label>(view, label).Text;
		}

		private string Status
		{
			get { return Priv.Get<ToolStripStatusLabel>(this.form, "statusLabelResultA").Text; }
		}

		// The energy that the status bar shows ("E = ... kcal/mol", six decimals).
		private double StatusEnergy
		{
			// Example: a status of "E = -3.123456 kcal/mol" leaves "-3.123456", which parses to
			// -3.123456.
			get { return double.Parse(Status.Replace("E = ", "").Replace(" kcal/mol", "")); }
		}

		// Selects the node of the GA's tree that shows the object and returns what the property grid edits.
		private T EditInGrid<T>(Func<TreeNode, bool> node)
		{
			TreeView tree = Priv.Get<TreeView>(ExplorerView, "treeView");
			// The tree is searched from the root in pre-order, and First throws when no node
			// matches the predicate.
			tree.SelectedNode = Nodes(tree.Nodes[0]).First(node);
			Priv.Pump(20);
			// The cast assumes the grid edits the Tag object of the selected node, which the Pump
			// above gives time to be set.
			return (T)Priv.Get<PropertyGrid>(ExplorerView, "propertyGrid").SelectedObject;
		}

		private static IEnumerable<TreeNode> Nodes(TreeNode node)
		{
			// Pre-order: the node, then the whole subtree of each child in turn.
			return new[] { node }.Concat(node.Nodes.Cast<TreeNode>().SelectMany(Nodes));
		}

		private static double MaxShift(double[] a, double[] b)
		{
			// Zip stops at the shorter array, so a three-value first array compares only the first
			// atom. Example: {0, 1} against {0, 1.6} gives 0.6.
			return a.Zip(b, (x, y) => Math.Abs(x - y)).Max();
		}

		// The area of the active site around the ligand marks the target atoms that the
		// ligand-target energy counts, as the spatial area tool does on a click at the ligand.
		private void DefineActiveSite()
		{
			// Order matters: the ligand-target area tool is chosen, then the spatial area action,
			// then the area's expansion is set before a click at ligand atom 2's device position
			// places the area.
			Priv.Call(this.form, "toolStripMenuItemLigandTargetArea_Click", null, EventArgs.Empty);
			Priv.Call(this.form, "toolStripDropDownButtonSpatialAreaAction_Click", null, EventArgs.Empty);
			Editor.ExpandSpatialArea(8.0, false);
			Atom atom = MolecularSystem.GetLigand(0).GetAtom(2);
			Priv.Call(Editor, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, atom.XDevice, atom.YDevice, 0));
			Priv.Call(Editor, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, atom.XDevice, atom.YDevice, 0));
		}

		[Fact]
		public void ComputeMenuOffersEachExplorerForTheModelItNeedsAndOnlyOneAtATime()
		{
			string[] items = { "menuItemComputeConformationalSearchByRandomSearch", "menuItemComputeConformationalSearchByGeneticAlgorithm",
				"menuItemComputeDockingRigidLigand", "menuItemComputeDockingFlexibleLigand", "menuItemComputeDockingFlexibleLigandFixed" };
			// Before any model is loaded, none of the five search and docking items is enabled.
			Assert.All(items, item => Assert.False(ComputeItem(item).Enabled));

			Load("pentane.hin");
			// Pentane alone enables only the two conformational searches; the three docking items
			// wait for the ligand and target that the next load provides.
			Assert.Equal(new[] { true, true, false, false, false }, items.Select(item => ComputeItem(item).Enabled));

			Load("peptide.pdb", "pentane.hin");
			Assert.All(items, item => Assert.True(ComputeItem(item).Enabled));
			OpenExplorer("menuItemComputeDockingFlexibleLigandFixed");
			Assert.Equal(StructureExplorationType.DockingFlexibleLigandFixed, ExplorerView.StructureExplorer.StructureExplorationType);
			// While an explorer is open every search item and the select mouse tool are disabled.
			Assert.All(items, item => Assert.False(ComputeItem(item).Enabled));
			Assert.False(Priv.Get<ToolStripButton>(this.form, "toolStripButtonMouseToolSelect").Enabled);
			// the search runs the cycles its box shows
			Assert.Equal((int)Priv.Get<NumericUpDown>(this.explorer, "numericUpDownMaxIterationCycles").Value, Priv.Get<int>(this.explorer, "maxStructureSearchCycles"));
		}

		[Fact]
		public void ExplorerThatFailsToOpenLeavesTheWorkbenchFree()
		{
			// the three SMILES molecules have no pivot atoms for the genetic algorithm's alignment
			Load("molecules.smi");
			WithDialogs(box => box.Close(), () => ComputeItem("menuItemComputeConformationalSearchByGeneticAlgorithm").PerformClick());
			// The failure is logged and closed as a message box, no explorer is kept, and the menu
			// is usable again.
			Assert.StartsWith("Error while", MessageHandler.Log.Entries.Last().Text);
			Assert.Null(Priv.Get<FrmChemSpaceExplorer3D>(this.form, "chemSpaceExplorer3D"));
			Assert.True(ComputeItem("menuItemComputeConformationalSearchByRandomSearch").Enabled);
		}

		[Fact]
		public void RandomSearchRandomizesTheTorsionsOnEachRunUntilReset()
		{
			Load("pentane.hin");
			OpenExplorer("menuItemComputeConformationalSearchByRandomSearch");
			// a run picks each torsion at the probability of the grid (50 %), so it may turn none; at 100 % it turns all four
			Assert.IsType<StructureExplorerRS>(ExplorerView.StructureExplorer).TorsionSelectProbability = 100.0;
			Assert.Equal(StructureExplorationType.ConformationalSearch, ExplorerView.StructureExplorer.StructureExplorationType);
			// Kept to measure shifts: MaxShift above 0.5 means at least one coordinate moved by
			// more than 0.5.
			double[] start = MolecularSystem.GetCartesianCoordinates();

			Press("toolStripButtonRunExplorer");
			double[] first = MolecularSystem.GetCartesianCoordinates();
			Assert.True(MaxShift(start, first) > 0.5);
			Press("toolStripButtonRunExplorer");
			Assert.True(MaxShift(first, MolecularSystem.GetCartesianCoordinates()) > 0.5);
			// Two runs give two cycles done, each of one structure.
			Assert.Equal("2", Label(ExplorerView, "labelCyclesDone"));
			Assert.Equal("1", Label(ExplorerView, "labelStructuresPerCycle"));
			// the bonds keep their lengths: only torsions turn
			Assert.Equal(Distance(start, 0, 1), Distance(MolecularSystem.GetCartesianCoordinates(), 0, 1), 1e-3);

			Press("toolStripButtonResetExplorer");
			Assert.Equal("0", Label(ExplorerView, "labelCyclesDone"));
			Assert.Equal("0", Label(ExplorerView, "labelStructuresPerCycle"));
			// Reset puts every coordinate back to the starting geometry within 1e-6.
			Assert.Equal(0.0, MaxShift(start, MolecularSystem.GetCartesianCoordinates()), 1e-6);
		}

		[Fact]
		public void GeneticAlgorithmEvolvesCycleByCycleAndShowsTheListedStructures()
		{
			Load("pentane.hin");
			OpenExplorer("menuItemComputeConformationalSearchByGeneticAlgorithm");
			StructureExplorerGA ga = Assert.IsType<StructureExplorerGA>(ExplorerView.StructureExplorer);
			// The GA's own node puts the explorer itself into the property grid; torsion encoding
			// is on for a conformational search.
			Assert.True(EditInGrid<StructureExplorerGA>(n => n.Tag == ga).EncodeTorsions);
			// With TerminationTime 3 a run ends after three cycles, as the label check after it
			// shows.
			EditInGrid<TerminationByTime>(n => n.Tag is TerminationByTime).TerminationTime = 3;

			Press("toolStripButtonRunExplorer");
			Assert.Equal("3", Label(ExplorerView, "labelCyclesDone"));
			DataGridView grid = Priv.Get<DataGridView>(ExplorerView, "gridViewStructures");
			// One row per member of the population, listed by ascending energy, with the lowest
			// energy shown to four decimals.
			Assert.Equal(ga.GeneticAlgorithm.Population.Size, grid.Rows.Count);
			double[] energies = grid.Rows.Cast<DataGridViewRow>().Select(r => double.Parse((string)r.Cells[0].Value)).ToArray();
			Assert.Equal(energies.OrderBy(e => e), energies);
			Assert.Equal(ga.LowestEnergy.ToString("F4"), Label(ExplorerView, "labelLowestEnergy"));
			Assert.Equal("+", grid.Rows[0].Cells[1].Value);

			// a row shows its structure in the workbench with its energy
			grid.CurrentCell = grid.Rows[4].Cells[0];
			Priv.Pump(20);
			// the grid shows five decimals, the status bar six
			Assert.Equal(energies[4], Editor.MolecularModel.CalcEnergy(), 1e-5);
			Assert.Equal(Editor.MolecularModel.CalcEnergy(), StatusEnergy, 1e-6);

			// after a reset, Stop ends a run before its termination condition
			EditInGrid<TerminationByTime>(n => n.Tag is TerminationByTime).TerminationTime = 1000;
			Press("toolStripButtonResetExplorer");
			Assert.Equal("0", Label(ExplorerView, "labelCyclesDone"));
			// The timer ticks on the UI thread during the run, disables itself so Stop is pressed
			// only once, and a count below 1000 shows the run ended early.
			using (Timer timer = new Timer { Interval = 50, Enabled = true })
			{
				timer.Tick += (sender, e) => { timer.Enabled = false; Press("toolStripButtonStopExplorer"); };
				Press("toolStripButtonRunExplorer");
			}
			Assert.InRange(int.Parse(Label(ExplorerView, "labelCyclesDone")), 1, 999);
		}

		[Theory]
		[InlineData("menuItemComputeDockingRigidLigand", StructureExplorationType.DockingRigidLigand)]
		[InlineData("menuItemComputeDockingFlexibleLigand", StructureExplorationType.DockingFlexibleLigand)]
		[InlineData("menuItemComputeDockingFlexibleLigandFixed", StructureExplorationType.DockingFlexibleLigandFixed)]
		public void DockingMovesOnlyTheLigandAgainstTheActiveSiteOfTheTarget(string menuItem, StructureExplorationType type)
		{
			Load("peptide.pdb", "pentane.hin");
			// The active site must exist before the explorer opens, since the ligand-target energy
			// counts its target atoms.
			DefineActiveSite();
			Molecule ligand = MolecularSystem.GetLigand(0), target = MolecularSystem.GetTarget(0);
			double[] targetStart = target.GetCartesianCoordinates(), ligandStart = ligand.GetCartesianCoordinates();
			OpenExplorer(menuItem);
			StructureExplorerGA ga = Assert.IsType<StructureExplorerGA>(ExplorerView.StructureExplorer);
			Assert.Equal(type, ga.StructureExplorationType);
			EditInGrid<TerminationByTime>(n => n.Tag is TerminationByTime).TerminationTime = 3;

			Press("toolStripButtonRunExplorer");
			Assert.Equal("3", Label(ExplorerView, "labelCyclesDone"));
			DataGridView grid = Priv.Get<DataGridView>(ExplorerView, "gridViewStructures");
			grid.CurrentCell = grid.Rows[1].Cells[0];
			Priv.Pump(20);
			// The target's coordinates must be exactly unchanged while the ligand has moved by
			// more than 0.1.
			Assert.Equal(targetStart, target.GetCartesianCoordinates());
			Assert.True(MaxShift(ligandStart, ligand.GetCartesianCoordinates()) > 0.1);
			// the listed score is the ligand-target energy that the workbench shows, and for a
			// flexible ligand its own energy besides
			MolecularModel model = Editor.MolecularModel;
			double ligandTarget = model.CalcLigandTargetEnergy();
			Assert.Equal(ligandTarget, StatusEnergy, 1e-6);
			// Example: for a rigid ligand the score is the ligand-target energy alone; for both
			// flexible types the ligand's own energy is added.
			double score = ligandTarget + (type == StructureExplorationType.DockingRigidLigand ? 0.0 : model.CalcLigandEnergy());
			Assert.Equal(ga.GetEnergy(1), score, 1e-6);
			// the rigid ligand keeps its shape, the fixed one its place
			double[] ligandNow = ligand.GetCartesianCoordinates();
			if (type == StructureExplorationType.DockingRigidLigand)
				Assert.Equal(Distance(ligandStart, 0, 4), Distance(ligandNow, 0, 4), 1e-6);
			if (type == StructureExplorationType.DockingFlexibleLigandFixed)
				Assert.True(MaxShift(ligandStart.Take(3).ToArray(), ligandNow) < 1e-6);
		}

		private static double Distance(double[] xyz, int a, int b)
		{
			// a and b are atom indices into a flat x, y, z array. Example: atoms at (0, 0, 0) and
			// (3, 4, 0) give 5.
			return Math.Sqrt(Enumerable.Range(0, 3).Sum(k => Math.Pow(xyz[3 * a + k] - xyz[3 * b + k], 2)));
		}

		[Fact]
		public void OptimizerRelaxesTheExploredStructuresShowsEitherGeometryAndExportsThem()
		{
			Load("pentane.hin");
			OpenExplorer("menuItemComputeConformationalSearchByRandomSearch");
			StructureOptimizerView view = OptimizerView;
			// Export is disabled until the optimizer holds structures.
			Assert.False(Priv.Get<Button>(view, "buttonExport").Enabled);
			// Two rounds of exploring and then optimizing give two optimizer cycles.
			for (int i = 0; i < 2; i++)
			{
				Press("toolStripButtonRunExplorer");
				Press("toolStripButtonRunOptimizer");
			}
			StructureOptimizerChemSpace3D optimizer = Priv.Get<StructureOptimizerChemSpace3D>(view, "structureOptimizer");
			DataGridView grid = Priv.Get<DataGridView>(view, "gridViewStructures");
			Assert.Equal(optimizer.CountStructures, grid.Rows.Count);
			Assert.Equal("2", Label(view, "labelCyclesDone"));
			// Relaxation lowers the first structure's energy below its native energy.
			Assert.True(optimizer.GetEnergy(0) < optimizer.GetEnergyNative(0));
			// Column 4 of the first row reads "yes"; the exported table heads that position
			// Converged.
			Assert.Equal("yes", grid.Rows[0].Cells[4].Value);

			// the optimized and the native energy cells post their geometry to the workbench
			StructureInfo structure = optimizer.GetStructuresFromProcess(1)[0];
			// A click on column 1 posts the native geometry and energy of row 0, a click on column
			// 0 its optimized geometry.
			Priv.Call(view, "gridViewStructures_CellMouseClick", grid, new DataGridViewCellMouseEventArgs(1, 0, 0, 0, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0)));
			Assert.Equal(structure.CartesianCoordinatesNative, MolecularSystem.GetCartesianCoordinates());
			Assert.Equal(structure.EnergyNative, StatusEnergy, 1e-6);
			Priv.Call(view, "gridViewStructures_CellMouseClick", grid, new DataGridViewCellMouseEventArgs(0, 0, 0, 0, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0)));
			Assert.Equal(structure.CartesianCoordinates, MolecularSystem.GetCartesianCoordinates());

			string directory = Path.Combine(Path.GetTempPath(), "ExplorerExport");
			if (Directory.Exists(directory))
				Directory.Delete(directory, true);
			// The directory is recreated empty, so the file count equals the number of exported
			// structures.
			Directory.CreateDirectory(directory);
			WithDialogs(dialog =>
			{
				// The exporter dialog gets the directory and the SDF format and is accepted; any
				// other modal window is closed.
				if (dialog is FrmConfigStructureExporter)
				{
					StructureExporter exporter = (StructureExporter)Priv.AllControls(dialog).OfType<PropertyGrid>().Single().SelectedObject;
					exporter.TargetDirectory = directory;
					exporter.StructureExportFormat = StructureExportFormat.Sdf;
					((Button)dialog.AcceptButton).PerformClick();
				}
				else
					dialog.Close();
			}, () => Priv.Get<Button>(view, "buttonExport").PerformClick());
			string[] files = Directory.GetFiles(directory).Select(Path.GetFileName).OrderBy(f => f).ToArray();
			Assert.Equal(grid.Rows.Count, files.Length);
			// Example: an optimized energy of -1.23456 gives "-1.2346_pentane_Relaxed.sdf".
			Assert.Contains(optimizer.GetEnergy(0).ToString("F4") + "_pentane_Relaxed.sdf", files);

			string table = Path.Combine(directory, "energies.csv");
			WithDialogs(dialog =>
			{
				if (dialog.GetType().Name == "DialogForm")
				{
					Control[] controls = Priv.AllControls(dialog);
					// The save dialog is found by type name and its file name box as the empty
					// plain ComboBox; the exact type check excludes subclasses.
					controls.First(c => c.GetType() == typeof(ComboBox) && c.Text == "").Text = table;
					controls.OfType<Button>().First(b => b.Text == "Save").PerformClick();
				}
				else
					dialog.Close();
			}, () => Priv.Get<Button>(view, "buttonExportTable").PerformClick());
			string[] lines = File.ReadAllLines(table);
			Assert.Equal("Eopt [kcal/mol];Enat [kcal/mol];ΔE [kcal/mol];Gradient;Converged;Found;Used", lines[0]);
			// One line per grid row plus the header, each row starting with its optimized energy
			// to five decimals.
			Assert.Equal(grid.Rows.Count + 1, lines.Length);
			Assert.StartsWith(optimizer.GetEnergy(0).ToString("F5") + ";", lines[1]);
		}

		[Fact]
		public void SearchAlternatesExplorerAndOptimizerUpToTheMaximumCycles()
		{
			Load("pentane.hin");
			OpenExplorer("menuItemComputeConformationalSearchByGeneticAlgorithm");
			// A short, small GA run with at most two search cycles keeps the test fast.
			EditInGrid<TerminationByTime>(n => n.Tag is TerminationByTime).TerminationTime = 2;
			EditInGrid<Population>(n => n.Tag is Population).Size = 20;
			EditInGrid<DistanceNicheBuilder>(n => n.Tag is DistanceNicheBuilder).MaxNiches = 4;
			Priv.Get<NumericUpDown>(this.explorer, "numericUpDownMaxIterationCycles").Value = 2;
			bool inhibited = false;
			bool[] buttons = null;
			// Captures the workbench's redisplay flag and the five button states at the moment the
			// optimizer starts within a search.
			this.explorer.StructureOptimizerStart += (sender, e) =>
			{
				inhibited = Priv.Get<bool>(this.form, "InhibitRedisplay");
				buttons = new[] { "RunExplorer", "RunOptimizer", "StopOptimizer", "RunSearch", "StopSearch" }
					.Select(b => Priv.Get<ToolStripButton>(this.explorer, "toolStripButton" + b).Enabled).ToArray();
			};

			Press("toolStripButtonRunSearch");
			Assert.Equal(2, Priv.Get<int>(this.explorer, "countStructureSearchCycles"));
			Assert.True(inhibited);
			// while a search runs only its Stop button is offered
			Assert.Equal(new[] { false, false, false, false, true }, buttons);
			// each cycle explores two generations from the structure the optimizer found best so far
			Assert.Equal("2", Label(ExplorerView, "labelCyclesDone"));
			StructureOptimizerChemSpace3D optimizer = Priv.Get<StructureOptimizerChemSpace3D>(OptimizerView, "structureOptimizer");
			// Exactly one of the optimizer's structures is marked as used.
			Assert.Equal(1, Enumerable.Range(0, optimizer.CountStructures).Sum(i => optimizer.GetUsed(i)));

			// a new run goes on from the cycles done, and Stop ends it within the cycle
			Priv.Get<NumericUpDown>(this.explorer, "numericUpDownMaxIterationCycles").Value = 5;
			using (Timer timer = new Timer { Interval = 50, Enabled = true })
			{
				timer.Tick += (sender, e) => { timer.Enabled = false; Press("toolStripButtonStopSearch"); };
				Press("toolStripButtonRunSearch");
			}
			// A new run continues from the two cycles done, and Stop ends it before the fifth
			// cycle is reached.
			Assert.InRange(Priv.Get<int>(this.explorer, "countStructureSearchCycles"), 2, 4);
			Assert.True(Priv.Get<ToolStripButton>(this.explorer, "toolStripButtonRunSearch").Enabled);
			// The redisplay flag set during the search is cleared once it stops.
			Assert.False(Priv.Get<bool>(this.form, "InhibitRedisplay"));
		}

		[Fact]
		public void OptimizerMergesEqualMinimaAndKeepsOnlyTheEnergyWindow()
		{
			Load("pentane.hin");
			OpenExplorer("menuItemComputeConformationalSearchByRandomSearch");
			StructureExplorerRS randomSearch = (StructureExplorerRS)ExplorerView.StructureExplorer;
			// A fixed seed makes the four random-search runs repeatable.
			randomSearch.RandomSeed = 7;
			StructureInfo start = new StructureInfo();
			start.CartesianCoordinates = MolecularSystem.GetCartesianCoordinates();
			// The same start structure is added twice, so the optimizer gets two equal inputs.
			List<StructureInfo> structures = new List<StructureInfo> { start, start };
			for (int i = 0; i < 4; i++)
			{
				Press("toolStripButtonRunExplorer");
				structures.AddRange(randomSearch.GetStructuresFromProcess(-1));
			}
			StructureOptimizerChemSpace3D optimizer = Priv.Get<StructureOptimizerChemSpace3D>(OptimizerView, "structureOptimizer");
			optimizer.EnergyWindow = 0.5;
			// The list holds the two starts and the structures from the four runs; the optimizer
			// counts six cycles for it.
			optimizer.AddStructuresToProcess(structures.ToArray(), true);

			OptimizerView.Run();
			Assert.Equal(6, optimizer.CountCycles);
			double[] energies = Enumerable.Range(0, optimizer.CountStructures).Select(optimizer.GetEnergy).ToArray();
			Assert.Equal(energies.OrderBy(e => e), energies);
			// All kept energies lie within the 0.5 energy window above the lowest one.
			Assert.InRange(energies.Last() - energies.First(), 0.0, 0.5);
			// the two equal starts reach one minimum, kept once and found twice
			Assert.Contains(optimizer.GetStructuresFromProcess(-1), structure => structure.Found >= 2);
		}

		[Fact]
		public void ExportOfNativesAndOptimizedsWritesBothGeometriesOfAStructureInOneFile()
		{
			Load("pentane.hin");
			OpenExplorer("menuItemComputeConformationalSearchByRandomSearch");
			Press("toolStripButtonRunExplorer");
			Press("toolStripButtonRunOptimizer");
			StructureOptimizerChemSpace3D optimizer = Priv.Get<StructureOptimizerChemSpace3D>(OptimizerView, "structureOptimizer");
			StructureInfo structure = optimizer.GetStructuresFromProcess(-1)[0];

			string directory = Path.Combine(Path.GetTempPath(), "ExplorerExportBoth");
			Directory.CreateDirectory(directory);
			StructureExporter exporter = new StructureExporter(optimizer.MolecularMechanics);
			exporter.TargetDirectory = directory;
			exporter.StructureExportMode = StructureExportMode.NativesAndOptimizeds;
			// Without the energy prefix, the file name begins with the structure number, giving
			// "1_pentane.hin".
			exporter.UseEnergyAsPrefix = false;
			exporter.FileNameIdent = "pentane";
			exporter.AddStructuresToProcess(new[] { structure });
			Assert.Equal(1, exporter.Export());

			MolecularSystem read = new MolecularSystem();
			using (ChemicalFile file = ChemicalFile.CreateChemicalFile(Path.Combine(directory, "1_pentane.hin")))
			{
				file.Open(ChemicalObjectStore.OpenMode.Read);
				file.Load(read);
			}
			// The file holds the optimized geometry first and the native one second, told apart by
			// the "_native" suffix.
			Assert.Equal(new[] { "1_pentane_1", "1_pentane_1_native" }, new[] { read[0].Name, read[1].Name });
			Assert.True(MaxShift(structure.CartesianCoordinates, read[0].GetCartesianCoordinates()) < 1e-3);
			Assert.True(MaxShift(structure.CartesianCoordinatesNative, read[1].GetCartesianCoordinates()) < 1e-3);
		}

		[Fact]
		public void ClosingIsRefusedWhileRunningAndOtherwiseAskedForThenTheWorkbenchIsFree()
		{
			Load("pentane.hin");
			OpenExplorer("menuItemComputeConformationalSearchByGeneticAlgorithm");
			// The timer tries to close the explorer 50 ms into a run; the window still being
			// visible shows the close was refused, and Stop then ends the run.
			bool openWhileRunning = false;
			using (Timer timer = new Timer { Interval = 50, Enabled = true })
			{
				timer.Tick += (sender, e) =>
				{
					timer.Enabled = false;
					this.explorer.Close();
					openWhileRunning = this.explorer.Visible;
					Press("toolStripButtonStopExplorer");
				};
				Press("toolStripButtonRunExplorer");
			}
			Assert.True(openWhileRunning);

			// No keeps the explorer open; Yes closes it, and the Pump lets its disposal finish.
			WithDialogs(box => Answer("No"), () => this.explorer.Close());
			Assert.True(this.explorer.Visible);
			WithDialogs(box => Answer("Yes"), () => this.explorer.Close());
			Priv.Pump(50);
			Assert.True(this.explorer.IsDisposed);
			// Closing clears the workbench's reference and enables the select tool and the Compute
			// items again.
			Assert.Null(Priv.Get<FrmChemSpaceExplorer3D>(this.form, "chemSpaceExplorer3D"));
			Assert.True(Priv.Get<ToolStripButton>(this.form, "toolStripButtonMouseToolSelect").Enabled);
			Assert.True(ComputeItem("menuItemComputeConformationalSearchByRandomSearch").Enabled);
		}
	}
}
