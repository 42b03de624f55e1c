using System;
using System.Collections.Generic;
using System.Diagnostics;
using Mathematics;
using static Chemistry.PeriodicTable;
using Space3D;

namespace Chemistry
{
    /// <summary>
    /// This class implements a shape vector based chemical calculator that processes 3D active sites of peptides.
    /// </summary>
    public class PxnActiveSiteDescriptor3D : PxnShapeVectorDescriptor3D
    {
        #region Construction and Disposal
        private ActiveSite activeSite = null;

        /// <summary>
        /// Creates a new instance of the active site descriptor.
        /// </summary>
        public PxnActiveSiteDescriptor3D()
        {
        }

        /// <summary>
        /// Creates a new instance of the active site descriptor.
        /// </summary>
        public override IChemicalCalculator<double> CreateNew()
        {
            return new PxnActiveSiteDescriptor3D();
        }
        #endregion

        #region Descriptor interface (most are handled by the base class)
        /// <summary>
        /// Displays the name of the active site descriptor.
        /// </summary>
        [System.ComponentModel.Description( "The name of the descriptor." )]
        [System.ComponentModel.Category( "General" )]
        public override string Name
        {
            get {
                return "Active Site Descriptor (DPSM)";
            }
        }

        /// <summary>
        /// Returns the types of results this descriptor can deliver.
        /// </summary>
        /// <returns>array of result types</returns>
        public override ResultType[] GetResultTypes()
        {
            return new ResultType[] { ResultType.Vector };
        }
        #endregion

        #region Calculation core
        /// <summary>
        /// Initialize this active site shape vector descriptor, before actually calculating its shape vectors.
        /// </summary>
        protected override void Initialize()
        {
            // Only a single Peptide with an active site is accepted; each other case throws its
            // own exception type and message.
            if( this.MolecularSystem != null ) {
                if( this.MolecularSystem is Molecule ) {
                    if( this.MolecularSystem is Peptide ) {
                        this.activeSite = ( this.MolecularSystem as Peptide ).ActiveSite;
                        if( this.activeSite == null )
                            throw new InvalidOperationException( "PxnActiveSiteDescriptor3D.Initialize: No active site specified" );
                    } else
                        throw new InvalidOperationException( "PxnActiveSiteDescriptor3D.Initialize: Specified molecule is not a peptide" );
                } else
                    throw new NotImplementedException( "PxnActiveSiteDescriptor3D.Initialize: Descriptor is not available for more than 1 molecule" );
            } else
                throw new InvalidOperationException( "PxnActiveSiteDescriptor3D.Initialize: No molecular system specified" );

            // Clears vectors from any earlier run before calculating.
            Reset();
        }

		private void Reset()
		{
            this.shapeVectors.Clear();
        }

        /// <summary>
        /// Calculates the positions of centres.
        /// </summary>
        private void CalcCenter()
        {
            this.center.Set( this.activeSite.Center );
        }

        /// <summary>
        /// Calculates the active site shape vector descriptor (each time the method is called).
        /// </summary>
        public override void Calculate()
        {
            // Initialize must have run first; it is the only place activeSite is set.
            if( this.activeSite == null )
                throw new InvalidOperationException( "PxnActiveSiteDescriptor3D.Calculate: Calculator is not initialized with an active site" );

            // Order matters: the centre must be set before the vectors are built from it,
            // parameters need the vectors, and the main vector selection sorts by the Length set
            // in CalcShapeVectorParameters.
            Reset();
            CalcCenter();
            CreateShapeVectors();
            CalcShapeVectorParameters();
            CreateMainShapeVectors();
        }

