using Mathematics;
using Space3D;
using System;
using System.ComponentModel;

namespace Chemistry
{
	public abstract class VanDerWaalsVolumeCalculator : MolecularCalculator<double>
	{
		#region Constructors [public]
		protected VanDerWaalsVolumeCalculator()
		{ }
		#endregion // Constructors [public]


		#region Methods [public]
		public override ResultType[] GetResultTypes()
		{
			// A single slot holding the default enum value, not a type chosen explicitly.
			return new ResultType[1];
		}
		#endregion // Methods [public]

		#region Properties [public]
		[System.ComponentModel.Browsable(false)]
		public override string LabelX
		{
			get { return "V[Å³]"; }
		}
		#endregion // Properties [public]

        #region Methods [protected]
		protected override void Initialize()
		{
			if (MolecularSystem == null)
				throw new System.InvalidOperationException("VanDerWaalsVolumeCalculator.Initialize: No molecular system was specified");
		}
        
        protected abstract double CalcVanDerWaalsVolume(Molecule molecule);
		#endregion // Methods [protected]

		#region Methods [public]
        /// <summary>
        /// The volume is computed lazily in GetResult, so this is empty.
        /// </summary>
        public override void Calculate()
        {} // nothing to do
		/// <summary>
		/// Calculates the van der Waals volume of the molecular system.
		/// </summary>
		public override double GetResult()
		{
			double result = 0.0;

			// The setter forbids null, so zero is returned only before a system is assigned.
			if (MolecularSystem != null)
				result = CalcVanDerWaalsVolume(MolecularSystem);

			return result;
		}
		#endregion // Methods [public]

		#region Methods [private]
        private double CalcVanDerWaalsVolume(IMolecularSystem molecularSystem)
        {
            double result = 0.0;

            // A system's volume is the sum of its molecules' volumes; intermolecular overlap is
            // ignored.
            for (int i = 0; i < molecularSystem.CountMolecules; ++i)
                result += CalcVanDerWaalsVolume(molecularSystem[i]);

            return result;
        }
		#endregion // Methods
	}


	/// <summary>
	/// Calculates the Van der Waals (vdW) volume for molecular systems by the additive model of different atomic radii [Abraham and Platts (VABC)].
	/// </summary>
	public class VanDerWaalsVolumeCalculatorVABC : VanDerWaalsVolumeCalculator
	{
		#region Methods [public]
		[Category("General")] [Description("The name of the calculation.")]
		public override string Name
		{
			get { return "Van der Waals Volume (VABC)"; }
		}
        public override IChemicalCalculator<double> CreateNew()
        {
            return new VanDerWaalsVolumeCalculatorVABC();
        }

		/// <summary>
		/// Calculates the Van der Waals (vdW) volume based on an additive (VABC) model (BONDI radii):
		/// V = Sigma(i=1,n: 4/3*Pi*r(vdW)^3 - Bond * PenaltyFactor1 - Sigma(r=1,nR: Ring * PenaltyFactor2)
		/// @see: M. H. Abraham and J. A. Platts: Hydrogen Bond Properties of Substituted Vitamin B6 Derivatives.
		///		  J.Phys.Chem.A, Vol. 104, No. 15, March 30, 2000, 3615-3627
		/// </summary>
		protected override double CalcVanDerWaalsVolume(Molecule molecule)
		{
			// Reports the parameter name as "v" instead of "molecule".
			if (molecule == null)
                throw new ArgumentNullException("v");

            double result = 0.0;

			for (int i = 0; i < molecule.CountAtoms; ++i)
			{
				Atom atom = molecule.GetAtom(i);

				double radius = ChemicalData.GetAtomicRadius(atom.Element, ChemicalData.AtomicRadiusSet.Bondi64);
                double volume = radius.CalcSphericalVolume(); // Calculates 4/3*Pi*r^3

                result += volume;
			}

            int bondCount = molecule.CountBonds;
			
			int aromaticRingCount = 0;
			int nonAromaticRingCount = 0;
			
			for (int j = 0; j < molecule.CountRings; ++j)
			{
				Ring ring = molecule.GetRing(j);

				if (ring.IsAromatic())
					++aromaticRingCount;
				else
					++nonAromaticRingCount;
			}

			// Subtracts 5.92 Å³ per bond, 14.7 per aromatic ring and 3.8 per other ring; for
			// example, 6 bonds and 1 aromatic ring remove 35.52 + 14.7 = 50.22.
			result -= (5.92 * bondCount + 14.7 * aromaticRingCount + 3.8 * nonAromaticRingCount);

			return result;
		}
		#endregion // Methods [public]
	}


