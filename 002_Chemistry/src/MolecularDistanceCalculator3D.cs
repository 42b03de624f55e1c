using System;
using System.ComponentModel;

using Mathematics;

namespace Chemistry
{
    /// <summary>
    /// Defines a class for calculation of a distance between two <see cref="MolecularSystem"/>s
    /// by comparing 3-dimensional molecular structures.
    /// </summary>
    /// <remarks>
    /// This is a concrete c<see cref="IChemicalDistanceCalculator"/> implementation.
    /// This class can be used to calculate distance between chemical compound databases by considering
    /// 3-dimensional molecular descriptors
    /// such as <see cref="ArdfDescriptor"/> and <see cref="UsrShapeDescriptor"/>.
    /// </remarks> 
    public class MolecularDistanceCalculator3D : IChemicalDistanceCalculator
    {
        /// <summary>
        /// Defines the <see cref="Property"/> of this class.
        /// </summary>
        private Mathematics.Metric metric = Metric.EuclideanRms;

        /// <summary>
        /// Defines the <see cref="Property"/> of this class.
        /// </summary>
        private MolecularDescriptorType3D molecularDescriptorType
            = MolecularDescriptorType3D.Torsions;

        /// <summary>
        /// Defines the <see cref="Property"/> of this class.
        /// </summary>
        private MolecularCalculator<double>[] molecularDescriptor
            = new MolecularCalculator<double>[2];

        /// <summary>
        /// Defines the <see cref="Property"/> of this class.
        /// </summary>
        private Vector<double>[] molecularDescriptorValues
            = new Vector<double>[] { new Vector<double>(), new Vector<double>() };

        /// <summary>
        /// Defines the <see cref="Property"/> of this class.
        /// </summary>
        private IMolecularSystem[] molecularSystem = new IMolecularSystem[2];

        /// <summary>
        /// Defines the <see cref="Property"/> of this class.
        /// </summary>
        private bool useDescriptorShifting = false;

        /// <summary>
        /// Defines the <see cref="Property"/> of this class.
        /// </summary>
        private bool useDescriptorReversal = false;

        /// <summary>
        /// Defines the <see cref="Property"/> of this class.
        /// </summary>
        private int shiftIncrement = 0;

        public MolecularDistanceCalculator3D()
        {
        }

        /// <summary>
        /// Gets or sets a value that indicates the metric by which to order the consecutive distances.
        /// </summary>
        [Category("Distance Calculation"),
        Description("The metric to use for calculating a measure of distance.")]
        public Metric Metric
        {
            get { return metric; }
            set { metric = value; }
        }

        /// <summary>
        /// Gets or sets a value that indicates the <see cref="MolecularDescriptorType3D"/>.
        /// </summary>
        [Description("The descriptor of 3-dimensional molecular structure.")]
        [Category("Distance Calculation")]
        public MolecularDescriptorType3D MolecularDescriptorType
        {
            get { return molecularDescriptorType; }
            set
            {
                if (value != molecularDescriptorType)
                {
                    molecularDescriptorType = value;

                    // Calculators are only rebuilt when the type actually changes. The default
                    // type, Torsions, never needs them, so the array can stay empty until another
                    // type is chosen.
                    CreateMolecularDescriptors();
                }
            }
        }

        /// <summary>
        /// Gets a measure of distance between two sets of objects.
        /// </summary>
        /// <remarks>
        /// This method calculates a distance measure between <see cref="MolecularSystemA"/> and <see cref="MolecularSystemB"/>.
        /// If <see cref="IsNormalized"/> property is <b>true</b>, the distance measure is normalized to the interval <b>[0, 1]</b>.
        /// </remarks>
        /// <exception cref="System.InvalidOperationException">
        /// Either <see cref="MolecularSystemA"/> or <see cref="MolecularSystemB"/> is not defined.
        /// </exception> 
        [Browsable(false)]
        public double Distance
        {
            get
            {
                // Both systems must be set before any descriptor values can be calculated.
                if (MolecularSystemA == null)
                {
                    throw new InvalidOperationException(
                        "MolecularDistanceCalculator3D.Distance: Molecular system A is not defined");
                }

                if (MolecularSystemB == null)
                {
                    throw new InvalidOperationException(
                        "MolecularDistanceCalculator3D.Distance: Molecular system B is not defined");
                }

                // Descriptor values are recalculated on every read, so changes to either system
                // are picked up each time.
                return CalculateDistance();
            }
        }

