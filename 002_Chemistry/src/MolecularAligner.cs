using System;
using System.Collections.Generic;
using System.Diagnostics;

using Base;
using Space3D;
using static Chemistry.PeriodicTable;


namespace Chemistry
{
	#region MolecularAligner

	/// <summary>
	/// A utility for aligning (super-positioning) molecules.
	/// </summary>
	/// 
	/// <remarks>
	/// <para>
	/// The algorithm tries to identify three-center pivot atoms in the molecule
	/// (dependending on the available hydrogens attached).The central atom of
	/// the three pivot atoms is then moved to the origin, the other two atoms
	/// serve as pivot axis for aligning the molecule along the X axis.
	/// </para>
	/// </remarks>
	public static class MolecularAligner
	{
		// local coordinate system used in calculations
		private static CartesianSystem3D localCoordinateSystem = new CartesianSystem3D();

		// vector used in calculations
		private static Vector3D vR = new Vector3D();

		#region Align In Space

		/// <summary>
		/// Arranges the molecules of the specified molecular system on a square grid 
		/// in the XZ plane, placing them as close to the origin as possible, and centers 
		/// the molecular system at the origin.
		/// </summary>
		/// <param name="molecularSystem">The molecular system whose molecules to arrange.</param>
		public static void AlignMoleculesInSpace(IMolecularSystem molecularSystem)
		{
			// determine the largest extent of all molecules
			double maximumExtent = 0;
			// The spacing comes from the largest inter-atomic distance over all molecules, so
			// every grid cell can hold the widest molecule.
			for (int i = 0; i < molecularSystem.CountMolecules; i++)
			{
				double extent = MolecularGeometry.GetMaxInterAtomicDistance(molecularSystem.GetMolecule(i));
				if (extent > maximumExtent)
					maximumExtent = extent;
			}

			// use an odd number of grid positions per side so that the grid is centered at the origin
			int gridSize = (int)Math.Sqrt(molecularSystem.CountMolecules);
			// The integer square root may round down, so grow the side until the grid has room for
			// every molecule. For example, 5 molecules give a root of 2, and 4 < 5 makes the side
			// 3.
			if (gridSize * gridSize < molecularSystem.CountMolecules)
				gridSize++;
			// An even side is bumped to the next odd value so that one grid point sits exactly at
			// the origin. For example, 4 molecules give a side of 2, which becomes 3. With no
			// molecules the side is 0, which becomes 1.
			if (gridSize % 2 == 0)
				gridSize++;

			// Rounding the extent up keeps grid coordinates whole. For example, an extent of 7.2
			// gives a spacing of 8; with a side of 3, start is -8 and the positions are -8, 0 and
			// 8 on each axis.
			double spacing = Math.Ceiling(maximumExtent);
			double start = -(spacing * (gridSize - 1)) / 2;

			List<Vector3D> gridPositions = new List<Vector3D>(gridSize * gridSize);
			for (int row = 0; row < gridSize; row++)
			{
				double x = start + row * spacing;
				for (int column = 0; column < gridSize; column++)
				{
					double z = start + column * spacing;
					gridPositions.Add(new Vector3D(x, 0, z));
				}
			}

			// move each molecule to the free grid position nearest to the origin
			for (int i = 0; i < molecularSystem.CountMolecules; i++)
			{
				Molecule molecule = molecularSystem.GetMolecule(i);
				Vector3D nearestPosition = null;
				double minimalSquareLength = double.MaxValue;

				// A linear scan for the smallest squared distance to the origin. The strict
				// comparison keeps the earliest position on ties, so the fill order follows
				// row-major order among equally distant points.
				for (int j = 0; j < gridPositions.Count; j++)
				{
					Vector3D position = gridPositions[j];
					double squareLength = position.SquareLength;
					if (squareLength < minimalSquareLength)
					{
						minimalSquareLength = squareLength;
						nearestPosition = position;
					}
				}

				// The cast to object compares the reference itself, bypassing any operator
				// overload on Vector3D. Removing the position means the next molecule gets the
				// next-nearest free point.
				if ((object)nearestPosition != null)
				{
					molecule.SetCenter(nearestPosition);
					gridPositions.Remove(nearestPosition);
				}
			}

			// Recenters the whole system after placement, because the filled grid points are not
			// symmetric about the origin unless the grid is full.
			molecularSystem.SetCenter(Vector3D.Null);
		}

