/*
 * Collects, as points of a Function3D, the torsion angle combinations under which an open carbon
 * chain closes into a ring. SolveExperimental finds them by brute-force search, and SolveNumeric
 * builds fixed analytic curves and surfaces instead. The search walks a grid of two or three
 * torsions from -π to π and rebuilds the chain at every grid point. At each point it tests the
 * end-to-end distance and the angles at both chain ends against tolerances, as the closure
 * criterion demands. A static progress monitor shared by all calls receives the fraction of the
 * outer loop done and can cancel the search. TransformHyperSurface rotates a result set about
 * coordinate axes, and its inverse flag applies the opposite rotations.
 */
using System;
using Base;
using Mathematics;
using Space3D;

namespace Chemistry
{
    public static class RingClosure3D
    {
        /// <summary>
        /// Static shared state: assigning it affects every later search. While it is null, no
        /// progress is reported and the search cannot be canceled.
        /// </summary>
        private static IProgressMonitor progressMonitor = null;

        public static IProgressMonitor ProgressMonitor 
        { 
            get { return progressMonitor; }
            set { progressMonitor = value; }
        }

        /// <summary>
        /// Bond angle, its tolerance and the torsion step arrive in degrees and are used in
        /// radians. A matching grid point is stored as (index, φ1, φ2, φ3), with Z fixed at 0 for
        /// five-membered rings, and indices run 1, 2, 3… in discovery order. For example, a 10°
        /// step gives 36 or 37 values per torsion, depending on floating-point rounding at the
        /// upper end. That means roughly 37³ ≈ 50,000 geometry rebuilds for a six-membered ring.
        /// </summary>
        public static Function3D SolveExperimental(int ringSize, RingClosureCriterion ringClosureCriterion, double bondLength, double bondLengthTolerance, double bondAngle, double bondAngleTolerance, double torsionIncrement)
        {
            if(ringSize < 5 || ringSize > 7)
                throw new System.ArgumentOutOfRangeException("ringSize", "Can solve the 3D ring closure problem only for ring sizes: N=5 and N=6");

            // The axis names label the result as a surface in torsion space rather than in
            // Cartesian space.
            Function3D hyperSurface = new Function3D();
            hyperSurface.VariableNameX = "φ1";
            hyperSurface.VariableNameY = "φ2";
            hyperSurface.VariableNameZ = "φ3";

            int nAtoms = ringSize;
            Molecule ringScaffold = MolecularModeller.CreateCarbonChain(nAtoms);
            ringScaffold.SetupInternalCoordinates(); // required for setting bond lengths and ble
            ringScaffold.CartesianToInternal(); // required for setting bond angles and blen: will ensure that start geometry is (partially) ring closed
            // From here on every angle, including the grid bounds and step, is in radians.
            bondAngle = bondAngle.ToRadians();
            bondAngleTolerance = bondAngleTolerance.ToRadians(); // same tolerance in phi and alphi
            double delta = torsionIncrement.ToRadians();
            double phi1, phi2, phi3; // the search space dimensions
            const double fromPhi = -System.Math.PI, toPhi = System.Math.PI;
            // A and C are the two chain ends whose distance must match the closing bond length. B
            // and D are their neighbours, so the angle checks use the triples A, C, D and C, A, B,
            // one on each side of the closing bond.
            Atom atomA = ringScaffold.GetAtom(0);
            Atom atomB = ringScaffold.GetAtom(1);
            Atom atomC = ringScaffold.GetAtom(nAtoms - 1);
            Atom atomD = ringScaffold.GetAtom(nAtoms - 2);
            double progress;
            double distance, bondAngleValue, bondAngleValue2;
            bool bondLengthOk, bondAngleOk, bondAngleOk2;

            // Five-membered ring: the first three bond angles are fixed and torsions 0 and 1 are
            // scanned.
            if (nAtoms == 5)
            {
                // start-conformation: cyclopentane (experimental)
                ringScaffold.SetValueBondAngle(0, bondAngle, false);
                ringScaffold.SetValueBondAngle(1, bondAngle, false);
                ringScaffold.SetValueBondAngle(2, bondAngle, false);
                for (phi1 = fromPhi; phi1 <= toPhi; phi1 += delta)
                {
                    // Outer torsions are set with false and only the innermost call passes true.
                    // Whatever that flag triggers therefore happens once per grid point, after all
                    // torsions of that point are in place.
                    ringScaffold.SetValueBondTorsion(0, phi1, false);
                    if (RingClosure3D.progressMonitor != null)
                    {
                        // Cancellation is only checked at the start of an outer step. Points found
                        // so far are still returned.
                        if (RingClosure3D.progressMonitor.Canceled)
                            break; // phi1 for-loop
                        else
                        {
                            // Fraction of the outer range already covered, e.g. φ1 = 0 gives (0 +
                            // π) / 2π = 0.5.
                            progress = (phi1 - fromPhi) / System.Math.Abs(toPhi - fromPhi);

                            RingClosure3D.progressMonitor.Progress = progress;
                        }
                    }

                    for (phi2 = fromPhi; phi2 <= toPhi; phi2 += delta)
                    {
                        ringScaffold.SetValueBondTorsion(1, phi2, true);
                        distance = Vector3D.CalcDistance(atomA, atomC);
                        bondAngleValue = Vector3D.CalcAngle(atomA, atomC, atomD);
                        bondAngleValue2 = Vector3D.CalcAngle(atomC, atomA, atomB);
                        bondLengthOk = distance.IsEqual(bondLength, bondLengthTolerance);
                        bondAngleOk = bondAngleValue.IsEqual(1.9106332362490186, bondAngleTolerance);
                        bondAngleOk2 = bondAngleValue2.IsEqual(1.9106332362490186, bondAngleTolerance);

                        // Any criterion value not listed adds nothing, so the result stays empty.
                        switch (ringClosureCriterion)
                        {
                            case RingClosureCriterion.BondLengthConst:
                                if (bondLengthOk)
                                    hyperSurface.Add(new Point3D(hyperSurface.CountPoints + 1, phi1, phi2, 0.0));
                                break;
                            // All three tests must pass: end distance and the angles at both ends.
                            case RingClosureCriterion.BondLengthAndTwoBondAnglesConst:
                                if (bondLengthOk && bondAngleOk)
                                    if (bondAngleOk2)
                                        hyperSurface.Add(new Point3D(hyperSurface.CountPoints + 1, phi1, phi2, 0.0));
                                break;
                            // Only the distance and the angle over A, C, D are tested; the angle
                            // over C, A, B is ignored.
                            case RingClosureCriterion.BondLengthAndOneBondAngleConst:
                                if (bondLengthOk && bondAngleOk)
                                    hyperSurface.Add(new Point3D(hyperSurface.CountPoints + 1, phi1, phi2, 0.0));
                                break;
                        }
                    }
                }
            }

            // Six-membered ring: four bond angles are fixed and torsions 0, 1 and 2 are scanned in
            // three nested loops.
            if (nAtoms == 6)
            {
                // start-conformation: cyclohexane (experimental)
                ringScaffold.SetValueBondAngle(0, bondAngle, false);
                ringScaffold.SetValueBondAngle(1, bondAngle, false);
                ringScaffold.SetValueBondAngle(2, bondAngle, false);
                ringScaffold.SetValueBondAngle(3, bondAngle, false);
                for (phi1 = fromPhi; phi1 <= toPhi; phi1 += delta)
                {
                    ringScaffold.SetValueBondTorsion(0, phi1, false);
                    if (RingClosure3D.progressMonitor != null)
                    {
                        if (RingClosure3D.progressMonitor.Canceled)
                            break; // phi1 for-loop
                        else
                        {
                            progress = (phi1 - fromPhi) / System.Math.Abs(toPhi - fromPhi);

                            RingClosure3D.progressMonitor.Progress = progress;
                        }
                    }
                    for (phi2 = fromPhi; phi2 <= toPhi; phi2 += delta)
                    {
                        ringScaffold.SetValueBondTorsion(1, phi2, false);
                        for (phi3 = fromPhi; phi3 <= toPhi; phi3 += delta)
                        {
                            // Only here, after all three torsions are set, is true passed.
                            ringScaffold.SetValueBondTorsion(2, phi3, true);
                            distance = Vector3D.CalcDistance(atomA, atomC);
                            bondAngleValue = Vector3D.CalcAngle(atomA, atomC, atomD);
                            bondAngleValue2 = Vector3D.CalcAngle(atomC, atomA, atomB);
                            bondLengthOk = distance.IsEqual(bondLength, bondLengthTolerance);
                            bondAngleOk = bondAngleValue.IsEqual(bondAngle, bondAngleTolerance);
                            bondAngleOk2 = bondAngleValue2.IsEqual(bondAngle, bondAngleTolerance);

                            switch (ringClosureCriterion)
                            {
                                case RingClosureCriterion.BondLengthConst:
                                    if (bondLengthOk)
                                        hyperSurface.Add(new Point3D(hyperSurface.CountPoints + 1, phi1, phi2, phi3));
                                    break;
                                case RingClosureCriterion.BondLengthAndTwoBondAnglesConst:
                                    if (bondLengthOk && bondAngleOk)
                                        if (bondAngleOk2)
                                            hyperSurface.Add(new Point3D(hyperSurface.CountPoints + 1, phi1, phi2, phi3));
                                    break;
                                case RingClosureCriterion.BondLengthAndOneBondAngleConst:
                                    if (bondLengthOk && bondAngleOk)
                                        hyperSurface.Add(new Point3D(hyperSurface.CountPoints + 1, phi1, phi2, phi3));
                                    break;
                            }
                        }
                    }
                }
            }

            // Seven-membered ring: torsion 0 is held at 60° and torsions 1 to 3 are scanned. No
            // bond angles are assigned, so they keep the values read by CartesianToInternal.
            if (nAtoms == 7)
            {
                // start-conformation: cycloheptane (experimental)
                ringScaffold.SetValueBondTorsion(0, 60.0.ToRadians(), false);
                for (phi1 = fromPhi; phi1 <= toPhi; phi1 += delta)
                {
                    ringScaffold.SetValueBondTorsion(1, phi1, false);
                    if (RingClosure3D.progressMonitor != null)
                    {
                        if (RingClosure3D.progressMonitor.Canceled)
                            break; // phi1 for-loop
                        else
                        {
                            progress = (phi1 - fromPhi) / System.Math.Abs(toPhi - fromPhi);

                            RingClosure3D.progressMonitor.Progress = progress;
                        }
                    }
                    for (phi2 = fromPhi; phi2 <= toPhi; phi2 += delta)
                    {
                        ringScaffold.SetValueBondTorsion(2, phi2, false);
                        for (phi3 = fromPhi; phi3 <= toPhi; phi3 += delta)
                        {
                            ringScaffold.SetValueBondTorsion(3, phi3, true);
                            distance = Vector3D.CalcDistance(atomA, atomC);
                            bondAngleValue = Vector3D.CalcAngle(atomA, atomC, atomD);
                            bondAngleValue2 = Vector3D.CalcAngle(atomC, atomA, atomB);
                            bondLengthOk = distance.IsEqual(bondLength, bondLengthTolerance);
                            bondAngleOk = bondAngleValue.IsEqual(bondAngle, bondAngleTolerance);
                            bondAngleOk2 = bondAngleValue2.IsEqual(bondAngle, bondAngleTolerance);

                            switch (ringClosureCriterion)
                            {
                                case RingClosureCriterion.BondLengthConst:
                                    if (bondLengthOk)
                                        hyperSurface.Add(new Point3D(hyperSurface.CountPoints + 1, phi1, phi2, phi3));
                                    break;
                                case RingClosureCriterion.BondLengthAndTwoBondAnglesConst:
                                    if (bondLengthOk && bondAngleOk)
                                        if (bondAngleOk2)
                                            hyperSurface.Add(new Point3D(hyperSurface.CountPoints + 1, phi1, phi2, phi3));
                                    break;
                                case RingClosureCriterion.BondLengthAndOneBondAngleConst:
                                    if (bondLengthOk && bondAngleOk)
                                        hyperSurface.Add(new Point3D(hyperSurface.CountPoints + 1, phi1, phi2, phi3));
                                    break;
                            }
                        }
                    }
                }
            }

            // Empty when no grid point meets the criterion or the search was canceled before the
            // first match.
            return hyperSurface;
        }

