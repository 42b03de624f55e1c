using System;
using System.Collections.Generic;
using System.ComponentModel;
using Base;
using static Chemistry.PeriodicTable;
using Space3D;

namespace Chemistry
{
    /// <summary>
    /// Defines an algorithm for locating possible binding sites in proteins, represented by a set of peptides.
    /// The algorithm places probe cavities in an equally distributed grid, which is defined by the bounding cuboid
    /// of the molecule. The cavities that lie inside the molecule are scored, using a volumetric criterion.
    /// </summary>
    public class CavityFinder
    {
        /// <summary>
        /// The molecule that is examined to locate possible binding sites.
        /// </summary>
        private Peptide[] peptides = null;
        /// <summary>
        /// Contains the best scoring cavities, ranked by their score.
        /// </summary>
        private Ranking<Cavity> cavityRanking = new Ranking<Cavity>(10, SortOrder.Descending);
        /// <summary>
        /// The radius of the inner probe cavity.
        /// </summary>
        private double radiusInner = 5.00;
        /// <summary>
        /// The offset to the inner radius, to calculate the radius of the outer probe cavity.
        /// </summary>
        private double radiusOffset = 3.00 * ChemicalData.GetAtomicRadius(
            Element.C, ChemicalData.AtomicRadiusSet.Bondi64);
        /// <summary>
        /// Indicates whether hydrogen atoms are to be ignored.
        /// </summary>
        private bool ignoreHydrogens = true;

        /// <summary>
        /// Creates a new <see cref="CavityFinder"/> for the specified peptides.
        /// </summary>
        public CavityFinder(Peptide[] peptides)
        {
            this.peptides = peptides;
        }

        #region Property handlers

        /// <summary>
        /// Gets the number of ranked cavities.
        /// </summary>
        [Browsable(false)]
        public int CountCavities
        {
            get { return cavityRanking.CountItems; }
        }

        /// <summary>
        /// Gets the <paramref name="index"/>th cavities by ranking order.
        /// </summary>
        [Browsable(false)]
        public Cavity this[int index]
        {
            get { return cavityRanking[index]; }
        }

        /// <summary>
        /// Gets the score of the <paramref name="index"/>th cavities by ranking order.
        /// </summary>
        public double GetCavityScore(int index)
        {
            return cavityRanking.GetScore(index);
        }

        /// <summary>
        /// Gets or sets a value indicating whether hydrogen atoms are to be ignored.
        /// </summary>
        [Description("Indicates whether to ignore hydrogen atoms.")]
        [Category("Parameters")]
        public bool IgnoreHydrogens
        {
            get { return ignoreHydrogens; }
            set { ignoreHydrogens = value; }
        }

        /// <summary>
        /// Gets or sets the maximum number of cavities to store.
        /// </summary>
        [Category("Parameters")]
        [Description("The maximum number of cavities to store.")]
        public int MaxCavities
        {
            get { return cavityRanking.Capacity; }
            set {
                // Values below 1 are rejected, so the ranking always keeps at least one cavity.
                if (value < 1) throw new ArgumentOutOfRangeException("MaxCavities",
                    "The maximum number of cavities must satisfy condition: n ≥ 0");
                cavityRanking.Capacity = value; }
        }

        /// <summary>
        /// Gets or sets the inner radius of the probe cavity.
        /// </summary>
        [Category("Parameters")]
        [Description("The inner radius of the probe cavity.")]
        public double RadiusInner
        {
            get { return radiusInner; }
            set {
                if (value <= 0.0) throw new ArgumentOutOfRangeException("RadiusInner",
                    "The inner radius must satisfy condition: r > 0");
                radiusInner = value; }
        }

        /// <summary>
        /// Gets or sets the offset added to the inner radius to get the outer radius of the probe cavity.
        /// </summary>
        [Category("Parameters")]
        [Description("The offset added to the inner radius to get the outer radius of the probe cavity.")]
        public double RadiusOffset
        {
            get { return radiusOffset; }
            set {
                if (value <= 0.0) throw new ArgumentOutOfRangeException("RadiusOffset",
                    "The offset added to the inner radius must satisfy condition: dr > 0");
                radiusOffset = value; }
        }

        #endregion

        #region Method handlers