		#endregion

		#region Align To Origin

        /// <summary>
        /// Aligns the specified molecule to three-center pivot atoms. 
        /// </summary>
        /// 
        /// <param name="molecule">The molecule to align.</param>
		public static void AlignToOrigin (Molecule molecule)
		{
			if (molecule == null)
				throw new ArgumentNullException("molecule");

			// These checks are not chained with else. After alignment the atom count is unchanged,
			// so at most one branch applies.
			if (molecule.CountAtoms >= 3)
			{
				Atom[] pivotAtoms = new Atom[3];

				// If no valid pivot triple is found, a molecule with three or more atoms is left
				// where it is.
				if (FindPivotAtoms(molecule, pivotAtoms, false))
					AlignToOrigin(molecule, pivotAtoms[0], pivotAtoms[1], pivotAtoms[2]);
			}
			if (molecule.CountAtoms == 2)
			{
				// A diatomic molecule is expected to have exactly one bond. Atom A goes to the
				// origin and atom B onto the positive X axis at the bond's length.
				Debug.Assert(molecule.CountBonds == 1);

				Bond bond = molecule.GetBond(0);
				double bondLength = bond.Value;

				bond.AtomA.Set(Vector3D.Null);
				bond.AtomB.Set(bondLength, 0, 0);
			}
			if (molecule.CountAtoms == 1)
			{
				molecule.GetAtom(0).Set(Vector3D.Null);
			}
		}

		// move all atoms of the molecule so that the pivot axis is overlayed with
		// the x-axis, the z-axis is overlayed with the plane defined by the pivot 
		// axis and one other atom
		/// <summary>
		/// Aligns the specified molecule to the three pivot atoms. 
		/// </summary>
		/// <param name="molecule">The molecule to align.</param>
		/// <param name="pivotAtomA">The first pivot atom.</param>
		/// <param name="pivotAtomB">The second pivot atom.</param>
		/// <param name="pivotAtomC">The third pivot atom.</param>
		/// <exception cref="ArgumentNullException">
		/// <paramref name="molecule"/> or <paramref name="pivotAtomA"/> or <paramref name="pivotAtomB"/> 
		/// or <paramref name="pivotAtomC"/> is a null reference.
		/// </exception>
		public static void AlignToOrigin(Molecule molecule, 
			Atom pivotAtomA, Atom pivotAtomB, 
			Atom pivotAtomC)
		{
			if (molecule == null)
				throw new ArgumentNullException("molecule");
			if (pivotAtomA == null)
				throw new ArgumentNullException("pivotAtomA");
			if (pivotAtomB == null)
				throw new ArgumentNullException("pivotAtomB");
			if (pivotAtomC == null)
				throw new ArgumentNullException("pivotAtomC");

			// The local frame must be built from the pivot positions before the translation moves
			// those same atoms.
			localCoordinateSystem.SetupFromXYPlane(pivotAtomA, pivotAtomB, pivotAtomC);

			// Translating by minus B puts the central pivot atom, B, at the origin before the
			// rotation into the local frame.
			vR.Set(pivotAtomB);
			vR.Invert();

			molecule.Translate(vR);
			molecule.TransformFrom(localCoordinateSystem);
		}

        #endregion

        #region Pivot Atoms