        /// <param name="dPhi">Step width in a-direction</param>
        public static Function3D SolveNumeric(int ringSize, RingClosureCriterion ringClosureCriterion, double dPhi)
        {
            // Performs no search. For ring size 6 it samples a fixed parametric shape chosen by
            // the criterion; for any other size the result is empty. Points are numbered from 1 in
            // generation order.
            Function3D hyperSurface = new Function3D();

            if (ringSize == 6)
            {
                double a, b, c;

                switch (ringClosureCriterion)
                {
                    case RingClosureCriterion.BondLengthConst:
                        // Help: http://de.wikipedia.org/wiki/Kugelkoordinaten#Umrechnung_zwischen_Kugelkoordinaten_.28r.2C_.CF.86.2C_.CF.91.2C_R.C2.B3.29_und_kartesischen_Koordinaten
                        a = 1.5;
                        b = 1.9;
                        c = 0.5;
                        // This case replaces the argument with a fixed 2° step. φ runs 0..π
                        // inclusive and the second angle 0..2π exclusive, so about 91 × 180 ≈
                        // 16,400 points result.
                        dPhi = 2.0.ToRadians();
                        for (double phi = 0; phi <= System.Math.PI; phi += dPhi)
                        {
                            for (double alphi = 0; alphi < 2*System.Math.PI; alphi += dPhi)
                            {
                                double x = a * System.Math.Cos(alphi) * System.Math.Sin(phi); // [0; a]
                                double y = b * System.Math.Sin(alphi) * System.Math.Sin(phi); // [0; b]
                                double z = c * (System.Math.Cos(phi) * System.Math.Sin(alphi)); // [0; c]
                                Point3D p = new Point3D(hyperSurface.CountPoints + 1, x, y, z);
                                hyperSurface.Add(p);
                            }
                        }
                        break;
                    // Closed curve: an ellipse in the XY plane with semi-axes 0.8 and 1.9. Each
                    // point is then tilted by -30° about Y and afterwards -15° about Z; swapping
                    // the two rotations gives a different curve.
                    case RingClosureCriterion.BondLengthAndOneBondAngleConst:
                        a = 0.8;
                        b = 1.9;
                        // Here and in the next case the argument is taken in degrees. A step of 5
                        // yields 72 points around the closed curve.
                        dPhi = dPhi.ToRadians();
                        double theta = (-5.0).ToRadians(); // define theta := {3; 15}; theta := 15.0 => very stange

                        for (double alphi = 0; alphi < 2 * System.Math.PI; alphi += dPhi)
                        {
                            double x = a * System.Math.Cos(alphi); // {0; a}
                            double y = b * System.Math.Sin(alphi); // {0; b}
                            double z = 0.0;
                            Point3D p = new Point3D(hyperSurface.CountPoints + 1, x, y, z);
                            p.Rotate(CartesianAxis3D.Y, (-30.0).ToRadians());
                            p.Rotate(CartesianAxis3D.Z, (-15.0).ToRadians());
                            hyperSurface.Add(p);
                        }
                        break;
                    // Closed space curve over an XY ellipse with semi-axes 1.481 and 1.47. Its
                    // height is z = c·sin·(sin²)^0.6 = c·sin·|sin|^1.2.
                    case RingClosureCriterion.BondLengthAndTwoBondAnglesConst:
                        a = 1.481;
                        b = 1.47;
                        c = 0.319;
                        dPhi = dPhi.ToRadians();
                        for (double alphi = 0; alphi < 2 * System.Math.PI; alphi += dPhi)
                        {
                            double x = a * System.Math.Cos(alphi);
                            double y = b * System.Math.Sin(alphi);
                            // The sign of z follows sin, so the curve lies above the plane for
                            // angles in (0, π) and below it for (π, 2π). The peak is |z| = c =
                            // 0.319 at π/2 and 3π/2.
                            double z = c * System.Math.Sin(alphi) * System.Math.Pow(System.Math.Sin(alphi).Pow2(), 0.6); // define beta := 0.6 {0.1...}
                            Point3D p = new Point3D(hyperSurface.CountPoints + 1, x, y, z);
                            hyperSurface.Add(p);
                        }
                        break;
                }
            }

            return hyperSurface;
        }

