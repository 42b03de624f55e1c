using System;
using System.Collections.Generic;
using System.Diagnostics;       // Needed for conditional compiling statements (e.g. Debug.Assert... )
using Base;
using static Chemistry.PeriodicTable;
using Space3D;
using Mathematics;
using MathExt = Mathematics.MathExt;
using Evolution;
using Chem = Chemistry;

namespace Chemistry
{
    /// <summary>
    /// This class implements a molecular descriptor based on orientated shape vectors. It aggregates geometric and atomic parameters of the shape vectors by their statistical moments.
    /// </summary>
    public class DpsmMolecularDescriptor : PxnMolecularDescriptor3D
    {
        #region Static stuff
        /// <summary>
        /// Gets the number of available parameter sets.
        /// </summary>
        [System.ComponentModel.Browsable( false )]
        public static int CountParamSets
        {
            // Must match the number of cases handled by GetParamSetName and EnableParamSet;
            // indices 0 to 2 are valid.
            get {
                return 3;
            }
        }

        /// <summary>
        /// Gets the name of the parameter set at a given index.
        /// </summary>
        /// <param name="index">index</param>
        /// <returns>name</returns>
        public static string GetParamSetName( int index )
        {
            // Valid indices are 0 to CountParamSets - 1; any other index throws rather than
            // returning an empty name.
            switch( index ) {
                case 0: return "Geometric";
                case 1: return "Basic";
                case 2: return "PPI";

                default: throw new OperationFailedException( "Invalid index", "DpsmMolecularDescriptorA.GetParamSetName" );
            }
        }

        /// <summary>
        /// Sets the switches and weightings of the parameter set at a given index.
        /// </summary>
        /// <param name="index">index</param>
        public void EnableParamSet( int index )
        {
            // Each preset overwrites every weighting and the hetero mass switch, so no setting
            // from a previous preset or a manual edit survives.
            switch( index ) {
                // Geometric preset: only length, width, height and orientation contribute; every
                // atom type term is zeroed.
                case 0:
                    this.UseHeteroMasses = false;
                    this.WeightingP1 = 0;
                    this.WeightingP2 = 0;
                    this.WeightingP3 = 0;
                    this.WeightingLength = 1;
                    this.WeightingWidth = 1;
                    this.WeightingHeight = 1;
                    this.WeightingOrientation = 1;
                    this.WeightingVolume = 0;
                    this.WeightingPiElectrons = 0;
                    this.WeightingBranches = 0;
                    this.WeightingNitrogens = 0;
                    this.WeightingChalcogens = 0;
                    this.WeightingHalogens = 0;
                    break;

                // Basic preset: geometry plus pi electron, nitrogen, chalcogen and halogen terms,
                // with width, pi electrons and halogens weighted double.
                case 1:
                    this.UseHeteroMasses = false;
                    this.WeightingP1 = 0;
                    this.WeightingP2 = 0;
                    this.WeightingP3 = 0;
                    this.WeightingLength = 1;
                    this.WeightingWidth = 2;
                    this.WeightingHeight = 1;
                    this.WeightingOrientation = 1;
                    this.WeightingVolume = 0;
                    this.WeightingPiElectrons = 2;
                    this.WeightingBranches = 0;
                    this.WeightingNitrogens = 1;
                    this.WeightingChalcogens = 1;
                    this.WeightingHalogens = 2;
                    break;

                // PPI preset: weights heteroatoms by mass, switches height off and strongly
                // emphasises width, volume and pi electrons.
                case 2:
                    this.UseHeteroMasses = true;
                    this.WeightingP1 = 0;
                    this.WeightingP2 = 1;
                    // Goes through the property setter, so it must stay non-negative like every
                    // other weighting.
                    this.WeightingP3 = 0.1;
                    this.WeightingLength = 1;
                    this.WeightingWidth = 15;
                    this.WeightingHeight = 0;
                    this.WeightingOrientation = 1;
                    this.WeightingVolume = 5;
                    this.WeightingPiElectrons = 10;
                    this.WeightingBranches = 0;
                    this.WeightingNitrogens = 1;
                    this.WeightingChalcogens = 1;
                    this.WeightingHalogens = 1;
                    break;

                default: throw new OperationFailedException( "Invalid index", "DpsmMolecularDescriptorA.EnableParamSet" );
            }
        }
        #endregion

        #region Export enumeration
#pragma warning disable 1591        // Disable warning CS1591: Missing XML comment for publicly visible type or member ...

        /// <summary>
        /// Identifies the shape vector parameters
        /// </summary>
        public enum ShapeVectorParameters : int
        {
            /// <summary>
            /// Members are used as array indices into the weightings, so their order must match the
            /// weightings initializer and the moment blocks written by GetResult.
            /// </summary>
            P1,
            P2,
            P3,
            Length,
            Width,
            Height,
            Orientation,
            Volume,
            PiElectrons,
            Branches,
            Nitrogens,
            Chalcogens,
            Halogens
        }
#pragma warning restore 1591
        #endregion