        /// <summary>
        /// Gets a value that indicates whether the distances calculated by this calculator have been normalized.
        /// </summary>
        [Browsable(false)]
        public bool IsNormalized
        {
            // No metric path here scales the result to [0, 1], so this value is always false.
            get { return false; }
        }

        /// <summary>
        /// Gets or sets the first one of two molecular systems for calculation of a distance.
        /// </summary>
        [Browsable(false)]
        public IMolecularSystem MolecularSystemA
        {
            get { return molecularSystem[0]; }
            set
            {
                // Null is rejected here, but both systems start out null, so Distance still has to
                // check them.
                if (value == null)
                {
                    throw new ArgumentNullException("MolecularSystemA");
                }

                molecularSystem[0] = value;

                // Keeps the calculator for this side pointing at the new system. It is null when
                // the descriptor type is Torsions.
                if (molecularDescriptor[0] != null)
                {
                    molecularDescriptor[0].MolecularSystem = molecularSystem[0];
                }
            }
        }

        /// <summary>
        /// Gets or sets the second one of two molecular systems for calculation of a distance.
        /// </summary>
        [Browsable(false)]
        public IMolecularSystem MolecularSystemB
        {
            get { return molecularSystem[1]; }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("MolecularSystemB");
                }

                molecularSystem[1] = value;

