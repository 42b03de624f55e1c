using System;
using System.Collections.Generic;
using System.ComponentModel;
using Base;
using Space3D;

namespace Chemistry {

    /// <summary>
    /// Amino acids, defined in a PDB file, have no explicit assignment, whether they belong to an active
    /// site of an enzyme or not. This class can aggregate any amino acids to form an active site of
    /// an enzyme. An active site for a molecule is always a spherical structure around
    /// a specified center in the Space3D space.
    /// </summary>
    public class ActiveSite : IAtomicEnsemble {

        #region Constructors and Destructor

        /// <summary>
        /// Creates a new active site.
        /// </summary>
        public ActiveSite() { }

        #endregion

        #region Properties and Indexers

        /// <summary>
        /// Setting the center copies the value into the existing vector, so the caller's instance
        /// is never aliased. The getter returns the live internal vector.
        /// </summary>
        [Browsable(false)]
        public Vector3D Center {
            get { return center; }
            set {
                if (value == null) throw new ArgumentNullException("Center");
                center.Set(value); }
        }

        [Description("The cartesian x coordinate of the center of the active site.")]
        [Category("Space")]
        public double CenterX {
            get { return center.X; }
            set { center.X = value; }
        }

        [Description("The cartesian y coordinate of the center of the active site.")]
        [Category("Space")]
        public double CenterY {
            get { return center.Y; }
            set { center.Y = value; }
        }

        [Description("The cartesian z coordinate of the center of the active site.")]
        [Category("Space")]
        public double CenterZ {
            get { return center.Z; }
            set { center.Z = value; }
        }

        [Description("The number of atoms of the active site.")]
        [Category("General")]
        public int CountAtoms {
            get { return atoms.Count; }
        }

        internal void Add(Atom atom) {
            if (atom == null) throw new ArgumentNullException("atom");
            // Each atom may appear only once; adding it a second time throws instead of being
            // ignored.
            if (atoms.Contains(atom)) throw new DuplicateObjectException("Atom " + atom.ToString() + " is already part of the active site", "atom");
            atoms.Add(atom);
        }

        public Atom GetAtom(int index) {
            return atoms[index];
        }

        /// <summary>
        /// Removing an atom that is not in the site does nothing. Amino acids that own it stay
        /// listed.
        /// </summary>
        internal void Remove(Atom atom) {
            if (atom == null) throw new ArgumentNullException("atom");
            atoms.Remove(atom);
        }

        [Description("The number of amino acids of the active site.")]
        [Category("General")]
        public int CountAminoAcids {
            get { return aminoAcids.Count; }
        }

        internal void Add(AminoAcid aminoAcid) {
            if (aminoAcid == null) throw new ArgumentNullException("aminoAcid");
            // Each amino acid may appear only once; adding it a second time throws.
            if (aminoAcids.Contains(aminoAcid)) throw new DuplicateObjectException("Amino acid " + aminoAcid.ToString() + " is already part of the active site", "aminoAcid");
            aminoAcids.Add(aminoAcid);
        }

        public bool Contains(AminoAcid aminoAcid) {
            return aminoAcids.Contains(aminoAcid);
        }

        public AminoAcid GetAminoAcid(int index) {
            return aminoAcids[index];
        }

        #endregion

        #region Fields

        List<Atom> atoms = new List<Atom>(500);
        List<AminoAcid> aminoAcids = new List<AminoAcid>(50);
        Vector3D center = new Vector3D();

        #endregion
    }
}
