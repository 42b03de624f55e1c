/*
 * Implements the molecular-mechanics energy terms (bond stretch, angle bend, torsion, van der
 * Waals and electrostatics). Each term returns an energy sum and adds negative energy gradients
 * into each atom's Force accumulator. Two abstract bases spread the work over a MolecularSystem:
 * ForceFieldTermIntra sums only per-molecule contributions, while ForceFieldTermIntraInter also
 * visits every unordered pair of molecules through CalcEnergyInter and CalcForcesInter. Molecules
 * marked MoleculeMechanicsInactive are skipped in every system-level loop, and in the pair loops a
 * pair is skipped if either molecule is marked. Forces are only added and nothing here resets
 * them, so each force pass adds on top of whatever the accumulators already hold.
 */
using System;
using System.Collections.Generic;

using Mathematics;
namespace Chemistry
{
    /// <summary>
    /// Base for bonded terms that act only inside one molecule. The system-level overloads loop
    /// over the molecules and delegate to the per-molecule CalcEnergy and CalcForces that each
    /// subclass supplies, and the intermolecular energy is fixed at zero.
    /// </summary>
    public abstract class ForceFieldTermIntra: ForceFieldTerm
    {
        protected ForceFieldTermIntra()
        { }

        /// <summary>
        /// Sums the per-molecule energy over active molecules only. An empty system, or one whose
        /// molecules are all marked inactive, gives 0.0.
        /// </summary>
        public override double CalcEnergy(MolecularSystem molecularSystem)
        {
            if (molecularSystem == null)
                throw new ArgumentNullException("molecularSystem");

            double energy = 0.0;

            for (int i = 0; i < molecularSystem.CountMolecules; ++i)
            {
                if (!molecularSystem[i].HasMark(Molecule.MoleculeMechanicsInactive))
                    energy += CalcEnergy(molecularSystem[i]);
            }

            return energy;
        }

        /// <summary>
        /// Adds forces one molecule at a time. Atoms of inactive molecules receive nothing from
        /// this term, so their accumulators keep their previous values.
        /// </summary>
        public override void CalcForces(MolecularSystem molecularSystem)
        {
            if (molecularSystem == null)
                throw new ArgumentNullException("molecularSystem");

            for (int i = 0; i < molecularSystem.CountMolecules; ++i)
            {
                if (!molecularSystem[i].HasMark(Molecule.MoleculeMechanicsInactive))
                    CalcForces(molecularSystem[i]);
            }
        }

        /// <summary>
        /// Bonded terms have no cross-molecule part, so this returns zero without looking at the
        /// argument. Unlike the other overloads, it does not reject a null system.
        /// </summary>
        public override double CalcInterMolecularEnergy(MolecularSystem molecularSystem)
        {
            return 0.0;
        }
    }

    /// <summary>
    /// Base for non-bonded terms that act both inside a molecule and between molecules. Subclasses
    /// supply the per-molecule overloads plus CalcEnergyInter and CalcForcesInter for one pair of
    /// molecules, and the system-level methods here combine them.
    /// </summary>
    public abstract class ForceFieldTermIntraInter: ForceFieldTerm
    {
        protected ForceFieldTermIntraInter()
        { }

        public abstract double CalcEnergyInter(Molecule moleculeA, Molecule moleculeB);

        public abstract void CalcForcesInter(Molecule moleculeA, Molecule moleculeB);

        /// <summary>
        /// The total is the intramolecular sum over active molecules plus CalcInterMolecularEnergy,
        /// so a subclass that overrides that method changes the total as well.
        /// </summary>
        public override double CalcEnergy(MolecularSystem molecularSystem)
        {
            if (molecularSystem == null)
                throw new ArgumentNullException("molecularSystem");

            double energy = 0.0;

            for (int i = 0; i < molecularSystem.CountMolecules; ++i)
            {
                Molecule molecule = molecularSystem[i];

                if (!molecule.HasMark(Molecule.MoleculeMechanicsInactive))
                    energy += CalcEnergy(molecule);
            }

            energy += CalcInterMolecularEnergy(molecularSystem);

            return energy;
        }

        /// <summary>
        /// Runs the intramolecular pass first and the pair pass second. Both passes only add to
        /// atom forces, so swapping their order would change the result by floating-point rounding
        /// at most.
        /// </summary>
        public override void CalcForces(MolecularSystem molecularSystem)
        {
            if (molecularSystem == null)
                throw new ArgumentNullException("molecularSystem");

            for (int i = 0; i < molecularSystem.CountMolecules; ++i)
            {
                Molecule molecule = molecularSystem[i];

                if (!molecule.HasMark(Molecule.MoleculeMechanicsInactive))
                    CalcForces(molecule);
            }

            // Visits each unordered pair once with i < j; for 3 molecules that is (0,1), (0,2) and
            // (1,2). With fewer than two molecules the bound CountMolecules - 1 is at most 0, and
            // no pair runs.
            for (int i = 0; i < molecularSystem.CountMolecules - 1; ++i)
            {
                Molecule moleculeA = molecularSystem[i];

                for (int j = i + 1; j < molecularSystem.CountMolecules; ++j)
                {
                    Molecule moleculeB = molecularSystem[j];

                    if (!moleculeA.HasMark(Molecule.MoleculeMechanicsInactive) && !moleculeB.HasMark(Molecule.MoleculeMechanicsInactive))
                        CalcForcesInter(moleculeA, moleculeB);
                }
            }
        }

