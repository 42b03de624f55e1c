/*
 * Drives the chemistry workbench form end to end. Each test opens the form with sample molecule
 * files, reaches the private editor, event handlers, status labels and text constants through
 * Priv, and feeds synthetic mouse events at atoms' device coordinates. It then checks the model's
 * geometry, atom and bond marks, energies and status bar text. Open builds on ChemistryKernel and
 * the form's own loading methods, Editor hands back the editor, and Mouse, Drag, Click and
 * ClickBond turn positions into event calls. Every test disposes its form through using.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Chemistry;
using Mathematics;
using Space3D;
using Xunit;
using static Tests.TestData;

namespace Tests
{
	/// <summary>
	/// The workbench's editor jobs: mouse tools, Edit and View menus, and the Build and Compute
	/// menus that run through the editor's model.
	/// </summary>
	public class EditorTests
	{

		// Opens the workbench with the files read into one system, as File > Open does.
		private static FrmChemSpace3D Open(params string[] files)
		{
			// The kernel is initialized on every Open, before the form is built, so each test
			// starts the same way whatever ran before it.
			ChemistryKernel.Initialize();
			FrmChemSpace3D form = new FrmChemSpace3D();
			form.Show();
			if (files.Length > 0)
			{
				// DataPath turns each bare file name into its path in the test data.
				string[] paths = Array.ConvertAll(files, file => DataPath(file));
				// All files are loaded into one system, and only systems[0] becomes the model.
				// Tests that open two files therefore find both molecules inside that single
				// system.
				IList<MolecularSystem> systems = (IList<MolecularSystem>)Priv.Call(form, "DoLoadMolecularSystems", paths, true);
				Priv.Call(form, "CreateMolecularModel", systems[0]);
			}
			// Lets the shown form handle its pending messages before a test touches the editor.
			Priv.Pump(100);
			return form;
		}

		private static MolecularEditor3D Editor(FrmChemSpace3D form)
		{
			return Priv.Get<MolecularEditor3D>(form, "molecularEditor");
		}

		private static string Status(FrmChemSpace3D form, string label)
		{
			return Priv.Get<ToolStripStatusLabel>(form, label).Text;
		}

		private static string Text(FrmChemSpace3D form, string constant)
		{
			return Priv.Get<string>(form, constant);
		}

		private static void Menu(FrmChemSpace3D form, string handler)
		{
			// The handler is called with a null sender and empty event args, as a click would
			// raise it. The string must match the form's method name exactly.
			Priv.Call(form, handler, null, EventArgs.Empty);
		}

		// The editor's mouse events at a device position, as the control raises them.
		private static void Mouse(MolecularEditor3D editor, string what, MouseButtons button, int x, int y, int delta = 0)
		{
			// The event name is built by concatenation, for example "Move" becomes OnMouseMove.
			// The click count is fixed at 1, and delta matters only for wheel events.
			Priv.Call(editor, "OnMouse" + what, new MouseEventArgs(button, 1, x, y, delta));
		}

		// A press after the pointer came to the point, and a drag by dx, dy with that button.
		private static void Drag(MolecularEditor3D editor, MouseButtons button, int x, int y, int dx, int dy)
		{
			// The pointer first arrives with no button held, then presses, moves by dx, dy and
			// releases. A drag of dx = 10 therefore reports a single 10-pixel move.
			Mouse(editor, "Move", MouseButtons.None, x, y);
			Mouse(editor, "Down", button, x, y);
			Mouse(editor, "Move", button, x + dx, y + dy);
			Mouse(editor, "Up", button, x + dx, y + dy);
		}

		private static void Click(MolecularEditor3D editor, MouseButtons button, Point3D point)
		{
			// Unlike Drag, no move comes before the press, so the press and release land on the
			// same device point.
			Mouse(editor, "Down", button, point.XDevice, point.YDevice);
			Mouse(editor, "Up", button, point.XDevice, point.YDevice);
		}

		private static void ClickBond(MolecularEditor3D editor, Bond bond)
		{
			// The bond is hit at the integer midpoint of its atoms' device positions; for example,
			// x positions 100 and 121 give 110.
			int x = (bond.AtomA.XDevice + bond.AtomB.XDevice) / 2, y = (bond.AtomA.YDevice + bond.AtomB.YDevice) / 2;
			Mouse(editor, "Down", MouseButtons.Left, x, y);
			Mouse(editor, "Up", MouseButtons.Left, x, y);
		}

		private static Atom FindAtom(Molecule molecule, string name)
		{
			for (int i = 0; i < molecule.CountAtoms; i++)
				if (molecule.GetAtom(i).Name == name)
					return molecule.GetAtom(i);
			// Throws on an unknown name, so a misspelt atom fails the test at once instead of
			// passing null on.
			throw new ArgumentException(name);
		}

		private static int CountMarked(Molecule molecule, AtomMarkers marker)
		{
			return molecule.GetMarkedAtoms(marker).Length;
		}

		[Fact]
		public void SelectToolTogglesTheAtomUnderThePointerAndRightClickClearsAll()
		{
			using (FrmChemSpace3D form = Open("paracetamol.hin"))
			{
				MolecularEditor3D editor = Editor(form);
				Molecule molecule = editor.MolecularModel.MolecularSystem[0];
				// The select tool must be chosen before the clicks, or they would go to whichever
				// tool is active.
				Menu(form, "toolStripButtonMouseToolSelect_Click");

				Click(editor, MouseButtons.Left, FindAtom(molecule, "N8"));
				Click(editor, MouseButtons.Left, FindAtom(molecule, "C11"));
				Assert.True(FindAtom(molecule, "N8").HasMark(AtomMarkers.Selected));
				// Two clicks on different atoms select both. The third click on N8 toggles it off
				// again, leaving 1.
				Assert.Equal("2 atoms selected.", Status(form, "statusLabelAction"));
				Click(editor, MouseButtons.Left, FindAtom(molecule, "N8"));
				Assert.Equal(1, editor.CountSelectedAtoms);

				// A right click clears every selection, not only the atom under the pointer.
				Click(editor, MouseButtons.Right, FindAtom(molecule, "N8"));
				Assert.Equal(0, editor.CountSelectedAtoms);
			}
		}

		[Fact]
		public void ModelToolsPickABondAndStepItsLengthAngleOrTorsionPerWheelNotch()
		{
			using (FrmChemSpace3D form = Open("paracetamol.hin"))
			{
				MolecularEditor3D editor = Editor(form);
				Molecule molecule = editor.MolecularModel.MolecularSystem[0];
				Bond bond = FindAtom(molecule, "N8").FindBondTo(FindAtom(molecule, "C9"));

				Menu(form, "toolStripButtonModifyBondLengthTool_Click");
				ClickBond(editor, bond);
				Assert.True(bond.HasMark(BondMarkers.Selected));
				double length = Vector3D.CalcDistance(bond.AtomA, bond.AtomB);
				Mouse(editor, "Wheel", MouseButtons.None, 0, 0, 240);
				// xUnit's precision argument compares to 6 decimal places.
				Assert.Equal(length + 0.1, Vector3D.CalcDistance(bond.AtomA, bond.AtomB), 6);
				// the changed geometry gets a new single point at once
				Assert.StartsWith("E = ", Status(form, "statusLabelResultA"));
				Assert.StartsWith("G = ", Status(form, "statusLabelResultB"));

				Menu(form, "toolStripButtonModifyBondAngleTool_Click");
				ClickBond(editor, bond);
				BondAngle angle = molecule.FindDeterministicBondAngle(bond);
				// The angle tool selects the three atoms of the angle, and the torsion tool
				// further down selects four.
				Assert.Equal(3, editor.CountSelectedAtoms);
				double value = Vector3D.CalcAngle(angle.AtomA, angle.AtomB, angle.AtomC);
				// One notch backwards (-120) lowers the angle by 1 degree, compared in radians.
				Mouse(editor, "Wheel", MouseButtons.None, 0, 0, -120);
				Assert.Equal(value - MathExt.ToRadians(1.0), Vector3D.CalcAngle(angle.AtomA, angle.AtomB, angle.AtomC), 6);

				Menu(form, "toolStripButtonModifyBondTorsionTool_Click");
				ClickBond(editor, bond);
				BondTorsion torsion = molecule.FindDeterministicBondTorsion(bond);
				Assert.Equal(4, editor.CountSelectedAtoms);
				value = Vector3D.CalcDihedralAngle(torsion.AtomA, torsion.AtomB, torsion.AtomC, torsion.AtomD);
				Mouse(editor, "Wheel", MouseButtons.None, 0, 0, 120);
				double turned = Vector3D.CalcDihedralAngle(torsion.AtomA, torsion.AtomB, torsion.AtomC, torsion.AtomD);
				// The difference goes through GetSignedAngle and then Abs, so only the size of the
				// turn, 1 degree, is checked, not its direction.
				Assert.Equal(MathExt.ToRadians(1.0), Math.Abs(MathExt.GetSignedAngle(turned - value)), 6);

				// a right click drops the pick, and the wheel then changes nothing
				Mouse(editor, "Down", MouseButtons.Right, 0, 0);
				Mouse(editor, "Wheel", MouseButtons.None, 0, 0, 120);
				// The torsion must be unchanged to 9 decimal places.
				Assert.Equal(turned, Vector3D.CalcDihedralAngle(torsion.AtomA, torsion.AtomB, torsion.AtomC, torsion.AtomD), 9);
			}
		}

		[Fact]
		public void BondLengthToolStretchesTheBondAtTheFirstCenterToo()
		{
			using (FrmChemSpace3D form = Open("pentane.hin"))
			{
				MolecularEditor3D editor = Editor(form);
				Molecule molecule = editor.MolecularModel.MolecularSystem[0];
				// C1-C2 is the molecule's first bond, between the first two centers of the rebuild
				Bond bond = FindAtom(molecule, "C1").FindBondTo(FindAtom(molecule, "C2"));

				Menu(form, "toolStripButtonModifyBondLengthTool_Click");
				ClickBond(editor, bond);
				double length = Vector3D.CalcDistance(bond.AtomA, bond.AtomB);
				Mouse(editor, "Wheel", MouseButtons.None, 0, 0, 120);
				Assert.Equal(length + 0.1, Vector3D.CalcDistance(bond.AtomA, bond.AtomB), 6);
			}
		}

		[Fact]
		public void MoleculeToolsMoveOnlyTheMoleculeUnderThePointerAndViewerToolsOnlyTheView()
		{
			using (FrmChemSpace3D form = Open("paracetamol.hin", "methanol.hin"))
			{
				MolecularEditor3D editor = Editor(form);
				MolecularSystem system = editor.MolecularModel.MolecularSystem;
				// The load order within the system is not assumed, so each molecule is picked by
				// name.
				Molecule paracetamol = system[0].Name == "paracetamol" ? system[0] : system[1];
				Molecule methanol = (paracetamol == system[0]) ? system[1] : system[0];
				Vector3D paracetamolCenter = paracetamol.Center, methanolCenter = methanol.Center;
				Atom c = FindAtom(methanol, "C");

				Menu(form, "toolStripButtonMouseToolTranslateMolecularObject_Click");
				Drag(editor, MouseButtons.Left, c.XDevice, c.YDevice, 10, 2);
				// The expected distance uses only dx = 10. The 2-pixel vertical part of the drag
				// must therefore add no movement.
				Assert.Equal(10 * editor.ObjectTranslationDelta, Vector3D.CalcDistance(methanolCenter, methanol.Center), 9);
				// The other molecule must stay put to within 1e-12.
				Assert.True(paracetamolCenter.IsEqual(paracetamol.Center, 1e-12));

				Menu(form, "toolStripButtonMouseToolRotateMolecularObject_Click");
				Atom o7 = FindAtom(paracetamol, "O7");
				// A copy is kept because o7 itself moves with the rotation.
				Vector3D o7Position = new Vector3D(o7);
				Drag(editor, MouseButtons.Left, o7.XDevice, o7.YDevice, 8, 0);
				// a turn about the viewer's upward axis through the molecule's centre
				CartesianSystem3D view = new CartesianSystem3D();
				editor.GetViewerCoordinateSystem(view);
				// The expected position is the offset from the centre, rotated by 8 steps about
				// the viewer's Ez axis, with the centre then added back.
				Vector3D expected = Vector3D.CalcDifference(o7Position, paracetamolCenter);
				expected.Rotate(view.Ez, 8 * editor.ObjectRotationDelta);
				expected.Add(paracetamolCenter);
				Assert.True(expected.IsEqual(o7, 1e-9));
				Assert.True(paracetamolCenter.IsEqual(paracetamol.Center, 1e-9));

				// turning the viewer changes where the atoms are drawn, not where they are
				Menu(form, "toolStripButtonMouseToolRotateViewer_Click");
				// The world position and the old device x are saved first. The drag starts at
				// (100, 100), which need not lie on an atom.
				Vector3D world = new Vector3D(o7);
				int x = o7.XDevice;
				Drag(editor, MouseButtons.Left, 100, 100, 40, 0);
				// Pumping lets the form redraw, so o7's device coordinates are current before they
				// are compared.
				Priv.Pump(100);
				// A tolerance of 0.0 demands exactly the same world position.
				Assert.True(world.IsEqual(o7, 0.0));
				Assert.NotEqual(x, o7.XDevice);
			}
		}

		[Fact]
		public void SpatialAreaToolAppliesTheChosenOperationAroundTheClickedAtom()
		{
			using (FrmChemSpace3D form = Open("paracetamol.hin"))
			{
				MolecularEditor3D editor = Editor(form);
				Molecule molecule = editor.MolecularModel.MolecularSystem[0];
				Atom c11 = FindAtom(molecule, "C11");
				// Counts atoms within the radius of C11. C11 itself is included at distance 0.
				Func<double, int> inside = radius => Array.FindAll(molecule.GetAtoms(), atom => Vector3D.CalcDistance(atom, c11) <= radius).Length;

				Menu(form, "toolStripDropDownButtonSpatialAreaAction_Click");
				Click(editor, MouseButtons.Left, c11);
				Assert.True(editor.ShowSpatialArea);
				// The area starts with a 5 Å radius, and two wheel notches bring it to 6 Å, so
				// each notch adds 0.5 Å.
				Assert.Equal(inside(5.0), editor.CountSelectedAtoms);
				Assert.Equal("Sphere radius: r = 5.000 Å", Status(form, "statusLabelResultC"));
				Mouse(editor, "Wheel", MouseButtons.None, 0, 0, 120);
				Mouse(editor, "Wheel", MouseButtons.None, 0, 0, 120);
				Assert.Equal(inside(6.0), editor.CountSelectedAtoms);
				Assert.Equal("Sphere radius: r = 6.000 Å", Status(form, "statusLabelResultC"));

				// the right button undoes the operation and hides the area
				Click(editor, MouseButtons.Right, c11);
				Assert.Equal(0, editor.CountSelectedAtoms);
				Assert.False(editor.ShowSpatialArea);

				// The expected hidden count uses inside(6.0), so the radius stays at 6 Å after the
				// right-click undo.
				Menu(form, "toolStripMenuItemHideOutside_Click");
				Click(editor, MouseButtons.Left, c11);
				Assert.Equal(molecule.CountAtoms - inside(6.0), CountMarked(molecule, AtomMarkers.Hidden));
				Assert.False(c11.HasMark(AtomMarkers.Hidden));
			}
		}

		[Fact]
		public void EditMenuChangesTheModelAndReportsInTheStatusBar()
		{
			using (FrmChemSpace3D form = Open("paracetamol.hin", "methanol.hin"))
			{
				MolecularEditor3D editor = Editor(form);
				MolecularSystem system = editor.MolecularModel.MolecularSystem;
				Molecule paracetamol = system[0].Name == "paracetamol" ? system[0] : system[1];

				// The centre is moved off the origin first, so the centre command has something to
				// undo.
				system.SetCenter(new Vector3D(3.0, -2.0, 1.0));
				Menu(form, "menuItemEditCenter_Click");
				Assert.True(Vector3D.IsNull(system.Center, 1e-9));
				Assert.Equal(Text(form, "SActionEditCenter"), Status(form, "statusLabelAction"));

				Menu(form, "menuItemEditSelectRings_Click");
				// Only paracetamol has a ring, six atoms, and selecting rings also switches the
				// select level to bonds.
				Assert.Equal(6, editor.CountSelectedAtoms);
				Assert.Equal(SelectLevel.Bonds, editor.SelectLevel);
				Menu(form, "menuItemEditComplementSelections_Click");
				// The complement selects every atom except the six in the ring.
				Assert.Equal(system.CountAtoms - 6, editor.CountSelectedAtoms);
				Menu(form, "menuItemEditSelectAll_Click");
				Assert.Equal(system.CountAtoms, editor.CountSelectedAtoms);
				Menu(form, "menuItemEditUnselectAll_Click");
				Assert.Equal(0, editor.CountSelectedAtoms);
				Menu(form, "menuItemEditSelectRotatableBonds_Click");
				Assert.True(editor.CountSelectedAtoms > 0);
				Assert.Equal(Text(form, "SActionEditSelectRotatableBonds"), Status(form, "statusLabelAction"));

				// three pivots put the molecule's frame at the origin
				Menu(form, "menuItemEditSelectLevelAtoms_Click");
				// Switching the select level to atoms drops the earlier selection.
				Assert.Equal(0, editor.CountSelectedAtoms);
				foreach (string name in new string[] { "C1", "C2", "C3" })
					editor.Select(FindAtom(paracetamol, name).XDevice, FindAtom(paracetamol, name).YDevice);
				Menu(form, "menuItemEditMarkAtomsPivot_Click");
				Atom[] pivots = paracetamol.GetMarkedAtoms(AtomMarkers.Pivot);
				Assert.Equal(3, pivots.Length);
				Menu(form, "menuItemEditAlignMoleculesToOrigin_Click");
				// At least one of the three pivots must sit at the origin.
				Assert.Contains(pivots, atom => Vector3D.IsNull(atom, 1e-9));
				Menu(form, "menuItemEditUnmarkAtomsPivot_Click");
				Assert.Equal(0, CountMarked(paracetamol, AtomMarkers.Pivot));

				Menu(form, "menuItemEditAlignMoleculesInSpace_Click");
				// Aligning in space brings the system centre back to the origin.
				Assert.True(Vector3D.IsNull(system.Center, 1e-9));
				Assert.Equal(Text(form, "SActionEditAlignMoleculesInSpace"), Status(form, "statusLabelAction"));
			}
		}

		[Fact]
		public void ViewMenuHidesUnhidesAndTogglesWhatTheShapesDraw()
		{
			using (FrmChemSpace3D form = Open("paracetamol.hin"))
			{
				MolecularEditor3D editor = Editor(form);
				MolecularModel model = editor.MolecularModel;
				Molecule molecule = model.MolecularSystem[0];
				MolecularShape3D shape = model.FindMolecularShape(molecule);

				Menu(form, "menuItemEditSelectRings_Click");
				Menu(form, "menuItemViewHideSelections_Click");
				// Hiding the selection hides the six ring atoms and clears the selection.
				Assert.Equal(6, CountMarked(molecule, AtomMarkers.Hidden));
				Assert.Equal(0, editor.CountSelectedAtoms);
				Menu(form, "menuItemViewUnhide_Click");
				Assert.Equal(0, CountMarked(molecule, AtomMarkers.Hidden));
				Assert.Equal(Text(form, "SActionViewUnhide"), Status(form, "statusLabelAction"));

				molecule.GetAtom(0).Mark(AtomMarkers.Ghost);
				Menu(form, "menuItemViewUnghost_Click");
				Assert.Equal(0, CountMarked(molecule, AtomMarkers.Ghost));

				Menu(form, "menuItemViewShowHydrogens_Click");
				// A single call turns the option off, so each of these options is on when the file
				// is opened.
				Assert.False(shape.ShowHydrogens);
				Menu(form, "menuItemViewShowHydrogenBonds_Click");
				Assert.False(shape.ShowHydrogenBonds);
				Menu(form, "menuItemViewShowAtomLabels_Click");
				Assert.False(shape.ShowAtomLabels);

				// the view comes back to the molecule after it was moved away
				editor.MoveViewer(Viewer3D.Direction.Backward, 200.0);
				editor.Refresh();
				Rectangle before = shape.Bounds;
				Menu(form, "menuItemViewScaleToFit_Click");
				// After the viewer moves 200 back, scaling to fit must more than double the drawn
				// width.
				Assert.True(shape.Bounds.Width > 2 * before.Width);
				Assert.Equal(Text(form, "SActionViewScaleToFit"), Status(form, "statusLabelAction"));
			}
		}

		[Fact]
		public void EditViewBuildAndComputeCommandsAreOffOnAnEmptyWorkbench()
		{
			using (FrmChemSpace3D form = Open())
			{
				// Each DropDownOpening handler sets the Enabled state of its items. The check
				// below covers only leaf items, skipping copy image and the conformational and
				// docking commands.
				Menu(form, "menuItemEdit_DropDownOpening");
				Menu(form, "menuItemView_DropDownOpening");
				Menu(form, "menuItemBuild_DropDownOpening");
				Menu(form, "menuItemCompute_DropDownOpening");
				foreach (string menu in new string[] { "menuItemEdit", "menuItemView", "menuItemBuild", "menuItemCompute" })
				{
					foreach (ToolStripItem item in Priv.Get<ToolStripMenuItem>(form, menu).DropDownItems)
					{
						ToolStripMenuItem menuItem = item as ToolStripMenuItem;
						if (menuItem != null && menuItem.DropDownItems.Count == 0 && menuItem.Name != "menuItemEditCopyImage"
							&& !menuItem.Name.StartsWith("menuItemComputeConformational") && !menuItem.Name.StartsWith("menuItemComputeDocking"))
							Assert.False(menuItem.Enabled, menuItem.Name);
					}
				}
				// commands check again when run, and an empty model stays as it is
				Menu(form, "menuItemComputeGeometryOptimization_Click");
				// Select All on an empty model must leave it empty.
				Menu(form, "menuItemEditSelectAll_Click");
				Assert.Equal(0, Editor(form).MolecularModel.CountMolecules);
				// The optimization run above must have left the energy label empty.
				Assert.Equal(string.Empty, Status(form, "statusLabelResultA"));
			}
		}

		[Fact]
		public void BuildAndComputeCommandsRunThroughTheActiveModel()
		{
			using (FrmChemSpace3D form = Open("paracetamol.hin", "methanol.hin"))
			{
				MolecularEditor3D editor = Editor(form);
				MolecularSystem system = editor.MolecularModel.MolecularSystem;

				Atom c1 = FindAtom(system[0].Name == "paracetamol" ? system[0] : system[1], "C1");
				// The mechanics type reads "**" until the parameters are calculated, and "CA"
				// afterwards.
				Assert.Equal("**", c1.MechanicsType);
				Menu(form, "menuItemBuildCalcMechanicsParameters_Click");
				Assert.Equal("CA", c1.MechanicsType);
				Menu(form, "menuItemComputePartialCharges_Click");
				// After partial charges are computed, methanol's oxygen must carry a charge below
				// -0.1.
				Assert.True(FindAtom(system[0].Name == "methanol" ? system[0] : system[1], "O").Charge < -0.1);

				Menu(form, "menuItemComputeEnergyTotal_Click");
				// The status text is "E = " plus the energy in F6 format and " kcal/mol"; for
				// example, -12.5 gives "E = -12.500000 kcal/mol" in the current culture.
				Assert.Equal("E = " + editor.MolecularModel.CalcEnergy().ToString("F6") + " kcal/mol", Status(form, "statusLabelResultA"));
				Menu(form, "menuItemComputeEnergyTorsional_Click");
				Assert.Equal("E = " + editor.MolecularModel.CalcEnergy(ForceField.EnergyType.Torsional).ToString("F6") + " kcal/mol", Status(form, "statusLabelResultA"));
				Menu(form, "menuItemComputeEnergyInterMolecular_Click");
				Assert.Equal("E = " + editor.MolecularModel.CalcInterMolecularEnergy().ToString("F6") + " kcal/mol", Status(form, "statusLabelResultA"));

				Menu(form, "menuItemComputeSinglePoint_Click");
				Assert.Equal("G = " + editor.MolecularModel.CalcRmsGradient().ToString("F6"), Status(form, "statusLabelResultB"));

				// The energy before optimization is the baseline that the optimized energy must
				// fall below.
				double energy = editor.MolecularModel.CalcEnergy();
				Menu(form, "menuItemComputeGeometryOptimization_Click");
				Assert.True(editor.MolecularModel.CalcEnergy() < energy);
				Assert.Equal("Converged = YES", Status(form, "statusLabelAction"));
				Assert.StartsWith("Cycles = ", Status(form, "statusLabelResultC"));
			}
		}

		[Fact]
		public void AddedHydrogensTakePartInTheGeometryOptimization()
		{
			using (FrmChemSpace3D form = Open("ethanol-noh.hin"))
			{
				MolecularModel model = Editor(form).MolecularModel;
				Molecule molecule = model.MolecularSystem[0];
				Menu(form, "menuItemBuildAddHydrogens_Click");
				// Adding hydrogens brings the molecule to nine atoms.
				Assert.Equal(9, molecule.CountAtoms);
				Assert.NotEqual(0.0, model.CalcEnergy(ForceField.EnergyType.VanDerWaals));
				// Index 8 is the last of the nine atoms.
				Atom hydrogen = molecule.GetAtom(8);
				Vector3D before = new Vector3D(hydrogen);
				Menu(form, "menuItemComputeGeometryOptimization_Click");
				Assert.Equal("Converged = YES", Status(form, "statusLabelAction"));
				// That atom must move more than 0.01 during the optimization.
				Assert.True(Vector3D.CalcDistance(before, hydrogen) > 0.01);
				Assert.True(model.CalcEnergy() < 20.0);
			}
		}

		[Fact]
		public void RunningOptimizationRefusesClosingAndStopsOnBreak()
		{
			using (FrmChemSpace3D form = Open("paracetamol.hin"))
			{
				MolecularEditor3D editor = Editor(form);
				Menu(form, "menuItemBuildCalcMechanicsParameters_Click");
				bool closeRefused = false;
				ToolStripStatusLabel energy = Priv.Get<ToolStripStatusLabel>(form, "statusLabelResultA");
				// The handler variable is declared as null first, so the lambda can refer to
				// itself and unsubscribe.
				EventHandler onFirstEnergy = null;
				onFirstEnergy = (sender, e) =>
				{
					// the first energy shown by the running optimization: try to close, then Break
					energy.TextChanged -= onFirstEnergy;
					FormClosingEventArgs closing = new FormClosingEventArgs(CloseReason.UserClosing, false);
					Priv.Call(form, "FrmChemSpace3D_FormClosing", form, closing);
					// A Cancel of true means the form refused to close while the optimization was
					// running.
					closeRefused = closing.Cancel;
					Priv.Call(form, "buttonCancel_Click", form, EventArgs.Empty);
				};
				energy.TextChanged += onFirstEnergy;
				// The assertions below read the final state, so this call returns only after the
				// optimization has stopped.
				Menu(form, "menuItemComputeGeometryOptimization_Click");

				Assert.True(closeRefused);
				Assert.Equal("Converged = NO", Status(form, "statusLabelAction"));
				// Fewer than 5 iterations shows that Break ended the run early.
				Assert.True(editor.MolecularModel.EnergyMinimizer.Iterations < 5);
				Assert.False(Priv.Get<bool>(form, "optimizationRunning"));
			}
		}

		[Fact]
		public void FailedOptimizationGivesTheWorkbenchBack()
		{
			using (FrmChemSpace3D form = Open("paracetamol.hin"))
			{
				Menu(form, "menuItemBuildCalcMechanicsParameters_Click");
				// an output frequency of 0, as typed into the minimizer's grid, fails on the second cycle
				Editor(form).MolecularModel.EnergyMinimizer.EnergyOutputFrequency = 0;
				// Any message box raised by the failure is closed automatically, so the test does
				// not block on it.
				Priv.CloseMessageBoxesDuring(() => Menu(form, "menuItemComputeGeometryOptimization_Click"));
				Assert.False(Priv.Get<bool>(form, "optimizationRunning"));
				// After the failure the running flag is off and the main menu is enabled again.
				Assert.True(Priv.Get<MenuStrip>(form, "menuStripMain").Enabled);
			}
		}

		[Fact]
		public void DefinedActiveSiteGivesTheLigandTargetEnergyAndThePeptidesActiveSite()
		{
			using (FrmChemSpace3D form = Open("peptide.pdb", "methanol.hin"))
			{
				MolecularEditor3D editor = Editor(form);
				MolecularSystem system = editor.MolecularModel.MolecularSystem;
				Peptide peptide = (Peptide)system[0];
				// The second file's molecule is treated as the ligand.
				Assert.Equal(MoleculeType.Ligand, system[1].MoleculeType);
				Menu(form, "menuItemBuildCalcMechanicsParameters_Click");
				// An active site cannot be created before a target area has marked atoms.
				Assert.False(editor.CanCreateActiveSite());

				Menu(form, "toolStripMenuItemLigandTargetArea_Click");
				Menu(form, "toolStripDropDownButtonSpatialAreaAction_Click");
				Atom ligandAtom = system[1].GetAtom(0);
				Menu(form, "menuItemComputeEnergyLigandTarget_Click");
				// With no target atoms yet, the ligand target energy prints as zero.
				Assert.Equal("E = 0.000000 kcal/mol", Status(form, "statusLabelResultA"));
				editor.ExpandSpatialArea(50.0, false);
				Click(editor, MouseButtons.Left, ligandAtom);
				// every peptide atom lies inside the area and counts as a target atom
				Assert.Equal(peptide.CountAtoms, CountMarked(peptide, AtomMarkers.Target));
				// The click marks target atoms but leaves no ligand atom selected.
				Assert.Equal(0, CountMarked(system[1], AtomMarkers.Selected));
				Menu(form, "menuItemComputeEnergyLigandTarget_Click");
				Assert.NotEqual("E = 0.000000 kcal/mol", Status(form, "statusLabelResultA"));

				Menu(form, "menuItemEditCreateActiveSite_Click");
				Assert.Equal(peptide.CountAminoAcids, peptide.ActiveSite.CountAminoAcids);
				// The active site's centre is the clicked ligand atom's position.
				Assert.True(ligandAtom.IsEqual(peptide.ActiveSite.Center, 1e-9));
				Assert.True(editor.CanCenterAtActiveSite(peptide));
				editor.CenterAtActiveSite(peptide);
				// Centering at the active site moves that ligand atom to the origin.
				Assert.True(Vector3D.IsNull(ligandAtom, 1e-9));
			}
		}
	}
}
