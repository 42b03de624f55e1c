/*
 * Drives the workbench window through its real menus, dialogs and tree, as a user would. xUnit
 * builds the class anew for each test, so the constructor and Dispose give each test its own
 * window and log. Modal windows block the call that opens them, so Answer hooks Application.Idle
 * before that call and replies from inside the modal loop; ChooseFiles and CloseMessageBox build
 * on it. Click opens the menus above an item so their DropDownOpening handlers set what is
 * enabled, then asserts the item is enabled and clicks it.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Base;
using Chemistry;
using Xunit;
using static Tests.TestData;

namespace Tests
{
	/// <summary>
	/// The workbench window as Program.Main starts it, driven through its menus and dialogs.
	/// </summary>
	public class WorkbenchTests : IDisposable
	{
		/// <summary>
		/// Created in the constructor and disposed in Dispose, once per test.
		/// </summary>
		private readonly FrmChemSpace3D form;

		public WorkbenchTests()
		{
			ChemistryKernel.Initialize();
			MessageHandler.Log = new Log();
			this.form = new FrmChemSpace3D();
			this.form.Show();
			// Pumping messages for 100 ms lets the shown window finish loading before the test
			// acts.
			Priv.Pump(100);
		}

		public void Dispose()
		{
			this.form.Dispose();
			// Clears the log so no test inherits the entries of the one before.
			MessageHandler.Log = null;
		}

		/// <summary>
		/// Answers the next modal window that match picks, from inside its modal loop.
		/// </summary>
		private static void Answer(Func<Form, bool> match, Action<Form> answer)
		{
			// idle is declared first so the lambda can remove itself; it runs each time a message
			// loop goes idle, a modal one included, and answers only the first visible form that
			// match picks, once.
			EventHandler idle = null;
			idle = (sender, e) =>
			{
				Form open = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && match(f));
				if (open != null)
				{
					Application.Idle -= idle;
					answer(open);
				}
			};
			// Must be added before the call that opens the modal window, since that call returns
			// only after the window closes.
			Application.Idle += idle;
		}

		/// <summary>
		/// Picks the files in the next file dialog and presses its Open button.
		/// </summary>
		private static void ChooseFiles(params string[] paths)
		{
			// The file dialog's window is matched by the full name of its nested form type.
			Answer(f => f.GetType().FullName == "System.Windows.Forms.CommonDialog+DialogForm", dialog =>
			{
				Control[] controls = Priv.AllControls(dialog);
				// The file name box is the first empty ComboBox; several files go in as one string
				// of quoted paths separated by spaces, e.g. "a.hin" "b.hin".
				controls.First(c => c.GetType() == typeof(ComboBox) && c.Text == "").Text =
					paths.Length == 1 ? paths[0] : string.Join(" ", paths.Select(p => "\"" + p + "\""));
				controls.OfType<Button>().First(b => b.Text == "Open").PerformClick();
			});
		}

		/// <summary>
		/// Closes the next message box; the message itself is read from the log.
		/// </summary>
		private static void CloseMessageBox()
		{
			Answer(f => f.GetType().Name == "MessageBoxForm", f => f.Close());
		}

		private static string Mirror(string[] atom)
		{
			// Field 9 of the split atom line is negated with invariant culture, so the decimal
			// point holds in any locale; 1.25 becomes -1.25.
			atom[9] = (-double.Parse(atom[9], System.Globalization.CultureInfo.InvariantCulture)).ToString(System.Globalization.CultureInfo.InvariantCulture);
			return string.Join(" ", atom);
		}

		private MolecularEditor3D Editor
		{
			get { return Field<MolecularEditor3D>("molecularEditor"); }
		}

		private void Open(string name)
		{
			// Calls the form's FileOpen with the path, so no file dialog opens.
			Priv.Call(this.form, "FileOpen", DataPath(name));
			Priv.Pump(50);
		}

		private void Select(TreeNode node)
		{
			node.TreeView.SelectedNode = node;
			Priv.Pump(20);
		}

		private T Field<T>(string name)
		{
			return Priv.Get<T>(this.form, name);
		}

		/// <summary>
		/// Opens the menus above the item, as a user does (their DropDownOpening sets what is
		/// enabled), and clicks it.
		/// </summary>
		private void Click(string menuItem)
		{
			// Inserting each owner at index 0 walks up the OwnerItem chain and leaves the top menu
			// first.
			ToolStripMenuItem item = Field<ToolStripMenuItem>(menuItem);
			List<ToolStripDropDownItem> menus = new List<ToolStripDropDownItem>();
			for (ToolStripDropDownItem menu = item.OwnerItem as ToolStripDropDownItem; menu != null; menu = menu.OwnerItem as ToolStripDropDownItem)
				menus.Insert(0, menu);
			// The owner of the top menu, or of the item when it has no parent menu, tells whether
			// the item belongs to a context menu; that menu is shown over the tree first.
			ContextMenuStrip context = (menus.Count > 0 ? menus[0].Owner : item.Owner) as ContextMenuStrip;
			if (context != null)
				context.Show(Field<TreeView>("treeViewMolecularModels"), 0, 0);
			// Opening each drop-down from the top raises its DropDownOpening before Enabled is
			// checked.
			menus.ForEach(menu => menu.ShowDropDown());
			Assert.True(item.Enabled, menuItem + " is disabled");
			item.PerformClick();
			menus.ForEach(menu => menu.HideDropDown());
			if (context != null)
				context.Close();
			Priv.Pump(50);
		}

		private static ApplicationSettingsBase Settings
		{
			// The settings class is found by name in the program's assembly, and its Default
			// instance is read by reflection.
			get { return (ApplicationSettingsBase)typeof(FrmChemSpace3D).Assembly.GetType("Chemistry.Properties.Settings").GetProperty("Default").GetValue(null); }
		}

		private string Status
		{
			get { return Field<ToolStripStatusLabel>("statusLabelAction").Text; }
		}

		private TreeNode Root
		{
			get { return Field<TreeView>("treeViewMolecularModels").Nodes[0]; }
		}

		[Fact]
		public void WindowOpensWithItsPartsAndTheRecentFilesOfTheSettings()
		{
			// The setting is written before a second window is created and reset at the end, so
			// later tests do not see it.
			Settings["RecentFile1"] = DataPath("methanol.hin");
			using (FrmChemSpace3D window = new FrmChemSpace3D())
			{
				window.Show();
				Priv.Pump(100);

				Assert.Equal("ChemSpace3D", window.Text);
				Assert.Equal(1, Priv.Get<TreeView>(window, "treeViewMolecularModels").Nodes[0].Nodes.Count);
				Assert.NotNull(Priv.Get<PropertyGrid>(window, "propertyGrid").SelectedObject);
				Assert.Equal("Ready", Priv.Get<ToolStripStatusLabel>(window, "statusLabelAction").Text);
				ToolStripMenuItem recent = Priv.Get<ToolStripMenuItem>(window, "menuItemFileRecentFiles");
				// The drop-down handler is called directly; it fills the recent files, the first
				// shown as its number 1 and its path.
				Priv.Call(window, "menuItemFileRecentFiles_DropDownOpening", recent, EventArgs.Empty);
				Assert.Equal("1 " + DataPath("methanol.hin"), recent.DropDownItems[0].Text);
			}
			Settings["RecentFile1"] = string.Empty;
		}

		[Fact]
		public void FileMenuOpensMergesReopensAndClosesMolecularSystems()
		{
			// The dialog is answered from the idle hook, so ChooseFiles must come before Click.
			ChooseFiles(DataPath("methanol.hin"), DataPath("paracetamol.hin"));
			Click("menuItemFileOpen");
			Assert.Equal("Molecular system loaded", Status);
			Assert.Equal("Amber", Field<ToolStripStatusLabel>("statusLabelMethod").Text);
			Assert.Equal(2, Editor.MolecularModel.CountMolecules);
			Assert.Equal(2, Root.Nodes.Count);

			Select(Root.Nodes[1]);
			ChooseFiles(DataPath("acetonitrile.csf"));
			Click("menuItemFileMerge");
			Assert.Equal(3, Editor.MolecularModel.CountMolecules);

			string broken = Path.Combine(Path.GetTempPath(), "broken.hin");
			// The coordinates are the letters x, y and z, so loading fails; the queued
			// CloseMessageBox closes the box and the log's last entry holds the error.
			File.WriteAllText(broken, "mol 1\natom 1 - C CT - 0 x y z 0\nendmol 1\n");
			CloseMessageBox();
			Priv.Call(this.form, "FileOpen", broken);
			Assert.StartsWith("Error while loading: ", MessageHandler.Log.Entries.Last().Text);

			Click("menuItemFileCloseAll");
			Assert.Equal(1, Root.Nodes.Count);
			Assert.Equal(0, Editor.MolecularModel.CountMolecules);
			ToolStripMenuItem recent = Field<ToolStripMenuItem>("menuItemFileRecentFiles");
			recent.ShowDropDown();
			// methanol.hin went into the recent files at the first open; clicking its entry opens
			// that one molecule again.
			recent.DropDownItems.Cast<ToolStripItem>().First(i => i.Text.EndsWith("methanol.hin")).PerformClick();
			Priv.Pump(50);
			Assert.Equal(1, Editor.MolecularModel.CountMolecules);
		}

		[Fact]
		public void PdbWhoseConectRecordsNameTheLigandsHydrogensOpens()
		{
			// an error message would stop the run: it is closed, and the status tells
			ChooseFiles(DataPath("AlaGlyEthanol.pdb"));
			Priv.CloseMessageBoxesDuring(() => Click("menuItemFileOpen"));
			Assert.Equal("Molecular system loaded", Status);
			// The ligand is the second molecule of the system; its three atoms must be bonded 1–2
			// and 2–3.
			Molecule ligand = Editor.MolecularModel.MolecularSystem[1];
			Assert.Equal("EOH", ligand.Name);
			Assert.Equal(3, ligand.CountAtoms);
			Assert.True(ligand.Connects(1, 2) && ligand.Connects(2, 3));
		}

		[Fact]
		public void CavityFinderPlacesTheActiveSiteAtThePickedCavity()
		{
			Open("peptide.pdb");
			// The options window of the cavity finder is accepted unchanged.
			Answer(f => f is FrmObjectInspector, f => ((FrmObjectInspector)f).AcceptButton.PerformClick());
			Click("menuItemToolsCavityFinder");
			FrmCavityFinder cavities = this.form.OwnedForms.OfType<FrmCavityFinder>().Single();
			ListBox list = (ListBox)cavities.Controls[0];
			Assert.True(list.Items.Count > 0);
			// Picking the first cavity switches the editor to defining the active site and shows
			// the area.
			list.SelectedIndex = 0;
			Assert.Equal(SpatialAreaOperation.DefineActiveSite, Editor.SpatialAreaOperation);
			Assert.True(Editor.ShowSpatialArea);
		}

		[Fact]
		public void ClusterBuilderMakesOneModelPerCluster()
		{
			Answer(f => f is FrmObjectInspector, f => ((FrmObjectInspector)f).AcceptButton.PerformClick());
			ChooseFiles(DataPath("molecules.sdf"));
			Click("menuItemToolsClusterBuilder");
			Assert.True(Root.Nodes.Count > 1);
			Assert.EndsWith("Cluster_1", Root.Nodes[1].Text);
		}

		[Fact]
		public void ModelTreeShowsTheSelectedNodeAndItsContextMenuActsOnIt()
		{
			Open("molecules.sdf");
			PropertyGrid grid = Field<PropertyGrid>("propertyGrid");
			Select(Root);
			Assert.Same(Editor.EditorOptions, grid.SelectedObject);
			TreeNode system = Root.Nodes[1];
			TreeNode node = system.Nodes[1];
			Select(node);
			Molecule molecule = Assert.IsAssignableFrom<Molecule>(grid.SelectedObject);

			bool active = Editor.IsMechanicsActive(molecule);
			Click("menuItemMechanicsActive");
			Assert.NotEqual(active, Editor.IsMechanicsActive(molecule));
			// The double click goes straight to the handler; afterwards the first molecule's shape
			// is hidden.
			Priv.Call(this.form, "treeViewMolecularModels_NodeMouseDoubleClick", null, new TreeNodeMouseClickEventArgs(node, MouseButtons.Left, 2, 0, 0));
			Assert.False(Editor.MolecularModel.GetMolecularShape(0).Visible);
			Click("menuItemRemove");
			Assert.Equal(1, Editor.MolecularModel.CountMolecules);
			Assert.DoesNotContain(node, system.Nodes.Cast<TreeNode>());
		}

		/// <summary>
		/// A right click as Mono delivers it starts with the tree's MouseDown; the menu opens after it.
		/// </summary>
		private void RightClick(int x, int y)
		{
			// OnMouseDown is protected, so it is called by reflection with a right button at the
			// given point.
			Priv.Call(Field<TreeView>("treeViewMolecularModels"), "OnMouseDown", new MouseEventArgs(MouseButtons.Right, 1, x, y, 0));
		}

		[Fact]
		public void RightClickedNodeIsTheOneTheContextMenuActsOn()
		{
			Open("peptide.pdb");
			// Root node 1 is the system, its node 1 the peptide and the peptide's node 5 the
			// residues.
			TreeNode system = Root.Nodes[1], peptide = system.Nodes[1], residues = peptide.Nodes[5];
			RightClick(residues.Bounds.X, residues.Bounds.Y);
			Click("menuItemResiduesHighlight");
			Molecule molecule = Editor.MolecularModel.MolecularSystem.GetMolecule(0);
			Assert.True(molecule.GetAtom(0).HasMark(AtomMarkers.Highlighted));
			RightClick(system.Bounds.X, system.Bounds.Y);
			Click("menuItemMechanicsInactiveAll");
			Assert.False(Editor.IsMechanicsActive(molecule));

			RightClick(peptide.Bounds.X, peptide.Bounds.Y);
			// Picking the first entry and setting DialogResult to OK ends the dialog's modal loop.
			Answer(f => f is FrmListView, f => { ((FrmListView)f).List.SelectedIndex = 0; f.DialogResult = DialogResult.OK; });
			Click("menuItemAddCalculators");
			TreeNode calculator = peptide.Nodes.Cast<TreeNode>().Last();
			RightClick(calculator.Bounds.X, calculator.Bounds.Y);
			Click("menuItemRemove");
			Assert.DoesNotContain(calculator, peptide.Nodes.Cast<TreeNode>());
			// nothing is selected now; a right click below the nodes opens no menu
			RightClick(0, 1000);
			TreeView tree = Field<TreeView>("treeViewMolecularModels");
			// The menu is shown at a point below all nodes and must stay hidden, since no node is
			// selected.
			tree.ContextMenuStrip.Show(tree, 0, 1000);
			Assert.False(tree.ContextMenuStrip.Visible);
		}

		[Fact]
		public void StructureSetCleanerKeepsTheStructuresThatDiffer()
		{
			Answer(f => f is FrmObjectInspector, f =>
			{
				((StructureSetCleaner)Priv.AllControls(f).OfType<PropertyGrid>().Single().SelectedObject).MaxStructureSimilarity = 90;
				((FrmObjectInspector)f).AcceptButton.PerformClick();
			});
			// A set of one structure: a copy of it, and its mirror image (z negated), which differs.
			string[] lines = File.ReadAllLines(DataPath("ethylnaphthalene.hin"));
			// Three files in the temp folder: two equal copies and one mirror image.
			string[] paths = new[] { "a.hin", "b.hin", "c.hin" }.Select(n => Path.Combine(Path.GetTempPath(), n)).ToArray();
			File.WriteAllLines(paths[0], lines);
			File.WriteAllLines(paths[1], lines);
			File.WriteAllLines(paths[2], lines.Select(l => l.StartsWith("atom ") ? Mirror(l.Split(' ')) : l));
			ChooseFiles(paths);
			Click("menuItemToolsStructureSetCleaner");
			// With MaxStructureSimilarity at 90 the equal copy is dropped, and the two differing
			// structures remain.
			Assert.Equal(2, Root.Nodes.Count);
			Assert.Equal(2, Editor.MolecularModel.CountMolecules);
		}

		[Fact]
		public void AddCalculatorAddsTheChosenCalculatorAndOpensItsWindow()
		{
			Open("paracetamol.hin");
			Select(Root.Nodes[1]);
			Answer(f => f is FrmListView, f =>
			{
				ListBox list = ((FrmListView)f).List;
				// The entry is found by its text, so its place in the list does not matter.
				list.SelectedIndex = list.Items.IndexOf("Ultrafast Shape Recognition (USR)");
				f.DialogResult = DialogResult.OK;
			});
			Click("menuItemAddCalculators");
			TreeNode calculator = Root.Nodes[1].Nodes.Cast<TreeNode>().Last();
			Assert.EndsWith("Ultrafast Shape Recognition (USR)", calculator.Text);
			Priv.Call(this.form, "treeViewMolecularModels_NodeMouseDoubleClick", null, new TreeNodeMouseClickEventArgs(calculator, MouseButtons.Left, 2, 0, 0));
			FrmChemicalCalculator window = this.form.OwnedForms.OfType<FrmChemicalCalculator>().Single();
			Assert.True(window.Visible);
			new ChemicalCalculatorViewer().Size = System.Drawing.Size.Empty;   // as in a minimized window
		}

		[Fact]
		public void WindowLogAndHelpAboutShowTheirWindows()
		{
			// A message logged before the log window opens must show in it, and the second message
			// shows the window takes new entries.
			MessageHandler.Information("first message");
			Click("menuItemWindowOpenLog");
			FrmLog log = Field<FrmLog>("logWindow");
			Assert.Contains("first message", log.Controls[0].Text);
			MessageHandler.Information("second message");
			Priv.Pump(50);
			Assert.Contains("second message", log.Controls[0].Text);
			Priv.Call(this.form, "menuItemWindow_DropDownOpening", this, EventArgs.Empty);
			// While the log window is open, its menu item is disabled.
			Assert.False(Field<ToolStripMenuItem>("menuItemWindowOpenLog").Enabled);
			log.Close();
			Priv.Pump(50);
			// Closing the log window sets the form's logWindow field to null.
			Assert.Null(Field<FrmLog>("logWindow"));

			string about = null;
			// The about box is modal, so its text is captured and the box closed from the idle
			// hook.
			Answer(f => f is FrmAbout, f => { about = f.Controls[0].Text; f.Close(); });
			Click("menuItemHelpAbout");
			Assert.StartsWith("ChemSpace3D" + Environment.NewLine + "Version 1.0.0", about);
		}
	}
}