        /// <summary>
        /// Uses the same pair walk and the same activity test as CalcForces, so the energy and the
        /// forces cover the same set of molecule pairs.
        /// </summary>
        public override double CalcInterMolecularEnergy(MolecularSystem molecularSystem)
        {
            if (molecularSystem == null)
                throw new ArgumentNullException("molecularSystem");

            double energy = 0.0;

            for (int i = 0; i < molecularSystem.CountMolecules - 1; ++i)
            {
                Molecule moleculeA = molecularSystem[i];

                for (int j = i + 1; j < molecularSystem.CountMolecules; ++j)
                {
                    Molecule moleculeB = molecularSystem[j];

                    if (!moleculeA.HasMark(Molecule.MoleculeMechanicsInactive) && !moleculeB.HasMark(Molecule.MoleculeMechanicsInactive))
                        energy += CalcEnergyInter(moleculeA, moleculeB);
                }
            }

            return energy;
        }
    }

    /// <summary>
    /// Harmonic bond term E = k (r - r0)^2, summed over the bonds whose ForceFieldParam is a
    /// BondStretchParam. Bonds with no parameter, or with a parameter of another type, contribute
    /// nothing.
    /// </summary>
    public class BondStretchTerm: ForceFieldTermIntra
    {
        public BondStretchTerm()
        { }

        public override ForceField.EnergyType EnergyType
        {
            get
            {
                return ForceField.EnergyType.BondStretch;
            }
        }

        public override double CalcEnergy(Molecule molecule)
        {
            if (molecule == null)
                throw new ArgumentNullException("molecule");

            double energy = 0.0;

            for (int i = 0; i < molecule.CountBonds; ++i)
            {
                Bond bond = molecule.GetBond(i);
                // The 'as' cast yields null for a missing or differently typed parameter, and the
                // null test below is what skips such bonds.
                BondStretchParam param = bond.ForceFieldParam as BondStretchParam;

                if (param != null)
                {
                    // bond.Value serves as the current length. The energy has no factor of one
                    // half, so ForceConstant is the full coefficient. Example: k = 2, r0 = 1.0 and
                    // Value = 1.5 give dr = 0.5 and add 2 * 0.25 = 0.5.
                    double dr = bond.Value - param.EqDistance;
                    energy += param.ForceConstant * dr * dr;
                }
            }

            return energy;
        }

        /// <summary>
        /// Forces are the negative gradient of the same energy: dE/dr = 2 k dr, applied along the
        /// line between the two atoms.
        /// </summary>
        public override void CalcForces(Molecule molecule)  
        {
            if (molecule == null)
                throw new ArgumentNullException("molecule");
            
			for (int i = 0; i < molecule.CountBonds; ++i)
            {
                Bond bond = molecule.GetBond(i);
                BondStretchParam param = bond.ForceFieldParam as BondStretchParam;

                if (param != null)
                {
                    Atom atomA = bond.AtomA;
                    Atom atomB = bond.AtomB;

                    double dr = bond.Value - param.EqDistance;
                    double dEnPr = 2 * param.ForceConstant * dr;
                    // Dividing dE/dr by the current length lets the raw coordinate difference
                    // below act as a direction of unit length. Continuing the example: 2 * 2 * 0.5
                    // / 1.5 ≈ 1.333.
                    double gammaEn = dEnPr / bond.Value;

                    // For a stretched bond (dr > 0) gammaEn is positive, so A is pulled toward B
                    // and B toward A. A compressed bond reverses both forces.
                    double fx = gammaEn * (atomB.X - atomA.X);
                    double fy = gammaEn * (atomB.Y - atomA.Y);
                    double fz = gammaEn * (atomB.Z - atomA.Z);

                    // The two forces are equal and opposite, so this bond adds no net force to the
                    // molecule.
                    atomA.Force.Add(fx, fy, fz);
                    atomB.Force.Add(-fx, -fy, -fz);
                }
            }
        }
    }

    /// <summary>
    /// Harmonic angle term E = k (theta - theta0)^2 over the bond angles that carry an
    /// AngleBendParam. Value and EqAngle are subtracted directly, so they must use the same angle
    /// unit.
    /// </summary>
    public class AngleBendTerm: ForceFieldTermIntra
    {
        public AngleBendTerm()
        { }

        public override ForceField.EnergyType EnergyType
        {
            get
            {
                return ForceField.EnergyType.AngleBend;
            }
        }

        public override double CalcEnergy(Molecule molecule)
        {
            if (molecule == null)
                throw new ArgumentNullException("molecule");
            
			double energy = 0.0;

            for (int i = 0; i < molecule.CountBondAngles; ++i)
            {
                BondAngle bondAngle = molecule.GetBondAngle(i);
                AngleBendParam param = bondAngle.ForceFieldParam as AngleBendParam;

                if (param != null)
                {
                    // Example: k = 0.5, EqAngle = 1.9 and Value = 2.0 give dTheta = 0.1 and add
                    // 0.5 * 0.01 = 0.005.
                    double dTheta = bondAngle.Value - param.EqAngle;
                    energy += param.ForceConstant * dTheta * dTheta;
                }
            }

            return energy;
        }

