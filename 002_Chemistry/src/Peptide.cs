using System;
using System.Collections.Generic;
using System.ComponentModel;
using Space3D;
using Chemistry;

namespace Chemistry {
    /// <summary>
    /// This is a molecule with amino acid residues. Amino acids are link together
    /// using peptide bonds. The primary structure of the peptide is the corresponding
    /// amino acid sequence.
    /// </summary>
    public class Peptide : Molecule {

        #region Constructors and Destructor

        /// <summary>
        /// Creates a new peptide.
        /// </summary>
        public Peptide() : base() {  }

        /// <summary>
        /// The copy constructor.
        /// </summary>
        /// <param name="toCopy">The peptide to copy into the new object. Must be non-null.</param>
        private Peptide(Peptide toCopy) : base(toCopy) {
            // The atoms were already copied by the base constructor. Amino acids are rebuilt from
            // those copies by atom Id, so the copy shares no atoms with the source.
            for (int i = 0; i < toCopy.aminoAcids.Count; i++) {
                AminoAcid aa = toCopy.aminoAcids[i];
                AminoAcid aaCopy = new AminoAcid(aa.AminoAcidCode);
                aaCopy.Id = aa.Id;
                for (int j = 0; j < aa.CountAtoms; j++) {
                    Atom aaAtom = aa[j];
                    Atom atomCopy = FindAtom(aaAtom.Id);
                    System.Diagnostics.Debug.Assert(atomCopy != null, "Peptide.Peptide: Failed to identify an atom of an amino acid: " + aaAtom.ToString());
                    aaCopy.Add(atomCopy);
                }
                aminoAcids.Add(aaCopy);
            }
            // Bonds, backbone atoms and the chain string are derived again from the copied atoms.
            // The active site is not copied, so a clone has none.
            CompletePrimaryStructure();
        }

        #endregion

        #region Methods

        /// <summary>
        /// It removes all data from the peptide.
        /// </summary>
        public override void Clear() {
            // The active site holds references to atoms of this peptide, so it is discarded along
            // with them.
            base.Clear();
            aminoAcids.Clear();
            activeSite = null;
            chain = String.Empty;
        }

        /// <summary>
        /// It creates an exact replica of this peptide.
        /// </summary>
        /// <returns>A replica (clone) of this peptide.</returns>
        public override Molecule Clone() {
            return new Peptide(this);
        }

        /// <summary>
        /// It completes the structural information of this peptide after
        /// it has been parsed from an external source, for example, a PDB file.
        /// </summary>
        internal void CompletePrimaryStructure() {
            CalcChainIdentifier();
            for (int i = 0; i < aminoAcids.Count; i++) {
                AminoAcid aa = aminoAcids[i];
                aa.IdentifyBonds();
                aa.IdentifyBackboneAtoms(); }
        }

        #endregion

        #region Properties and Indexers

        /// <summary>
        /// The chain sequence names of all amino acids of this sequence, if the sequence identifier for an amino acid was
        /// not provided in a file, is left empty.
        /// </summary>
        [Browsable(false)]
        public string Chain {
            get { return chain; }
        }

        /// <summary>
        /// It automatically calcualtes the value of the chain name property.
        /// </summary>
        private void CalcChainIdentifier() {
            // Each distinct chain name is listed once, in order of first appearance and separated
            // by spaces. For example, residues in chains A, A, B give "A B". The Contains test is
            // a substring check, so a name that is part of one already listed is skipped.
            chain = String.Empty;
            for (int i = 0; i < aminoAcids.Count; i++)
                if (!String.IsNullOrEmpty(aminoAcids[i].Chain)) {
                    if (!chain.Contains(aminoAcids[i].Chain)) {
                        chain = chain + aminoAcids[i].Chain + " "; } }
            chain = chain.TrimEnd();
        }

        #endregion

        #region Methods from Molecule

        /// <summary>
        /// It removes an atom from an amino acids and from an active site (if exists).
        /// </summary>
        protected override void RemoveLonePairAtom(Atom atom) {
            // The atom is also removed from its amino acid and from the active site, so neither
            // keeps a reference to an atom the molecule no longer holds.
            base.RemoveLonePairAtom(atom);
            AminoAcid aa = FindAminoAcid(atom);
            if (aa != null) aa.Remove(atom);
            if (activeSite != null) activeSite.Remove(atom);
        }

        #endregion

        #region Amino Acids

        /// <summary>
        /// It gets the number of amino acids that build up this peptide.
        /// </summary>
        [Description("The number of amino acids.")]
        [Category("Primary Structure")]
        public int CountAminoAcids {
            get { return aminoAcids.Count; }
        }

        /// <summary>
        /// It returns an amino acid at a given position.
        /// </summary>
        /// <param name="index">An index. Must range from 0 to <b>CountAminoAcids</b>-1</param>
        /// <returns>An amino acid with the given index.</returns>
        [Browsable(false)]
        public AminoAcid this[int index] {
            get { return aminoAcids[index]; }
        }