		/// <summary>
		/// Finds three pivot atoms of the given molecule for aligning the molecule.
		/// </summary>
		/// <param name="molecule">The molecule.</param>
		/// <param name="pivotAtoms">A array of size 3 that will be modified to contain the three pivot atoms.</param>
		/// <param name="markPivotAtoms">If set to <see langword="true"/> the three pivot atoms are marked with the pivot mark.</param>
		/// <returns>Returns <see langword="true"/> if three pivot atoms could be found.</returns>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="molecule"/> or <paramref name="pivotAtoms"/> is a null reference.
        /// </exception>
        /// <exception cref="ArgumentException">
        /// <paramref name="pivotAtoms"/> must be of size 3.
        /// </exception>
        public static bool FindPivotAtoms(Molecule molecule, 
            Atom[] pivotAtoms, bool markPivotAtoms)
        {
            if (molecule == null)
                throw new ArgumentNullException("molecule");
            if (pivotAtoms == null)
                throw new ArgumentNullException("pivotAtoms");
            if (pivotAtoms.Length != 3)
                throw new ArgumentException("The specified array is not of expected length 3", "pivotAtoms");

            // Fewer than three atoms is rejected with an exception here. AlignToOrigin handles
            // those cases itself and never calls this method for them.
            if (molecule.CountAtoms >= 3)
			{
				// get marked atoms to use for aligning
				Atom[] pivotAtomsX = molecule.GetMarkedAtoms(AtomMarkers.Pivot);

                // if there is not pivot atom found, try with selected atoms
                if (pivotAtomsX.Length == 0)
                    pivotAtomsX = molecule.GetMarkedAtoms(AtomMarkers.Selected);

                // Selected atoms are used only when no atom carries the pivot mark. A candidate
                // set is accepted only if it has exactly three atoms forming a non-degenerate
                // triangle; otherwise the defaults are tried.
                if (pivotAtomsX.Length == 3)
                {
                    if (Triangle3D<Atom>.IsValidTriangle (pivotAtomsX[0], pivotAtomsX[1], pivotAtomsX[2]))
                    {
                        // make sure that these pivots are setup in a unique manner
                        MakePivotAtomsWellDefined(pivotAtomsX);

                        // use these three pivots
                        pivotAtoms[0] = pivotAtomsX[0];
                        pivotAtoms[1] = pivotAtomsX[1];
                        pivotAtoms[2] = pivotAtomsX[2];
                        return true;
                    }
                }

                // get some 'default' pivot atoms
                Atom[] defaultPivotAtoms = GetDefaultPivotAtoms(molecule, markPivotAtoms);

                // Default pivots must pass the same triangle test, or the method reports failure.
                if (defaultPivotAtoms.Length == 3)
                {
                    if (Triangle3D<Atom>.IsValidTriangle (defaultPivotAtoms[0], defaultPivotAtoms[1], defaultPivotAtoms[2]))
                    {
                        // make sure that these pivots are setup in a unique manner
                        MakePivotAtomsWellDefined(defaultPivotAtoms);

                        // use these three pivots
                        pivotAtoms[0] = defaultPivotAtoms[0];
                        pivotAtoms[1] = defaultPivotAtoms[1];
                        pivotAtoms[2] = defaultPivotAtoms[2];
                        return true;
                    }
                }
            }
			else
			{
				throw new NotImplementedException("MolecularAligner.FindPivotAtoms: Not implemented for diatomic molecules or single atoms");
			}

            // we can't find three pivot atoms
			return false;
		}

        #endregion

        #region Align Internal Methods