        public override void CalcForces(Molecule molecule)  
        {
            if (molecule == null)
                throw new ArgumentNullException("molecule");
            
			for (int i = 0; i < molecule.CountBondAngles; ++i)
            {
                BondAngle bondAngle = molecule.GetBondAngle(i);
                AngleBendParam param = bondAngle.ForceFieldParam as AngleBendParam;

                if (param != null)
                {
                    Atom atomA = bondAngle.AtomA;
                    Atom atomB = bondAngle.AtomB;
                    Atom atomC = bondAngle.AtomC;

                    double dtheta = bondAngle.Value - param.EqAngle;
                    double dEthetaPr = 2 * param.ForceConstant * dtheta;

                    // eAB points from A to B and eBC points from C to B, so both vectors point
                    // into the central atom B.
                    double eAB_x = atomB.X - atomA.X;
                    double eAB_y = atomB.Y - atomA.Y;
                    double eAB_z = atomB.Z - atomA.Z;

                    double eBC_x = atomB.X - atomC.X;
                    double eBC_y = atomB.Y - atomC.Y;
                    double eBC_z = atomB.Z - atomC.Z;

                    // X = eBC × eAB is the normal of the plane through the three atoms. Each end
                    // atom's force direction is built by crossing its bond vector with X, which
                    // keeps that force in the plane and perpendicular to its bond.
                    double X_x =  eBC_y * eAB_z - eBC_z * eAB_y;
                    double X_y =  eBC_z * eAB_x - eBC_x * eAB_z;
                    double X_z =  eBC_x * eAB_y - eBC_y * eAB_x;

                    double normX = Math.Sqrt(X_x * X_x + X_y * X_y + X_z * X_z);

                    // Collinear atoms make the cross product vanish. Clamping its length to 1e-06
                    // keeps the divisions below finite instead of producing infinity or NaN.
                    if (normX < 1e-06)
                        normX = 1e-06;

                    double lenAB2 = eAB_x * eAB_x + eAB_y * eAB_y + eAB_z * eAB_z;
                    double lenBC2 = eBC_x * eBC_x + eBC_y * eBC_y + eBC_z * eBC_z;

                    // Because each bond vector e is perpendicular to X, |e × X| = |e| |X|.
                    // Dividing by |e|^2 |X| therefore leaves a force of magnitude dE/dtheta / |e|,
                    // with opposite signs for A and C.
                    double tempA = -dEthetaPr / (lenAB2 * normX);
                    double tempC = dEthetaPr / (lenBC2 * normX);

                    double fx_A = tempA * (eAB_y * X_z - eAB_z * X_y);
                    double fy_A = tempA * (eAB_z * X_x - eAB_x * X_z);
                    double fz_A = tempA * (eAB_x * X_y - eAB_y * X_x);

                    double fx_C = tempC * (eBC_y * X_z - eBC_z * X_y);
                    double fy_C = tempC * (eBC_z * X_x - eBC_x * X_z);
                    double fz_C = tempC * (eBC_x * X_y - eBC_y * X_x);

                    // B receives the negated sum of the A and C forces, so the three forces cancel
                    // and the angle applies no net force.
                    double fx_B = -fx_A - fx_C;
                    double fy_B = -fy_A - fy_C;
                    double fz_B = -fz_A - fz_C;

                    atomA.Force.Add(fx_A, fy_A, fz_A);
                    atomB.Force.Add(fx_B, fy_B, fz_B);
                    atomC.Force.Add(fx_C, fy_C, fz_C);
                }
            }
        }
    }
    
    /// <summary>
    /// Periodic torsion term. Each TorsionalParam adds (TorsionBarrier / Multiplicity) * (1 +
    /// cos(Periodicity * phi - PhaseOffset)), and all the parameters attached to a torsion are
    /// summed. A torsion with a null parameter list contributes nothing.
    /// </summary>
    public class TorsionalTerm: ForceFieldTermIntra
    {
        public TorsionalTerm()
        { }

        public override ForceField.EnergyType EnergyType
        {
            get
            {
                return ForceField.EnergyType.Torsional;
            }
        }

        public override double CalcEnergy(Molecule molecule)
        {
            if (molecule == null)
                throw new ArgumentNullException("molecule");
            
			double energy = 0.0;

            for (int i = 0; i < molecule.CountBondTorsions; ++i)
            {
                BondTorsion bondTorsion = molecule.GetBondTorsion(i);
                IList<TorsionalParam> torsionParams = bondTorsion.ForceFieldParams;

                if (torsionParams != null)
                {
                    for (int j = 0; j < torsionParams.Count; ++j)
                    {
                        TorsionalParam param = torsionParams[j];

                        // Example: barrier 2, multiplicity 1, periodicity 3, phase 0. At phi = 0,
                        // z = 0 and the term adds 2 * (1 + 1) = 4; at phi = pi/3, z = pi and it
                        // adds 0.
                        double barrierHeight = param.TorsionBarrier / param.Multiplicity;
                        double z = param.Periodicity * bondTorsion.Value - param.PhaseOffset;
                        energy += barrierHeight * (1 + Math.Cos(z));
                    }
                }
            }

            return energy;
        }