        #region Construction and Disposal
        private bool useHeteroMasses = false;
        /// <summary>
        /// Index i holds the weighting of ShapeVectorParameters member i; all 13 entries must stay
        /// present and ordered, because GetResult and CopySettingsFrom use fixed indices 0 to 12.
        /// </summary>
        private double[] weightings = new double[] {
            0,      // P1:          Number of shape vectors
            0,      // P2:          Number of atoms in shape vectors
            0,      // P3:          Sum of shape vector lengths
            1,      // Length:      Length of shape vector
            1,      // Width:       Diameter of circle section at intersection with xy-plane
            1,      // Height:      Average distance of atomic centers from xy-plane
            1,      // Orientation: Ensemble of shape vector angles
            0,      // Volume:      Describes atomic volume along shape vector
            0,      // PiElectrons: Describes distribution of pi electrons
            0,      // Branches:    Describes distribution of branching atoms (have at least 3 neighbours)
            0,      // Nitrogens:   Describes distribution of nitrogen atoms
            0,      // Chalcogens:  Describes distribution of oxygen and sulfur atoms
            0       // Halogens:    Describes distribution of halogen atoms
        };

        /// <summary>
        /// Creates a new instance of the molecular descriptor.
        /// </summary>
        public DpsmMolecularDescriptor()
        {
        }

        /// <summary>
        /// Creates a new instance of the molecular descriptor.
        /// </summary>
        public override IChemicalCalculator<double> CreateNew()
        {
            return new DpsmMolecularDescriptor();
        }
        #endregion

        #region Descriptor interface (most are handled by the base class)
        /// <summary>
        /// Displays the name of the molecular descriptor.
        /// </summary>
        [System.ComponentModel.Description("The name of the descriptor.")]
        [System.ComponentModel.Category("General")]
        public override string Name
        {
            get {
                return "Molecular Shape Descriptor (DPSM)";
            }
        }
        #endregion

        #region Switches
        /// <summary>
        /// Determines whether to use masses of hetero atoms instead of their numbers.
        /// </summary>
        [
        System.ComponentModel.Description( "Indicates whether to use masses of hetero atoms instead of their number." ),
        System.ComponentModel.Category( "Switches" )
        ]
        public bool UseHeteroMasses
        {
            get {
                return this.useHeteroMasses;
            }

            set {
                this.useHeteroMasses = value;
            }
        }
        #endregion

        #region Weightings
        /// <summary>
        /// Gets/sets the weighting for the shape vector parameter P1.
        /// </summary>
        [
        System.ComponentModel.Description( "The weighting for shape vector parameter P1." ),
        System.ComponentModel.Category( "Weightings" )
        ]
        public double WeightingP1
        {
            get {
                return this.GetWeighting( ShapeVectorParameters.P1 );
            }

            set {
                this.SetWeighting( ShapeVectorParameters.P1, value );
            }
        }

        /// <summary>
        /// Gets/sets the weighting for the shape vector parameter P2.
        /// </summary>
        [
        System.ComponentModel.Description( "The weighting for shape vector parameter P2." ),
        System.ComponentModel.Category( "Weightings" )
        ]
        public double WeightingP2
        {
            get {
                return this.GetWeighting( ShapeVectorParameters.P2 );
            }

            set {
                this.SetWeighting( ShapeVectorParameters.P2, value );
            }
        }

        /// <summary>
        /// Gets/sets the weighting for the shape vector parameter P3.
        /// </summary>
        [
        System.ComponentModel.Description( "The weighting for shape vector parameter P3." ),
        System.ComponentModel.Category( "Weightings" )
        ]
        public double WeightingP3
        {
            get {
                return this.GetWeighting( ShapeVectorParameters.P3 );
            }

            set {
                this.SetWeighting( ShapeVectorParameters.P3, value );
            }
        }

        /// <summary>
        /// Gets/sets the weighting for the shape vector parameter Length.
        /// </summary>
        [
        System.ComponentModel.Category( "Weightings" ),
        System.ComponentModel.Description( "The weighting for shape vector length." )
        ]
        public double WeightingLength
        {
            get {
                return this.GetWeighting( ShapeVectorParameters.Length );
            }

            set {
                this.SetWeighting( ShapeVectorParameters.Length, value );
            }
        }

        /// <summary>
        /// Gets/sets the weighting for the shape vector parameter Width.
        /// </summary>
        [
        System.ComponentModel.Description( "The weighting for shape vector width." ),
        System.ComponentModel.Category( "Weightings" )
        ]
        public double WeightingWidth
        {
            get {
                return this.GetWeighting( ShapeVectorParameters.Width );
            }

            set {
                this.SetWeighting( ShapeVectorParameters.Width, value );
            }
        }

        /// <summary>
        /// Gets/sets the weighting for the shape vector parameter Height.
        /// </summary>
        [
        System.ComponentModel.Category( "Weightings" ),
        System.ComponentModel.Description( "The weighting for shape vector height." )
        ]
        public double WeightingHeight
        {
            get {
                return this.GetWeighting( ShapeVectorParameters.Height );
            }

            set {
                this.SetWeighting( ShapeVectorParameters.Height, value );
            }
        }

