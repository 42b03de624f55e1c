using System;
using System.Diagnostics;
using System.Collections.Generic;

namespace Chemistry
{
    /// <summary>
    /// The <see cref="CoordinateTransformer"/> class is used to convert
    /// molecular coordinates between Euclidian and internal space.
    /// </summary>
    internal class CoordinateTransformer
    {
        private Molecule molecule = null;
        private List<GeometricCenter> geometricCenters = null;
        private bool ensureFixedOrientation = false;
        private Space3D.CartesianSystem3D localCS = new Space3D.CartesianSystem3D();
        private Space3D.Vector3D localCenter = new Space3D.Vector3D();
        private Atom[] pivotAtoms = new Atom[3];
        private bool stereoDescriptorsUpdated = false;

        /// <summary>
        /// Initializes a new instance of the <see cref="CoordinateTransformer"/> class.
        /// </summary>
        /// <param name="molecule">The molecule instance for which the transformer
        /// instance is created</param>
        internal CoordinateTransformer(Molecule molecule) : base()
        {
            this.molecule = molecule;
        }

        /// <summary>
        /// Initializes the coorinate transformer with a list of all multi-valent
        /// centers in the molecule.
        /// </summary>
        /// <param name="multiValentCenters">A list containing all atoms in the
        /// molecule that have more than one ligand (bond)</param>
        internal void Initialize(List<Atom> multiValentCenters)
        {
            // Phase order matters: every center must be initialised with its ligands before
            // FindChildren can match ligand atoms to other centers, and parents must be assigned
            // before FindTorsion, which returns null torsion for centers without a parent.
            geometricCenters = new List<GeometricCenter>(multiValentCenters.Count);
            for (int i = 0; i < multiValentCenters.Count; i++)
            {
                Atom atom = multiValentCenters[i];
                GeometricCenter geomCenter = new GeometricCenter();
                geometricCenters.Add(geomCenter);
                geomCenter.Initialize(molecule, atom);
            }
            for (int i = 0; i < geometricCenters.Count; i++)
                geometricCenters[i].FindChildren(geometricCenters);
            for (int i = 0; i < geometricCenters.Count; i++)
                geometricCenters[i].FindTorsion(molecule);
            // Fixed orientation is only enforced when three pivot atoms were found; otherwise
            // InternalToCartesian places centers in their own frames without restoring the
            // molecule's global pose.
            ensureFixedOrientation = MolecularAligner.FindPivotAtoms(molecule, pivotAtoms, false);
        }

        /// <summary>
        /// Gets or sets a value indicating whether local stereo descriptors
        /// were already updated since the latest conversion from Cartesian to
        /// intenal coordinates.
        /// </summary>
        /// <value>A value indicating whether local stereo descriptors
        /// were already updated since the latest conversion from Cartesian to
        /// intenal coordinates</value>
        internal bool StereoDescriptorsUpdated
        {
            get { return stereoDescriptorsUpdated; }
            set { stereoDescriptorsUpdated = value; }
        }

        /// <summary>
        /// Determine the local configration at all 'geometric centers'.
        /// </summary>
        internal void UpdateStereoDescriptors()
        {
            // Each call recomputes zSign for every ligand beyond the second, so it must run while
            // Cartesian positions still reflect the wanted stereo configuration.
            for (int i = 0; i < geometricCenters.Count; i++)
                geometricCenters[i].AnalyseLocalConfiguration();
            stereoDescriptorsUpdated = true;
        }

        /// <summary>
        /// Converts internal into Cartesian ccordinates.
        /// </summary>
        internal void InternalToCartesian()
        {
            // The pivot frame and the position of the second pivot are captured before the
            // conversion overwrites atom positions, so the rebuilt geometry can be moved back onto
            // the old orientation.
            if (ensureFixedOrientation)
            {
                //
                // Setup the local coordinate system
                //
                localCS.SetupFromXYPlane(pivotAtoms[0], pivotAtoms[1], pivotAtoms[2]);
                // Store the global position of the second pivot atom
                localCenter.Set(pivotAtoms[1]);
                
                //
                // Now do the conversion
                //
                for (int i = 0; i < geometricCenters.Count; i++)
                    geometricCenters[i].InternalToCartesian();

                //
                // Rotate and translate to local position in molecule's
                // coordinate system.
                //
                MolecularAligner.AlignToOrigin(molecule, pivotAtoms[0], pivotAtoms[1], pivotAtoms[2]);
                // AlignToOrigin first brings the rebuilt pivots into a canonical frame;
                // TransformTo and Translate then map that frame onto the saved one, so the order
                // of these three calls must stay.
                molecule.TransformTo(localCS);
                molecule.Translate(localCenter);
            }
            else
            {
                // Just do the conversion
                for (int i = 0; i < geometricCenters.Count; i++)
                    geometricCenters[i].InternalToCartesian();
            }
        }