		public override void CalcForces(Molecule molecule)
        {
            if (molecule == null)
                throw new ArgumentNullException("molecule");
            
			for (int i = 0; i < molecule.CountBondTorsions; ++i)
            {
                BondTorsion bondTorsion = molecule.GetBondTorsion(i);
                IList<TorsionalParam> torsionParams = bondTorsion.ForceFieldParams;

                if (torsionParams != null)
                {
                    // The parameter series for this torsion are first folded into one dE/dphi, so
                    // the geometry work below runs only once per torsion.
                    double dEbydphi = 0.0;

                    for (int j = 0; j < torsionParams.Count; ++j)
                    {
                        TorsionalParam param = torsionParams[j];

                        double barrierHeight = param.TorsionBarrier / param.Multiplicity;
                        double z = param.Periodicity * bondTorsion.Value - param.PhaseOffset;
                        // This is the derivative of the energy expression above: d/dphi of h (1 +
                        // cos(n phi - delta)) is -h n sin(n phi - delta).
                        dEbydphi += -barrierHeight * param.Periodicity * Math.Sin(z);
                    }

                    Atom atomA = bondTorsion.AtomA;
                    Atom atomB = bondTorsion.AtomB;
                    Atom atomC = bondTorsion.AtomC;
                    Atom atomD = bondTorsion.AtomD;

                    double vi_x = atomA.X;
                    double vi_y = atomA.Y;
                    double vi_z = atomA.Z;

                    double vj_x = atomB.X;
                    double vj_y = atomB.Y;
                    double vj_z = atomB.Z;

                    double vk_x = atomC.X;
                    double vk_y = atomC.Y;
                    double vk_z = atomC.Z;

                    double vl_x = atomD.X;
                    double vl_y = atomD.Y;
                    double vl_z = atomD.Z;

                    // Bond vectors i->j, j->k and k->l along the chain A-B-C-D.
                    double vij_x = vj_x - vi_x;
                    double vij_y = vj_y - vi_y;
                    double vij_z = vj_z - vi_z;

                    double vjk_x = vk_x - vj_x;
                    double vjk_y = vk_y - vj_y;
                    double vjk_z = vk_z - vj_z;

                    double vkl_x = vl_x - vk_x;
                    double vkl_y = vl_y - vk_y;
                    double vkl_z = vl_z - vk_z;

                    // X = vij × vjk and Y = vjk × vkl are the normals of the planes ABC and BCD,
                    // and the dihedral is the angle between them.
                    double vX_x = vij_y * vjk_z - vij_z * vjk_y;
                    double vX_y = vij_z * vjk_x - vij_x * vjk_z;
                    double vX_z = vij_x * vjk_y - vij_y * vjk_x;

                    double vY_x = vjk_y * vkl_z - vjk_z * vkl_y;
                    double vY_y = vjk_z * vkl_x - vjk_x * vkl_z;
                    double vY_z = vjk_x * vkl_y - vjk_y * vkl_x;

                    double dotXX = vX_x * vX_x + vX_y * vX_y + vX_z * vX_z;
                    double dotYY = vY_x * vY_x + vY_y * vY_y + vY_z * vY_z;

                    double normXY = Math.Sqrt(dotXX * dotYY);

                    // If either normal has zero length, three consecutive atoms are collinear and
                    // the dihedral is undefined. This torsion then adds no force, although
                    // CalcEnergy still counts its energy from bondTorsion.Value.
                    if (normXY == 0)
                        continue;

                    double norm_jk = Math.Sqrt(vjk_x * vjk_x + vjk_y * vjk_y + vjk_z * vjk_z);

                    // vik and vjl each span two bonds; they enter only the gradients of the inner
                    // atoms B and C.
                    double vik_x = vk_x - vi_x;
                    double vik_y = vk_y - vi_y;
                    double vik_z = vk_z - vi_z;

                    double vjl_x = vl_x - vj_x;
                    double vjl_y = vl_y - vj_y;
                    double vjl_z = vl_z - vj_z;

                    // dEbydphi1..3 is dE/dphi times X × vjk / (|X|^2 |vjk|). dEbydphi4..6 is the
                    // matching vector built from Y, with the opposite sign. The four atom
                    // gradients below are assembled from these two vectors.
                    double dEbydphi1 = dEbydphi * (vX_y * vjk_z - vjk_y * vX_z) / (dotXX * norm_jk);
                    double dEbydphi2 = dEbydphi * (vX_z * vjk_x - vjk_z * vX_x) / (dotXX * norm_jk);
                    double dEbydphi3 = dEbydphi * (vX_x * vjk_y - vjk_x * vX_y) / (dotXX * norm_jk);

                    double dEbydphi4 = -dEbydphi * (vY_y * vjk_z - vjk_y * vY_z) / (dotYY * norm_jk);
                    double dEbydphi5 = -dEbydphi * (vY_z * vjk_x - vjk_z * vY_x) / (dotYY * norm_jk);
                    double dEbydphi6 = -dEbydphi * (vY_x * vjk_y - vjk_x * vY_y) / (dotYY * norm_jk);

                    // f1..f3 (atom A) is d123 × vjk and f10..f12 (atom D) is d456 × vjk; the inner
                    // atoms mix both vectors with vik, vij, vkl and vjl. Since vik = vij + vjk and
                    // vjl = vjk + vkl, the four vectors sum to zero, so the negated forces added
                    // below give the torsion no net force.
                    double f1 = vjk_z * dEbydphi2 - vjk_y * dEbydphi3;
                    double f2 = vjk_x * dEbydphi3 - vjk_z * dEbydphi1;
                    double f3 = vjk_y * dEbydphi1 - vjk_x * dEbydphi2;

                    double f4 = vik_y * dEbydphi3 - vik_z * dEbydphi2 + vkl_z * dEbydphi5 - vkl_y * dEbydphi6;
                    double f5 = vik_z * dEbydphi1 - vik_x * dEbydphi3 + vkl_x * dEbydphi6 - vkl_z * dEbydphi4;
                    double f6 = vik_x * dEbydphi2 - vik_y * dEbydphi1 + vkl_y * dEbydphi4 - vkl_x * dEbydphi5;

                    double f7 = vij_z * dEbydphi2 - vij_y * dEbydphi3 + vjl_y * dEbydphi6 - vjl_z * dEbydphi5;
                    double f8 = vij_x * dEbydphi3 - vij_z * dEbydphi1 + vjl_z * dEbydphi4 - vjl_x * dEbydphi6;
                    double f9 = vij_y * dEbydphi1 - vij_x * dEbydphi2 + vjl_x * dEbydphi5 - vjl_y * dEbydphi4;

                    double f10 = vjk_z * dEbydphi5 - vjk_y * dEbydphi6;
                    double f11 = vjk_x * dEbydphi6 - vjk_z * dEbydphi4;
                    double f12 = vjk_y * dEbydphi4 - vjk_x * dEbydphi5;

                    atomA.Force.Add(-f1, -f2, -f3);
                    atomB.Force.Add(-f4, -f5, -f6);
                    atomC.Force.Add(-f7, -f8, -f9);
                    atomD.Force.Add(-f10, -f11, -f12);
                }
            }
        }
    }