        /// <summary>
        /// Rotates the given point set in place about fixed axes by ±45° and returns nothing. Ring
        /// size 5 turns about Z; sizes 6 and 7 turn about Y, then X, around the origin. Any other
        /// size leaves the set untouched.
        /// </summary>
        public static void TransformHyperSurface(int ringSize, Function3D hyperSurface, bool inverse)
        {
            if (ringSize == 5)
            {
                if (inverse)
                    hyperSurface.Rotate(CartesianAxis3D.Z, (-45.0).ToRadians());
                else
                    hyperSurface.Rotate(CartesianAxis3D.Z, 45.0.ToRadians());
            }

            if (ringSize == 6 || ringSize == 7)
            {
                if (inverse)
                {
                    // The forward pair is applied in reverse order with each angle negated.
                    // Forward followed by inverse therefore restores the original points.
                    hyperSurface.Rotate(Vector3D.Null, CartesianAxis3D.X, (-45.0).ToRadians());
                    hyperSurface.Rotate(Vector3D.Null, CartesianAxis3D.Y, 45.0.ToRadians());
                }
                else
                {
                    hyperSurface.Rotate(Vector3D.Null, CartesianAxis3D.Y, (-45.0).ToRadians());
                    hyperSurface.Rotate(Vector3D.Null, CartesianAxis3D.X, 45.0.ToRadians());
                }
            }
        }
    }
}
