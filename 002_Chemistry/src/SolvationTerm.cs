using System;
using Base;
using Space3D;
using static Chemistry.PeriodicTable;

namespace Chemistry
{

	/// <summary>
	/// Implments the potential energy term for atomic solvation energies.
	/// </summary>
	/// <remarks>
	/// Forces parameters such as radius, solvation energy, ... etc.
	/// are taken from AMBER.
	/// 
	/// Here is how to use this forcefield energy term manually (without a minimizer):
	/// <code>
	/// // create a forcefield and a solvation energy term
	/// MMFF94Forcefield ff = new MMFF94Forcefield();
	/// SolvationTerm solvationTerm = new SolvationTerm();
	/// 
	/// // now create a molecule
	/// Molecule mol = new Moelcule();
	/// // ... add atoms and bonds here ...
	/// 
	/// // assign atomic masses and extended atom types to all atoms
	/// ff.AssignMasses(mol);
	/// ff.AssignExpandedAtomTypes(mol);
	/// 
	/// // now calculate the total Solvation energy of the molecule
	/// double energy = solvationTerm.CalcEnergy(mol);
	/// 
	/// // or calculate the Solvation between two molecules
	/// double energywitheachother = solvationTerm.CalcEnergyInter(molA, molB);
	/// </code>
	/// 
	/// This class implements the model from:
	/// 
	/// <para>
	/// Hasel W., Hendrickson T. F., Still, W. C.
	/// A rapid approximate of electrostatic parameters for macromodel
	/// <i>Tetrahedron Comp. Method</i>, 1988, 1, 103 - 116
	/// </para>
	/// 
	/// The energy equation is:
	/// 
	/// <code>
	///  -                                 _   
	/// | sigma_A * V_B * fij + sigma_B * V_A * fij   if 1,2 or 1,3
	/// |                                       -_
	/// | sigma_A * V_B + sigma_B * V_A               if 1,4 or just nonbonded
	///  -                                _    
	/// </code>
	/// 
	/// where
	///
	/// <code> 
	///           - 
	/// 	        | q   if Polarity Model = Linear
	/// sigma =   |
	///           | q^2 if Polarity Model = Quadratic
	///           - 
	/// </code>
	///
	/// and  
	/// 
	/// <code>
	///         _        2
	///        |     - d   /2s^2  
	/// fij = e| -rij / r    / 
	///         -             ^
	/// </code>
	/// 
	/// rij is the distance between the atoms A and B.
	/// </remarks>
	/// 
	public class SolvationTerm : ForceFieldTermIntraInter
	{
		////////////////////////////////////////
		/// Additional solvation constants
		/// (Following the Solvation.cc program from AMBER 7.0)
		private const double solventRadius = 1.4; // Angstroem

		////////////////////////////////////////
		/// Parameters defining the polarity model and desolvation function
		private PolarityModel polarityModel = PolarityModel.Quadratic;

		// Those values are used for the first model
		private double polarityWater = 0;
		/// <summary>
		/// Polarity values for water and octanole are set together by the PolarityModel setter; the
		/// model's values must be in place before polarity0 and polaritySlope are derived from
		/// them.
		/// </summary>
		private double polarityOctanole = 0;

		/// <summary>
		/// polarity0 is the midpoint of the two polarities and polaritySlope maps that midpoint to
		/// 0, the water polarity to -1 and the octanole polarity to +1.
		/// </summary>
		private double polarity0 = 0, polaritySlope = 0; // Some derived constants

		private DesolvationFunction desolvationFunction = DesolvationFunction.Gaussian1;

		private double energyScaleFactor = 0;
		/// <summary>
		/// Only read when the desolvation function is Gaussian1; it keeps its last value when
		/// another function is selected.
		/// </summary>
		private double sigma = 0; // DesolvationFunction.Gaussian1
		/// <summary>
		/// Only read when the desolvation function is Gaussian2; it keeps its last value when
		/// another function is selected.
		/// </summary>
		private double rangeFactor = 0; // DesolvationFunction.Gaussian2