    /// <summary>
    /// Pairwise van der Waals term. For each atom pair, epsilon is the geometric mean of the two
    /// Epsilon values and rStar is the sum of the two RStar values; together they give epsilon *
    /// (repulsive factor * Pow12(rStar/r) - 2 * Pow6(rStar/r)). Inside a molecule only 1-4 and
    /// non-bonded pairs count, and 1-4 pairs are scaled. Between molecules every atom pair counts,
    /// unscaled.
    /// </summary>
    public class VanDerWaalsTerm: ForceFieldTermIntraInter
    {   
        /// <summary>
        /// Multiplier for 1-4 pairs; the default of 1 leaves them at full strength.
        /// </summary>
        private double vanDerWaals14ScaleFactor = 1;
        /// <summary>
        /// Multiplies only the Pow12 part, in the energy and the force alike, so changing it shifts
        /// the balance between repulsion and attraction.
        /// </summary>
        private double vanDerWaalsRepulsiveScaleFactor = 1;

        public VanDerWaalsTerm()
        { }

        public override ForceField.EnergyType EnergyType
        {
            get
            {
                return ForceField.EnergyType.VanDerWaals;
            }
        }

        public double VanDerWaals14ScaleFactor
        {
            get
            {
                return vanDerWaals14ScaleFactor;
            }

            set
            {
                vanDerWaals14ScaleFactor = value;
            }
        }

        public double VanDerWaalsRepulsiveScaleFactor
        {
            get
            {
                return vanDerWaalsRepulsiveScaleFactor;
            }

            set
            {
                vanDerWaalsRepulsiveScaleFactor = value;
            }
        }

        /// <summary>
        /// Uses the pair list from GetNonBondedCache when that returns one, taking each pair's
        /// stored distance and 1-4 flag. Otherwise it walks all atom pairs and classifies them with
        /// GetConnectivity. The two paths agree only while the cached pairs and distances match the
        /// current atoms.
        /// </summary>
        public override double CalcEnergy(Molecule molecule)
        {
            List<NonBondedAtomPair> nonBondedCache = GetNonBondedCache(molecule);

            if (nonBondedCache != null)
                return CalcVdwEnergyIntraFromCache(nonBondedCache);
            else
                return CalcVdwEnergyIntra(molecule);
        }

        private double CalcVdwEnergyIntra(Molecule molecule)
        {
            double energy = 0;

            // Each unordered atom pair i < j is visited once. Any connectivity value other than
            // Connected14 or NonBonded excludes the pair from this term.
            for (int i = 0; i < molecule.CountAtoms - 1; ++i)
            {
                Atom atomA = molecule.GetAtom(i);

                for (int j = i + 1; j < molecule.CountAtoms; ++j)
                {
                    Atom atomB = molecule.GetAtom(j);

                    Atom.Connectivity connectivity = atomA.GetConnectivity(atomB);

                    if ((connectivity == Atom.Connectivity.Connected14) || 
                        (connectivity == Atom.Connectivity.NonBonded))
                    {
                        bool is14Connected = (connectivity == Atom.Connectivity.Connected14);
                        energy += CalcVdwEnergy(atomA, atomB, Space3D.Vector3D.CalcDistance(atomA, atomB), is14Connected);
                    }
                }
            }

            return energy;
        }


        private double CalcVdwEnergyIntraFromCache(List<NonBondedAtomPair> nonBondedCache)
        {
            double energy = 0;

            for (int i = 0; i < nonBondedCache.Count; ++i)
            {
                NonBondedAtomPair pair = nonBondedCache[i];
                energy += CalcVdwEnergy(pair.atomA, pair.atomB, pair.distance, pair.is14Connected);
            }

            return energy;
        }