	/// <summary>
	/// Calculates the Van der Waals (vdW) volume for molecular systems by the model of solvent accessible cavities (SAC) [Gavenzotti (1983)]. 
	/// </summary>
	public class VanDerWaalsVolumeCalculatorSAC : VanDerWaalsVolumeCalculator
	{
		#region Methods [public]
		[Category("General")] [Description("The name of the calculation.")]
		public override string Name
		{
			get { return "Van der Waals Volume (SAC)"; }
		}
        public override IChemicalCalculator<double> CreateNew()
        {
            return new VanDerWaalsVolumeCalculatorSAC();
        }

		/// <summary>
		/// Calculates the vdW volume based on a model of solvent accessible cavities (rvdw(Gavezzoti) = 1.17 * rvdw(Bondi)):
		/// V = Sigma(i=1,n1: (4/3*Pi*(ri)^3) - Sigma(j=1,nj: (Integral(V(r)dr)), ri - rj
		///	in terms of six different radii:
		/// V = Sigma(i=1,n1: 4/3*Pi*(ri)^3)  - Sigma(j=n1+1,n1+n2: top cap)
		///										 - Sigma(j=n1+n2+1,n1+n2+n3: bottom cap)
		///										 - Sigma(j=n1+n2+n3+1,n1+n2+n3+n4: bottom segment)
		///										 - Sigma(j=n1+n2+n3+n4+1,n1+n2+n3+n4+n5: biconcave lens)
		///										 - Sigma(j=n1+n2+n3+n4+n5+1,n1+n2+n3+n4+n5+n6: biconvex lens)
		/// @see: G. Gavezzotti: Generation of Crystal Packings of Organic Molecules from Molecular Energy Calculations. 
		///						 J.Am.Chem.Soc., 1983, 105, 5220
		///		  G. Gavezzotti and M. Simonetta: On the Origin of the Planar Persistence of the O-H...N Hydrogen Bonds in Carboxylic Acids.
		///						 Chem.Phys.Letters, Vol. 33, Num. 4, 15 October 1975, 514-519
		/// </summary>
		protected override double CalcVanDerWaalsVolume(Molecule molecule)
		{
			if (molecule == null)
				throw new ArgumentNullException("molecule");

			double result = 0.0;

			for (int i = 0; i < molecule.CountAtoms; ++i)
				result += CalcVanDerWaalsVolumeBonded(molecule.GetAtom(i));

			return result;
		}