        /// <summary>
        /// Sets or calculates the additional shape vector parameters of the shape vectors to the active site's center.
        /// </summary>
        private void CalcShapeVectorParameters()
        {
            // Sorted by base vector length, longest first, as the truncation loop below asserts;
            // each vector is only checked against the longer ones before it.
            SortShapeVectors( ShapeVector3DComparer.CompareBy.BaseVectorLength, false );
            const double R = 2.0;   // spherical expansion radius in Angstroms
            for( int i = 0; i < this.shapeVectors.Count; i++ ) {
                ShapeVector3D sv = this.shapeVectors[ i ];
                sv.Radius = R;
                // Unlike DpsmMolecularDescriptor, here the van der Waals radius is subtracted, so
                // Length ends at the atom's near surface.
                sv.Length = sv.BaseVector.Length - sv.BaseAtom.VanDerWaalsRadius;
                sv.Volume = MathExt.CalcCylindricVolume( R, sv.Length );
            }

            // Truncate length and volume of shorter shape vectors if they cut into the ligand of longer shape vectors
            for( int j = 1; j < this.shapeVectors.Count; j++ ) {
                ShapeVector3D sv = this.shapeVectors[ j ];
                double R1 = sv.Radius;
                for( int i = 0; i < j; i++ ) {
                    ShapeVector3D sv0 = this.shapeVectors[ i ];
                    double R2 = sv0.BaseAtom.VanDerWaalsRadius;
                    Debug.Assert( sv.BaseVector.Length >= sv0.BaseVector.Length );
                    double theta = sv.BaseVector.GetInternalAngle( sv0.BaseVector );
                    // Only longer vectors within 90 degrees can block; the perpendicular distance
                    // from sv's axis to the other atom centre is sin(theta) times its length.
                    if( theta < ( Math.PI / 2 ) ) {
                        double dist = Math.Sin( theta ) * sv0.BaseVector.Length;
                        // A clash occurs when the cylinder of radius R1 touches the other atom
                        // sphere; e.g. theta 0.1 rad and length 10 give a distance of about 1.0,
                        // under 2.0 plus the radius.
                        if( dist < R1 + R2 ) {
                            // Cuts sv at the projection of the blocking atom centre onto sv's
                            // axis; only the first clash found, the longest vector, is applied.
                            double length = sv0.BaseVector.Length * Math.Cos( theta );
                            sv.Length = length;
                            sv.Volume = MathExt.CalcCylindricVolume( R1, length );
                            break;
                        }
                    }
                }
            }
        }

        #region Calculates shape vectors
        private void CreateShapeVectors()
        {
            // useMolecularSurface is always false, so vectors always come from the atoms.
            bool useMolecularSurface = false;
            if( useMolecularSurface ) {
                var mes = new MolecularSurface( this.activeSite );
                mes.SurfaceType = MolecularSurfaceType.VanDerWaals;
                this.shapeVectors = this.CreateShapeVectorsFromSurface( mes );
            } else {
                this.shapeVectors = CreateShapeVectorsFromAtoms( this.activeSite, true );
            }
        }

        private List<ShapeVector3D> CreateShapeVectorsFromAtoms( IAtomicEnsemble atomicEnsemble, bool excludeHydrogens )
        {
            var shapeVectors = new List<ShapeVector3D>( atomicEnsemble.CountAtoms );

            // Creates one shape vector from the center to each accepted atom.
            for( int i = 0; i < atomicEnsemble.CountAtoms; i++ ) {
                Atom atom = atomicEnsemble.GetAtom( i );
                // Hydrogens are skipped when excludeHydrogens is true, leaving one vector per
                // heavy atom.
                bool isAcceptedAtom = excludeHydrogens? atom.Element != Element.H : true;
                if( isAcceptedAtom ) {
                    ShapeVector3D sv = new ShapeVector3D();
                    sv.Add( atom );
                    // Points from the centre to the atom, so CalcCenter must run first.
                    sv.BaseVector.SetToDifference( atom, this.center );
                    shapeVectors.Add( sv );
                }
            }

            return shapeVectors;
        }

        private List<ShapeVector3D> CreateShapeVectorsFromSurface( MolecularSurface molecularSurface )
        {
            throw new NotImplementedException( "CreateShapeVectorsFromSurface" );
        }
        #endregion

        /// <summary>
        /// Selects all shape vectors having a certain angular distance from the current longest one as new main shape vectors.
        /// </summary>
        private void CreateMainShapeVectors()
        {
            // Sorted by Length, longest first, so each FindNextMainShapeVector call takes the
            // longest remaining vector.
            SortShapeVectors( ShapeVector3DComparer.CompareBy.Length, true );

            var newShapeVectors = new List<ShapeVector3D>( 20 );

            // Starting from the current longest shape vector region, scan for main shape vectors in 54.7 Degree steps
            ShapeVector3D shapeVector = FindNextMainShapeVector( this.shapeVectors );
            // Every call removes at least the chosen vector, so the loop ends once the trial list
            // is empty.
            while( shapeVector != null ) {
                newShapeVectors.Add( shapeVector );
                // Each call also drops the vectors within the angle threshold of the chosen one,
                // so no two main vectors are closer than that angle.
                shapeVector = FindNextMainShapeVector( this.shapeVectors );
            }

            // Always accept new list of main shape vectors without checking any requirements
            this.shapeVectors = newShapeVectors;
        }