        /// <summary>
        /// Every cross-molecule atom pair counts, with no connectivity test and no 1-4 scaling,
        /// which gives CountAtoms(A) * CountAtoms(B) pair evaluations.
        /// </summary>
        public override double CalcEnergyInter(Molecule moleculeA, Molecule moleculeB)  
        {
            if (moleculeA == null)
                throw new ArgumentNullException("moleculeA");
            
			if (moleculeB == null)
                throw new ArgumentNullException("moleculeB");
            
			double energy = 0;

            for (int i = 0; i < moleculeA.CountAtoms; ++i)
            {
                Atom atomA = moleculeA.GetAtom(i);

                for (int j = 0; j < moleculeB.CountAtoms; ++j)
                {
                    Atom atomB = moleculeB.GetAtom(j);
                    energy += CalcVdwEnergy(atomA, atomB, Space3D.Vector3D.CalcDistance(atomA, atomB), false);
                }
            }

            return energy;
        }

        /// <summary>
        /// Precondition: both atoms' ForceFieldParam must be a VanDerWaalsParam. Otherwise the 'as'
        /// cast gives null and the Epsilon access below throws NullReferenceException.
        /// </summary>
        private double CalcVdwEnergy(Atom atomA, Atom atomB, double rAB, bool is14Connected)
        {
            VanDerWaalsParam paramA = atomA.ForceFieldParam as VanDerWaalsParam;
            VanDerWaalsParam paramB = atomB.ForceFieldParam as VanDerWaalsParam;

            // Example: Epsilon values 0.04 and 0.09 give epsilon = sqrt(0.0036) = 0.06, and RStar
            // values 1.5 and 2.0 give rStar = 3.5.
            double epsilon = Math.Sqrt(paramA.Epsilon * paramB.Epsilon);
            double rStar = paramA.RStar + paramB.RStar;
            double rAB_str = rStar / rAB;
            double energy = epsilon * (vanDerWaalsRepulsiveScaleFactor * MathExt.Pow12(rAB_str) - 2 * MathExt.Pow6(rAB_str));

            // The 1-4 factor is applied to the whole pair energy, so it scales both the repulsive
            // and the attractive part.
            if (is14Connected)
                energy *= vanDerWaals14ScaleFactor;
            
			return energy;
        }
        
        /// <summary>
        /// Computes the same pair expression from raw radii and well depths. It uses this
        /// instance's repulsive factor but never the 1-4 factor.
        /// </summary>
        public double CalcVdwTerm(double rsA, double rsB, double eA, double eB, double rAB)
        {
            return Math.Sqrt(eA * eB) * (vanDerWaalsRepulsiveScaleFactor * MathExt.Pow12((rsA + rsB) / rAB) - 2 * MathExt.Pow6((rsA + rsB) / rAB));
        }

        /// <summary>
        /// Static, so it ignores all instance settings. It returns only the attractive -2 * Pow6
        /// part of the pair expression.
        /// </summary>
        public static double CalcAttrractiveVdwTerm(double rsA, double rsB, double eA, double eB, double rAB)
        {
            return Math.Sqrt(eA * eB)*(-2 * MathExt.Pow6((rsA + rsB) / rAB));
        }
        
		
        /// <summary>
        /// Picks between the cached and the uncached pair source in the same way as CalcEnergy, so
        /// energy and forces use the same pair selection.
        /// </summary>
        public override void CalcForces(Molecule molecule) 
        {
            List<NonBondedAtomPair> nonBondedCache = GetNonBondedCache(molecule);

            if (nonBondedCache != null)
                CalcVdwForcesIntraFromCache(nonBondedCache);
            else
                CalcVdwForcesIntra(molecule);
        }

        private void CalcVdwForcesIntra(Molecule molecule)
        {
            for (int i = 0; i < molecule.CountAtoms - 1; ++i)
            {
                Atom atomA = molecule.GetAtom(i);

                for (int j = i + 1; j < molecule.CountAtoms; ++j)
                {
                    Atom atomB = molecule.GetAtom(j);

                    Atom.Connectivity connectivity = atomA.GetConnectivity(atomB);

                    if ((connectivity == Atom.Connectivity.Connected14) || 
                        (connectivity == Atom.Connectivity.NonBonded))
                    {
                        bool is14Connected = (connectivity == Atom.Connectivity.Connected14);

                        CalcVdwForce(atomA, atomB, Space3D.Vector3D.CalcDistance(atomA, atomB),
                                     is14Connected);
                    }
                }
            }
        }

        private void CalcVdwForcesIntraFromCache(List<NonBondedAtomPair> nonBondedCache)
        {
            for (int i = 0; i < nonBondedCache.Count; ++i)
            {
                NonBondedAtomPair pair = nonBondedCache[i];
                CalcVdwForce(pair.atomA, pair.atomB, pair.distance, pair.is14Connected);
            }
        }

        public override void CalcForcesInter(Molecule moleculeA, Molecule moleculeB)
        {
            if (moleculeA == null)
                throw new ArgumentNullException("moleculeA");
            
			if (moleculeB == null)
                throw new ArgumentNullException("moleculeB");
            
			for (int i = 0; i < moleculeA.CountAtoms; ++i)
            {
                Atom atomA = moleculeA.GetAtom(i);

                for (int j = 0; j < moleculeB.CountAtoms; ++j)
                {
                    Atom atomB = moleculeB.GetAtom(j);
                    CalcVdwForce(atomA, atomB, Space3D.Vector3D.CalcDistance(atomA, atomB), false);
                }
            }
        }