        /// <summary>
        /// Gets/sets the weighting for the shape vector parameter Orientation.
        /// </summary>
        [
        System.ComponentModel.Category( "Weightings" ),
        System.ComponentModel.Description( "The weighting for shape vector orientation." )
        ]
        public double WeightingOrientation
        {
            get {
                return this.GetWeighting( ShapeVectorParameters.Orientation );
            }

            set {
                this.SetWeighting( ShapeVectorParameters.Orientation, value );
            }
        }

        /// <summary>
        /// Gets/sets the weighting for the shape vector parameter Volume.
        /// </summary>
        [
        System.ComponentModel.Description( "The weighting for shape vector volume." ),
        System.ComponentModel.Category( "Weightings" )
        ]
        public double WeightingVolume
        {
            get {
                return this.GetWeighting( ShapeVectorParameters.Volume );
            }

            set {
                this.SetWeighting( ShapeVectorParameters.Volume, value );
            }
        }

        /// <summary>
        /// Gets/sets the weighting for the shape vector parameter PiElectrons.
        /// </summary>
        [
        System.ComponentModel.Category( "Weightings" ),
        System.ComponentModel.Description( "The weighting for shape vector pi electrons." )
        ]
        public double WeightingPiElectrons
        {
            get {
                return this.GetWeighting( ShapeVectorParameters.PiElectrons );
            }

            set {
                this.SetWeighting( ShapeVectorParameters.PiElectrons, value );
            }
        }

        /// <summary>
        /// Gets/sets the weighting for the shape vector parameter Branches.
        /// </summary>
        [
        System.ComponentModel.Category( "Weightings" ),
        System.ComponentModel.Description( "The weighting for shape vector branches." )
        ]
        public double WeightingBranches
        {
            get {
                return this.GetWeighting( ShapeVectorParameters.Branches );
            }

            set {
                this.SetWeighting( ShapeVectorParameters.Branches, value );
            }
        }

        /// <summary>
        /// Gets/sets the weighting for the shape vector parameter Nitrogens.
        /// </summary>
        [
        System.ComponentModel.Category( "Weightings" ),
        System.ComponentModel.Description( "The weighting for shape vector nitrogens." )
        ]
        public double WeightingNitrogens
        {
            get {
                return this.GetWeighting( ShapeVectorParameters.Nitrogens );
            }

            set {
                this.SetWeighting( ShapeVectorParameters.Nitrogens, value );
            }
        }

        /// <summary>
        /// Gets/sets the weighting for the shape vector parameter Chalcogens.
        /// </summary>
        [
        System.ComponentModel.Category( "Weightings" ),
        System.ComponentModel.Description( "The weighting for shape vector chalcogens." )
        ]
        public double WeightingChalcogens
        {
            get {
                return this.GetWeighting( ShapeVectorParameters.Chalcogens );
            }

            set {
                this.SetWeighting( ShapeVectorParameters.Chalcogens, value );
            }
        }

        /// <summary>
        /// Gets/sets the weighting for the shape vector parameter Halogens.
        /// </summary>
        [
        System.ComponentModel.Category( "Weightings" ),
        System.ComponentModel.Description( "The weighting for shape vector halogens." )
        ]
        public double WeightingHalogens
        {
            get {
                return this.GetWeighting( ShapeVectorParameters.Halogens );
            }

            set {
                this.SetWeighting( ShapeVectorParameters.Halogens, value );
            }
        }

        internal double GetWeighting( ShapeVectorParameters parameter )
        {
            // No bounds check here; an enum value outside 0 to 12 would throw
            // IndexOutOfRangeException from the array access.
            return this.weightings[ ( int ) parameter ];
        }

        internal void SetWeighting( ShapeVectorParameters parameter, double value )
        {
            // Negative weightings are rejected; zero is allowed and makes GetResult skip computing
            // that parameter.
            if( value < 0 )
                throw new ArgumentOutOfRangeException( "value", "A weighting factor must satisfy condition: f ≥ 0.0" );

            this.weightings[ ( int ) parameter ] = value;
        }
        #endregion

        #region Other operator support methods
        /// <summary>
        /// Copies the switches and weightings of another dpsm descriptor.
        /// </summary>
        /// <param name="other">another dpsm descriptor</param>
		public void CopySettingsFrom( DpsmMolecularDescriptor other )
        {
            if( other == null )
                throw new ArgumentNullException( "other" );

            // Copies values element by element into this instance's own array, so later changes to
            // the other descriptor do not affect this one.
            this.useHeteroMasses = other.useHeteroMasses;

            // Indices 0 to 12 cover every ShapeVectorParameters member; a new enum member needs a
            // new line here.
            this.weightings[ 0 ] = other.weightings[ 0 ];
            this.weightings[ 1 ] = other.weightings[ 1 ];
            this.weightings[ 2 ] = other.weightings[ 2 ];
            this.weightings[ 3 ] = other.weightings[ 3 ];
            this.weightings[ 4 ] = other.weightings[ 4 ];
            this.weightings[ 5 ] = other.weightings[ 5 ];
            this.weightings[ 6 ] = other.weightings[ 6 ];
            this.weightings[ 7 ] = other.weightings[ 7 ];
            this.weightings[ 8 ] = other.weightings[ 8 ];
            this.weightings[ 9 ] = other.weightings[ 9 ];
            this.weightings[ 10 ] = other.weightings[ 10 ];
            this.weightings[ 11 ] = other.weightings[ 11 ];
            this.weightings[ 12 ] = other.weightings[ 12 ];
        }
        #endregion

