/*
 * Runs the handlers of the workbench's TESTS menu by reflection on a live window and checks the
 * windows they open. OpenWorkbench shows the window with a timer that closes any message box, so a
 * failing handler still returns. Click calls a handler, fails on any error entry in the log, and
 * returns the newest owned window of the asked type. Report and Viewer read the text box or 3D
 * viewer of that window. Each test disposes its window in a using block, which also disposes the
 * timer.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Base;
using Chemistry;
using Mathematics;
using Space3D;
using Xunit;
using static Tests.TestData;

namespace Tests
{
	/// <summary>
	/// The TESTS menu of the workbench, its handlers called on the running window (the menu is
	/// hidden).
	/// </summary>
	public class TestsMenuTests
	{

		// Opens the workbench as the program does. The message box of a failing handler is closed;
		// its error stays in the log, which Click checks.
		private static FrmChemSpace3D OpenWorkbench()
		{
			// Each workbench gets a new Log, so the error check in Click looks only at entries
			// logged through that log.
			ChemistryKernel.Initialize();
			MessageHandler.Log = new Log();
			FrmChemSpace3D form = new FrmChemSpace3D();
			// The tick runs on the UI thread while a handler's modal message box runs its own
			// loop, so the box is closed every 200 ms and the handler can return.
			Timer closer = new Timer { Interval = 200 };
			closer.Tick += delegate
			{
				// Message boxes are found as nested types of MessageBox; ToArray copies the list
				// first, because closing a form changes Application.OpenForms during the loop.
				foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().DeclaringType == typeof(MessageBox)).ToArray())
					box.Close();
			};
			form.Disposed += delegate { closer.Dispose(); };
			closer.Start();
			form.Show();
			return form;
		}

		// Calls a handler (or a handler's part that takes the file the dialog would ask for) and
		// returns the window it opened last.
		private static T Click<T>(FrmChemSpace3D form, string handler, params object[] args) where T : Form
		{
			// Without args the handler is called as a menu event, with a null sender and
			// EventArgs.Empty; with args these are passed as the method's own parameters, as in
			// TestPointSetsXYZWrite(path).
			Priv.Call(form, handler, args.Length > 0 ? args : new object[] { null, EventArgs.Empty });
			// Any error entry fails the test, including one whose message box the timer closed.
			Assert.DoesNotContain(MessageHandler.Log.Entries, entry => entry.Type == LogEntryType.Error);
			// The wanted window must be the newest owned form of type T; Last throws if the
			// handler opened none.
			return form.OwnedForms.OfType<T>().Last();
		}

		private static string Report(FrmChemSpace3D form, string handler, params object[] args)
		{
			// The report is the text of the private textBox of the text editor window the handler
			// opened.
			return Priv.Get<TextBox>(Click<FrmTextEditor>(form, handler, args), "textBox").Text;
		}

		private static ObjectViewer3D Viewer(FrmChemSpace3D form, string handler, params object[] args)
		{
			return Priv.Get<ObjectViewer3D>(Click<FrmMolecularViewer3D>(form, handler, args), "MolecularViewer");
		}

		private static void OpenModel(FrmChemSpace3D form, Molecule molecule)
		{
			// CreateMolecularModel takes a molecular system, so the single molecule is wrapped in
			// one.
			MolecularSystem molecularSystem = new MolecularSystem();
			molecularSystem.Add(molecule);
			Priv.Call(form, "CreateMolecularModel", molecularSystem);
		}

		[Fact]
		public void RingClosureAnimationPlaysClosedHexaneRings()
		{
			using (FrmChemSpace3D form = OpenWorkbench())
			{
				Molecule chain = (Molecule)Viewer(form, "menuItemRingClosureAnimateHexane3D_Click").GetObject(0);
				// the zigzag chain ends 6.4 Å apart; each frame of the scan closes the ring
				Priv.Pump(200);
				// The range 1.52 to 1.56 around a C–C bond shows the ends of the six-atom chain
				// meet after 200 ms of frames.
				Assert.InRange(Vector3D.CalcDistance(chain.GetAtom(0), chain.GetAtom(5)), 1.52, 1.56);

				Assert.Contains("Total number of ring closures", Report(form, "menuItemRingClosureStatistics_Click"));
			}
		}

		[Fact]
		public void RingCoordinatesGoFromCartesianToInternalAndBack()
		{
			using (FrmChemSpace3D form = OpenWorkbench())
			{
				FlexibleRing ring = MolecularModeller.CreateCarbonRing(8);
				ring.SetupRingCoordinates();
				OpenModel(form, ring);
				// the stretching coordinate of the planar octagon is its diameter, 1.54 / sin(22.5°)
				Assert.Contains("qs(1) = 4.0242", Report(form, "menuItemRingClosureRingCoordinatesCartesianToInternal_Click"));

				Priv.Call(form, "menuItemRingClosureRingCoordinatesInternalToCartesian_Click", null, EventArgs.Empty);
				// After the conversion back, the coordinate no longer reads 4.0242, so the
				// geometry changed.
				Assert.DoesNotContain("qs(1) = 4.0242", Report(form, "menuItemRingClosureRingCoordinatesCartesianToInternal_Click"));
				// The modulo closes the loop: for i = 7 the pair is atom 7 and atom 0, and every
				// one of the eight bonds must stay between 1.53 and 1.55.
				for (int i = 0; i < 8; i++)
					Assert.InRange(Vector3D.CalcDistance(ring.GetAtom(i), ring.GetAtom((i + 1) % 8)), 1.53, 1.55);
			}
		}

		[Fact]
		public void HyperSurfacesIntersectWhereBothSumsHold()
		{
			using (FrmChemSpace3D form = OpenWorkbench())
			{
				ObjectViewer3D viewer = Viewer(form, "menuItemTestHyperSurface4_Click");
				// The third object, index 2, is the intersection as a point set.
				Assert.Equal(3, viewer.CountObjects);
				Function3D intersection = (Function3D)viewer.GetObject(2);
				Assert.NotEqual(0, intersection.CountPoints);
				foreach (Point3D p in intersection.Points)
				{
					// Each point lies on both surfaces: the cosine sum is -1 and the sine sum 0,
					// each within 1e-4.
					Assert.InRange(Math.Cos(p.X) + Math.Cos(p.Y) + Math.Cos(p.Z), -1.0001, -0.9999);
					Assert.InRange(Math.Sin(p.X) + Math.Sin(p.Y) + Math.Sin(p.Z), -0.0001, 0.0001);
				}
			}
		}

		[Fact]
		public void SelfOrganisationFormsNumbersAndMolecules()
		{
			using (FrmChemSpace3D form = OpenWorkbench())
			{
				// The patterns need each report to start with a count whose first digit is 1 to 9,
				// so a count of 0 fails.
				Assert.Matches(@"^Interactions formed: [1-9]", Report(form, "menuItemTestSelfOrgansiationNumerical_Click"));
				Assert.Matches(@"^Molecules with bonds: [1-9]", Report(form, "menuItemTestSelfOrgansiationChemical_Click"));
			}
		}

		[Fact]
		public void PointSetOfTheModelIsWrittenAndReadBack()
		{
			using (FrmChemSpace3D form = OpenWorkbench())
			{
				Molecule chain = MolecularModeller.CreateCarbonChain(4);
				OpenModel(form, chain);
				// GetTempFileName creates the file; the finally block deletes it even when an
				// assertion fails.
				string path = Path.GetTempFileName();
				try
				{
					Priv.Call(form, "TestPointSetsXYZWrite", path);
					// The points written from the model are read back into a new viewer, and atom
					// 3's X and Y must match to 3 decimals.
					Function3D pointSet = (Function3D)Viewer(form, "TestPointSetsXYZRead", path).GetObject(0);
					Assert.Equal(chain.CountAtoms, pointSet.CountPoints);
					Assert.Equal(chain.GetAtom(3).X, pointSet.GetPoint(3).X, 3);
					Assert.Equal(chain.GetAtom(3).Y, pointSet.GetPoint(3).Y, 3);
				}
				finally
				{
					File.Delete(path);
				}
			}
		}

		[Fact]
		public void PdbResidueWithoutCoordinatesIsCompletedAndBondTypesIdentified()
		{
			using (FrmChemSpace3D form = OpenWorkbench())
			{
				// the alanine of the file has no CB; the reader rebuilds it next to CA
				string residues = Report(form, "TestPdbMissingCoordinates", DataPath("AlaGlyEthene.pdb"));
				// The ALA-1 line must count 5 heavy atoms, the rebuilt CB included, and its
				// longest bond is captured for the check of 1.4 to 1.6.
				Match alanine = Regex.Match(residues, @"ALA-1\theavy atoms = 5\tlongest bond = ([0-9.]+)");
				Assert.True(alanine.Success, residues);
				Assert.InRange(double.Parse(alanine.Groups[1].Value), 1.4, 1.6);

				string bonds = Report(form, "menuItemTestPDBIdentifyBondTypes_Click");
				// Only the text from the first ETH on is searched; if ETH is absent, IndexOf gives
				// -1 and Substring throws.
				Assert.Contains("-> Double", bonds.Substring(bonds.IndexOf("ETH")));
			}
		}

		[Fact]
		public void ManipulatorsMoveTheirTriangleAndRing()
		{
			using (FrmChemSpace3D form = OpenWorkbench())
			{
				FrmFlexibleTriangleManipulator triangleManipulator = Click<FrmFlexibleTriangleManipulator>(form, "menuItemRingClosureFlexibleTriangleExecuteManipulator_Click");
				FlexibleTriangle triangle = Priv.Get<FlexibleTriangle>(triangleManipulator, "triangle");
				ParameterControl t2 = Priv.Get<ParameterControl>(triangleManipulator, "parameterControlT2");
				// Setting the slider value moves the triangle at once: side a at T2 = 1 must be
				// longer than at T2 = 0.
				t2.Value = 0.0;
				double a = triangle.GetSideLength(TriangleSide.a);
				t2.Value = 1.0;
				Assert.True(triangle.GetSideLength(TriangleSide.a) > a);

				FrmFlexibleRing2DManipulator ringManipulator = Click<FrmFlexibleRing2DManipulator>(form, "menuItemRingClosureFlexibleRing2DExecuteManipulator_Click");
				FlexibleRingSkeleton ring = Priv.Get<FlexibleRingSkeleton>(ringManipulator, "flexibleRing");
				Assert.Equal(6, ring.CountPoints);
				FlowLayoutPanel sliders = Priv.Get<FlowLayoutPanel>(ringManipulator, "flowLayoutPanel");
				// One slider is made for each ring coordinate and each pseudo ring coordinate.
				Assert.Equal(ring.CountRingCoordinates + ring.CountPseudoRingCoordinates, sliders.Controls.Count);
				// New vectors keep the old positions; after the first slider is set to 1.0, at
				// least one of the six points must move more than 0.01.
				Vector3D[] before = ring.Points.Select(p => new Vector3D(p)).ToArray();
				((ParameterControl)sliders.Controls[0]).Value = 1.0;
				Assert.Contains(Enumerable.Range(0, 6), i => Vector3D.CalcDistance(before[i], ring.GetPoint(i)) > 0.01);
			}
		}
	}
}