        /// <summary>
        /// Finds grid-based probe cavities in the peptides.
        /// </summary>
        public void FindCavities()
        {
            // Each run starts with an empty ranking of the same capacity, so results of an
            // earlier run are discarded.
            if (peptides == null) throw new InvalidOperationException(
                "CavityFinder.FindCavities: No peptide defined");
            cavityRanking.Reset();
            
            // Create the outer radius.
            double radiusOuter = radiusInner + radiusOffset;

            // Create a probe cavity with the specified radii.
            Cavity cavity = new Cavity();
            cavity.SetRadii(radiusInner, radiusOuter);

            // Get the bounding cuboid for the molecule.
            Vector3D vMin = new Vector3D();
            Vector3D vMax = new Vector3D();
            Vector3D vCenter = new Vector3D();
            GetBoundingCuboid(vMin, vMax, vCenter);

            // Create a cuboid grid around the molecule.
            Vector3D vDistance = new Vector3D(1.00, 1.00, 1.00);
            // Grid points are spaced 1.0 apart along each axis, so the point count grows with the
            // cuboid volume.
            CuboidGrid3D grid = new CuboidGrid3D(vMin, vMax, vDistance);
            // The grid is moved to the molecule center after construction; reordering these two
            // calls would place probes elsewhere.
            grid.Translate(vCenter);

            // Create the domain for probe positioning.
            Domain3D<Atom> domain = new Domain3D<Atom>();
            // An extent of twice the outer radius covers the full outer probe sphere around the
            // grid point.
            domain.Extent = 2.00 * radiusOuter;

            // Get the atoms for the molecule.
            Atom[] atoms = GetAtoms();

            // Position the domain across the grid.
            Vector3D vPosition = new Vector3D();
            for (int i = 0; i < grid.CountPoints; i++)
            {
                // Move to the next grid point.
                vPosition.Set(grid.GetPoint(i));
                domain.Center = vPosition;

                // Check whether this position is occupied with atoms.
                int nBurried = 0, nContacting = 0;
                for (int j = 0; j < atoms.Length; j++)
                {
                    // Is the atom within range to contribute?
                    Atom atom = atoms[j];
                    // The domain test is a coarse prefilter sized to the outer diameter; the exact
                    // distance test below decides the count.
                    if (domain.IsInside(atom))
                    {
                        // Is the atom occupying this inner probe space?
                        double distanceMeasure = Vector3D.CalcDistance(vPosition, atom);
                        // The two tests are exclusive, so an atom counts as buried or contacting,
                        // never both.
                        if (distanceMeasure < radiusInner) nBurried++;

                        // Is the atom inside the outer probe space?
                        if (distanceMeasure >= radiusInner && distanceMeasure < radiusOuter) nContacting++;
                    }
                }

                // Apply the volumetric criterion as follows:
                // Score goes up when there are more atoms contacting the probe but no atom is burried.
                double score = (double)nContacting / (1.00 + nBurried);
                // A probe object is handed over only when the ranking accepts it; otherwise the
                // same instance is reused for the next grid point, so each stored cavity is a
                // distinct object.
                if (cavityRanking.TryInsert(cavity, score))
                {
                    // The center is set after insertion because the ranking holds the reference,
                    // and Set on vPosition at the next point would not touch this cavity only if
                    // Center copies the value.
                    cavity.Center = vPosition;
                    cavity = new Cavity();
                    cavity.SetRadii(radiusInner, radiusOuter);
                }
            }
        }

        /// <summary>
        /// Gets all atoms that are to be considered in cavity calculations.
        /// </summary>
        private Atom[] GetAtoms()
        {
            // Go through the peptides and collect all atoms to consider.
            List<Atom> atomCollector = new List<Atom>();
            for (int i = 0; i < peptides.Length; i++)
            {
                // Should hydrogen atoms be ignored?
                Peptide peptide = peptides[i];
                // With IgnoreHydrogens set, hydrogens are excluded from both the buried and the
                // contacting counts.
                Atom[] atoms = (ignoreHydrogens ? peptide.GetAtomsExcept(Element.H) : peptide.GetAtoms());
                atomCollector.AddRange(atoms);
            }
            return atomCollector.ToArray();
        }

        /// <summary>
        /// Gets the bounding cuboid for all atom centers in the peptides.
        /// </summary>
        private void GetBoundingCuboid(Vector3D vMin, Vector3D vMax, Vector3D vCenter)
        {
            for (int i = 0; i < peptides.Length; i++)
            {
                Peptide peptide = peptides[i];
                // The first peptide seeds the bounds; later peptides only widen them, so an empty
                // array leaves the vectors at their initial values.
                if (i == 0) MolecularGeometry.GetBoundingCuboid(peptide, vMin, vMax);
                else
                {
                    Vector3D v1 = new Vector3D(), v2 = new Vector3D();
                    MolecularGeometry.GetBoundingCuboid(peptide, v1, v2);
                    if (v1.X < vMin.X) vMin.X = v1.X;
                    if (v1.Y < vMin.Y) vMin.Y = v1.Y;
                    if (v1.Z < vMin.Z) vMin.Z = v1.Z;
                    if (v2.X > vMax.X) vMax.X = v2.X;
                    if (v2.Y > vMax.Y) vMax.Y = v2.Y;
                    if (v2.Z > vMax.Z) vMax.Z = v2.Z;
                }
            }
            // The center is the midpoint, e.g. X from -4 to 10 gives 3.
            vCenter.X = vMin.X + 0.50 * (vMax.X - vMin.X);
            vCenter.Y = vMin.Y + 0.50 * (vMax.Y - vMin.Y);
            vCenter.Z = vMin.Z + 0.50 * (vMax.Z - vMin.Z);
        }
        #endregion
    }
}
