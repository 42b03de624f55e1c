/*
 * Serves as the base for descriptors of a single Molecule that split its heavy atoms into shape
 * vectors. Calculate clears the earlier vectors and takes the heavy-atom center. It then
 * repeatedly picks the unprocessed heavy atom farthest from that center, points a base vector from
 * the center to it, and spreads through bonds to neighbours lying within ConeAngle of that
 * direction. The Processed marker on atoms tracks coverage: it is cleared before and after the
 * split. Subclasses then fill in the per-vector values in CalcShapeVectorParameters.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Diagnostics;
using Space3D;
using Mathematics;

namespace Chemistry
{
	public abstract class PxnMolecularDescriptor3D : PxnShapeVectorDescriptor3D
	{
		#region Constants and private members

		// arccos(1 / sqrt(3)), about 54.74 degrees
		//
		protected const double ConeAngle = 0.9553166181245093;

		#endregion

		#region Constructors and destructor

		protected PxnMolecularDescriptor3D()
		{
		}

		#endregion

		#region MolecularCalculator<double> Members
		
		public override ResultType[] GetResultTypes()
		{
			return new ResultType[] {ResultType.Vector}; 
		}

		/// <summary>
		/// Accepts only a single Molecule; any other molecular system throws, and CalcCenter relies
		/// on this cast succeeding.
		/// </summary>
		protected override void Initialize()
		{
			if (this.MolecularSystem != null)
			{
				if (this.MolecularSystem is Molecule)
					this.Reset();
				else
					throw new NotImplementedException("PxnMolecularDescriptor3D.Initialize: Descriptor is not available for more than 1 molecule");
			}
			else
				throw new InvalidOperationException("PxnMolecularDescriptor3D.Initialize: No molecular system was specified");
		}

		private void Reset()
		{
			this.shapeVectors.Clear();
		}

		private void CalcCenter()
		{
			// Initialize admits only a Molecule, which holds the center of its non-hydrogens.
			this.center = (this.MolecularSystem as Molecule).CenterOfNonHydrogens;
		}

		#endregion

		#region MolecularCalculator<double> Members

		/// <summary>
		/// Throws OperationFailedException when no vector could be formed, for example when the
		/// molecule has no heavy atom away from the center.
		/// </summary>
		public override void Calculate()
		{
			if (this.MolecularSystem == null)
				throw new InvalidOperationException("PxnMolecularDescriptor3D.Calculate: No molecular system was specified");

			this.Reset();

			// Determine center of non-hydrogen atoms (center of heavy atoms) i.e. the current center
			//
			this.CalcCenter();

			// Create initial shape vectors
			//
			if (this.CreateShapeVectors())
			{
				this.CalcShapeVectorParameters();
			}
			else
				throw new Base.OperationFailedException("Cannot identify a shape vector", "PxnShapeDescriptor3D.Calculate");
		}

		protected abstract void CalcShapeVectorParameters();

		#endregion

		#region Private Methods

		/// <summary>
		/// Adds the atom before recursing and marks it Processed, so ring closures cannot revisit
		/// an atom. The starting atom is always added; only its neighbours must pass the cone test.
		/// Recursion depth grows with the length of the chain being followed.
		/// </summary>
		private void AssignToShapeVector(Atom atom, ShapeVector3D shapeVector, int residueIndex)
		{
			// Calc angle between current atom and definite vector
			//
			Vector3D rN = new Vector3D();

			atom.ResidueIndex = residueIndex;
			atom.Mark(AtomMarkers.Processed);
			shapeVector.Add(atom);

			for (int i = 0; i < atom.CountBonds; ++i)
			{
				Atom atomI = atom.GetConnectedAtom(i);

				if (!atomI.HasMark(AtomMarkers.Processed) && atomI.Element != PeriodicTable.Element.H)
				{
					rN.SetToDifference(atomI, this.center);

					double angle = shapeVector.BaseVector.GetInternalAngle(rN);

					if (angle < ConeAngle)
					{
						this.AssignToShapeVector(atomI, shapeVector, residueIndex);
					}
				}
			}
		}

		/// <summary>
		/// Assigns by cone angle alone, over a flat list, without following bonds.
		/// </summary>
		private void AssignToShapeVector(List<Atom> atoms, ShapeVector3D shapeVector, int residueIndex)
		{
			// Calc angle between current atom and definite vector
			//
			Vector3D rN = new Vector3D();

			for (int i = 0; i < atoms.Count; ++i)
			{
				Atom atomI = atoms[i];

				if (!atomI.HasMark(AtomMarkers.Processed) && atomI.Element != PeriodicTable.Element.H)
				{
					rN.SetToDifference(atomI, this.center);

					double angle = shapeVector.BaseVector.GetInternalAngle(rN);

					if (angle < ConeAngle)
					{
						atomI.ResidueIndex = residueIndex;
						atomI.Mark(AtomMarkers.Processed);
						shapeVector.Add(atomI);
					}
				}
			}
		}

		private ShapeVector3D CreateShapeVector(Atom baseAtom, int residueIndex)
		{
			ShapeVector3D shapeVector = new ShapeVector3D();
			shapeVector.BaseVector.SetToDifference(baseAtom, this.center);

			return shapeVector;
		}

		/// <summary>
		/// Each pass marks at least its base atom as Processed, so the uncovered list shrinks and
		/// the loop ends.
		/// </summary>
		private bool CreateShapeVectors()
		{
			bool created = false;

			bool assignTwoPass = false;
			bool assignOnlyHeavies = true;
			
			// Unmark all atoms and control the occurrence of each element
			//
			(this.MolecularSystem as Molecule).MarkAtoms(AtomMarkers.Processed, false);

			List<Atom> uncoveredAtoms = new List<Atom>(this.MolecularSystem.CountAtoms);
			int sharedVectorCount = 0;

			this.GetAtomsToProcess(uncoveredAtoms, assignOnlyHeavies);

			while (uncoveredAtoms.Count > 0)
			{
				// Find the atom that is most distant to the center of mass or geometry
				//
				Atom baseAtom = this.FindShapeVectorBaseAtom(uncoveredAtoms);

				// FindShapeVectorBaseAtom needs a distance above zero, so heavy atoms lying
				// exactly at the center are left in no vector and end the loop.
				if (baseAtom == null)
					break;

				// Create a new shape vector
				//
				ShapeVector3D newShapeVector = this.CreateShapeVector(baseAtom, sharedVectorCount++);

				// Assign atoms to new shape vector
				//
				if (assignTwoPass)
					this.AssignToShapeVector(uncoveredAtoms, newShapeVector, sharedVectorCount);
				else
					this.AssignToShapeVector(baseAtom, newShapeVector, sharedVectorCount);

				this.shapeVectors.Add(newShapeVector);

				uncoveredAtoms.Clear();
				this.GetAtomsToProcess(uncoveredAtoms, assignOnlyHeavies);
			
				created = true;
			}

			// Unmark atoms
			//
			(this.MolecularSystem as Molecule).MarkAtoms(AtomMarkers.Processed, false);
			
			return created;
		}

		/// <summary>
		/// Returns null for an empty list or when every atom sits at the center; on equal
		/// distances, the first atom in list order wins.
		/// </summary>
		private Atom FindShapeVectorBaseAtom(List<Atom> atoms)
		{
			Atom baseAtom = null;
			double maxDistance = 0.0;

			for (int i = 0; i < atoms.Count; ++i)
			{
				Atom currentAtom = atoms[i];

				double distance = Vector3D.CalcDistance(currentAtom, this.center);

				if (distance > maxDistance)
				{
					maxDistance = distance;
					baseAtom = currentAtom;
				}
			}

			return baseAtom;
		}

		private void GetAtomsToProcess(List<Atom> atoms, bool excludeHydrogens)
		{
			for (int i = 0; i < this.MolecularSystem.CountAtoms; ++i)
			{
				Atom currentAtom = this.MolecularSystem.GetAtom(i);

				bool add = !currentAtom.HasMark(AtomMarkers.Processed) &&
					(excludeHydrogens ? (currentAtom.Element != PeriodicTable.Element.H) : true);

				if (add)
					atoms.Add(currentAtom);
			}
		}

		/// <summary>
		/// Adds up each atom's distance from the base-vector axis, |r|·sin(angle); an atom 2 from
		/// the center at 30° contributes 1.0.
		/// </summary>
		protected double CalcShapeVectorWidth(ShapeVector3D shapeVector)
		{
			if (shapeVector == null)
				throw new ArgumentNullException("shapeVector");

			// as described in Gasteiger, JACS, 1984, 106, p. 673
			//
			double width = 0.0;

			Vector3D radiusVector = new Vector3D();

			for (int i = 0; i < shapeVector.CountAtoms; ++i)
			{
				radiusVector.SetToDifference(shapeVector.GetAtom(i), this.center);

				double angle = shapeVector.BaseVector.GetInternalAngle(radiusVector);

				width += radiusVector.Length * Math.Sin(angle);
			}

			return width;
		}

		/// <summary>
		/// Adds up each atom's projection onto the base-vector axis, |r|·cos(angle); an atom 2 from
		/// the center at 30° contributes about 1.732.
		/// </summary>
		protected double CalcShapeVectorHeight(ShapeVector3D shapeVector)
		{
			if (shapeVector == null)
				throw new ArgumentNullException("shapeVector");

			// as described in Gasteiger, JACS, 1984, 106, p. 673
			//
			double height = 0.0;

			Vector3D radiusVector = new Vector3D();

			for (int i = 0; i < shapeVector.CountAtoms; ++i)
			{
				radiusVector.SetToDifference(shapeVector.GetAtom(i), this.center);

				double angle = shapeVector.BaseVector.GetInternalAngle(radiusVector);

				height += radiusVector.Length * Math.Cos(angle);
			}

			return height;
		}

		#endregion

		#region Public methods

		public int CountSuperSubstituents
		{
			get
			{
				return this.shapeVectors.Count;
			}
		}

		/// <summary>
		/// Throws from the list indexer if index is outside 0 to CountSuperSubstituents − 1.
		/// </summary>
		public Molecule CreateSuperSubstituent(int index)
		{
			ShapeVector3D shapeVector = this.shapeVectors[index];
			return Molecule.FromAtomicEnsemble(shapeVector);
		}

		/// <summary>
		/// Vertex 1 is the center, and each shape vector's tip becomes vertex 2, 3, and so on, each
		/// connected to vertex 1.
		/// </summary>
		public Skeleton3D<Point3D> Visualize()
		{
			// Create the visualization
			//
			Skeleton3D<Point3D> skeleton = new Skeleton3D<Point3D>();

			int vertexIndex = 1;
			skeleton.Add(new Point3D(vertexIndex++, this.center.X, this.center.Y, this.center.Z));
			
			for (int i = 0; i < this.shapeVectors.Count; ++i)
			{
				ShapeVector3D currentShapeVector = this.shapeVectors[i];

				skeleton.Add(new Point3D(vertexIndex,
					this.center.X + currentShapeVector.BaseVector.X,
					this.center.Y + currentShapeVector.BaseVector.Y,
					this.center.Z + currentShapeVector.BaseVector.Z));
				
				skeleton.Connect(1, vertexIndex++);
			}

			return skeleton;
		}

		/// <summary>
		/// Writes one BaseAtom=Length entry per vector, to four decimals, separated by tabs and
		/// ending in a newline; nothing is written when there are no vectors.
		/// </summary>
		public void DebugOut(StringBuilder strBuilder)
		{
			if (strBuilder == null)
				throw new ArgumentNullException("strBuilder");

			for (int i = 0; i < this.shapeVectors.Count; ++i)
			{
				ShapeVector3D currentShapeVector = this.shapeVectors[i];
				strBuilder.Append(
					currentShapeVector.BaseAtom.ToString() + "=" + currentShapeVector.Length.ToString("F4") +
					((i == (this.shapeVectors.Count - 1)) ? "\n" : "\t"));
			}
		}

		#endregion
	}
}