        /// <summary>
        /// Removes all shape vectors that are too close to the specified reference shape vector and returns it.
        /// </summary>
        /// <param name="trialShapeVectors">list of shape vectors to try</param>
        /// <returns>next main shape vector in the list or null</returns>
        static private ShapeVector3D FindNextMainShapeVector( List<ShapeVector3D> trialShapeVectors )
        {
            // Retrieves the current longest shape vector as the next primary shape vector
            ShapeVector3D nextShapeVector = ( trialShapeVectors.Count > 0 )? trialShapeVectors[ 0 ] : null;
            if( nextShapeVector != null ) {
                // Removes the main shape vector from the trial list
                trialShapeVectors.RemoveAt( 0 );

                // This creates a temporary list of all other, currently remaining shape vectors
                var tempShapeVectors = new List<ShapeVector3D>( trialShapeVectors );
                // The caller's list is rebuilt in place and keeps its sorted order, which the next
                // call relies on.
                trialShapeVectors.Clear();

                // This angle must be larger than any angle between any two main shape vectors
                const double R = 0.95531661812450927816385380393917;

                for( int i = 0; i < tempShapeVectors.Count; i++ ) {
                    ShapeVector3D currentShapeVector = tempShapeVectors[ i ];
                    double theta = nextShapeVector.BaseVector.GetInternalAngle( currentShapeVector.BaseVector );
                    // Written as !(theta < R) so that a NaN angle keeps the vector instead of
                    // dropping it; an angle exactly equal to R is kept too.
                    if( !( theta < R ) ) {
                        // This object is far enough from the main shape vector, so it remains a trial shape vector
                        trialShapeVectors.Add( currentShapeVector );
                    }
                }
            }

            return nextShapeVector;
        }
        #endregion

        #region IChemicalCalculator<double> interface
        /// <summary>
        /// Returns the fixed dimension of the data vector.
        /// </summary>
        protected override int VectorDimension
        {
            get {
                // Must match the six writes in GetResult; entries 1 and 2 are always 0.
                return 6;   // #shape vectors, 2 unused values, 3 moments of shape vector lengths
            }
        }

        /// <summary>
        /// This method is not supported by this class.
        /// </summary>
        /// <returns>the result value</returns>
        public override double GetResult()
        {
            throw new InvalidOperationException( "PxnActiveSiteDescriptor3D.GetResult: This calculator cannot provide results as a scalar" );
        }

        /// <summary>
        /// This method is not supported by this class.
        /// </summary>
        public override void GetResult( Vector<double> x, Vector<double> y )
        {
            throw new InvalidOperationException( "PxnActiveSiteDescriptor3D.GetResult: This calculator cannot provide results as a function" );
        }

        /// <summary>
        /// Fills the result vector with the parameters of the active site shape vectors.
        /// </summary>
        public override void GetResult( Vector<double> x )
        {
            EnsureVectorDimension( x );

            int nV = this.shapeVectors.Count;

            double[] len = new double[ nV ];
            for( int i = 0; i < nV; i++ ) {
                len[ i ] = this.shapeVectors[ i ].Length;
            }

            double M1r = 0, M2r = 0, M3r = 0;
            double p1 = 1, p2 = 0, p3 = 0;

            x[ 0 ] = p1 * nV;
            // p2 and p3 multiply 0, so these entries are 0 whatever the weightings.
            x[ 1 ] = p2 * 0;
            x[ 2 ] = p3 * 0;

            double w = 1;
            // These are the truncated surface lengths from CalcShapeVectorParameters of the main
            // shape vectors only, not raw base vector lengths.
            Statistics.CalcCentralMoments( len, ref M1r, ref M2r, ref M3r );
            x[ 3 ] = w * M1r;
            x[ 4 ] = w * M2r;
            x[ 5 ] = w * M3r;
        }
        #endregion
    }
}
