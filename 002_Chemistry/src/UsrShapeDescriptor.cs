using Mathematics;
using Space3D;
using System;

namespace Chemistry
{
	/// <summary>
	/// Ultrafast shape recognition (USR): the mean, the standard deviation and the cube root of the
	/// third central moment of the heavy atoms' distances to four points, the centroid, the atom
	/// closest to it, the atom farthest from it and the atom farthest from that one (12 values).
	/// </summary>
	public class UsrShapeDescriptor : MolecularCalculator<double>
	{
		public UsrShapeDescriptor()
		{
		}

		public override IChemicalCalculator<double> CreateNew()
		{
			return new UsrShapeDescriptor();
		}

		public override void Calculate()
		{
			if (atoms == null)
				throw new InvalidOperationException("UsrShapeDescriptor.Calculate: Calculator is not initialized");

			EnsureVectorDimension(moments);
			if (atoms.Length == 0)
			{
				for (int i = 0; i < moments.Dimension; i++) moments[i] = 0.0;
				return;
			}

			Vector3D centroid = PointSetOperations3D.CalcCenter<Atom>(atoms);
			Atom closest = atoms[0], farthest = atoms[0];
			foreach (Atom atom in atoms)
			{
				if (Vector3D.CalcDistance(atom, centroid) < Vector3D.CalcDistance(closest, centroid)) closest = atom;
				if (Vector3D.CalcDistance(atom, centroid) > Vector3D.CalcDistance(farthest, centroid)) farthest = atom;
			}
			Atom farthestFromFarthest = atoms[0];
			foreach (Atom atom in atoms)
				if (Vector3D.CalcDistance(atom, farthest) > Vector3D.CalcDistance(farthestFromFarthest, farthest)) farthestFromFarthest = atom;

			Vector3D[] points = { centroid, closest, farthest, farthestFromFarthest };
			for (int p = 0; p < points.Length; p++)
			{
				double mean = 0.0, variance = 0.0, skew = 0.0;
				foreach (Atom atom in atoms)
					mean += Vector3D.CalcDistance(atom, points[p]) / atoms.Length;
				foreach (Atom atom in atoms)
				{
					double deviation = Vector3D.CalcDistance(atom, points[p]) - mean;
					variance += deviation * deviation / atoms.Length;
					skew += deviation * deviation * deviation / atoms.Length;
				}
				moments[3 * p] = mean;
				moments[3 * p + 1] = Math.Sqrt(variance);
				moments[3 * p + 2] = Math.Sign(skew) * Math.Pow(Math.Abs(skew), 1.0 / 3.0);
			}
		}

		/// <summary>
		/// Returns the 12 moments of the last calculation.
		/// </summary>
		public override void GetResult(Vector<double> x)
		{
			EnsureVectorDimension(x);
			x.CopyFrom(moments);
		}

		public override ResultType[] GetResultTypes()
		{
			return new ResultType[] { ResultType.Vector };
		}

		[System.ComponentModel.Category("General")]
		[System.ComponentModel.Description("The name of the calculation.")]
		public override string Name
		{
			get { return "Ultrafast Shape Recognition (USR)"; }
		}

		protected override int VectorDimension
		{
			get { return 12; }
		}

		protected override void Initialize()
		{
			atoms = MolecularSystem.GetAtomsExcept(PeriodicTable.Element.H);
		}

		private Atom[] atoms = null;
		private Vector<double> moments = new Vector<double>(12);
	}
}