        /// <summary>
        /// dEbyConst is the derivative, with respect to distance, of the CalcVdwEnergy expression,
        /// including the same repulsive and 1-4 factors. Dividing again by rAB turns the coordinate
        /// difference below into a direction of unit length.
        /// </summary>
        private void CalcVdwForce(Atom atomA, Atom atomB, double rAB, bool is14Connected)
        {
            VanDerWaalsParam paramA = atomA.ForceFieldParam as VanDerWaalsParam;
            VanDerWaalsParam paramB = atomB.ForceFieldParam as VanDerWaalsParam;

            double epsilon = Math.Sqrt(paramA.Epsilon * paramB.Epsilon);
            double rStar = paramA.RStar + paramB.RStar;
            double rAB_str = rStar / rAB;

            double dEbyConst = 12 * (epsilon / rAB) * (-vanDerWaalsRepulsiveScaleFactor * MathExt.Pow12(rAB_str) + MathExt.Pow6(rAB_str));

            if (is14Connected)
                dEbyConst *= vanDerWaals14ScaleFactor;

            double dEbyRAB = dEbyConst / rAB;

            // A positive dE/dr (energy rising with distance) pulls A toward B; a negative one, as
            // in the repulsive region, pushes the atoms apart. The two pair forces are equal and
            // opposite.
            double fx = dEbyRAB * (atomB.X - atomA.X);
            double fy = dEbyRAB * (atomB.Y - atomA.Y);
            double fz = dEbyRAB * (atomB.Z - atomA.Z);

            atomA.Force.Add(fx, fy, fz);
            atomB.Force.Add(-fx, -fy, -fz);
        }
    }

    /// <summary>
    /// Coulomb term between atom charges: qA qB / (scale * Epsilon0 * r), or qA qB / (scale *
    /// Epsilon0 * r^2) with the distance-dependent dielectric. Pair selection, the cache path and
    /// the 1-4 rule follow the van der Waals term.
    /// </summary>
    public class ElectroStaticTerm: ForceFieldTermIntraInter
    {
        private const double Epsilon0 = 0.003011576; // [e^2/(kcal/mol-Å)]
        
        /// <summary>
        /// When true, the denominator gains an extra factor r, so the interaction falls off as
        /// 1/r^2 instead of 1/r.
        /// </summary>
        private bool distanceDependendDielectric = false;
        /// <summary>
        /// Divides every energy and force of this term; the default of 1 leaves the Coulomb term
        /// unscaled.
        /// </summary>
        private double dielectricScaleFactor = 1;
        /// <summary>
        /// Multiplier for 1-4 pairs, applied to both the energy and the force.
        /// </summary>
        private double electroStatic14ScaleFactor = 1;

        public ElectroStaticTerm()
        { }

        public override ForceField.EnergyType EnergyType
        {
            get
            {
                return ForceField.EnergyType.ElectroStatic;
            }
        }

        public double ElectroStatic14ScaleFactor
        {
            get
            {
                return electroStatic14ScaleFactor;
            }

            set
            {
                electroStatic14ScaleFactor = value;
            }
        }

        public bool DistanceDependendDielectric
        {
            get
            {
                return distanceDependendDielectric;
            }

            set
            {
                distanceDependendDielectric = value;
            }
        }

        public double DielectricScaleFactor
        {
            get
            {
                return dielectricScaleFactor;
            }

            set
            {
                dielectricScaleFactor = value;
            }
        }

        public override double CalcEnergy(Molecule molecule)  
        {
            List<NonBondedAtomPair> nonBondedCache = GetNonBondedCache(molecule);

            if (nonBondedCache != null)
                return CalcElectroStaticEnergyIntraFromCache(nonBondedCache);
            else
                return CalcElectroStaticEnergyIntra(molecule);
        }

        /// <summary>
        /// Same i &lt; j walk and connectivity filter as the van der Waals term, so both terms see
        /// the same intramolecular pairs.
        /// </summary>
        private double CalcElectroStaticEnergyIntra(Molecule molecule)
        {
            double energy = 0;

            for (int i = 0; i < molecule.CountAtoms - 1; ++i)
            {
                Atom atomA = molecule.GetAtom(i);

                for (int j = i + 1; j < molecule.CountAtoms; ++j)
                {
                    Atom atomB = molecule.GetAtom(j);

                    Atom.Connectivity connectivity = atomA.GetConnectivity(atomB);

                    if ((connectivity == Atom.Connectivity.Connected14) || 
                        (connectivity == Atom.Connectivity.NonBonded))
                    {
                        energy += CalcElectroStaticEnergy(atomA, atomB, 
                                                          Space3D.Vector3D.CalcDistance(atomA, atomB), 
                                                          connectivity == Atom.Connectivity.Connected14);
                    }
                }
            }

            return energy;
        }

        private double CalcElectroStaticEnergyIntraFromCache(List<NonBondedAtomPair> nonBondedCache)
        {
            double energy = 0;

            for (int i = 0; i < nonBondedCache.Count; ++i)
            {
                NonBondedAtomPair pair = nonBondedCache[i];
                energy += CalcElectroStaticEnergy(pair.atomA, pair.atomB, pair.distance, pair.is14Connected);
            }

            return energy;
        }

