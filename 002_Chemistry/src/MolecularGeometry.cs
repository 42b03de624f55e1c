using System;
using Base;
using static Chemistry.PeriodicTable;
using Space3D;

namespace Chemistry
{
	/// <summary>
	/// Provides geometrical components to specify/determine geometrical properties of
	/// molecular systems or concatenates of molecular systems.
	/// </summary>
	public static class MolecularGeometry
	{
		/// <summary>
		/// Gets reference to the cuboid constituting the vectors with 
		/// smallest and highest components so that all atoms are encompassed inside the cuboid.
		/// </summary>
		/// <param name="molecularSystem">The molecular system or ensemble of molecular systems to investigate.</param>
		/// <param name="vMin">
		/// Vector with smallest 'x', 'y', and 'z' component compared to all specified atoms in the
		/// given molecular system or ensemble of molecular systems.
		/// </param>
		/// <param name="vMax">
		/// Vector with highest 'x', 'y', and 'z' component compared to all specified atoms in the
		/// given molecular system or ensemble of molecular systems.
		/// </param>
        public static void GetBoundingCuboid(IMolecularSystem molecularSystem, Space3D.Vector3D vMin, Space3D.Vector3D vMax)
		{
			if (molecularSystem == null)
				throw new ArgumentNullException("molecularSystem");

            if (vMin == null)
                throw new ArgumentNullException("vMin");

            if (vMax == null)
                throw new ArgumentNullException("vMax");

			
			// Set lower and upper bounds for vector components to utmost possible values

            double minXs = double.MaxValue;
            double maxXs = double.MinValue;

            double minYs = double.MaxValue;
            double maxYs = double.MinValue;

            double minZs = double.MaxValue;
            double maxZs = double.MinValue;
   	

			int countAtoms = molecularSystem.CountAtoms;

 		    #region Computes relative volume of cuboid in which the molecule is supposed to be encompassed
 
        	// Determines bounds for vector components
    		// to provide maximum cuboid for inclusion of atoms in molecular system
			if (countAtoms > 0)
			{
				// Loop over all atoms of molecular system to determine minimum and maximum 
				// vector components resulting in minimal cuboid encompassing molecular system;
				for (int i = 0; i < countAtoms; i++)
				{
					Atom atom = molecularSystem.GetAtom(i);

					if (atom.X > maxXs)
						maxXs = atom.X;

					if (atom.X < minXs)
						minXs = atom.X;

 					if (atom.Y > maxYs)
						maxYs = atom.Y;

					if (atom.Y < minYs)
						minYs = atom.Y;

					if (atom.Z > maxZs)
						maxZs = atom.Z;

					if (atom.Z < minZs)
						minZs = atom.Z;
				}

				// Finally sets minimum and maximum vector of molecular system based on
				// minimum and maximum vector components:
                vMin.Set(minXs, minYs, minZs);
                vMax.Set(maxXs, maxYs, maxZs);
			}
			else
			{
                // An empty system yields the null vector for both corners instead of the sentinel
                // extremes.
                vMin.Set(Vector3D.Null);
                vMax.Set(Vector3D.Null);
			}

			#endregion

			return;
		}

		/// <summary>
		/// Gets the Euclidean distances between all possible pairs of atoms in a given molecule.
		/// </summary>
		/// <param name="molecule">The molecule to be investigated.</param>
		/// <param name="ignoreHydrogens">Specifies whether hydrogen atoms should be ignored.</param>
		/// <returns>An array of Euclidean distances (double precision real numbers).</returns>
		public static double[] GetInterAtomicDistances(Molecule molecule, bool ignoreHydrogens)
		{
			if (molecule == null)
				throw new ArgumentNullException("molecule");

            // Array size is the number of unordered pairs among counted atoms. For example, 5
            // non-hydrogen atoms give 10 distances. One atom gives an empty array.
            int countAtoms = ignoreHydrogens ? molecule.CountAtoms - molecule.GetCountAtoms(Element.H) : molecule.CountAtoms;

			if (countAtoms > 0)
			{
				double[] distances = new double[countAtoms * (countAtoms - 1) / 2];

				int index = 0;

				// Indices run over all atoms while hydrogens are skipped inside, so pairs keep the
				// order of atom indices.
				for (int i = 0; i < molecule.CountAtoms - 1; i++)
				{
					Atom atomA = molecule.GetAtom(i);

					bool processAi = ignoreHydrogens ? (atomA.Element != Element.H) : true;

					if (processAi)
					{
						for (int j = i + 1; j < molecule.CountAtoms; j++)
						{
							Atom atomB = molecule.GetAtom(j);

							bool processAj = ignoreHydrogens ? (atomB.Element != Element.H) : true;

							if (processAj)
							{
                                double distance = Vector3D.CalcDistance(atomA, atomB);

								distances[index++] = distance;
							}
						}
					}
				}

				return distances;
			}

			return new double[0];
		}


		/// <summary>
		/// Gets the maximum inter-atomic distance of two atoms in a molecular system taken as the Euclidean distances between two atoms.
		/// </summary>
		/// <param name="molecularSystem">The molecular system comprising the atoms to be investigated.</param>
		/// <returns>The maximum inter-atomic distance (as a double precision real number).</returns>
        public static double GetMaxInterAtomicDistance(IMolecularSystem molecularSystem)
		{
			if (molecularSystem == null)
				throw new ArgumentNullException("molecularSystem");

			// Compares squared distances and takes a single square root at the end. Fewer than two
			// atoms return 0.
			double maxSquareDistance = 0d;

			double countAtoms = molecularSystem.CountAtoms;

			for (int i = 0; i < countAtoms - 1d; i++)
			{
				Atom atomI = molecularSystem.GetAtom(i);

				for (int j = i + 1; j < countAtoms; j++)
				{
					Atom atomJ = molecularSystem.GetAtom(j);

					double squareDistance = Vector3D.CalcSquareDistance(atomI, atomJ);

					if (squareDistance > maxSquareDistance)
						maxSquareDistance = squareDistance;
				}
			}
	
			return Math.Sqrt(maxSquareDistance);
		}

		/// <summary>
		/// Gets the maximum inter-atomic distance of two atoms in a set of molecules taken as the Euclidean distances between two atoms.
		/// </summary>
		/// <param name="molecules">The molecules comprising the atoms to be investigated.</param>
		/// <returns>The maximum inter-atomic distance (as a double precision real number).</returns>
   		public static double GetMaxInterAtomicDistance(System.Collections.Generic.IList<Molecule> molecules)
		{
			if (molecules == null)
				throw new ArgumentNullException("molecules");

			// Returns 0 for an empty list or for molecules with fewer than two atoms each. Atoms
			// in different molecules are never paired.
			double maxInterAtomicDistance = 0d;

			for (int i = 0; i < molecules.Count; i++)
			{
				double distance = MolecularGeometry.GetMaxInterAtomicDistance(molecules[i]);

				if (distance > maxInterAtomicDistance)
					maxInterAtomicDistance = distance;
			}

			return maxInterAtomicDistance;
		}
    }
}