        /// <summary>
        /// Represents a 'geometric center' in a <see cref="Molecule"/>.
        /// A geometric center is a multi-valent 'center', for instance
        /// a tetrahedral atom.
        /// </summary>
        internal class GeometricCenter
        {
            internal Atom center = null;
            /// <summary>
            /// Ligand order carries meaning: indices 0 and 1 are the two reference ligands defining
            /// the local xy plane, and every later ligand is placed relative to them.
            /// </summary>
            internal List<GeometricLigand> ligands = new List<GeometricLigand>(4);
            internal BondTorsion torsion = null;
            internal GeometricCenter parent = null;
            /// <summary>
            /// Scratch slots for the center (index 0) and up to five ligands (index i + 1); a
            /// center with more than five ligands would run past this array.
            /// </summary>
            internal Space3D.Vector3D[] _coor = new Space3D.Vector3D[] {
				new Space3D.Vector3D(), new Space3D.Vector3D(), new Space3D.Vector3D(),
				new Space3D.Vector3D(), new Space3D.Vector3D(), new Space3D.Vector3D() };
            internal Space3D.Vector3D _vX = new Space3D.Vector3D();
            internal Space3D.Vector3D _vY = new Space3D.Vector3D();
            internal Space3D.Vector3D _vZ = new Space3D.Vector3D();
            internal Space3D.CartesianSystem3D _worldCS = new Space3D.CartesianSystem3D();
            internal Space3D.CartesianSystem3D _localCS = new Space3D.CartesianSystem3D();
            internal Space3D.Vector3D _vBondCDxy = new Space3D.Vector3D();

            internal GeometricCenter() {}

            /// <summary>
            /// Determine the local configration of ligands around the atom.
            /// </summary>
            internal void AnalyseLocalConfiguration()
            {
                // With two or fewer ligands there is no out-of-plane ligand whose side needs
                // recording.
                if (ligands.Count > 2)
                {
                    //
                    // Build local coordinate system from the first two ligand
                    // atoms and determine the sign of the z-coordinates of
                    // all other ligands.
                    //
                    Space3D.Vector3D vA = new Space3D.Vector3D();
					Space3D.Vector3D vB = new Space3D.Vector3D();
					vA.SetToDifference(ligands[0].atom, center);
					vB.SetToDifference(ligands[1].atom, center);
					Space3D.Vector3D vN = new Space3D.Vector3D();
					// The normal of the plane through the first two ligands; its side decides each
					// further ligand's zSign.
					vN.SetToVectorProduct(vA, vB);

					Space3D.Vector3D vL = new Space3D.Vector3D();
					for (int i = 2; i < ligands.Count; i++)
					{
						GeometricLigand ligand = ligands[i];
						vL.SetToDifference(ligand.atom, center);
						// A cosine of exactly zero (ligand in the reference plane) counts as +1.
						ligand.zSign = (vN.GetCosOfInternalAngle(vL) < 0.0) ? -1 : 1;
					}
                }
            }

            internal void FindChildren(List<GeometricCenter> geometricCenters)
            {
                for (int i = 0; i < ligands.Count; i++)
                {
                    GeometricLigand ligand = ligands[i];
                    for (int j = 0; j < geometricCenters.Count; j++)
                    {
                        GeometricCenter geomCenter = geometricCenters[j];
                        // The first center that lists a given center as ligand becomes its parent;
                        // later matches leave it unchanged, so the order of geometricCenters
                        // determines the tree. A center never becomes its own parent's parent: the
                        // first center stays the root, or the bond between the two could not change.
                        if (geomCenter != this)
                            if (ligand.atom == geomCenter.center)
                            {
                                if (geomCenter.parent == null && geomCenter != parent)
                                {
                                    geomCenter.parent = this;
                                }
                                break;
                            }
                    }
                }
            }

            /// <summary>
            /// Returns all <see cref="BondAngle"/> instances in the molecule
            /// that have a the specified atom as their central atom.
            /// </summary>
            /// <returns>A list of <see cref="BondAngle"/> instances that can
            /// be empty</returns>
            internal static List<BondAngle> FindGeometricBondAnglesWithCenter(Atom atom, Molecule molecule)
            {
                List<BondAngle> bondAngles = new List<BondAngle>(10);
                // Only the deterministic bond angles are searched, so an angle outside that range
                // never defines local geometry.
                for (int i = 0; i < molecule.CountDeterministicBondAngles; i++)
                {
                    BondAngle ba = molecule.GetBondAngle(i);
                    if (ba.IsCentralAtom(atom))
                        bondAngles.Add(ba);
                }
                return bondAngles;
            }