        /// <summary>
        /// Treats every cross-molecule atom pair as non-bonded, with no 1-4 scaling.
        /// </summary>
        public override double CalcEnergyInter(Molecule moleculeA, Molecule moleculeB)  
        {
            if (moleculeA == null)
                throw new ArgumentNullException("moleculeA");
            
			if (moleculeB == null)
                throw new ArgumentNullException("moleculeB");
            
			double energy = 0;

            for (int i = 0; i < moleculeA.CountAtoms; ++i)
            {
                Atom atomA = moleculeA.GetAtom(i);

                for (int j = 0; j < moleculeB.CountAtoms; ++j)
                {
                    Atom atomB = moleculeB.GetAtom(j);

                    energy += CalcElectroStaticEnergy(atomA, atomB, 
                                                      Space3D.Vector3D.CalcDistance(atomA, atomB), 
                                                      false);
                }
            }

            return energy;
        }

        /// <summary>
        /// Example with charges +1 and -1, r = 2 and scale 1. The constant dielectric gives -1 / (2
        /// * 0.003011576) ≈ -166.03, and the distance-dependent one gives -1 / (4 * 0.003011576) ≈
        /// -83.01.
        /// </summary>
        private double CalcElectroStaticEnergy(Atom atomA, Atom atomB, double rAB, bool is14Connected)
        {
            double qAB = atomA.Charge * atomB.Charge;
            double energy = qAB / (rAB * (distanceDependendDielectric ? 
                            rAB * dielectricScaleFactor * Epsilon0 : 
                            dielectricScaleFactor * Epsilon0));

            if (is14Connected)
                energy *= electroStatic14ScaleFactor;

            return energy;
        }
            
        /// <summary>
        /// Static form of the pair energy, with the dielectric scale and mode passed in. It ignores
        /// the instance settings and applies no 1-4 factor.
        /// </summary>
        public static double CalcElectroStaticTerm(double qA, double qB, double rAB, double scale, bool distDep)
        {
            return qA * qB / (rAB * (distDep ? rAB * scale * Epsilon0 : scale * Epsilon0));
        }

        public override void CalcForces(Molecule molecule)
        {
            List<NonBondedAtomPair> nonBondedCache = GetNonBondedCache(molecule);

            if (nonBondedCache != null)
                CalcElectroStaticForcesIntraFromCache(nonBondedCache);
            else
                CalcElectroStaticForcesIntra(molecule);
        }

        private void CalcElectroStaticForcesIntra(Molecule molecule)
        {
            for (int i = 0; i < molecule.CountAtoms - 1; ++i)
            {
                Atom atomA = molecule.GetAtom(i);

                for (int j = i + 1; j < molecule.CountAtoms; ++j)
                {
                    Atom atomB = molecule.GetAtom(j);

                    Atom.Connectivity connectivity = atomA.GetConnectivity(atomB);

                    if ((connectivity == Atom.Connectivity.Connected14) || 
                        (connectivity == Atom.Connectivity.NonBonded))
                    {
                        CalcElectroStaticForce(atomA, atomB, Space3D.Vector3D.CalcDistance(atomA, atomB), 
                                               connectivity == Atom.Connectivity.Connected14);
                    }
                }
            }
        }

        private void CalcElectroStaticForcesIntraFromCache(List<NonBondedAtomPair> nonBondedCache)
        {
            for (int i = 0; i < nonBondedCache.Count; ++i)
            {
                NonBondedAtomPair pair = nonBondedCache[i];
                CalcElectroStaticForce(pair.atomA, pair.atomB, pair.distance, pair.is14Connected);
            }
        }

        public override void CalcForcesInter(Molecule moleculeA, Molecule moleculeB) 
        {
            if (moleculeA == null)
                throw new ArgumentNullException("moleculeA");
            
			if (moleculeB == null)
                throw new ArgumentNullException("moleculeB");
            
			for (int i = 0; i < moleculeA.CountAtoms; ++i)
            {
                Atom atomA = moleculeA.GetAtom(i);

                for (int j = 0; j < moleculeB.CountAtoms; ++j)
                {
                    Atom atomB = moleculeB.GetAtom(j);

                    CalcElectroStaticForce(atomA, atomB, 
                                           Space3D.Vector3D.CalcDistance(atomA, atomB), 
                                           false);
                }
            }
        }

        /// <summary>
        /// dEbyConst becomes dE/dr: -qAB / (scale * Epsilon0 * r^2) for the constant dielectric and
        /// -2 qAB / (scale * Epsilon0 * r^3) for the distance-dependent one. These match the
        /// derivatives of CalcElectroStaticEnergy, and the factor 2 comes from differentiating
        /// 1/r^2.
        /// </summary>
        private void CalcElectroStaticForce(Atom atomA, Atom atomB, double rAB, bool is14Connected)
        {
            double qAB = atomA.Charge * atomB.Charge;
            double dEbyConst = -(qAB / (dielectricScaleFactor * Epsilon0));
            
            if (is14Connected)
                dEbyConst *= electroStatic14ScaleFactor;
            
			dEbyConst *= distanceDependendDielectric ? 2 / (rAB * rAB * rAB) : 1 / (rAB * rAB);
            
			double dEbyRAB = dEbyConst / rAB;

            // Like charges give a negative dE/dr and push the atoms apart; opposite charges pull
            // them together. The two forces are equal and opposite.
            double fx = dEbyRAB * (atomB.X - atomA.X);
            double fy = dEbyRAB * (atomB.Y - atomA.Y);
            double fz = dEbyRAB * (atomB.Z - atomA.Z);

            atomA.Force.Add(fx, fy, fz);
            atomB.Force.Add(-fx, -fy, -fz);
        }
    }
}