        /// <summary>Tries to get the three default pivot atoms for the molecule.</summary>
        /// <param name="molecule">The molecule to get the pivot atoms for.</param>
        /// <param name="markPivotAtoms">If set to <see langword="true"/> the pivot atoms are marked.</param>
        internal static Atom[] GetDefaultPivotAtoms(Molecule molecule, bool markPivotAtoms)
        {
            // The hydrogen-aware branch is taken when the count returned for Element.H is at least
            // three.
            bool useHydrogens = false;

			if (molecule.GetCountAtomsExclusive (Element.H) >= 3)
				useHydrogens = true;

			if (useHydrogens)
			{
				// try aligning with at least 3 non-hydrogen atoms
                Atom pivotAtom = FindFirstPivotAtom(molecule, useHydrogens);

                // if there is a pivot atom
                if (pivotAtom != null)
                {
                    // get two atoms connected to this pivot atom, excluding H atoms
                    Atom[] connectedAtoms = pivotAtom.GetConnectedAtomsExcept(Element.H);

                    // Indexing below relies on the chosen atom having at least two neighbours of
                    // the requested kind. The assertion does not guard this in release builds.
                    Debug.Assert(connectedAtoms.Length > 1);
					
					// setup pivot atoms
					Atom[] pivotAtoms = new Atom[]{connectedAtoms[0], pivotAtom, connectedAtoms[1]};
	
					// mark pivot atoms
					if (markPivotAtoms)
					{
						pivotAtoms[0].Mark(AtomMarkers.Pivot);
						pivotAtoms[1].Mark(AtomMarkers.Pivot);
						pivotAtoms[2].Mark(AtomMarkers.Pivot);
					}

                    return pivotAtoms;
                }
                else
                {
                    return new Atom [0];
                }
			}
			else
			{
                // try aligning with fewer than 3 non-hydrogen atoms
                Atom pivotAtom = FindFirstPivotAtom(molecule, useHydrogens);

                // if there is a pivot atom
                if (pivotAtom != null)
                {
                    // get two atoms connected to this pivot atom
                    Atom[] connectedAtoms = pivotAtom.GetConnectedAtoms();

                    // Same requirement as above, this time counting all connected atoms, hydrogens
                    // included.
                    Debug.Assert(connectedAtoms.Length > 1);

					// setup pivot atoms
					Atom[] pivotAtoms = new Atom[]{connectedAtoms[0], pivotAtom, connectedAtoms[1]};

					if (markPivotAtoms)
					{
						pivotAtoms[0].Mark(AtomMarkers.Pivot);
						pivotAtoms[1].Mark(AtomMarkers.Pivot);
						pivotAtoms[2].Mark(AtomMarkers.Pivot);
					}

                    return pivotAtoms;
                }
                else
                {
					return new Atom[0];
                }
			}
        }

		/// <summary>
		/// Reorders the pivot atoms so that the central atom is in the middle and the 
		/// lower ID atom of the other two appears first.
		/// </summary>
		private static void MakePivotAtomsWellDefined(Atom[] pivotAtoms)
		{
			// The copy keeps the original three atoms while pivotAtoms is overwritten in place.
			List<Atom> atomList = new List<Atom>(pivotAtoms);
			Atom centralAtom = FindCentralPivotAtom(pivotAtoms);

			Debug.Assert(centralAtom != null, 
				"MolecularAligner.MakePivotAtomsWellDefined: Cannot identify a central pivot atom B.");

			// setup 
			pivotAtoms[1] = centralAtom;
			atomList.Remove(centralAtom);
			
			// Ordering the outer atoms by Id makes the result independent of the order in which
			// the atoms were marked or found.
			if (atomList[0].Id < atomList[1].Id)
			{
				pivotAtoms[0] = atomList[0];
				pivotAtoms[2] = atomList[1];
			}
			else
			{
				pivotAtoms[0] = atomList[1];
				pivotAtoms[2] = atomList[0];
			}
		}

		/// <summary>
		/// Finds the central pivot atom among pivot atoms A, B and C.
		/// </summary>
		/// <returns>The central pivot atom, or <see langword="null"/> if the centrality cannot be determined.</returns>
		private static Atom FindCentralPivotAtom(Atom[] pivotAtoms)
		{
			// all pivots are connected
			if (pivotAtoms[1].IsConnectedTo(pivotAtoms[0]) && 
				pivotAtoms[1].IsConnectedTo(pivotAtoms[2]))
				return pivotAtoms[1];

			// An atom bonded to both others is preferred as the centre. Index 1 is tested first,
			// so an existing middle atom keeps its place.
			if (pivotAtoms[0].IsConnectedTo(pivotAtoms[1]) && 
				pivotAtoms[0].IsConnectedTo(pivotAtoms[2]))
				return pivotAtoms[0];

			if (pivotAtoms[2].IsConnectedTo(pivotAtoms[0]) && 
				pivotAtoms[2].IsConnectedTo(pivotAtoms[1]))
				return pivotAtoms[2];

			
			// only two are connected, but lower ID first
			if (pivotAtoms[1].Id < pivotAtoms[0].Id && 
				pivotAtoms[1].Id < pivotAtoms[2].Id)
				return pivotAtoms[1];

			// Without such bonding, the atom with the strictly lowest Id becomes the centre. Equal
			// Ids yield null.
			if (pivotAtoms[0].Id < pivotAtoms[1].Id && 
				pivotAtoms[0].Id < pivotAtoms[2].Id)
				return pivotAtoms[0];

			if (pivotAtoms[2].Id < pivotAtoms[0].Id && 
				pivotAtoms[2].Id < pivotAtoms[1].Id)
				return pivotAtoms[2];

			// undefined
			return null;
		}

