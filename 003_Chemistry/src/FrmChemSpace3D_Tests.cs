/*
 * Holds the handlers of the test menu of the main workbench window. Most of them pass their work
 * as a delegate to RunTest, which sets the wait cursor, turns any exception into an error message
 * and restores the cursor afterwards. Results leave either as text built in a StringBuilder and
 * shown with ShowReport, or as 3D objects opened by ShowInViewer in a viewer window the workbench
 * owns. Most handlers read the active model through molecularEditor. The ring closure handlers
 * share the chain bond length and angle constants and go through SolveRingClosure3D, so scans and
 * animations build chains of the same geometry.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Base;
using Chemistry.Chemesis;
using Evolution.Lorlavia;
using Mathematics;
using Space3D;

namespace Chemistry
{
    /// <summary>
    /// The handlers of the TESTS menu that the designer wires: builds, energies, viewers,
    /// hypersurfaces, ring closure, self organisation, point sets and PDB checks.
    /// </summary>
    public partial class FrmChemSpace3D
    {
        #region Tests

        /// <summary>
        /// Bond length and tetrahedral bond angle of the carbon chains and rings the ring closure
        /// tests build; the angle in degrees, as RingClosure3D takes it.
        /// </summary>
        private const double TestBondLength = 1.54;
        /// <summary>
        /// Converted with MathExt.ToRadians where FractalRingCoordinates3D and SetValueBondAngle
        /// take it, but passed to RingClosure3D in degrees.
        /// </summary>
        private const double TestBondAngle = 109.4712206;

        /// <summary>
        /// Runs one test with the wait cursor and reports its failure as the other actions do.
        /// </summary>
        private void RunTest(string title, Action test)
        {
            try
            {
                // Repaints the window before the test takes the UI thread, which can last a while
                // for the scans and statistics.
                Refresh();
                ShowCursor(Cursors.WaitCursor);
                test();
                // The status text is set only when the test returns without throwing, so a failed
                // test leaves the previous action text in place.
                SetStatusLabelText(StatusField.Action, title);
            }
            catch (Exception exception)
            {
                // Any exception from the test, including one raised in a viewer or report it
                // opens, is shown with the test title as prefix and is not rethrown.
                MessageHandler.Error(this, title + ": " + exception.Message, this.Text);
            }
            finally
            {
                // The cursor is restored whether the test succeeded or threw.
                RestoreCursor();
            }
        }

        /// <summary>
        /// Shows the objects in a viewer window owned by the workbench. A function sets the axis
        /// names; the point count of the functions goes to the status bar.
        /// </summary>
        private FrmMolecularViewer3D ShowInViewer(string title, params IObject3D[] objects)
        {
            FrmMolecularViewer3D frmViewer = new FrmMolecularViewer3D();
            frmViewer.Text = title;
            // -1 means no Function3D has been seen, so the status bar is written only when at
            // least one function is shown. Math.Max lifts the value to 0 at the first function
            // before adding. For example, functions of 100 and 50 points give -1, then 100, then
            // 150.
            int countPoints = -1;
            foreach (IObject3D obj in objects)
            {
                frmViewer.MolecularViewer.Add(obj);
                Function3D function = obj as Function3D;
                if (function != null)
                {
                    frmViewer.MolecularViewer.AdjustCoordinateSystem(function);
                    frmViewer.MolecularViewer.ShowCoordinateSystem = true;
                    countPoints = Math.Max(countPoints, 0) + function.CountPoints;
                }
            }
            // The viewer is owned by the workbench, so it is minimized and closed with it. Show
            // returns at once, so the test ends while the viewer stays open.
            AddOwnedForm(frmViewer);
            frmViewer.Show();
            if (countPoints >= 0)
                SetStatusLabelText(StatusField.ResultA, "Points = " + countPoints.ToString());
            // Returned so callers such as AnimateRingClosure3D can hook the viewer's events and
            // redraw it.
            return frmViewer;
        }

        private void ShowOwnedForm(Form form)
        {
            AddOwnedForm(form);
            form.Show();
        }

        /// <summary>
        /// Asks for a file; null when the user cancels.
        /// </summary>
        private static string RequestTestFile(FileDialog fileDialog, string title, string filter)
        {
            // The using block disposes the dialog it is given, so every call needs a new dialog
            // instance, which each caller creates inline.
            using (fileDialog)
            {
                fileDialog.Title = title;
                fileDialog.Filter = filter;
                // Any result other than OK, such as Cancel, gives null, and the callers then skip
                // the test.
                return fileDialog.ShowDialog() == DialogResult.OK ? fileDialog.FileName : null;
            }
        }

        private const string PointSetFileFilter = "Point set (*.xyz;*.txt)|*.xyz;*.txt|All files (*.*)|*.*";

        #region Build, compute, tools, force field

        private void menuItemTestBuildCalcMechanicParams_Click(object sender, EventArgs e)
        {
            RunTest("Calculate Atom Types", delegate
            {
                // Atom types are calculated before the report is built, so the listed
                // MechanicsType values are the ones just assigned.
                molecularEditor.CalcMechanicsParameters();
                StringBuilder report = new StringBuilder();
                MolecularSystem molecularSystem = molecularEditor.MolecularModel.MolecularSystem;
                for (int i = 0; i < molecularSystem.CountMolecules; i++)
                {
                    Molecule molecule = molecularSystem[i];
                    report.AppendLine(molecule.Name);
                    for (int j = 0; j < molecule.CountAtoms; j++)
                        report.AppendLine(molecule.GetAtom(j).ToString() + "\t" + molecule.GetAtom(j).MechanicsType);
                }
                ShowReport(report.ToString(), "Atom Types");
            });
        }

        private void menuItemTestComputeEnergies_Click(object sender, EventArgs e)
        {
            // The method group is the test itself; RunTest adds the cursor handling and the error
            // message.
            RunTest("Energies", ComputeEnergyReport);
        }

        private void menuItemTestToolsMolecularViewer_Click(object sender, EventArgs e)
        {
            RunTest("Molecular Viewer", delegate
            {
                MolecularSystem molecularSystem = molecularEditor.MolecularModel.MolecularSystem;
                // The molecules are copied into an IObject3D array because ShowInViewer takes its
                // objects as a params array.
                IObject3D[] molecules = new IObject3D[molecularSystem.CountMolecules];
                for (int i = 0; i < molecules.Length; i++)
                    molecules[i] = molecularSystem[i];
                // Molecules are not Function3D, so this viewer gets no coordinate system
                // adjustment and the status bar no point count.
                ShowInViewer(molecularSystem.Name, molecules);
            });
        }

        /// <summary>
        /// Lists the force field parameters assigned to the atoms, bonds, angles and torsions of
        /// the active model; entries without parameters are left out.
        /// </summary>
        private void menuItemTestForceField_Click(object sender, EventArgs e)
        {
            RunTest("Force Field", delegate
            {
                MolecularModel molecularModel = molecularEditor.MolecularModel;
                StringBuilder report = new StringBuilder();
                // Without a force field only the header changes; the loops below still run and
                // print whatever parameters the items hold.
                report.AppendLine(molecularModel.HasForceField ? molecularModel.ForceField.Name : "No force field");
                for (int i = 0; i < molecularModel.MolecularSystem.CountMolecules; i++)
                {
                    Molecule molecule = molecularModel.MolecularSystem[i];
                    report.AppendLine(molecule.Name);
                    for (int j = 0; j < molecule.CountAtoms; j++)
                    {
                        VanDerWaalsParam p = molecule.GetAtom(j).ForceFieldParam;
                        if (p != null)
                            report.AppendLine(molecule.GetAtom(j) + "\tR* = " + p.RStar.ToString("F4") + "\teps = " + p.Epsilon.ToString("F4"));
                    }
                    for (int j = 0; j < molecule.CountBonds; j++)
                    {
                        BondStretchParam p = molecule.GetBond(j).ForceFieldParam;
                        if (p != null)
                            report.AppendLine(molecule.GetBond(j) + "\tk = " + p.ForceConstant.ToString("F4") + "\tr0 = " + p.EqDistance.ToString("F4"));
                    }
                    for (int j = 0; j < molecule.CountBondAngles; j++)
                    {
                        // EqAngle is stored in radians and converted with MathExt.ToDegrees before
                        // printing with two decimals.
                        AngleBendParam p = molecule.GetBondAngle(j).ForceFieldParam;
                        if (p != null)
                            report.AppendLine(molecule.GetBondAngle(j) + "\tk = " + p.ForceConstant.ToString("F4") + "\ttheta0 = " + MathExt.ToDegrees(p.EqAngle).ToString("F2"));
                    }
                    for (int j = 0; j < molecule.CountBondTorsions; j++)
                    {
                        // A torsion can hold several Fourier terms, and each term gets its own
                        // line. The phase offset is printed as stored, in radians, with one
                        // decimal.
                        IList<TorsionalParam> ps = molecule.GetBondTorsion(j).ForceFieldParams;
                        if (ps != null)
                            foreach (TorsionalParam p in ps)
                                report.AppendLine(molecule.GetBondTorsion(j) + "\tV = " + p.TorsionBarrier.ToString("F4") + "\tn = " + p.Periodicity.ToString("F1") + "\tgamma = " + p.PhaseOffset.ToString("F1"));
                    }
                }
                ShowReport(report.ToString(), "Force Field");
            });
        }

        #endregion

        #region HyperSurfaces

        // The sums of unit vector components that a closed planar ring must satisfy.
        private void menuItemTestHyperSurface1_Click(object sender, EventArgs e)
        {
            // The first argument is the sum on the right side of the title's equation; item Ib
            // below differs only in passing 0.0.
            RunTest("HyperSurface Ia", delegate { ShowInViewer("Ia) x + y + z = -1", RingClosure2D.CalcSumXyzIs(-1.0, 2.0, 0.1)); });
        }

        private void menuItemTestHyperSurface1b_Click(object sender, EventArgs e)
        {
            RunTest("HyperSurface Ib", delegate { ShowInViewer("Ib) x + y + z = 0", RingClosure2D.CalcSumXyzIs(0.0, 2.0, 0.1)); });
        }

        private void menuItemTestHyperSurface2_Click(object sender, EventArgs e)
        {
            RunTest("HyperSurface II", delegate { ShowInViewer("II) cos(x) + cos(y) + cos(z) = -1", RingClosure2D.CalcSumCosIs(-1.0, 2.0)); });
        }

        private void menuItemTestHyperSurface3_Click(object sender, EventArgs e)
        {
            RunTest("HyperSurface III", delegate { ShowInViewer("III) sin(x) + sin(y) + sin(z) = 0", RingClosure2D.CalcSumSinIs(0.0, 2.0)); });
        }

        private void menuItemTestHyperSurface4_Click(object sender, EventArgs e)
        {
            RunTest("HyperSurfaces II and III", delegate
            {
                // A single call returns the surfaces of II and III for sums -1 and 0 together with
                // a third function, and all three are shown in one viewer.
                Tuple<Function3D, Function3D, Function3D> surfaces = RingClosure2D.CalcSumCosIsAndSumSinIsAndIntersect(-1.0, 0.0, 2.0);
                ShowInViewer("II) and III)", surfaces.Item1, surfaces.Item2, surfaces.Item3);
            });
        }

        #endregion

        #region Ring closure

        private void menuItemRingClosureStatistics_Click(object sender, EventArgs e)
        {
            RunTest("Ring Closure Statistics", delegate
            {
                // Six-membered ring case, run for 10000 trials; only the tester's text report is
                // shown.
                RingClosureTester tester = new RingClosureTester(6, 1);
                tester.PerformTest(10000);
                ShowReport(tester.Report, "Ring Closure Statistics");
            });
        }

        private void menuItemRingClosureRingCoordinatesStatistics_Click(object sender, EventArgs e)
        {
            RunTest("Ring Coordinates Statistics", delegate
            {
                // An eight-membered ring with the test bond length and the tetrahedral angle,
                // converted to radians for the ring coordinates.
                FractalRingCoordinates3DTester tester = new FractalRingCoordinates3DTester(
                    new FractalRingCoordinates3D(8, TestBondLength, MathExt.ToRadians(TestBondAngle)), 1);
                tester.PerformTest(10000);
                ShowReport(tester.Report, "Ring Coordinates Statistics");
            });
        }

        private void menuItemRingClosureRingCoordinatesExecuteManipulator_Click(object sender, EventArgs e)
        {
            // Opens the same manipulator form as the Flexible Ring item further down.
            RunTest("Ring Coordinates Manipulator", delegate { ShowOwnedForm(new FrmFlexibleRing2DManipulator()); });
        }

        /// <summary>
        /// Places the flexible rings of the active model from their generalized ring coordinates.
        /// </summary>
        private void menuItemRingClosureRingCoordinatesInternalToCartesian_Click(object sender, EventArgs e)
        {
            RunTest("Ring Coordinates: Internal To Cartesian", delegate
            {
                // The rings' atoms are moved in the model, so the editor is refreshed afterwards
                // to redraw them.
                ForEachRingWithRingCoordinates(delegate (Molecule molecule, Ring ring) { ring.InternalToCartesian(); });
                molecularEditor.Refresh();
            });
        }

        /// <summary>
        /// Calculates the generalized ring coordinates of the flexible rings of the active model
        /// from their Cartesian coordinates.
        /// </summary>
        private void menuItemRingClosureRingCoordinatesCartesianToInternal_Click(object sender, EventArgs e)
        {
            RunTest("Ring Coordinates: Cartesian To Internal", delegate
            {
                StringBuilder report = new StringBuilder();
                ForEachRingWithRingCoordinates(delegate (Molecule molecule, Ring ring)
                {
                    // The coordinates are recalculated from the current geometry before the loop
                    // reads them; the symbols are numbered from 1.
                    ring.CalculateRingCoordinates();
                    report.AppendLine(molecule.Name + ": " + ring.ToString());
                    for (int i = 0; i < ring.CountRingCoordinates; i++)
                        report.AppendLine(RingCoordinates.GetSymbol(ring.GetRingCoordinateType(i), i + 1) + " = " +
                            ring.GetInternalRingCoordinate(i).ToString("F4"));
                });
                ShowReport(report.ToString(), "Cartesian To Internal");
            });
        }

        /// <summary>
        /// Gives the molecules of the active model fractal ring coordinates where they have none,
        /// and calls the action for each ring that has them.
        /// </summary>
        private void ForEachRingWithRingCoordinates(Action<Molecule, Ring> action)
        {
            MolecularSystem molecularSystem = molecularEditor.MolecularModel.MolecularSystem;
            for (int i = 0; i < molecularSystem.CountMolecules; i++)
            {
                Molecule molecule = molecularSystem[i];
                // The assignment persists on the molecule: a molecule without ring coordinates
                // gets the fractal recursive type, and any other type is kept.
                if (molecule.RingCoordinatesType == RingCoordinatesType.None)
                    molecule.RingCoordinatesType = RingCoordinatesType.FractalRecursive;
                // Only rings that report HasRingCoordinates reach the action; the others are
                // skipped without a message.
                for (int j = 0; j < molecule.CountRings; j++)
                    if (molecule.GetRing(j).HasRingCoordinates)
                        action(molecule, molecule.GetRing(j));
            }
        }

        private void menuItemRingClosureFlexibleTriangleExecuteManipulator_Click(object sender, EventArgs e)
        {
            RunTest("Flexible Triangle Manipulator", delegate { ShowOwnedForm(new FrmFlexibleTriangleManipulator()); });
        }

        // The bounds of the triangle that FrmFlexibleTriangleManipulator shows: c is constant.
        private void menuItemRingClosureFlexibleTriangleConformationalSpaceGeneralizedCoordinates_Click(object sender, EventArgs e)
        {
            RunTest("Flexible Triangle: Conformational Space", delegate
            {
                // Both conformational space items pass the same six limits and flag and differ
                // only in the method called, so their plots cover the same triangles.
                ShowInViewer("Conformational Space (generalized coordinates)",
                    FlexibleTriangle.CalcConformationalSpaceUseGeneralizedCoordinates(2.515, 2.515, 3.4, 4.4, 3.4, 4.4, true));
            });
        }

        private void menuItemRingClosureFlexibleTriangleConformationalSpaceTriangleSideLengths_Click(object sender, EventArgs e)
        {
            RunTest("Flexible Triangle: Conformational Space", delegate
            {
                ShowInViewer("Conformational Space (triangle side lengths)",
                    FlexibleTriangle.CalcConformationalSpaceUseTriangleSideLengths(2.515, 2.515, 3.4, 4.4, 3.4, 4.4, true));
            });
        }

        private void menuItemRingClosureFlexibleRing2DExecuteManipulator_Click(object sender, EventArgs e)
        {
            RunTest("Flexible Ring Manipulator", delegate { ShowOwnedForm(new FrmFlexibleRing2DManipulator()); });
        }

        private void menuItemRingClosureSolveButane2D_Click(object sender, EventArgs e)
        {
            // Butane and pentane share the solver and differ in atom count (4 and 5) and in the
            // second argument (1.0 and 3.0).
            RunTest("Solve Butane-2D", delegate { ShowInViewer("Butane-2D", RingClosure2D.SolveNumericUseBondAngles(4, 1.0)); });
        }

        private void menuItemRingClosureSolvePentane2D_Click(object sender, EventArgs e)
        {
            RunTest("Solve Pentane-2D", delegate { ShowInViewer("Pentane-2D", RingClosure2D.SolveNumericUseBondAngles(5, 3.0)); });
        }

        /// <summary>
        /// A five ring closes only with bond angles below the tetrahedral one: its chain gets the
        /// 106° of cyclopentane.
        /// </summary>
        private static double GetTestBondAngle(int ringSize)
        {
            // GetTestBondAngle(5) gives 106.0, while 6 and 7 give 109.4712206.
            return ringSize == 5 ? 106.0 : TestBondAngle;
        }

        /// <summary>
        /// Scans the torsions of a carbon chain for ring closure (bond length within 0.02 Å, bond
        /// angles within 2°) with the given step in degrees.
        /// </summary>
        private static Function3D SolveRingClosure3D(int ringSize, RingClosureCriterion criterion, double torsionIncrement)
        {
            // The tolerances are 0.02 Å on bond length and 2° on bond angles. The callers pass a
            // step of 2° for the five-membered ring and 10° for the six- and seven-membered rings.
            return RingClosure3D.SolveExperimental(ringSize, criterion, TestBondLength, 0.02, GetTestBondAngle(ringSize), 2.0, torsionIncrement);
        }

        private void ShowRingClosure3D(string title, int ringSize, RingClosureCriterion criterion, double torsionIncrement)
        {
            Function3D hyperSurface = SolveRingClosure3D(ringSize, criterion, torsionIncrement);
            // The surface is shown as it stands after TransformHyperSurface, so this call must
            // come before ShowInViewer; every caller here gets the false flag.
            RingClosure3D.TransformHyperSurface(ringSize, hyperSurface, false);
            ShowInViewer(title, hyperSurface);
        }

        private void menuItemRingClosureSolvePentane3D1FG_Click(object sender, EventArgs e)
        {
            RunTest("Solve Pentane-3D", delegate { ShowRingClosure3D("Pentane-3D (1FG)", 5, RingClosureCriterion.BondLengthConst, 2.0); });
        }

        /// <summary>
        /// Each added constant angle lowers the count in the hexane titles: BondLengthConst is 2FG,
        /// one constant angle 1FG and two constant angles 0FG.
        /// </summary>
        private void menuItemRingClosureSolveHexane3D2FG_Click(object sender, EventArgs e)
        {
            RunTest("Solve Hexane-3D", delegate { ShowRingClosure3D("Hexane-3D (2FG)", 6, RingClosureCriterion.BondLengthConst, 10.0); });
        }

        private void menuItemRingClosureSolveHexane3D1FG_Click(object sender, EventArgs e)
        {
            RunTest("Solve Hexane-3D", delegate { ShowRingClosure3D("Hexane-3D (1FG)", 6, RingClosureCriterion.BondLengthAndOneBondAngleConst, 10.0); });
        }

        private void menuItemRingClosureSolveHexane3D0FG_Click(object sender, EventArgs e)
        {
            RunTest("Solve Hexane-3D", delegate { ShowRingClosure3D("Hexane-3D (0FG)", 6, RingClosureCriterion.BondLengthAndTwoBondAnglesConst, 10.0); });
        }

        /// <summary>
        /// Plays the ring closing conformations of a carbon chain, built with the same bond angles
        /// as the scan, in a viewer until the viewer closes.
        /// </summary>
        private void AnimateRingClosure3D(string title, int ringSize, RingClosureCriterion criterion, double torsionIncrement)
        {
            // The scan and the scaffold below use the same bond angle from GetTestBondAngle, so
            // the replayed conformations fit the scaffold's geometry.
            Function3D conformations = SolveRingClosure3D(ringSize, criterion, torsionIncrement);
            Molecule ringScaffold = MolecularModeller.CreateCarbonChain(ringSize);
            // Internal coordinates are set up and then filled from the Cartesian chain; only after
            // that can the bond angles be set in them.
            ringScaffold.SetupInternalCoordinates();
            ringScaffold.CartesianToInternal();
            // A chain of n atoms has n - 2 bond angles, and each is set in radians. For example, a
            // five-atom chain gets three angles of 106°.
            for (int i = 0; i < ringSize - 2; i++)
                ringScaffold.SetValueBondAngle(i, MathExt.ToRadians(GetTestBondAngle(ringSize)), false);
            // Rebuilds the Cartesian positions from the edited internal coordinates, so the viewer
            // starts from the adjusted chain.
            ringScaffold.InternalToCartesian();

            RingAnimator3D animator = new RingAnimator3D(ringScaffold, conformations);
            // The animation loops without end, and only the FormClosed handler below stops it.
            animator.Endless = true;
            FrmMolecularViewer3D frmViewer = ShowInViewer(title, ringScaffold);
            // Each new conformation invalidates the viewer so it redraws. The viewer was shown
            // before Start, so the handler always has a form to invalidate.
            animator.NextConformation += delegate { frmViewer.MolecularViewer.Invalidate(); };
            // Ties the end of the endless animation to closing its viewer.
            frmViewer.FormClosed += delegate { animator.Stop(); };
            animator.Start();
        }

        private void menuItemRingClosureAnimatePentane3D_Click(object sender, EventArgs e)
        {
            RunTest("Animate Pentane-3D", delegate { AnimateRingClosure3D("Pentane-3D", 5, RingClosureCriterion.BondLengthConst, 2.0); });
        }

        private void menuItemRingClosureAnimateHexane3D_Click(object sender, EventArgs e)
        {
            RunTest("Animate Hexane-3D", delegate { AnimateRingClosure3D("Hexane-3D", 6, RingClosureCriterion.BondLengthAndOneBondAngleConst, 10.0); });
        }

        /// <summary>
        /// The fitted surfaces of the cyclohexane ring closure, one for each criterion.
        /// </summary>
        private void menuItemRingClosureCyclohexane3D_Click(object sender, EventArgs e)
        {
            RunTest("Cyclohexane-3D", delegate
            {
                // Three surfaces of the six-membered ring, one for each criterion and all with
                // step 2.0, shown in one viewer. SolveNumeric takes no bond length or angle
                // tolerances here.
                ShowInViewer("Cyclohexane-3D",
                    RingClosure3D.SolveNumeric(6, RingClosureCriterion.BondLengthConst, 2.0),
                    RingClosure3D.SolveNumeric(6, RingClosureCriterion.BondLengthAndOneBondAngleConst, 2.0),
                    RingClosure3D.SolveNumeric(6, RingClosureCriterion.BondLengthAndTwoBondAnglesConst, 2.0));
            });
        }

        private void menuItemRingClosureCycloheptane3D_Click(object sender, EventArgs e)
        {
            RunTest("Cycloheptane-3D", delegate { ShowRingClosure3D("Cycloheptane-3D", 7, RingClosureCriterion.BondLengthConst, 10.0); });
        }

        /// <summary>
        /// Couples six rigid rotors into a chain with alternating torsions of ±60°.
        /// </summary>
        private void menuItemRingClosureRigidRotor_Click(object sender, EventArgs e)
        {
            RunTest("Rigid Rotor", delegate
            {
                RigidRotor3D[] rotors = new RigidRotor3D[6];
                rotors[0] = new RigidRotor3D();
                for (int i = 1; i < rotors.Length; i++)
                {
                    rotors[i] = new RigidRotor3D();
                    // Rotor i is coupled to rotor i - 1, with odd i getting -60° and even i +60°.
                    // So rotors 1 to 5 get -60°, +60°, -60°, +60° and -60°.
                    rotors[i].CoupleTo(rotors[i - 1], MathExt.ToRadians(i % 2 == 0 ? 60.0 : -60.0));
                }
                ShowInViewer("Rigid Rotor", rotors);
            });
        }

        /// <summary>
        /// Solves the zero sum system of a six ring with two phase angles in both puckering forms.
        /// </summary>
        private void menuItemRingClosureZeroSumCoordinates_Click(object sender, EventArgs e)
        {
            RunTest("ZeroSum Coordinates", delegate
            {
                // The same two parameters, 30° and 45° in radians, are used for both forms.
                // Calculate(false) gives the cosine form and Calculate(true) the sine form.
                ZeroSumCoordinates zeroSum = new ZeroSumCoordinates(6, 4);
                zeroSum.SetParameter(0, MathExt.ToRadians(30.0));
                zeroSum.SetParameter(1, MathExt.ToRadians(45.0));
                StringBuilder report = new StringBuilder();
                foreach (bool useSine in new bool[] { false, true })
                {
                    zeroSum.Calculate(useSine);
                    // The sum is reset for each form, so each total covers only that form's
                    // values.
                    double sum = 0.0;
                    report.AppendLine(useSine ? "Sine form" : "Cosine form");
                    for (int j = 0; j < zeroSum.CountVariables; j++)
                    {
                        report.AppendLine("u[" + (j + 1).ToString() + "] = " + zeroSum[j].ToString("F6"));
                        sum += zeroSum[j];
                    }
                    report.AppendLine("Sum u[j] = " + sum.ToString("F6"));
                }
                ShowReport(report.ToString(), "ZeroSum Coordinates");
            });
        }

        #endregion

        #region Self organisation

        private void menuItemTestSelfOrgansiationNumerical_Click(object sender, EventArgs e)
        {
            RunTest("Self Organisation: Numerical", delegate
            {
                NumericalSpace space = new NumericalSpace();
                // The space's resources are created before it evolves, and only the interactions
                // of the evolved result are listed.
                space.CreateResources();
                IInteraction[] interactions = space.Evolute(new EvolutionParameters(20)).GetInteractions();
                StringBuilder report = new StringBuilder();
                report.AppendLine("Interactions formed: " + interactions.Length.ToString());
                foreach (IInteraction interaction in interactions)
                    report.AppendLine(interaction.InterfaceA.Abstract + "  *  " + interaction.InterfaceB.Abstract);
                ShowReport(report.ToString(), "Self Organisation: Numerical");
            });
        }

        /// <summary>
        /// Evolves molecules from a small fragment set and lists those with bonds by their
        /// approximate energy per bond.
        /// </summary>
        private void menuItemTestSelfOrgansiationChemical_Click(object sender, EventArgs e)
        {
            RunTest("Self Organisation: Chemical", delegate
            {
                FragmentInfo[] fragmentInfos = new FragmentInfo[] {
                    new FragmentInfo(Fragment.CH3, 2), new FragmentInfo(Fragment.CH2, 4),
                    new FragmentInfo(Fragment.OH, 1), new FragmentInfo(Fragment.NH2, 1) };
                MolecularEvolution evolution = new MolecularEvolution(fragmentInfos, 1);
                evolution.PairSelectionMode = PairSelectionMode.ByRandom;
                evolution.Run(5, false, null);
                List<Molecule> molecules = new List<Molecule>();
                // Molecules without bonds are dropped before energies are assigned, so the
                // energies are assigned to, and the report reads properties from, only molecules
                // with bonds.
                foreach (CMolecule molecule in evolution.GetMolecules())
                    if (molecule.CountBonds > 0)
                        molecules.Add(molecule);
                evolution.AssignApproximateEnergies(molecules.ToArray());
                // Sorts by the relative energy property that AssignApproximateEnergies set, so
                // that call must come first.
                molecules.Sort(MolecularEvolution.CompareMoleculesByPropertyRelativeEnergy);
                StringBuilder report = new StringBuilder();
                report.AppendLine("Molecules with bonds: " + molecules.Count.ToString());
                foreach (Molecule molecule in molecules)
                    report.AppendLine(molecule.Properties["Evolution ID"] + "\tatoms = " + molecule.CountAtoms.ToString() +
                        "\tbonds = " + molecule.CountBonds.ToString() + "\tE[kJ/mol] = " + molecule.Properties["E[kJ/mol]"] +
                        "\tE[kJ/mol]/#bonds = " + molecule.Properties["E[kJ/mol]/#bonds"]);
                ShowReport(report.ToString(), "Self Organisation: Chemical");
            });
        }

        #endregion

        #region Point sets

        private void menuItemTestPointSetsXYZRead_Click(object sender, EventArgs e)
        {
            // The dialog runs outside RunTest, and a cancel returns before any test starts.
            string path = RequestTestFile(new OpenFileDialog(), "Read point set", PointSetFileFilter);
            if (path != null)
                TestPointSetsXYZRead(path);
        }

        private void menuItemTestPointSetsXYZWrite_Click(object sender, EventArgs e)
        {
            string path = RequestTestFile(new SaveFileDialog(), "Write point set", PointSetFileFilter);
            if (path != null)
                TestPointSetsXYZWrite(path);
        }

        private void TestPointSetsXYZRead(string path)
        {
            RunTest("Point Set Read", delegate
            {
                Function3D pointSet = new Function3D();
                // The file is read into an empty Function3D, and as a function it also puts its
                // point count on the status bar through ShowInViewer.
                Helpers3D.ReadCartesians(path, pointSet);
                ShowInViewer(Path.GetFileName(path), pointSet);
            });
        }

        /// <summary>
        /// Writes the atom positions of the active model as a point set.
        /// </summary>
        private void TestPointSetsXYZWrite(string path)
        {
            RunTest("Point Set Write", delegate
            {
                Skeleton3D<Point3D> pointSet = new Skeleton3D<Point3D>();
                MolecularSystem molecularSystem = molecularEditor.MolecularModel.MolecularSystem;
                for (int i = 0; i < molecularSystem.CountMolecules; i++)
                    for (int j = 0; j < molecularSystem[i].CountAtoms; j++)
                    {
                        Atom atom = molecularSystem[i].GetAtom(j);
                        // Points are numbered from 1 in the order molecules and atoms are visited,
                        // using the count before the add; the third atom written gets number 3.
                        pointSet.Add(new Point3D(pointSet.CountPoints + 1, atom.X, atom.Y, atom.Z));
                    }
                Helpers3D.WriteCartesians(path, pointSet);
                // No viewer is opened here, so the point count is set on the status bar directly.
                SetStatusLabelText(StatusField.ResultA, "Points = " + pointSet.CountPoints.ToString());
            });
        }

        #endregion

        #region PDB

        private void menuItemTestPDBMissingCoordinates_Click(object sender, EventArgs e)
        {
            string path = RequestTestFile(new OpenFileDialog(), "Load PDB file", PdbFile.FileFilter);
            if (path != null)
                TestPdbMissingCoordinates(path);
        }

        /// <summary>
        /// Opens a PDB file, whose reader completes residues with missing atoms, and lists each
        /// residue with its heavy atoms and its longest bond.
        /// </summary>
        private void TestPdbMissingCoordinates(string path)
        {
            // Not routed through RunTest, so there is no wait cursor. The status text and the
            // error message are written here in the same format RunTest uses.
            try
            {
                MolecularSystem molecularSystem = DoLoadMolecularSystem(path);
                // The loaded system becomes the active model before the report is built.
                CreateMolecularModel(molecularSystem);
                StringBuilder report = new StringBuilder();
                for (int i = 0; i < molecularSystem.CountMolecules; i++)
                {
                    // Only molecules that are Peptide instances are reported; the others are
                    // skipped.
                    Peptide peptide = molecularSystem[i] as Peptide;
                    if (peptide == null)
                        continue;
                    report.AppendLine(peptide.Name);
                    for (int j = 0; j < peptide.CountAminoAcids; j++)
                    {
                        AminoAcid aminoAcid = peptide[j];
                        double longestBond = 0.0;
                        // The longest bond starts at 0.0, so a residue without bonds reports
                        // 0.000.
                        for (int k = 0; k < aminoAcid.CountBonds; k++)
                            longestBond = Math.Max(longestBond, Vector3D.CalcDistance(aminoAcid.GetBond(k).AtomA, aminoAcid.GetBond(k).AtomB));
                        report.AppendLine(aminoAcid.PdbCode + "\theavy atoms = " +
                            aminoAcid.GetCountAtomsExclusive(PeriodicTable.Element.H).ToString() + "\tlongest bond = " + longestBond.ToString("F3"));
                    }
                }
                ShowReport(report.ToString(), "PDB: Missing Coordinates");
                SetStatusLabelText(StatusField.Action, "PDB: Missing Coordinates");
            }
            catch (Exception exception)
            {
                MessageHandler.Error(this, "PDB: Missing Coordinates: " + exception.Message, this.Text);
            }
        }

        /// <summary>
        /// Lists the type of each bond between heavy atoms of the active model next to the type
        /// that its length identifies.
        /// </summary>
        private void menuItemTestPDBIdentifyBondTypes_Click(object sender, EventArgs e)
        {
            RunTest("PDB: Identify Bond Types", delegate
            {
                StringBuilder report = new StringBuilder();
                MolecularSystem molecularSystem = molecularEditor.MolecularModel.MolecularSystem;
                for (int i = 0; i < molecularSystem.CountMolecules; i++)
                {
                    Molecule molecule = molecularSystem[i];
                    report.AppendLine(molecule.Name);
                    for (int j = 0; j < molecule.CountBonds; j++)
                    {
                        Bond bond = molecule.GetBond(j);
                        // Bonds with hydrogen at either end are skipped. Each remaining line shows
                        // the stored bond type and then the type IdentifyBondType gives.
                        if (bond.AtomA.Element != PeriodicTable.Element.H && bond.AtomB.Element != PeriodicTable.Element.H)
                            report.AppendLine(bond.ToString() + "\t" + bond.BondType.ToString() + " -> " + MolecularModeller.IdentifyBondType(bond).ToString());
                    }
                }
                ShowReport(report.ToString(), "PDB: Identify Bond Types");
            });
        }

        #endregion

        #endregion // Tests
    }
}