        #region IChemicalCalculator<double> interface
        /// <summary>
        /// Returns the fixed dimension of the data vector.
        /// </summary>
        protected override int VectorDimension
        {
            get {
                // 3 scalars plus 10 parameters times 3 moments: 3 + 30 = 33, matching the 33
                // writes to x in GetResult.
                return 33;  // 10 parameters * 3 statistical measures + #vectors + #atoms + sum of lengths
            }
        }

        /// <summary>
        /// Calculates additional shape vector parameters
        /// </summary>
        protected override void CalcShapeVectorParameters()
        {
            // Length here is the base vector length plus the van der Waals radius of the base
            // atom, so it reaches the atom's outer surface.
            for( int i = 0; i < this.shapeVectors.Count; i++ )
                this.shapeVectors[ i ].Length = this.shapeVectors[ i ].BaseVector.Length + this.shapeVectors[ i ].BaseAtom.VanDerWaalsRadius;
        }

        /// <summary>
        /// Calculates 33 shape vector parameters (orientated shape vectors).
        /// </summary>
        public override void GetResult( Vector<double> x )
        {
            // Checks x against VectorDimension before the fixed 33 writes below.
            EnsureVectorDimension( x );

            int nV = this.shapeVectors.Count;
            // A parameter whose weighting is zero is left at 0 and not computed, since its moments
            // would be multiplied by zero anyway; length has no such switch because it is always
            // measured.
            bool bUseW = ( this.weightings[ 4 ] != 0 );
            bool bUseH = ( this.weightings[ 5 ] != 0 );
            bool bUseOr = ( this.weightings[ 6 ] != 0 );
            bool bUseVol = ( this.weightings[ 7 ] != 0 );
            bool bUsePie = ( this.weightings[ 8 ] != 0 );
            bool bUseBr = ( this.weightings[ 9 ] != 0 );
            bool bUseN = ( this.weightings[ 10 ] != 0 );
            bool bUseCh = ( this.weightings[ 11 ] != 0 );
            bool bUseX = ( this.weightings[ 12 ] != 0 );

            double[] L = new double[ nV ];      // Length
            double[] W = new double[ nV ];      // Width
            double[] H = new double[ nV ];      // Height
            double[] Or = new double[ nV ];     // Orientation
            double[] Vol = new double[ nV ];    // Volume contributions
            double[] Pie = new double[ nV ];    // Pi electron contributions
            double[] Br = new double[ nV ];     // Branching atom contributions
            double[] N = new double[ nV ];      // Nitrogen atom contributions
            double[] Ch = new double[ nV ];     // Chalcogen atom contributions
            double[] X = new double[ nV ];      // Halogen atom contributions

            double sumA = 0;    // sum of atoms connected through shape vectors
            double sumLen = 0;  // sum of shacpe vector lengths

            int nv = 0;
            while( nv < nV ) {
                // This uses the base vector length, not the van der Waals extended Length set in
                // CalcShapeVectorParameters; every quotient below divides by it, so a zero length
                // base vector yields infinity or NaN.
                double len = this.shapeVectors[ nv ].BaseVector.Length;
                L[ nv ] = len;
                // Width and height are divided by length so they describe shape proportions; e.g.
                // width 3 on a vector of length 6 gives 0.5.
                W[ nv ] = bUseW ? this.CalcShapeVectorWidth( this.shapeVectors[ nv ] ) / len : 0;
                H[ nv ] = bUseH ? this.CalcShapeVectorHeight( this.shapeVectors[ nv ] ) / len : 0;

                if( bUseOr ) {
                    double sumAngle = 0;
                    int ov = 0;
                    // Sums angles to all other vectors, giving n - 1 terms per vector; this is
                    // O(n²) in the number of shape vectors.
                    while( ov < nV ) {
                        if( nv != ov ) {
                            sumAngle += this.shapeVectors[ nv ].BaseVector.GetInternalAngle( this.shapeVectors[ ov ].BaseVector );
                        }
                        ov++;
                    }
                    // With a single shape vector the sum is empty, so the orientation becomes 0.
                    Or[ nv ] = sumAngle;
                } else
                    Or[ nv ] = 0;

                // Volume is divided by the cube of the length, giving a dimensionless ratio; e.g.
                // volume 54 on a length of 3 gives 2.
                Vol[ nv ] = bUseVol ? this.shapeVectors[ nv ].CalcSumAtomicVolumes( false ) / ( len * len * len ) : 0;
                Pie[ nv ] = bUsePie ? this.shapeVectors[ nv ].CalcSumPiElectrons( false ) / len : 0;
                Br[ nv ] = bUseBr ? this.shapeVectors[ nv ].CalcSumBranches( false ) / len : 0;

                // The switch picks between atomic mass sums and atom counts for the hetero groups
                // VIIA, VIA and VA; in both cases the result is divided by the length.
                if( this.useHeteroMasses ) {
                    X[ nv ] = bUseX ? this.shapeVectors[ nv ].CalcSumMasses( Group.VIIA, false ) / len : 0;
                    Ch[ nv ] = bUseCh ? this.shapeVectors[ nv ].CalcSumMasses( Group.VIA, false ) / len : 0;
                    N[ nv ] = bUseN ? this.shapeVectors[ nv ].CalcSumMasses( Group.VA, false ) / len : 0;
                } else {
                    X[ nv ] = bUseX ? this.shapeVectors[ nv ].CalcSumAtomsInGroup( Group.VIIA ) / len : 0;
                    Ch[ nv ] = bUseCh ? this.shapeVectors[ nv ].CalcSumAtomsInGroup( Group.VIA ) / len : 0;
                    N[ nv ] = bUseN ? this.shapeVectors[ nv ].CalcSumAtomsInGroup( Group.VA ) / len : 0;
                }

                sumA += this.shapeVectors[ nv ].CountAtoms;
                sumLen += len;
                nv++;
            }

            double w = 0;                   // Parameter weighting
            double M1 = 0, M2 = 0, M3 = 0;  // Mean, 2nd and 3rd Moments

            int k = 0;      // x array index

            // The first three entries carry no moments; with the default weightings of 0 they
            // always come out as 0.
            x[ k++ ] = this.weightings[ 0 ] * nV;
            x[ k++ ] = this.weightings[ 1 ] * sumA;
            x[ k++ ] = this.weightings[ 2 ] * sumLen;

            // Aggregate length of shape vectors
            w = this.weightings[ 3 ];
            // M1, M2 and M3 are reused for every block; each call overwrites all three before they
            // are read.
            Statistics.CalcCentralMoments( L, ref M1, ref M2, ref M3 );
            // Each block writes mean, 2nd and 3rd central moment in that fixed order, so the
            // positions in x depend on the ShapeVectorParameters order.
            x[ k++ ] = w * M1;  // Mean
            x[ k++ ] = w * M2;  // 2nd moment
            x[ k++ ] = w * M3;  // 3rd moment

            // Aggregate widths of shape vectors
            w = this.weightings[ 4 ];
            // Disabled parameters have all-zero arrays here, and their weighting of 0 zeroes the
            // entries again.
            Statistics.CalcCentralMoments( W, ref M1, ref M2, ref M3 );
            x[ k++ ] = w * M1;  // Mean
            x[ k++ ] = w * M2;  // 2nd moment
            x[ k++ ] = w * M3;  // 3rd moment

            // Aggregate heights of shape vectors
            w = this.weightings[ 5 ];
            Statistics.CalcCentralMoments( H, ref M1, ref M2, ref M3 );
            x[ k++ ] = w * M1;  // Mean
            x[ k++ ] = w * M2;  // 2nd moment
            x[ k++ ] = w * M3;  // 3rd moment

            // Aggregate angles of shape vector to its neighbors
            w = this.weightings[ 6 ];
            Statistics.CalcCentralMoments( Or, ref M1, ref M2, ref M3 );
            x[ k++ ] = w * M1;  // Mean
            x[ k++ ] = w * M2;  // 2nd moment
            x[ k++ ] = w * M3;  // 3rd moment

            // Volume contributions
            w = this.weightings[ 7 ];
            Statistics.CalcCentralMoments( Vol, ref M1, ref M2, ref M3 );
            x[ k++ ] = w * M1;  // Mean
            x[ k++ ] = w * M2;  // 2nd moment
            x[ k++ ] = w * M3;  // 3rd moment

            // Pi electron contributions
            w = this.weightings[ 8 ];
            Statistics.CalcCentralMoments( Pie, ref M1, ref M2, ref M3 );
            x[ k++ ] = w * M1;  // Mean
            x[ k++ ] = w * M2;  // 2nd moment
            x[ k++ ] = w * M3;  // 3rd moment

            // Branching atoms contributions
            w = this.weightings[ 9 ];
            Statistics.CalcCentralMoments( Br, ref M1, ref M2, ref M3 );
            x[ k++ ] = w * M1;  // Mean
            x[ k++ ] = w * M2;  // 2nd moment
            x[ k++ ] = w * M3;  // 3rd moment

            // Nitrogen atom contributions
            w = this.weightings[ 10 ];
            Statistics.CalcCentralMoments( N, ref M1, ref M2, ref M3 );
            x[ k++ ] = w * M1;  // Mean
            x[ k++ ] = w * M2;  // 2nd moment
            x[ k++ ] = w * M3;  // 3rd moment

            // Chalcogen atom contributions
            w = this.weightings[ 11 ];
            Statistics.CalcCentralMoments( Ch, ref M1, ref M2, ref M3 );
            x[ k++ ] = w * M1;  // Mean
            x[ k++ ] = w * M2;  // 2nd moment
            x[ k++ ] = w * M3;  // 3rd moment

            // Halogen atom contributions
            w = this.weightings[ 12 ];
            Statistics.CalcCentralMoments( X, ref M1, ref M2, ref M3 );
            x[ k++ ] = w * M1;  // Mean
            x[ k++ ] = w * M2;  // 2nd moment
            x[ k++ ] = w * M3;  // 3rd moment
        }