		/// <summary>
		/// Finds the non-hydrogen atom of lowest ID that is connected to more than one 
		/// non-hydrogen atom or, if there is none, the non-hydrogen atom of lowest ID 
		/// that has more than one bond.
		/// </summary>
		/// 
		/// <param name="molecule">The molecule.</param>
		/// <param name="useNonHydrogensOnly"><see langword="true"/> to consider 
		/// only non-hydrogens in the distance based search.</param>
		/// 
		/// <returns>The first pivot atom, or <see langword="null"/> if none can be found.</returns>
		private static Atom FindFirstPivotAtom(Molecule molecule, bool useNonHydrogensOnly)
		{
			Atom atom = null;
			// This flag is always true, so only the Id-based search runs.
			bool useSimpleCriterion = true;

            if (useSimpleCriterion)
            {
                // determine the first atom (of lowest ID) with at least two attached non-H atoms
                int minimumId = int.MaxValue;
                for (int i = 0; i < molecule.CountAtoms; i++)
                {
                    Atom atomX = molecule.GetAtom(i);
                    if (atomX.IsNonHydrogen)
                    {
                        int count = atomX.CountConnectedNonHydrogens;
                        if (count > 1)
                        {
                            // The lowest Id wins regardless of where the atom sits in the atom
                            // list.
                            if (atomX.Id < minimumId)
                            {
                                minimumId = atomX.Id;
                                atom = atomX;
                            }
                        }
                    }
                }

                // The fallback counts bonds of any kind, so an atom with one heavy and one
                // hydrogen neighbour qualifies here.
                if (atom == null)
                {
                    // if there is not a single one with 2 connected non-H atoms, 
                    // determine the first atom (of lowest ID) with at least two attached bonds
                    minimumId = int.MaxValue;
                    for (int i = 0; i < molecule.CountAtoms; i++)
                    {
                        Atom atomX = molecule.GetAtom(i);
                        if (atomX.IsNonHydrogen)
                        {
                            int count = atomX.CountBonds;
                            if (count > 1)
                            {
                                if (atomX.Id < minimumId)
                                {
                                    minimumId = atomX.Id;
                                    atom = atomX;
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // determine the atom nearest to the center of the molecule
                Vector3D center = molecule.Center;

                if (useNonHydrogensOnly)
                {
                    Atom nearestAtom = null;
                    double minimalDistance = double.MaxValue;

                    for (int i = 0; i < molecule.CountAtoms; i++)
                    {
                        Atom atomX = molecule.GetAtom(i);
                        if (atomX.IsNonHydrogen)
                        {
                            int count = atomX.CountConnectedNonHydrogens;
                            if (count > 1)
                            {
                                double distance = Vector3D.CalcDistance(atomX, center);
                                if (distance < minimalDistance)
                                {
                                    minimalDistance = distance;
                                    nearestAtom = atomX;
                                }
                            }
                        }
                    }

                    atom = nearestAtom;
                }
                else
                {
                    Atom nearestAtom = null;
                    double minimalDistance = double.MaxValue;

                    for (int i = 0; i < molecule.CountAtoms; i++)
                    {
                        Atom atomX = molecule.GetAtom(i);
                        {
                            double distance = Vector3D.CalcDistance(atomX, center);
                            if (distance < minimalDistance)
                            {
                                minimalDistance = distance;
                                nearestAtom = atomX;
                            }
                        }
                    }

                    atom = nearestAtom;
                }
            }

			return atom;
		}

        #endregion
    }
    #endregion

}