            internal GeometricLigand FindNonReferenceLigand(Atom atom)
            {
                GeometricLigand ligand = null;
                // Starts at 2 so the two reference ligands are never returned.
                for (int i = 2; i < ligands.Count; i++)
                {
                    if (ligands[i].atom == atom)
                    {
                        ligand = ligands[i];
                        break;
                    }
                }
                return ligand;
            }

            internal void FindTorsion(Molecule molecule)
            {
                torsion = null; // Torsion ensures a correct orientation in space
                if (parent != null)
                {
                    for (int i = 0; i < molecule.CountDeterministicBondTorsions; i++)
                    {
                        BondTorsion t = molecule.GetBondTorsion(i);
						// The torsion must have this bond as its central B–C bond in either
						// direction; the first match in the molecule's list is used.
						if ((t.AtomB == center && t.AtomC == parent.center)
							|| (t.AtomC == center && t.AtomB == parent.center))
						{
							torsion = t;
							break;
						}
                    }
                }
            }

            internal void Initialize(Molecule molecule, Atom atomicCenter)
            {
                center = atomicCenter;
                List<BondAngle> bondAngles = FindGeometricBondAnglesWithCenter(center, molecule);
                // With bond angles, the first angle fixes both reference ligands and every further
                // angle must share one reference atom, or the center cannot be reconstructed.
                if (bondAngles.Count > 0)
                {
                    GeometricLigand reference = null;
					GeometricLigand reference2 = null;
					for (int i = 0; i < bondAngles.Count; i++)
					{
						BondAngle bondAngle = bondAngles[i];
						if (i == 0)
						{
							reference = new GeometricLigand(bondAngle.AtomA);
							reference2 = new GeometricLigand(bondAngle.AtomC);
							reference.bond = reference.atom.FindBondTo(center);
							reference2.bond = reference2.atom.FindBondTo(center);
							#region Debug
							Debug.Assert(reference.bond != null);
							Debug.Assert(reference2.bond != null);
							#endregion
							// Both references share the first angle in slot 0; for further ligands
							// slot 0 holds the angle to the first reference and slot 1 the angle
							// to the second.
							reference.bondAngles[0] = bondAngle;
							reference2.bondAngles[0] = bondAngle;
							ligands.Add(reference);
							ligands.Add(reference2);
						}
						else
						{
							int bondAngleIndex = -1;
							Atom ligandAtom = null;
							if (bondAngle.AtomA == reference.atom)
							{
								ligandAtom = bondAngle.AtomC;
								bondAngleIndex = 0;
							}
							else if (bondAngle.AtomA == reference2.atom)
							{
								ligandAtom = bondAngle.AtomC;
								bondAngleIndex = 1;
							}
							else if (bondAngle.AtomC == reference.atom)
							{
								ligandAtom = bondAngle.AtomA;
								bondAngleIndex = 0;
							}
							else if (bondAngle.AtomC == reference2.atom)
							{
								ligandAtom = bondAngle.AtomA;
								bondAngleIndex = 1;
							}
							else
								throw new Base.OperationFailedException("Cannot get complete local geometry information for atom: " + center.ToString(), "CoordinateTransformer.GeometricCenter.Initialize");
							// A ligand appearing in two angles is reused so that both of its slots
							// get filled.
							GeometricLigand ligand = FindNonReferenceLigand(ligandAtom);
							if (ligand == null)
							{
								ligand = new GeometricLigand(ligandAtom);
								ligand.bond = ligandAtom.FindBondTo(center);
								#region Debug
								Debug.Assert(ligand.bond != null);
								#endregion
								ligands.Add(ligand);
							}
							ligand.bondAngles[bondAngleIndex] = bondAngle;
						}
					}
                }
                else // Local geometry is defined by chemical structure only
                {
                    // Without bond angles the center must have exactly one bond, which makes it a
                    // terminal position whose location comes from its parent.
                    for (int i = 0; i < molecule.CountDeterministicBonds; i++)
                    {
                        Bond bond = molecule.GetBond(i);
                        if (bond.Contains(center))
                        {
							Atom atom = bond.GetAtomConnectedTo(center);
							GeometricLigand ligand = new GeometricLigand(atom);
							ligand.bond = bond;
                            ligands.Add(ligand);
                        }
                    }
                    if (ligands.Count == 0 || ligands.Count > 1)
						throw new Base.OperationFailedException("Invalid number of geometric ligands: " + ligands.Count.ToString(), "CoordinateTransformer.GeometricCenter.Initialize");
                }
                // Records the initial stereo signs so a conversion before any explicit update
                // keeps the input configuration.
                AnalyseLocalConfiguration();
            }