        public bool Contains(AminoAcid aminoAcid) {
            return aminoAcids.Contains(aminoAcid);
        }

        /// <summary>
        /// It appends a new amino acid specified by its amino acid code to this peptide.
        /// </summary>
        /// <param name="aminoAcidCode">An amino acid code. Must differ from <b>AminoAcidCode.Any</b> and
        /// from <b>AminoAcidCode.Unknown</b>.</param>
        /// <returns>A reference to the new amino acid.</returns>
        public AminoAcid AppendAminoAcid(AminoAcidCode aminoAcidCode) {
            if (aminoAcidCode == AminoAcidCode.Any || aminoAcidCode == AminoAcidCode.Unknown) throw new ArgumentException("Unable to create amino acid: " + aminoAcidCode.ToString(), "aminoAcidCode");
            Peptide newAminoAcid = AminoAcid.CreateAminoAcid(aminoAcidCode);
            // The template residue's atoms are merged into this molecule, and its first amino acid
            // is adopted as the new residue.
            AddResidue(newAminoAcid, aminoAcids.Count);
            AminoAcid aminoAcid = newAminoAcid[0];
            aminoAcids.Add(aminoAcid);
            // The new residue is joined to the previous one by a single bond from the previous
            // carboxyl C to this amino N, which forms the peptide bond.
            if (aminoAcids.Count > 1) {
                AminoAcid last = aminoAcids[aminoAcids.Count - 2];
                Connect(last.CarboxyC.Id, aminoAcid.AminoN.Id, BondType.Single); }
            // The temporary template is emptied once its contents have been taken over.
            newAminoAcid.Clear();
            return aminoAcid;
        }

        /// <summary>
        /// No atoms or bonds are added here; the caller fills the residue and later calls
        /// CompletePrimaryStructure.
        /// </summary>
        internal AminoAcid AppendEmptyAminoAcid(AminoAcidCode aminoAcidCode) {
            AminoAcid aminoAcid = new AminoAcid(aminoAcidCode);
            aminoAcids.Add(aminoAcid);
            return aminoAcid;
        }

        /// <summary>
        /// It finds an amino acid with a specified identification number.
        /// </summary>
        /// <param name="id">An identification number of an amino acid. Must be greater than 0.</param>
        /// <returns>An amino acid with the given identification number.</returns>
        public AminoAcid FindAminoAcid(int id) {
            if (id < 1) throw new ArgumentOutOfRangeException("id", "An identification number must satisfy condition: id > 0");
            AminoAcid aminoAcid = null;
            for (int i = 0; i < aminoAcids.Count; i++)
                if (aminoAcids[i].Id == id) {
                    aminoAcid = aminoAcids[i];
                    break; }
            return aminoAcid;
        }

        /// <summary>
        /// It finds an amino acid containing a given atom.
        /// </summary>
        /// <param name="atom">A reference to an atom. Must be non-null.</param>
        /// <returns>An amino acid with the given atom.</returns>
        public AminoAcid FindAminoAcid(Atom atom) {
            AminoAcid aminoAcid = null;
            for (int i = 0; i < aminoAcids.Count; i++)
                if (aminoAcids[i].Contains(atom)) {
                    aminoAcid = aminoAcids[i];
                    break; }
            return aminoAcid;
        }

        public int IndexOf(AminoAcid aminoAcid) {
            return aminoAcids.IndexOf(aminoAcid);
        }

        #endregion

        #region Active Site

        /// <summary>
        /// An active site of the peptide (if exists).
        /// </summary>
        [Browsable(false)]
        public ActiveSite ActiveSite {
            get { return activeSite; }
        }

        /// <summary>
        /// It calculates the active site of this peptide.
        /// </summary>
        /// <param name="center">A center of the active site. Must be non-null.</param>
        /// <param name="sphereRadius">A radius of the sphere which bounds the active site.
        /// Must be greater than 0.</param>
        public void MakeActiveSite(Vector3D center, double sphereRadius) {
            if (center == null) throw new ArgumentNullException("center");
            if (sphereRadius <= 0) throw new ArgumentOutOfRangeException("sphereRadius", "A radius must satisfy condtion: r > 0");
            activeSite = new ActiveSite();
            activeSite.Center = center;
            for (int i = 0; i < CountAtoms; i++) {
                Atom atom = GetAtom(i);
                double distance = Vector3D.CalcDistance(center, atom);
                // The comparison is strict, so an atom lying exactly on the sphere is left out.
                // Each residue is added once, even when several of its atoms fall inside.
                if (distance < sphereRadius) {
                    activeSite.Add(atom);
                    AminoAcid aminoAcid = FindAminoAcid(atom);
                    // FindAminoAcid returns null for an atom that belongs to no residue, and
                    // ActiveSite.Add throws on null.
                    if (aminoAcid != null && !activeSite.Contains(aminoAcid)) activeSite.Add(aminoAcid); } }
        }

