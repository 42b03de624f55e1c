/*
 * Holds one structure's optimized and native Cartesian coordinates with their energies, an RMS
 * gradient, a convergence flag and two counters. CopyFrom gives a deep copy of another instance,
 * and CompareByEnergy orders instances for sorting by ascending Energy.
 */
using Mathematics;

namespace Chemistry {

	public class StructureInfo {
		#region Data

		/// <summary>
		/// Both coordinate arrays start empty rather than null, because CopyFrom reads the Length
		/// of the source's arrays and would throw if either were null.
		/// </summary>
		private double[] cartesianCoordinates = new double[0];
		private double[] cartesianCoordinatesNative = new double[0];
		private bool converged = false;
		private int found = 0;
		private double energy = 0.0;
		private double energyNative = 0.0;
		private double rmsGradient = 0.0;
		private int used = 0;

		#endregion Data

		#region Constructors (2)
		public StructureInfo() { }


		/// <summary>
		/// Allocates fresh arrays and copies every element, so later writes to either instance's
		/// coordinates leave the other unchanged. The other instance must not be null.
		/// </summary>
		public void CopyFrom(StructureInfo other) {
			this.cartesianCoordinates = new double[other.cartesianCoordinates.Length];
			for (int tk = 0; tk < other.cartesianCoordinates.Length; tk++)
				this.cartesianCoordinates[tk] = other.cartesianCoordinates[tk];

			this.cartesianCoordinatesNative = new double[other.cartesianCoordinatesNative.Length];
			for (int tk = 0; tk < other.cartesianCoordinatesNative.Length; tk++)
				this.cartesianCoordinatesNative[tk] = other.cartesianCoordinatesNative[tk];

			this.converged = other.converged;
			this.found = other.found;

			this.energy = other.energy;
			this.energyNative = other.energyNative;
			this.rmsGradient = other.rmsGradient;
			this.used = other.used;
		}
		#endregion Constructors

		#region Properties (8)
		/// <summary>
		/// Getter and setter pass the array reference itself, so a caller that edits the returned
		/// array edits this instance.
		/// </summary>
		public double[] CartesianCoordinates {
			get { return this.cartesianCoordinates; }
			set { this.cartesianCoordinates = value; }
		}


		public double[] CartesianCoordinatesNative {
			get { return this.cartesianCoordinatesNative; }
			set { this.cartesianCoordinatesNative = value; }
		}


		public bool Converged {
			get { return this.converged; }
			set { this.converged = value; }
		}


		public int Found {
			get { return this.found; }
			set { this.found = value; }
		}


		public double Energy {
			get { return this.energy; }
			set { this.energy = value; }
		}


		public double EnergyNative {
			get { return this.energyNative; }
			set { this.energyNative = value; }
		}


		public double RmsGradient {
			get { return this.rmsGradient; }
			set { this.rmsGradient = value; }
		}


		public int Used {
			get { return this.used; }
			set { this.used = value; }
		}
		#endregion Properties

		#region Public and private methods
		/// <summary>
		/// Compares this instance of StructureInfo class to another one.
		/// To be used as a delegate for the Sort method of a sortable collection. 
		/// </summary>
		/// <param name="x">Left-hand object (first element to sort).</param>
		/// <param name="y">Right-hand object (second element to sort).</param>
		/// <returns>The relative order of the objects being compared.</returns>
		public static int CompareByEnergy(StructureInfo x, StructureInfo y) {
			// Lower energy sorts first: for Energy -31.2 against -30.1 this returns -1, and equal
			// energies return 0.
			if (x.Energy < y.Energy)
				return -1;
			else if (x.Energy > y.Energy)
				return 1;
			else
				return 0;
		}
		#endregion
	}
}