            /// <summary>
            /// Performs the conversion of internal into Cartesian coordinates
            /// for a given 'center' and its ligands.
            /// </summary>
            internal void InternalToCartesian()
            {
                // A single-ligand center has nothing to place; its only ligand is the parent
                // center, whose own conversion positions this atom.
                if (ligands.Count == 1)
                {
                    Debug.Assert(parent != null);
                    Debug.Assert(ligands[0].atom == parent.center);
                    //
                    // Do nothing, because the position of the 'center' is the
                    // position of the parent!
                    //
                }
                else
                {
                    // Position the central atom in the coordinate origin
                    _coor[0].Set(Space3D.Vector3D.Null);
                    // Position the first ligand using only its given distance d
                    // to the central atom.
                    _coor[1].Set(ligands[0].bond.Value, 0.0, 0.0);
                    if (ligands.Count > 1)
                    {
                        //
                        // Position the second ligand using the distance d to the
                        // central atom and the given angle a1 between the atoms
                        // 1 and 2 at the central atom.
                        //
                        _coor[2].Set(ligands[1].bond.Value, 0.0, 0.0);
                        // Rotating (d2, 0, 0) by a1 about z puts the second ligand in the xy plane
                        // at angle a1 from the first, e.g. d2 = 1, a1 = 90° gives (0, 1, 0).
                        _coor[2].Rotate(Space3D.CartesianAxis3D.Z, ligands[1].bondAngles[0].Value);
                        //
                        // Position the remaining ligand using the circular-
                        // intersection method. In fact this is laborious 'unrolling'
                        // the calculation without iteration.
                        //
                        double dA = ligands[1].bond.Value;
                        double xA = _coor[2].X;
                        double yA = _coor[2].Y;
                        for (int i = 2; i < ligands.Count; i++)
                        {
                            GeometricLigand ligand = ligands[i];
                            double dB = ligand.bond.Value;
                            double aL = ligand.bondAngles[0].Value;
                            double aR = ligand.bondAngles[1].Value;
                            double xB = dB * Math.Cos(aL);
                            // From the angle to ligand 2: dA·dB·cos(aR) = xA·xB + yA·yB. yA is
                            // zero when the two reference ligands are collinear, so that geometry
                            // gives no finite solution.
                            double yB = (dA * dB * Math.Cos(aR) - xA * xB) / yA;
                            // z can be the positive or the negative square root;
                            // the sign recorded for the ligand's local configuration
                            // selects the solution.
                            double zSqr = dB * dB - xB * xB - yB * yB;
                            // A slightly negative zSqr caused by inconsistent internal values is
                            // clamped so the ligand lies in the plane instead of producing NaN.
                            double z = (zSqr < 0.0) ? 0.0 : Math.Sqrt(zSqr);
                            z *= ligand.zSign;
                            _coor[i + 1].Set(xB, yB, z);
                        }
                    }
                    // Ligand placement is completed, but we should rotate all
                    // atoms around the middle of the bond to the parent center
                    // atom:
                    if (parent != null && torsion != null) // ... taking into account that only terminal atoms (with one ligand) must not be treated
                    {
                        //
                        // Search our ligand that has to be on the axis of origin!
                        //
                        int parentIndex = -1;
                        for (int i = 0; i < ligands.Count; i++)
                        {
                            if (ligands[i].atom == parent.center)
                            {
                                // Stored as i + 1 because _coor index 0 is the center itself.
                                parentIndex = i + 1;
                                break;
                            }
                        }
                        #region Debug
                        Debug.Assert(parentIndex >= 0,
                            "GeometricCenter.InternalToCartesian: Cannot find a ligand atom identic with center atom of the parent");
                        #endregion
                        //
                        // Rotate so that the parent ligand's spherical phi coo-
                        // ordinate equals zero.
                        //
                        Space3D.Spherics3D spherics = _coor[parentIndex].GetSpherics();
                        // Negated phi and the supplement of theta send the parent ligand onto the
                        // negative z axis, so the bond to the parent lies along z.
                        spherics.Phi = -spherics.Phi;
                        spherics.Theta = Math.PI - spherics.Theta;
                        for (int i = 1; i <= ligands.Count; i++)
                        {
                            _coor[i].Rotate(Space3D.CartesianAxis3D.Z, spherics.Phi);
                            _coor[i].Rotate(Space3D.CartesianAxis3D.Y, spherics.Theta);
                        }
                        //
                        // Now all ligand atoms are placed left in the xz-plane.
                        // Shift so that the parent ligand gets the same z-
                        // coordinate that the parent center has.
                        //
                        double zDiff = -_coor[parentIndex].Z;
                        for (int i = 0; i <= ligands.Count; i++)
                            _coor[i].AddZ(zDiff);
                        //
                        // Define a coordinate system spanned by the parent
                        // center atom, this center atom and one torsion atom
                        // of it.
                        //
                        Atom p = parent.center;         // Atoms from our consecutive centers
                        Atom c = center;                
                       
                        // n is the torsion atom bonded to the parent and x the one bonded to this
                        // center; x must be one of this center's ligands so its current angle can
                        // be measured.
                        Atom n = torsion.AtomB == p     // The other two atom are the torsion
                            ? torsion.AtomA             // angle atoms. Once of them is not in 
                            : torsion.AtomD;            // our ligands list yet
                        Atom x = torsion.AtomC == c
                            ? torsion.AtomD
                            : torsion.AtomA;
                       
                        _vZ.SetToDifference(c, p);                  // Set z-axis along bond among both centers
                        _vZ.Normalize();
                        _vX.SetToDifference(n, p);                  // Set an arbitrary x-axis
                        _vY.SetToVectorProduct(_vZ, _vX);           // Calculate orthogonal y-axis
                        _vY.Normalize();
                        // Recomputing x makes the three axes orthonormal even though n–p was not
                        // perpendicular to the bond.
                        _vX.SetToVectorProduct(_vY, _vZ);			// Calculate once new x-axis
                        _vX.Normalize();
                        _localCS.SetupFromXYZAxes(_vX, _vY, _vZ);   // set the local coordinate system
                       
                        //
                        // Set up a world coordinate system along the rotated coordinates
                        // and using the center atom as origin.
                        //

                        // Find the index of the x-ligand.
                        int xIndex = -1;
                        for (int i = 0; i < ligands.Count; i++)
                            if (ligands[i].atom == x)
                            {
                                xIndex = i + 1;
                                break;
                            }

                        // Now calculate the angle between the confirmation
                        // reference bond and x within the local coordinate
                        // system.
						_vBondCDxy.SetToDifference(_coor[xIndex], _coor[0]);
						_vBondCDxy.Z = 0;
						double dxts = Space3D.Vector3D.Ex.GetInternalAngle(_vBondCDxy);
                        if (_vBondCDxy.Y > 0)
                            dxts *= -1.0;
                        // Add the new torsion angle
                        double xc = torsion.Value + dxts;
                       
                        // Calculate a conversion matrix from local (internal)
                        // orientation to world (i.e. Euclidian) coordinates.
                        _worldCS.CalcTransformMatrix(_localCS);
                        // ... and first of all transform the parent: Return
                        // to world coordinates.
                        for (int i = 1; i <= ligands.Count; i++)
                        {
                            // The parent atom is skipped so that this center never moves its
                            // parent.
                            if (i == parentIndex)
                                continue;
                            _coor[i].Rotate(Space3D.CartesianAxis3D.Z, xc);
                            _worldCS.Transform(_coor[i]);
                            // Positions are relative to the parent center and are offset by its
                            // world position.
                            _coor[i].Add(p);
                            ligands[i - 1].atom.Set(_coor[i]);
                        }
                    }
                    else // parent == null || torsion == null
                    {
                        // Without a parent or torsion the center goes to the origin and ligands
                        // keep the local frame; the result is oriented only by the
                        // fixed-orientation step of the outer transformer.
                        center.Set(_coor[0]);
                        for (int i = 0; i < ligands.Count; i++)
                            ligands[i].atom.Set(_coor[i + 1]);
                    }
                }
            }
        }

        /// <summary>
        /// A <see cref="GeometricLigand"/> instance represents a ligand atom
        /// at a multi-valent atom.
        /// </summary>
        internal class GeometricLigand
        {
            internal Atom atom = null;
            internal Bond bond = null;
            internal BondAngle[] bondAngles = new BondAngle[2];
            /// <summary>
            /// +1 or −1, selecting which square root solution places this ligand; ignored for the
            /// two reference ligands.
            /// </summary>
            internal int zSign = 1;

            internal GeometricLigand(Atom atom) : base()
            {
                this.atom = atom;
            }
        }    
    }
}