		// Members for using the solvation term from the AutoDock package
		bool useAutoDock = false;
		/// <summary>
		/// Width of the Gaussian used by the AutoDock desolvation function, in the same length unit
		/// as the atom distances.
		/// </summary>
		double sigmaAutoDock = 3.7;

		/// <summary>
		/// Initializes a new instance of the <see cref="SolvationTerm"/> class.
		/// </summary>
		public SolvationTerm()
		{
			// The setters, not the field initializers, compute the derived constants, so the
			// constructor must go through the properties; the field defaults would otherwise leave
			// polaritySlope, sigma and the scale factor at zero.
			this.PolarityModel = PolarityModel.Linear;
			this.DesolvationFunction = Chemistry.DesolvationFunction.Gaussian2;
		}

		/// <summary>
		/// The type of the energy term.
		/// </summary>
		public override ForceField.EnergyType EnergyType
		{
			get { return ForceField.EnergyType.Solvation; }
		}

		/// <summary>
		/// Gets or sets the desolvation function.
		/// </summary>
		/// <value>The desolvation function.</value>
		public DesolvationFunction DesolvationFunction
		{
			get { return desolvationFunction; }
			set
			{
				desolvationFunction = value;
				switch (desolvationFunction)
				{
					case Chemistry.DesolvationFunction.Gaussian1:
						// Chosen so that fij falls to 0.5 at a distance of two radii of 1.83105
						// plus one solvent diameter: 1.83105*2 + 2.8 = 6.4621, and
						// exp(-6.4621^2/sigma^2) = 0.5.
						sigma = Math.Sqrt(-((1.83105+1.83105+2*solventRadius)*(1.83105+1.83105+2*solventRadius))/Math.Log(0.5));
						break;
					case Chemistry.DesolvationFunction.Gaussian2:
						// Chosen so that fij falls to 0.5 when the distance exceeds the summed van
						// der Waals radii by one solvent diameter (2.8): rangeFactor = ln 2 /
						// 7.84, about 0.0884.
						rangeFactor = -Math.Log(0.5)/((2*solventRadius)*(2*solventRadius));
						break;
				}
						
				// Set the energy scale factor
				double fij = VanDerWaalsTerm.CalcAttrractiveVdwTerm(1.83105,1.83105,0.0951,0.0951,1.83105+1.83105+2*solventRadius);
				// Only the magnitude of the attractive van der Waals term at that reference
				// distance is used, so the sign of the scale factor does not depend on it.
				fij = Math.Abs(fij);

				energyScaleFactor = 4*fij;
			}
		}

		/// <summary>
		/// Gets or sets the energy scale factor for the solvation term. [kcal/mol*A^2]
		/// </summary>
		/// <value>The energy scale factor.</value>
		public double EnergyScaleFactor
		{
			get { return energyScaleFactor; }
			set { energyScaleFactor = value; }
		}

		/// <summary>
		/// Gets or sets the polarity model.
		/// </summary>
		/// <value>The polarity model.</value>
		public PolarityModel PolarityModel
		{
			get { return polarityModel; }
			set
			{
				polarityModel = value;
				switch (polarityModel)
				{
					case Chemistry.PolarityModel.Linear:
						polarityWater = 0.2680537333333333;
						polarityOctanole = 0.05578992518518521;
						break;
					case Chemistry.PolarityModel.Quadratic:
						polarityWater = 0.08083440444818;
						polarityOctanole = 0.008632285273876808;
						break;
				}

				// Compute derived constants for polarity model
				polarity0 = (polarityWater+polarityOctanole)/2;
				// Example for the linear model: (0.2681 - 0.0558) = 0.2123, so the slope is about
				// -9.42 and the midpoint is about 0.1619.
				polaritySlope = -2*1/(polarityWater - polarityOctanole);
			}
		}