        /// <summary>
        /// Gets all shape vector pairs on the basis of all shape vectors.
        /// </summary>
        /// <param name="shapeVectorPairs">the result shape vector pairs</param>
        /// <param name="full">true for full mapping, false for half mapping</param>
        public void GetShapeVectorPairs( IList<ShapeVectorPair> shapeVectorPairs, bool full )
        {
            // Pairs are appended to the caller's list; it is not cleared first.
            if( shapeVectorPairs == null )
                throw new ArgumentNullException( "shapeVectorPairs" );

            int n = this.shapeVectors.Count;
            // Full mapping yields n·(n-1) ordered pairs, both (i,j) and (j,i); half mapping yields
            // n·(n-1)/2 pairs with i < j. Fewer than 2 vectors give no pairs.
            if( full ) {
                for( int i = 0; i < n; i++ ) {
                    ShapeVector3D sv1 = this.shapeVectors[ i ];
                    for( int j = 0; j < n; j++ ) {
                        if( i != j ) {
                            ShapeVector3D sv2 = this.shapeVectors[ j ];
                            shapeVectorPairs.Add( new ShapeVectorPair( sv1, sv2 ) );
                        }
                    }
                }
            } else {
                for( int i = 0; i < ( n - 1 ); i++ ) {
                    ShapeVector3D sv1 = this.shapeVectors[ i ];
                    for( int j = i + 1; j < n; j++ ) {
                        ShapeVector3D sv2 = this.shapeVectors[ j ];
                        shapeVectorPairs.Add( new ShapeVectorPair( sv1, sv2 ) );
                    }
                }
            }
        }