                // Keeps the second calculator pointing at the new system. It is null when the
                // descriptor type is Torsions.
                if (molecularDescriptor[1] != null)
                {
                    molecularDescriptor[1].MolecularSystem = molecularSystem[1];
                }
            }
        }

        /// <summary>
        /// Gets or sets the increment Δ for shifting the components of a
        /// descriptor-vector v of dimension dim(v) must satisfy: Δ ∈ [0, dim(v)].
        /// </summary>
        /// <remarks>
        /// When Δ = 0, only one distance between two descriptor-vectors is calculated, as otherwise it increases.
        /// </remarks>
        [Category("Distance Calculation"),
        Description("The increment Δ for shifting the components of a descriptor-vector v.")]
        public int ShiftIncrement
        {
            get { return shiftIncrement; }
            set
            {
                // The bound comes from the descriptor values held now, which are from the last
                // calculation. A later calculation that changes the dimension does not check this
                // increment again.
                int dim = molecularDescriptorValues[0].Dimension;

                // Δ equal to dim is accepted. It makes one shift from 0, so it behaves the same as
                // Δ = 0.
                if ((value < 0) || ((dim > 0) && (value > dim)))
                {
                    throw new ArgumentOutOfRangeException("ShiftIncrement",
                        @"The increment Δ for shifting the components of a descriptor-vector v of dimension dim(v) must satisfy condition: Δ ϵ [0, dim(v)]");
                }

                shiftIncrement = value;
            }
        }

        /// <summary>
        /// Gets or sets a value that indicates whether to include a reversal
        /// of the components of descriptor-vectors into distance calculations.
        /// </summary>
        [Description("Defines whether to include a reversal of the components of descriptor-vectors into distance calculations.")]
        [Category("Options")]
        public bool UseDescriptorReversal
        {
            get { return useDescriptorReversal; }
            set { useDescriptorReversal = value; }
        }

        /// <summary>
        /// Gets or sets a value that indicates whether to include a shifting
        /// of the components of descriptor-vectors into distance calculations.
        /// </summary>
        [Category("Options"),
        Description("Defines whether to include a shifting of the components of descriptor-vectors into distance calculations.")]
        public bool UseDescriptorShifting
        {
            get { return useDescriptorShifting; }
            set { useDescriptorShifting = value; }
        }

        /// <summary>
        /// Calculates and returns a measure of distance between the <see cref="MolecularSystemA"/> and <see cref="MolecularSystemB"/>.
        /// </summary>
        protected double CalculateDistance()
        {
            CalculateMolecularDescriptorValues();

            // Torsion-specific distance functions are used only for the Torsions type. Ardf and
            // Usr values are compared with the general metric functions.
            return CalculateDistance(molecularDescriptorValues[0], molecularDescriptorValues[1], metric,
                (molecularDescriptorType == MolecularDescriptorType3D.Torsions),
                useDescriptorReversal, useDescriptorShifting, shiftIncrement);
        }

        /// <summary>
        /// Calculates and returns a measure of distance between two descriptor-vectors.
        /// </summary>
        internal static double CalculateDistance(Vector<double> vA, Vector<double> vB, Metric metric,
            bool valuesAsTorsions, bool useReversal, bool useShifting, int shiftIncrement)
        {
            double distance = 0.0;

            if (useReversal && useShifting)
            {
                // If dim is 0 the loop body never runs, so the method returns the initial 0.0
                // rather than MaxValue.
                double minDist = double.MaxValue;

                Vector<double> vOrig = new Vector<double>(vA.Dimension);

                // Make a backup copy of the vector.

                vOrig.CopyFrom(vA);

                int dim = vOrig.Dimension;

                // A zero increment makes the step equal to the whole dimension, so the loop runs
                // once with shift 0 and gives a plain comparison. For example, dim 12 with
                // increment 3 tries shifts 0, 3, 6 and 9. Max(1, dim) keeps the step positive when
                // dim is 0.
                int step = shiftIncrement > 0 ? shiftIncrement : Math.Max(1, dim);

                for (int shift = 0; shift < dim; shift += step)
                {
                    // Every pass shifts the restored original, so each shift is absolute from the
                    // start of vA and not cumulative. This depends on the restore at the end of
                    // the loop body.
                    vA.Shift(shift);

                    double dist = CalculateDistance(vA, vB, metric, valuesAsTorsions);

                    if (dist < minDist)
                    {
                        minDist = dist;

                        // distance follows minDist so that it holds the smallest value over all
                        // shifts and both orders.
                        distance = minDist;
                    }

                    // The reversal is applied to the already shifted vector, so each pass compares
                    // both the shifted order and its reverse against vB.
                    vA.Reverse();

                    double dist2 = CalculateDistance(vA, vB, metric, valuesAsTorsions);

                    if (dist2 < minDist)
                    {
                        minDist = dist2;

                        distance = minDist;
                    }

                    // vA is the caller's vector and is changed in place by Shift and Reverse.
                    // Restoring it here gives the next pass the original and hands the caller the
                    // vector it passed in.
                    vA.CopyFrom(vOrig); // Restore the vector.
                }
            }
            else if(!useReversal && useShifting)
            {
                // Same search as the branch above, only without the reversed order.
                double minDist = double.MaxValue;

                Vector<double> vOrig = new Vector<double>(vA.Dimension);

                // Make a backup copy of the vector.

                vOrig.CopyFrom(vA);

                int dim = vOrig.Dimension;

                int step = shiftIncrement > 0 ? shiftIncrement : Math.Max(1, dim);

                for (int shift = 0; shift < dim; shift += step)
                {
                    vA.Shift(shift);

                    double dist = CalculateDistance(vA, vB, metric, valuesAsTorsions);

                    if (dist < minDist)
                    {
                        minDist = dist;

                        distance = minDist;
                    }

                    // Without this restore the next Shift would start from an already shifted
                    // vector.
                    vA.CopyFrom(vOrig);
                }
            }
            else if(useReversal && !useShifting)
            {
                Vector<double> vOrig = new Vector<double>(vA.Dimension);

                // Make a backup copy of the vector.

                vOrig.CopyFrom(vA);

                // The distance for the original order is taken before the reversal changes vA in
                // place.
                double dist = CalculateDistance(vA, vB, metric, valuesAsTorsions);

                vA.Reverse();

                double dist2 = CalculateDistance(vA, vB, metric, valuesAsTorsions);

                distance = Math.Min(dist, dist2);

                // Puts vA back in its original order so the caller's descriptor values are left as
                // they were.
                vA.CopyFrom(vOrig);
            }
            else
            {
                // With neither option set, the vectors are compared only as they are, in one call.
                distance = CalculateDistance(vA, vB, metric, valuesAsTorsions);
            }

            return distance;
        }

        /// <summary>
        /// Calculates and returns a measure of distance between two descriptor-vectors.
        /// </summary>
        internal static double CalculateDistance(Vector<double> vA, Vector<double> vB,
            Metric metric, bool valuesAsTorsions)
        {
            double distance = 0.0;

            // A metric without a case here leaves the distance at 0.0.
            switch (metric)
            {
                case Metric.Manhattan:
                    if (valuesAsTorsions)
                    {
                        distance =
                            ChemicalDistanceFunctions.CalculateTorsionalManhattanDistance(vA, vB, false);
                    }
                    else
                    {
                        distance =
                            Mathematics.DistanceFunctions.CalculateDistance(Metric.Manhattan, vA, vB);
                    }
                    break;

                case Metric.ManhattanMean:
                    if (valuesAsTorsions)
                    {
                        distance =
                            ChemicalDistanceFunctions.CalculateTorsionalManhattanDistance(vA, vB, true);
                    }
                    else
                    {
                        distance =
                            Mathematics.DistanceFunctions.CalculateDistance(Metric.ManhattanMean, vA, vB);
                    }
                    break;

                case Metric.Euclidean:
                    if (valuesAsTorsions)
                    {
                        distance =
                            ChemicalDistanceFunctions.CalculateTorsionalEuclideanDistance(vA, vB, false);
                    }
                    else
                    {
                        distance =
                            Mathematics.DistanceFunctions.CalculateDistance(Metric.Euclidean, vA, vB);
                    }
                    break;

                case Metric.EuclideanRms:
                    if (valuesAsTorsions)
                    {
                        distance =
                            ChemicalDistanceFunctions.CalculateTorsionalEuclideanDistance(vA, vB, true);
                    }
                    else
                    {
                        distance =
                            Mathematics.DistanceFunctions.CalculateDistance(Metric.EuclideanRms, vA, vB);
                    }
                    break;
            }

            return distance;
        }

        /// <summary>
        /// Calculates the molecular descriptor values.
        /// </summary>
        private void CalculateMolecularDescriptorValues()
        {
            // Torsions are read straight from the molecular systems. The descriptor calculators
            // are null for this type and are not used here.
            if (molecularDescriptorType == MolecularDescriptorType3D.Torsions)
            {
                molecularSystem[0].GetBondTorsionValues(molecularDescriptorValues[0], true);

                molecularSystem[1].GetBondTorsionValues(molecularDescriptorValues[1], true);
            }
            else
            {
                // Both calculators are run before either result is copied into the value vectors.
                molecularDescriptor[0].Calculate();

                molecularDescriptor[1].Calculate();

                molecularDescriptor[0].GetResult(molecularDescriptorValues[0]);

                molecularDescriptor[1].GetResult(molecularDescriptorValues[1]);
            }
        }

        /// <summary>
        /// Creates the molecular descriptor specified by <see cref="MolecularDescriptorType"/>.
        /// </summary>
        private void CreateMolecularDescriptors()
        {
            switch (molecularDescriptorType)
            {
                case MolecularDescriptorType3D.Torsions:
                    // Torsions need no calculator. Null entries tell the system setters to skip
                    // wiring a descriptor.
                    molecularDescriptor = new MolecularCalculator<double>[] { null, null };
                    break;

                case MolecularDescriptorType3D.Ardf:
                    molecularDescriptor = new MolecularCalculator<double>[] { new ArdfDescriptor(), new ArdfDescriptor() };
                    break;

                case MolecularDescriptorType3D.Usr:
                    molecularDescriptor = new MolecularCalculator<double>[] { new UsrShapeDescriptor(), new UsrShapeDescriptor() };
                    break;
            }

            // New calculators get each system that is already set. The MolecularSystemA and
            // MolecularSystemB setters attach systems that are assigned later.
            if (molecularDescriptor[0] != null && molecularDescriptor[1] !=  null)
            {
                if (molecularSystem[0] != null)
                {
                    molecularDescriptor[0].MolecularSystem = molecularSystem[0];
                }

                if (molecularSystem[1] != null)
                {
                    molecularDescriptor[1].MolecularSystem = molecularSystem[1];
                }
            }
        }
    }
}