		/// <summary>
		/// Starts from the atom's full sphere and adjusts it for each bonded neighbour whose sphere
		/// overlaps it.
		/// </summary>
		private static double CalcVanDerWaalsVolumeBonded(Atom atom)
		{
			double radiusA = GetAtomicRadius(atom);
			double sphericalVolume = radiusA.CalcSphericalVolume(); // Calculates 4/3*Pi*r^3
			double volume = sphericalVolume;

			for (int i = 0; i < atom.CountBonds; ++i)
			{
				Atom connectedAtom = atom.GetConnectedAtom(i);
				double radiusB = GetAtomicRadius(connectedAtom);

				double dACB = Vector3D.CalcDistance(atom, connectedAtom);	// Distance between atom A and adjacent connected atom B
				// Neighbours at or beyond the sum of the two radii leave the volume unchanged.
				if (dACB < (radiusA + radiusB))
				{
					// The sign of this value picks the overlap geometry: negative, positive, or
					// exactly zero.
					double capHeight = (radiusA*radiusA - radiusB*radiusB + dACB*dACB) / (-2.0 * radiusB * dACB);	
					
					if (capHeight < 0.0)
					{
						// Biconcave lens:
						// V = Pi * radiusIN^2 * (radiusA - radiusIN / 3.0)
						// radiusIN	= (2.0 / dACB) * (s * (s - radiusA) * (s - radiusB) * (s - dACB))^(1/2) 
						//			= 2.0 / radiusB * Area of triangle ACB (Heron's area formula)
						// where s = 1/2 * (radiusA + radiusB + dACB);
						// 
						// @see http://en.wikipedia.org/wiki/Heron%27s_formula

						double s = 0.5 * (radiusA + radiusB + dACB);
						double radiusIntersect = (2.0 / dACB) * Math.Sqrt(s * (s - radiusA) * (s - radiusB) * (s - dACB));
						double radiusIn = radiusA - Math.Sqrt(radiusA * radiusA - radiusIntersect * radiusIntersect);

						volume = volume - Math.PI * radiusIn * radiusIn * radiusA +
										  Math.PI * radiusIn * radiusIn * radiusIn / 3.0;
					}
					else if (capHeight > 0.0)
					{
						if (radiusA > radiusB)
						{
							// Bottom cap:
							// V = Pi * radiusIN^2 * (radiusA - radiusIN / 3.0)

							double radiusIn = radiusA - (radiusB*radiusB - dACB*dACB - radiusA*radiusA) / (-2.0 * dACB);
							volume = volume - Math.PI * radiusIn * radiusIn * radiusA +
											  Math.PI / (3.0 * radiusIn * radiusIn * radiusIn);
						}
						else
						{
							// Top cap:

							double radiusIn = radiusA - (radiusA*radiusA - dACB*dACB - radiusB*radiusB) / (-2.0 * dACB) + dACB;

							volume = volume - 4.0 / 3.0 * Math.PI * radiusA * radiusA * radiusA +
											  Math.PI * radiusIn * radiusIn * radiusA -
											  Math.PI * radiusIn * radiusIn * radiusIn / 3.0;
						}
					}
					else // (capHeight == 0.0)
					{
						if (radiusA > radiusB)
						{
							// Heron's formula for triangle Area
							double s = 0.5 * (radiusA + radiusB + dACB);
							double radiusIntersect = 2.0 * Math.Sqrt(s * (s - radiusA) * (s - radiusB) * (s - dACB)) / dACB;
							double radiusIn = radiusA - Math.Sqrt(radiusA * radiusA - radiusIntersect * radiusIntersect);

							// V = radiusIn^2 * Pi * radiusA - Pi / (3.0 * radiusIn^3);
							volume = volume - ((Math.PI * radiusIn * radiusIn * radiusA) -
											  Math.PI / (3.0 * radiusIn * radiusIn * radiusIn));
						}
						else // radiusA <= radiusB
						{
							// This branch adds half a sphere rather than subtracting.
							volume += 0.5 * (4.0 / 3.0 * Math.PI * radiusA * radiusA * radiusA);
						} // else: r_A <= r_B
					} // else: h == 0.0
				} // if (dACB < (radiusA + radiusB))
			} // for i

			return volume;
		}

		private static double GetAtomicRadius(Atom atom)
		{
			// Uses the Gavezotti83 radius set, unlike the Bondi64 set used by the VABC model.
			return ChemicalData.GetAtomicRadius(atom.Element, ChemicalData.AtomicRadiusSet.Gavezotti83);
		}
		#endregion // Methods [public]
	}
} // namespace Chemistry