        /// <summary>
        /// Orientates the shape vectors of this DPSM calculator so that one vector points in the direction of the positive x-axis, the other is in the xy-plane with positive y-coordinates.
        /// </summary>
        /// <param name="svOnX">the shape vector to be rotated into the direction of the positive x-axis</param>
        /// <param name="svInXY">the shape vector to be rotated into a position so that it lies in the xy-plane</param>
        public void Orientate( ShapeVector3D svOnX, ShapeVector3D svInXY )
        {
            if( svOnX == null )
                throw new ArgumentNullException( "svOnX" );

            if( svInXY == null )
                throw new ArgumentNullException( "svInXY" );

            // Resets the centre to the origin before the coordinate system is built from it.
            this.center.Set( Vector3D.Null );
            var rcs = new CartesianSystem3D();
            // The x-axis goes along svOnX and the xy-plane is set by svInXY; the two base vectors
            // must not be parallel for the plane to be defined.
            rcs.SetupFromXYPlane( svInXY.BaseVector, this.center, svOnX.BaseVector );
            rcs.CalcTransformMatrix( CartesianSystem3D.World );

            // Transforms the base vectors in place, so this descriptor's geometry changes after
            // every call; GetResult and later comparisons see the rotated vectors.
            for( int i = 0; i < this.shapeVectors.Count; i++ )
                rcs.Transform( this.shapeVectors[ i ].BaseVector );
        }

        /// <summary>
        /// Returns null only when shapeVectorsB is empty; ties keep the first candidate because the
        /// comparison is strict.
        /// </summary>
        private static ShapeVector3D FindClosestShapeVector( ShapeVector3D svA, List<ShapeVector3D> shapeVectorsB )
        {
            ShapeVector3D closest = null;
            bool bUseAngle = false;
            // With bUseAngle fixed to false, the closest vector is picked by Euclidean distance
            // between base vectors.
            if( bUseAngle ) {
                double minAngle = Double.MaxValue;
                for( int i = 0; i < shapeVectorsB.Count; i++ ) {
                    ShapeVector3D svB = shapeVectorsB[ i ];
                    double angle = svA.BaseVector.GetInternalAngle( svB.BaseVector );
                    if( angle < minAngle ) {
                        minAngle = angle;
                        closest = svB;
                    }
                }
            } else {
                double minDist = Double.MaxValue;
                for( int i = 0; i < shapeVectorsB.Count; i++ ) {
                    ShapeVector3D svB = shapeVectorsB[ i ];
                    double dist = Vector3D.CalcDistance( svA.BaseVector, svB.BaseVector );
                    if( dist < minDist ) {
                        minDist = dist;
                        closest = svB;
                    }
                }
            }

            return closest;
        }