		/// <summary>
		/// Gets the polarity of octanole.
		/// </summary>
		/// <value>The polarity octanole.</value>
		public double PolarityOctanole
		{
			get { return polarityOctanole; }
		}
			
		/// <summary>
		/// Gets the polarity of water.
		/// </summary>
		/// <value>The polarity water.</value>
		public double PolarityWater
		{
			get { return polarityWater; }
		}

		/// <summary>
		/// Gets the solvent radius.
		/// </summary>
		/// <value>The solvent radius.</value>
		public double SolventRadius
		{
			get { return solventRadius; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether this <see cref="SolvationTerm"/> use
		/// the implementation of the SolvationTerm from AutoDock or not.
		/// </summary>
		/// <value><c>true</c> if use auto dock; otherwise, <c>false</c>.</value>
		public bool UseAutoDock
		{
			get { return useAutoDock; }
			set { useAutoDock = value; }
		}
				

		/// <summary>
		/// Calculates the Polarity for the specified charge.
		/// </summary>
		/// <param name="charge">The charge.</param>
		/// <returns>The polarity value.</returns>
		public double CalcPolarity(double charge)
		{
			switch (polarityModel)
			{
				case Chemistry.PolarityModel.Linear:
					return Math.Abs(charge);
				case Chemistry.PolarityModel.Quadratic:
					return charge*charge;
			}
			// Reached only for an enum value not handled above.
			throw new NotImplementedException("SolvationTerm.CalcPolarity: Unkown polarity model: " + polarityModel.ToString());
		}

		/// <summary>
		/// Calculates the atomic solvation term from charge.
		/// </summary>
		/// <param name="charge">The charge.</param>
		/// <returns></returns>
		private double CalcAtomicSolvationTermFromCharge(double charge)
		{
			double polarity = CalcPolarity(charge);
			return CalcAtomicSolvationTermFromPolarity(polarity);
		}

		/// <summary>
		/// Calculates the atomic solvation term from polarity.
		/// </summary>
		/// <param name="polarity">The polarity.</param>
		/// <returns></returns>
		private double CalcAtomicSolvationTermFromPolarity(double polarity)
		{
			// Maps a polarity onto the scale fixed by the model: with the linear model, polarity
			// 0.2681 gives -1 and polarity 0.0558 gives +1.
			return polaritySlope*(polarity-polarity0);
		}

		/// <summary>
		/// Calculates the atomic solvation term from charge.
		/// </summary>
		/// <param name="atom">The atom.</param>
		/// <returns></returns>
		private double CalcAtomicSolvationTerm(Atom atom)
		{
			return CalcAtomicSolvationTermFromCharge(atom.Charge);
		}

		/// <summary>
		/// Calculates the desolvation function.
		/// </summary>
		/// <param name="rAB">The distance between both atoms.</param>
		/// <param name="rVdwA">The radius of the van der waals for the first atom.</param>
		/// <param name="rVdwB">The radius of the van der waals for the second atom.</param>
		/// <returns></returns>
		public double CalcDesolvationFunction(double rAB, double rVdwA, double rVdwB)
		{
			double fij = 0;
			switch (desolvationFunction)
			{
				case Chemistry.DesolvationFunction.Gaussian1:
					// This form does not depend on the van der Waals radii; rVdwA and rVdwB are
					// only read by Gaussian2.
					fij = Math.Exp(-(rAB*rAB)/(sigma*sigma));
					break;
				case Chemistry.DesolvationFunction.Gaussian2:
					double r0 = rVdwA + rVdwB;
					// Peaks at 1 when the distance equals the summed van der Waals radii and
					// decays on either side.
					fij = Math.Exp(-rangeFactor*(rAB-r0)*(rAB-r0));
					break;
			}
			// Stays 0 for an enum value not handled above, which removes the pair's contribution.
			return fij;
		}

		/// <summary>
		/// Calculates the first derivative of the desolvation function.
		/// </summary>
		/// <param name="rAB">The distance between both atoms.</param>
		/// <param name="rVdwA">The radius of the van der waals for the first atom.</param>
		/// <param name="rVdwB">The radius of the van der waals for the second atom.</param>
		/// <returns></returns>
		private double CalcDesolvationFunctionDerivative(double rAB, double rVdwA, double rVdwB)
		{
			double fij1 = 0;
			switch (desolvationFunction)
			{
				case Chemistry.DesolvationFunction.Gaussian1:
					// Analytic derivative of the Gaussian1 expression with respect to rAB; must be
					// kept in step with CalcDesolvationFunction.
					fij1 = Math.Exp(-(rAB*rAB)/(sigma*sigma))*(-2*(rAB/(sigma*sigma)));
					break;
				case Chemistry.DesolvationFunction.Gaussian2:
					double r0 = rVdwA + rVdwB;
					// Analytic derivative of the Gaussian2 expression with respect to rAB; must be
					// kept in step with CalcDesolvationFunction.
					fij1 = Math.Exp(-rangeFactor*(rAB-r0)*(rAB-r0))*(-2*rangeFactor*(rAB-r0));
					break;
			}
			return fij1;
		}

		/// <summary>
		/// Calculates the energy of the Solvation term.
		/// </summary>
		/// <param name="molecule">The molecule for which to calculate the Solvation energy.
		/// </param>
		/// <returns>The Solvation energy.</returns>
		/// <exception cref="ArgumentNullException">The molecule
		/// argument is null.</exception>
		public override double CalcEnergy(Molecule molecule)
		{
			if (molecule == null) throw new ArgumentNullException("molecule");

			// With a cache, only pairs whose is14Connected flag is false contribute; without it,
			// only pairs with Connectivity.NonBonded do, so both paths may not count the same
			// pairs.
			System.Collections.Generic.List<NonBondedAtomPair> nonBondedCache = GetNonBondedCache(molecule);

			if (nonBondedCache != null)
				return CalcSolvationEnergyIntraFromCache(nonBondedCache);
			else
				return CalcSolvationEnergyIntra(molecule);
		}

		/// <summary>
		/// Calculates the Solvation energy of the specified molecule.
		/// </summary>
		/// <param name="molecule">The molecule.</param>
		/// <returns>The Solvation energy</returns>
		private double CalcSolvationEnergyIntra(Molecule molecule)
		{
			double energy = 0;

			// Loop over all atoms
			for (int ai = 0; ai < molecule.CountAtoms - 1; ai++)
			{
				Atom aa = molecule.GetAtom(ai);
				for (int bi = ai+1; bi < molecule.CountAtoms; bi++)
				{
					Atom ab = molecule.GetAtom(bi);

					Atom.Connectivity connectivity = aa.GetConnectivity(ab);
					if (connectivity == Atom.Connectivity.NonBonded)
					{
						energy += CalcSolvationTerm(aa,ab,Vector3D.CalcDistance(aa,ab));
					}
				}
			}
			return energy;
		}

		/// <summary>
		/// Calculates the Solvation energy of the specified molecule using a nonbonded cache.
		/// </summary>
		/// <param name="molecule">The molecule.</param>
		/// <returns>The Solvation energy</returns>
		private double CalcSolvationEnergyIntraFromCache(System.Collections.Generic.List<NonBondedAtomPair> nonBondedCache)
		{
			double energy = 0;

			// Loop over all atoms in the cache
			for (int i = 0; i < nonBondedCache.Count; i++)
			{
				NonBondedAtomPair pair = nonBondedCache[i];

				// Pairs that are bonded with 1 or 2 or 3 bonds are ignored
				// because of the varying weight of the sigma parameter and 
				// the impact of the desolvation function while an optimizations 
				// take place where the distance gets shorter.
				// (THIS IS AGAINST THE PUBLISHED APPROACH)
				//
				// Although I do not think that ignoring bond angle 1,3 is noteworthy from
				// a theoretical point of view, it speeds up the calculation by about 30-40% !!!
				if (!pair.is14Connected)
				{
					energy += CalcSolvationTerm(pair.atomA,pair.atomB,pair.distance);
				}
			}
			return energy;
		}

		/// <summary>
		/// Calculates the Solvation energy between the two specified molecules.
		/// </summary>
		/// <param name="moleculeA">The molecule A.</param>
		/// <param name="moleculeB">The molecule B.</param>
		/// <returns>The Solvation energy.</returns>
		/// <exception cref="ArgumentNullException">Either molecule A or
		/// molecule B is a null reference.</exception>
		public override double CalcEnergyInter(Molecule moleculeA, Molecule moleculeB)
		{
			if (moleculeA == null) throw new ArgumentNullException("moleculeA");
			if (moleculeB == null) throw new ArgumentNullException("moleculeB");

			double energy = 0;
			for (int ai = 0; ai < moleculeA.CountAtoms; ai++)
			{
				Atom aa = moleculeA.GetAtom(ai);
				// Every pair between the two molecules counts, with no connectivity check, since
				// atoms of different molecules are taken as unbonded.
				for (int bi = 0; bi < moleculeB.CountAtoms; bi++)
				{
					Atom ab = moleculeB.GetAtom(bi);
					energy += CalcSolvationTerm(aa,ab,Vector3D.CalcDistance(aa,ab));
				}
			}
			return energy;
		}

		/// <summary>
		/// Calculates the solvation term.
		/// </summary>
		/// <param name="atomA">The atom A.</param>
		/// <param name="atomB">The atom B.</param>
		/// <param name="rAB">The distance between the atoms.</param>
		/// <returns>The calculated solvation term.</returns>
		public double CalcSolvationTerm(Atom atomA, Atom atomB, double rAB)
		{
			if (useAutoDock)
			{
				// Use the Solvation term from the AutoDock package
				double aA = CalcAtomicSolvationTermAutoDock(atomA);
				double aB = CalcAtomicSolvationTermAutoDock(atomB);
				double volA = GetAtomicSolvationVolumeAutoDock(atomA);
				double volB = GetAtomicSolvationVolumeAutoDock(atomB);

				double fij = CalcDesolvationFunctionAutoDock(rAB);

				// Each atom's solvation parameter is weighted by the other atom's volume; hydrogen
				// and unknown elements have volume 0, so they only contribute through the
				// partner's parameter.
				return (aA*volB + aB*volA)*fij;
			}
			else
			{
				// Use the implementation
				double polarityA = -CalcAtomicSolvationTerm(atomA);
				double polarityB = -CalcAtomicSolvationTerm(atomB);

				double fij = CalcDesolvationFunction(rAB,atomA.VanDerWaalsRadius,atomB.VanDerWaalsRadius);
		
				return energyScaleFactor*(1.0/2.0)*(polarityA + polarityB)*fij;
			}
		}
			
		/// <summary>
		/// <para>Calculates the Solvation force on the atoms for the specified molecule.</para>
		/// <para>The calculated forces are added to the atomic <see cref="Atom.Force"/> vectors.</para>
		/// </summary>
		/// <param name="molecule">The molecule for which to calculate the Solvation forces.</param>
		public override void CalcForces(Molecule molecule)
		{
			// Unlike CalcEnergy, a null molecule is not rejected here before the cache lookup.
			System.Collections.Generic.List<NonBondedAtomPair> nonBondedCache = GetNonBondedCache(molecule);

			if (nonBondedCache != null)
				CalcSolvationForcesIntraFromCache(nonBondedCache);
			else
				CalcSolvationForcesIntra(molecule);
		}
			
		/// <summary>
		/// Calculates the intramolecular Solvation forces.
		/// </summary>
		/// <param name="molecule">The molecule.</param>
		private void CalcSolvationForcesIntra(Molecule molecule)
		{
			// Loop over all atoms
			for (int ai = 0; ai < molecule.CountAtoms - 1; ai++)
			{
				Atom aa = molecule.GetAtom(ai);
				for (int bi = ai+1; bi < molecule.CountAtoms; bi++)
				{
					Atom ab = molecule.GetAtom(bi);

					Atom.Connectivity connectivity = aa.GetConnectivity(ab);
					if (connectivity == Atom.Connectivity.NonBonded)
					{
						CalcSolvationForce(aa,ab,Vector3D.CalcDistance(aa,ab));
					}
				}
			}
		}

		/// <summary>
		/// Calculates the intramolecular Solvation forces.
		/// </summary>
		/// <param name="nonBondedCache">The nonbonded cache of the molecule.
		/// </param>
		private void CalcSolvationForcesIntraFromCache(System.Collections.Generic.List<NonBondedAtomPair> nonBondedCache)
		{
			// Loop over all atoms in the cache
			for (int i = 0; i < nonBondedCache.Count; i++)
			{
				NonBondedAtomPair pair = nonBondedCache[i];

				// Pairs that are bonded with 1 or 2 or 3 bonds are ignored
				// because of the varying weight of the sigma parameter and 
				// the impact of the desolvation function while an optimizations 
				// take place where the distance gets shorter.
				// (THIS IS AGAINST THE PUBLISHED APPROACH)
				//
				// Although I do not think that ignoring bond angle 1,3 is noteworthy from
				// a theoretical point of view, it speeds up the calculation by about 30-40% !!!
				if (!pair.is14Connected)
				{
					CalcSolvationForce(pair.atomA,pair.atomB,pair.distance);					
				}
			}
		}

		/// <summary>
		/// Calculates the intermolecular Solvation forces.
		/// </summary>
		/// <param name="moleculeA">The molecule A.</param>
		/// <param name="moleculeB">The molecule B.</param>
		public override void CalcForcesInter(Molecule moleculeA, Molecule moleculeB)
		{
			if (moleculeA == null) throw new ArgumentNullException("moleculeA");
			if (moleculeB == null) throw new ArgumentNullException("moleculeB");

			for (int ai = 0; ai < moleculeA.CountAtoms; ai++)
			{
				Atom aa = moleculeA.GetAtom(ai);
				for (int bi = 0; bi < moleculeB.CountAtoms; bi++)
				{
					Atom ab = moleculeB.GetAtom(bi);
					CalcSolvationForce(aa,ab,Vector3D.CalcDistance(aa,ab));
				}
			}
		}

		/// <summary>
		/// Calculates the intermolecular solvation forces.
		/// </summary>
		/// <param name="atomA">The atom A.</param>
		/// <param name="atomB">The atom B.</param>
		/// <param name="rAB">The distance.</param>
		private void CalcSolvationForce(Atom atomA, Atom atomB, double rAB)
		{
			if (useAutoDock)
			{
				// Use the Solvation term from the AutoDock package
				double aA = CalcAtomicSolvationTermAutoDock(atomA);
				double aB = CalcAtomicSolvationTermAutoDock(atomB);
				double volA = GetAtomicSolvationVolumeAutoDock(atomA);
				double volB = GetAtomicSolvationVolumeAutoDock(atomB);

				double fij1 = (aA*volB + aB*volA)*CalcDesolvationFunctionDerivativeAutoDock(rAB);

				// Dividing dE/dr by rAB and multiplying by the coordinate differences turns the
				// radial derivative into a force vector along the pair axis; rAB of 0 would divide
				// by zero.
				double derivative = fij1/rAB;
				double fx = derivative*(atomB.X - atomA.X);
				double fy = derivative*(atomB.Y - atomA.Y);
				double fz = derivative*(atomB.Z - atomA.Z);

				// Add the calculated force to both atoms (but with different sign)
				atomA.Force.Add(fx,fy,fz);
				// Equal and opposite forces on the two atoms keep the total force of the pair at
				// zero.
				atomB.Force.Add(-fx,-fy,-fz);
			}
			else
			{
				// Use the implementation
				double polarityA = -CalcAtomicSolvationTerm(atomA);
				double polarityB = -CalcAtomicSolvationTerm(atomB);

				// Must use the same factors as CalcSolvationTerm so that the force is the
				// derivative of the reported energy.
				double fij1 = energyScaleFactor*(polarityA + polarityB)*(1.0/2.0)*CalcDesolvationFunctionDerivative(rAB,atomA.VanDerWaalsRadius,atomB.VanDerWaalsRadius);
				double derivative = fij1/rAB;
				double fx = derivative*(atomB.X - atomA.X);
				double fy = derivative*(atomB.Y - atomA.Y);
				double fz = derivative*(atomB.Z - atomA.Z);
		
				// Add the calculated force to both atoms (but with different sign)
				atomA.Force.Add(fx,fy,fz);
				atomB.Force.Add(-fx,-fy,-fz);
			}
		}

		/// <summary>
		/// Calculates the atomic solvation term for the AutoDock Solvation term.
		/// </summary>
		/// <param name="atom">The atom.</param>
		/// <returns></returns>
		private static double CalcAtomicSolvationTermAutoDock(Atom atom)
		{
			const double q = 0.01097;

			double Si;
			switch (atom.Element)
			{
				case Element.H : Si = 0.00051; break;
				case Element.C : Si = -0.00143; break;
				case Element.N : Si = -0.00162; break;
				case Element.O : Si = -0.00251; break;
				case Element.F : Si = -0.0011; break;
				case Element.P : Si = -0.0011; break;
				case Element.S : Si = -0.00214; break;
				case Element.Cl : Si = -0.0011; break;
				case Element.Br : Si = -0.0011; break;
				case Element.I : Si = -0.0011; break;
				// Any element not listed falls back to the carbon value.
				default : Si = -0.00143; break; // Default is Carbon !!!
			}

			// The charge only ever raises the parameter, since its absolute value is used.
			return Si + q*Math.Abs(atom.Charge);
		}

		/// <summary>
		/// Calculates the desolvation function for the AutoDock Solvation term.
		/// </summary>
		/// <param name="rAB">The distance between both atoms.</param>
		/// <returns></returns>
		private double CalcDesolvationFunctionAutoDock(double rAB)
		{
			return Math.Exp(-(rAB*rAB)/(2*sigmaAutoDock*sigmaAutoDock));
		}

		/// <summary>
		/// Calculates the first derivative of the desolvation function for the AutoDock Solvation term.
		/// </summary>
		/// <param name="rAB">The distance between both atoms.</param>
		/// <returns></returns>
		private double CalcDesolvationFunctionDerivativeAutoDock(double rAB)
		{
			return Math.Exp(-(rAB*rAB)/(2*sigmaAutoDock*sigmaAutoDock))*-(rAB/(sigmaAutoDock*sigmaAutoDock));
		}

		/// <summary>
		/// Gets the atomic solvation volume for the AutoDock Solvation term.
		/// </summary>
		/// <param name="atom">The atom.</param>
		/// <returns></returns>
		private static double GetAtomicSolvationVolumeAutoDock(Atom atom)
		{
			switch (atom.Element)
			{
				case Element.H  : return 0;
				case Element.C  : return 33.5103;
				case Element.N  : return 22.4493;
				case Element.O  : return 17.1573;
				case Element.F  : return 15.448;
				case Element.P  : return 38.7924;
				case Element.S  : return 33.5103;
				case Element.Cl : return 35.8235;
				case Element.Br : return 42.5661;
				case Element.I  : return 55.0585;
			}
			// Elements without a listed volume take volume 0 and so do not weight their partner's
			// term.
			return 0;
		}
	}
}
