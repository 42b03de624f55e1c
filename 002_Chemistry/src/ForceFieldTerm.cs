/*
 * Abstract base for energy terms: each subclass gives its energy type and computes energy and
 * forces for a whole system or one molecule, plus intermolecular energy.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using Space3D;
using Mathematics;

namespace Chemistry
{
    #region abstract class ForceFieldTerm

    public abstract class ForceFieldTerm
    {
        #region fields

        private ForceField forceField = null;
        /// <summary>
        /// New terms start enabled.
        /// </summary>
        private bool enabled = true;

        #endregion

        #region constructors

        protected ForceFieldTerm()
        { }

        #endregion

        #region public/internal methods

        public bool Enabled
        {
            get { return this.enabled; }
            set { this.enabled = value; }
        }

        /// <summary>
        /// Links the term to its owning force field; only this assembly can set it.
        /// </summary>
        internal ForceField ForceField
        {
            get { return this.forceField; }
            set { this.forceField = value; }
        }

        public abstract ForceField.EnergyType EnergyType { get; }

        public abstract double CalcEnergy(MolecularSystem molecularSystem);

        public abstract double CalcEnergy(Molecule molecule);

        public abstract void CalcForces(MolecularSystem molecularSystem);

        public abstract void CalcForces(Molecule molecule);

        public abstract double CalcInterMolecularEnergy(MolecularSystem molecularSystem);

        internal List<NonBondedAtomPair> GetNonBondedCache(Molecule molecule)
        {
            // Returns null when no force field is set or the owner is not a ForceFieldBase, so
            // callers must handle a missing cache.
            if (this.forceField is ForceFieldBase)
                return (this.forceField as ForceFieldBase).GetNonBondedCache(molecule);
            else
                return null;
        }

        #endregion
    }

    #endregion

}