        /// <summary>
        /// Calculates a mapping of shape vectors between the shape vector lists of two dpsm descriptors
        /// </summary>
        /// <param name="dpsmA">molecular shape descriptor A</param>
        /// <param name="dpsmB">molecular shape descriptor B</param>
        /// <returns>shape vector mapping</returns>
        public static IList<ShapeVectorPair> MapShapeVectors( DpsmMolecularDescriptor dpsmA, DpsmMolecularDescriptor dpsmB )
        {
            if( dpsmA == null )
                throw new ArgumentNullException( "dpsmA" );

            if( dpsmB == null )
                throw new ArgumentNullException( "dpsmB" );

            List<ShapeVectorPair> shapeVectorMapping = null;

            int nA = dpsmA.shapeVectors.Count;
            int nB = dpsmB.shapeVectors.Count;
            // Copies B's vectors so that each one is matched at most once; matched vectors are
            // removed from the working list, not from dpsmB.
            var remainingShapeVectorsB = new List<ShapeVector3D>( nB );
            for( int i = 0; i < nB; i++ )
                remainingShapeVectorsB.Add( dpsmB.shapeVectors[ i ] );

            // Greedy matching in A's order: each A vector takes the nearest remaining B vector, so
            // the result depends on the order of A's vectors.
            if( nA == nB ) {
                shapeVectorMapping = new List<ShapeVectorPair>( nA );
                for( int i = 0; i < nA; i++ ) {
                    ShapeVector3D svA = dpsmA.shapeVectors[ i ];
                    ShapeVector3D svB = FindClosestShapeVector( svA, remainingShapeVectorsB );
                    Debug.Assert( svB != null, "DpsmMolecularDescriptorA.MapShapeVectors: Mapping failed in branch (nA == nB)" );
                    remainingShapeVectorsB.Remove( svB );
                    var mapping = new ShapeVectorPair( svA, svB );
                    shapeVectorMapping.Add( mapping );
                }
            }

            if( nA > nB ) {
                shapeVectorMapping = new List<ShapeVectorPair>( nA );
                for( int i = 0; i < nB; i++ ) {
                    ShapeVector3D svA = dpsmA.shapeVectors[ i ];
                    ShapeVector3D svB = FindClosestShapeVector( svA, remainingShapeVectorsB );
                    Debug.Assert( svB != null, "DpsmMolecularDescriptorA.MapShapeVectors: Mapping failed in branch (nA > nB)" );
                    remainingShapeVectorsB.Remove( svB );
                    var mapping = new ShapeVectorPair( svA, svB );
                    shapeVectorMapping.Add( mapping );
                }

                // Surplus A vectors are paired with null; CalcDistance treats a null side as the
                // zero vector.
                for( int i = nB; i < nA; i++ ) {
                    ShapeVector3D svA = dpsmA.shapeVectors[ i ];
                    var mapping = new ShapeVectorPair( svA, null );
                    shapeVectorMapping.Add( mapping );
                }
            }

            if( nA < nB ) {
                shapeVectorMapping = new List<ShapeVectorPair>( nB );
                for( int i = 0; i < nA; i++ ) {
                    ShapeVector3D svA = dpsmA.shapeVectors[ i ];
                    ShapeVector3D svB = FindClosestShapeVector( svA, remainingShapeVectorsB );
                    Debug.Assert( svB != null, "DpsmMolecularDescriptorA.MapShapeVectors: Mapping failed in branch (nA < nB)" );
                    remainingShapeVectorsB.Remove( svB );
                    var mapping = new ShapeVectorPair( svA, svB );
                    shapeVectorMapping.Add( mapping );
                }

                // Surplus B vectors are those left unmatched, paired with null on the A side.
                for( int i = 0; i < remainingShapeVectorsB.Count; i++ ) {
                    var mapping = new ShapeVectorPair( null, remainingShapeVectorsB[ i ] );
                    shapeVectorMapping.Add( mapping );
                }
            }

            // Exactly one of the three branches runs, so the result is never null; it holds
            // max(nA, nB) pairs.
            return shapeVectorMapping;
        }