        /// <summary>
        /// It prepares the active site center to be included in some point set of a general type
        /// to allow rearrangement of all points.
        /// </summary>
        /// <returns>A list with the active site center.</returns>
        private IList<Point3D> GetActiveSiteCenter() {
            List<Point3D> list = new List<Point3D>(1);
            // The active site center is wrapped as a one-point set so the same point-set routines
            // that move the atoms can move it too.
            list.Add(new Point3D(1, activeSite.Center.X, activeSite.Center.Y, activeSite.Center.Z));
            return list;
        }

        /// <summary>
        /// Updates coordinates of the active site center. It is supposed to be called after
        /// rearranging points of the list returned by <see cref="GetActiveSiteCenter"/> method.
        /// </summary>
        /// <param name="activeSiteCenter">A list of points with the active site center.</param>
        private void SetActiveSiteCenter(IList<Point3D> activeSiteCenter) {
            activeSite.Center = activeSiteCenter[0];
        }

        public override void SetCenter(Vector3D position) {
            if (activeSite != null) {
                // The site center is shifted by the same offset that moves the molecule center.
                // This offset must be computed before base.SetCenter changes Center.
                Vector3D delta = Vector3D.CalcDifference(position, Center);
                delta.Add(activeSite.Center);
                activeSite.Center = delta; }
            base.SetCenter(position);
        }

        /// <summary>
        /// The site center is turned about the molecule's current center, which is read before the
        /// base call moves the atoms.
        /// </summary>
        public override void Rotate(CartesianAxis3D axis, double angle) {
            if (activeSite != null) {
                IList<Point3D> center = GetActiveSiteCenter();
                PointSetOperations3D.Rotate(center, Center, axis, angle);
                SetActiveSiteCenter(center); }
            base.Rotate(axis, angle);
        }

        public override void Rotate(Vector3D center, CartesianAxis3D axis, double angle) {
            if (activeSite != null) {
                IList<Point3D> activeCenter = GetActiveSiteCenter();
                PointSetOperations3D.Rotate(activeCenter, center, axis, angle);
                SetActiveSiteCenter(activeCenter); }
            base.Rotate(center, axis, angle);
        }

        public override void Rotate(Vector3D axis, double angle) {
            if (activeSite != null) {
                IList<Point3D> center = GetActiveSiteCenter();
                PointSetOperations3D.Rotate(center, Center, axis, angle);
                SetActiveSiteCenter(center); }
            base.Rotate(axis, angle);
        }

        public override void Rotate(Vector3D center, Vector3D axis, double angle) {
            if (activeSite != null) {
                IList<Point3D> activeCenter = GetActiveSiteCenter();
                PointSetOperations3D.Rotate(activeCenter, center, axis, angle);
                SetActiveSiteCenter(activeCenter); }
            base.Rotate(center, axis, angle);
        }

        public override void RotateEuler(double phi, double theta, double psi) {
            if (activeSite != null) {
                IList<Point3D> center = GetActiveSiteCenter();
                PointSetOperations3D.RotateEuler(center, Center, phi, theta, psi);
                SetActiveSiteCenter(center); }
            base.RotateEuler(phi, theta, psi);
        }

        /// <summary>
        /// Every transform moves the active site center along with the atoms, so the site stays in
        /// the same place relative to the peptide.
        /// </summary>
        public override void Translate(Vector3D direction) {
            if (activeSite != null) {
                IList<Point3D> center = GetActiveSiteCenter();
                PointSetOperations3D.Translate(center, direction);
                SetActiveSiteCenter(center); }
            base.Translate(direction);
        }

        public override void TransformTo(CartesianSystem3D cartesianSystem) {
            if (activeSite != null) {
                IList<Point3D> center = GetActiveSiteCenter();
                PointSetOperations3D.TransformTo(center, cartesianSystem);
                SetActiveSiteCenter(center); }
            base.TransformTo(cartesianSystem);
        }

        public override void TransformFrom(CartesianSystem3D cartesianSystem) {
            if (activeSite != null) {
                IList<Point3D> center = GetActiveSiteCenter();
                PointSetOperations3D.TransformFrom(center, cartesianSystem);
                SetActiveSiteCenter(center); }
            base.TransformFrom(cartesianSystem);
        }

        #endregion

        #region Methods inherited from ShapeableObject

        public override Space3D.IShape3D CreateShape() {
            return new PeptideShape3D(this);
        }

        #endregion

        #region Fields

        List<AminoAcid> aminoAcids = new List<AminoAcid>(150);
        ActiveSite activeSite = null;
        string chain = String.Empty;

        #endregion
    }
}