        /// <summary>
        /// Calculates the distance of a given mapping of shape vector pairs.
        /// </summary>
        /// <param name="shapeVectorMapping">a shape vector mapping</param>
        /// <returns>the distance of the shape vector mapping</returns>
        private static double CalcDistance( IList<ShapeVectorPair> shapeVectorMapping )
        {
            double d = 0;
            var sv1 = new Vector<double>( 4 );
            var sv2 = new Vector<double>( 4 );
            // Each pair adds the Euclidean distance between its base vectors; a null side counts
            // as the origin, so an unmatched vector adds its own length. E.g. (3,4,0) against null
            // adds 5.
            for( int i = 0; i < shapeVectorMapping.Count; i++ ) {
                ShapeVector3D sv1a = shapeVectorMapping[ i ].ItemA;
                ShapeVector3D sv2a = shapeVectorMapping[ i ].ItemB;
                if( sv1a != null ) {
                    sv1[ 0 ] = sv1a.BaseVector.X;
                    sv1[ 1 ] = sv1a.BaseVector.Y;
                    sv1[ 2 ] = sv1a.BaseVector.Z;
                    // The fourth component is always 0 on both sides, so it never contributes to
                    // the distance.
                    sv1[ 3 ] = 0;
                } else {
                    sv1[ 0 ] = 0;
                    sv1[ 1 ] = 0;
                    sv1[ 2 ] = 0;
                    sv1[ 3 ] = 0;
                }

                if( sv2a != null ) {
                    sv2[ 0 ] = sv2a.BaseVector.X;
                    sv2[ 1 ] = sv2a.BaseVector.Y;
                    sv2[ 2 ] = sv2a.BaseVector.Z;
                    sv2[ 3 ] = 0;
                } else {
                    sv2[ 0 ] = 0;
                    sv2[ 1 ] = 0;
                    sv2[ 2 ] = 0;
                    sv2[ 3 ] = 0;
                }

                d += DistanceFunctions.CalculateDistance( Metric.Euclidean, sv1, sv2 );
            }

            return d;
        }

        /// <summary>
        /// Calculates the distance between two dpsm descriptors.
        /// </summary>
        /// <param name="dpsmA">dpsm descriptor A</param>
        /// <param name="dpsmB">dpsm descriptor B</param>
        /// <returns>distance</returns>
        public static double CalcDistance( DpsmMolecularDescriptor dpsmA, DpsmMolecularDescriptor dpsmB )
        {
            if( dpsmA == null )
                throw new ArgumentNullException( "dpsmA" );

            if( dpsmB == null )
                throw new ArgumentNullException( "dpsmB" );

            // dMin stays 0 when no orientation pair exists, so descriptors with fewer than 2 shape
            // vectors give distance 0.
            double dMin = 0;
            double d = Double.MaxValue;
            bool bAllCombinations = true;

            if( bAllCombinations ) {
                // A's pairs are unordered because B's ordered pairs already cover both
                // orientations; 45 is only an initial capacity.
                var shapeVectorPairsA = new List<ShapeVectorPair>( 45 );
                var shapeVectorPairsB = new List<ShapeVectorPair>( 45 );
                dpsmA.GetShapeVectorPairs( shapeVectorPairsA, false );
                dpsmB.GetShapeVectorPairs( shapeVectorPairsB, true );

                for( int pA = 0; pA < shapeVectorPairsA.Count; pA++ ) {
                    ShapeVectorPair svPairA = shapeVectorPairsA[ pA ];
                    // Both descriptors are rotated in place and stay in the last orientation
                    // tried, not the best one.
                    dpsmA.Orientate( svPairA.ItemA, svPairA.ItemB );

                    // Tries every A half pair against every B full pair, about nA²·nB²/2
                    // orientations, each followed by a greedy mapping.
                    for( int pB = 0; pB < shapeVectorPairsB.Count; pB++ ) {
                        ShapeVectorPair svPairB = shapeVectorPairsB[ pB ];
                        dpsmB.Orientate( svPairB.ItemA, svPairB.ItemB );

                        IList<ShapeVectorPair> shapeVectorMapping = MapShapeVectors( dpsmA, dpsmB );
                        double cd = CalcDistance( shapeVectorMapping );
                        if( cd < d ) {
                            d = cd;
                            dMin = d;
                        }
                    }
                }
            } else {
                var shapeVectorPairsA = new List<ShapeVectorPair>( 45 );
                var shapeVectorPairsB = new List<ShapeVectorPair>( 45 );
                dpsmA.GetShapeVectorPairs( shapeVectorPairsA, false );
                dpsmB.GetShapeVectorPairs( shapeVectorPairsB, true );

                // This branch is not reached while bAllCombinations is true; it would throw if A
                // had fewer than 2 vectors.
                ShapeVectorPair svPairA = shapeVectorPairsA[ 0 ];
                dpsmA.Orientate( svPairA.ItemA, svPairA.ItemB );

                for( int pB = 0; pB < shapeVectorPairsB.Count; pB++ ) {
                    ShapeVectorPair svPairB = shapeVectorPairsB[ pB ];
                    dpsmB.Orientate( svPairB.ItemA, svPairB.ItemB );

                    IList<ShapeVectorPair> shapeVectorMapping = MapShapeVectors( dpsmA, dpsmB );
                    double cd = CalcDistance( shapeVectorMapping );

                    if( cd < d ) {
                        d = cd;
                        dMin = d;
                    }
                }
            }

            return dMin;
        }

        /// <summary>
        /// Calculates the distance to another dpsm descriptor.
        /// </summary>
        /// <param name="other">another dpsm descriptor</param>
        /// <returns>distance</returns>
        public double CalcDistance( DpsmMolecularDescriptor other )
        {
            // This call also re-orientates this descriptor and the other one.
            return CalcDistance( this, other );
        }
        #endregion
    }
}
