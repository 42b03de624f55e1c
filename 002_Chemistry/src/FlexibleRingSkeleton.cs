using System;
using Space3D;
using Mathematics;

namespace Chemistry
{
	/// <summary>
	/// Class <b>FlexibleRingSkeleton</b> represents the framework which defines the flexibility 
	/// of a cycloalkane.
	/// </summary>
	/// <remarks>
	/// If a ring has an odd number of vertices the framework is planar. In the case of even number 
	/// of vertices the framework is puckered. In a typical descreption by generalized parameters the 
	/// framework represents the shape of a beaded ring with fixed radii and chain constraints.
	/// </remarks>
	// NOTE: Experimental
	public class FlexibleRingSkeleton : Skeleton3D<Point3D>
	{
		/// <summary>
		/// Bond lengths per bond; both initializers fill every entry with the single bond length
		/// passed in, one entry per ring atom.
		/// </summary>
		private double[] beta = null;
		/// <summary>
		/// Bond angles per atom; only the R³ initializer allocates this, so it stays null for a
		/// planar skeleton.
		/// </summary>
		private double[] alpha = null;

		/// <summary>
		/// Either FractalRingCoordinates2D or FractalRingCoordinates3D, depending on the
		/// constructor; the typed properties below rely on this to return null for the other kind.
		/// </summary>
		private IRingCoordinates ringCoordinates = null;
		private bool showTriangleFractal = false;

		/// <summary>
		/// Constructs a new planar ring framework with a specified ring size and bond length.
		/// </summary>
		/// <param name="ringSize">The size of the ring.</param>
		/// <param name="bondLength">The length of a bond in the ring.</param>
		/// <remarks>This is the representation of ring with coordinates in R².</remarks>
		public FlexibleRingSkeleton(int ringSize, double bondLength)
		{
			// Order matters: Initialize2D creates the points that AssignPlanarStructure2D then
			// positions.
			Initialize2D(ringSize, bondLength);
			AssignPlanarStructure2D(bondLength);
		}

		/// <summary>
		/// Constructs a new planar ring framework with a specified ring size and a specified
		/// set of bond lengths.
		/// </summary>
		/// <param name="ringSize">The size of the ring.</param>
		/// <param name="bondLengths">The lengths of the bonds in the ring.</param>
		/// <remarks>This is the representation of ring with coordinates in R².</remarks>
		public FlexibleRingSkeleton(int ringSize, double[] bondLengths)
		{
			// This overload leaves the skeleton without points or ring coordinates, so it throws
			// rather than return a half-built object.
			throw new NotImplementedException("FlexibleRingSkeleton.FlexibleRingSkeleton");
		}

		/// <summary>
		/// Constructs a new puckered ring framework with a specified ring size, bond length
		/// and bond angle.
		/// </summary>
		/// <param name="ringSize">The size of the ring.</param>
		/// <param name="bondLength">The length of a bond in the ring.</param>
		/// <param name="bondAngle">The angle between two adjacent bonds in the ring.</param>
		/// <remarks>This is the representation of ring with coordinates in R³.</remarks>
		public FlexibleRingSkeleton(int ringSize, double bondLength, double bondAngle)
		{
			// No planar coordinates are assigned here, so points keep the coordinates given by the
			// Point3D(id) constructor until the ring coordinates are converted.
			Initialize3D(ringSize, bondLength, bondAngle);
		}

		/// <summary>
		/// Initializes a new skeleton as a ring shape with coordinates in R²..
		/// </summary>
		private void Initialize2D(int ringSize, double bondLength)
		{
			// Rings in R² need at least 4 atoms; ring size 5 is still accepted although triangle
			// fractal display has no valid form for it.
			if (ringSize < 4)
				throw new ArgumentOutOfRangeException("ringSize", "The size of a flexible ring in R² must satisfy condition: N ≥ 4");
			if (bondLength <= 0)
				throw new ArgumentOutOfRangeException("bondLength", "The length of a bond must satisfy condition: β > 0");

			// initialize points
			for (int i = 0; i < ringSize; i++)
				Add( new Point3D(i + 1) );
            
			// initialize bonds
			for (int i = 1; i < ringSize; i++)
				Connect(i, i + 1);
			// Closing bond from the last point back to point 1; point ids are one-based, matching
			// Point3D(i + 1).
			Connect(ringSize, 1);

			// set all bond lengths to the same value
			beta = new double[ringSize];
			// Same length for every bond, e.g. ringSize 6 and bondLength 1.54 gives six entries of
			// 1.54.
			for (int i = 0; i < ringSize; i++)
				beta[i] = bondLength;
            
			// setup the 2D ring coordinates
			ringCoordinates = new FractalRingCoordinates2D(ringSize, bondLength);
		}

		/// <summary>
		/// Initializes a new skeleton as a ring shape with coordinates in R³.
		/// </summary>
		private void Initialize3D(int ringSize, double bondLength, double bondAngle)
		{
			// Rings in R³ need at least 6 atoms, which is stricter than the 4 required in R².
			if (ringSize < 6)
				throw new ArgumentOutOfRangeException("ringSize", "The size of a flexible ring in R³ must satisfy condition: N > 5");
			if (bondLength <= 0)
				throw new ArgumentOutOfRangeException("bondLength", "The length of a bond must satisfy condition: β > 0");
			// Half-open interval: -π is rejected and π is accepted, so each angle has a single
			// representation.
			if( bondAngle <= -Math.PI || bondAngle > Math.PI )
				throw new ArgumentOutOfRangeException("bondAngle", "The angle between two bonds must satisfy condition: α ϵ ]-π, π]");

			// initialize points
			for (int i = 0; i < ringSize; i++)
				Add( new Point3D(i + 1) );
            
			// initialize bonds
			for (int i = 1; i < ringSize; i++)
				Connect(i, i + 1);
			// Closing bond from the last point back to point 1, as in the planar case.
			Connect(ringSize, 1);

			// set all bond lengths to the same value
			beta = new double[ringSize];
			for (int i = 0; i < ringSize; i++)
				beta[i] = bondLength;

			// set all angles to the same value
			alpha = new double[ringSize];
			// Same angle for every ring atom; the per-atom array keeps room for non-uniform
			// angles.
			for (int i = 0; i < ringSize; i++)
				alpha[i] = bondAngle;

			// setup the 3D ring coordinates
			ringCoordinates = new FractalRingCoordinates3D(ringSize, bondLength, bondAngle);
		}

		/// <summary>
		/// Initializes the point coordinates to a standard planar ring shape in R².
		/// </summary>
		private void AssignPlanarStructure2D(double bondLength)
		{
			// Point index i here is zero-based, whereas point ids are one-based.
			int n = this.CountPoints;

			// get polar angles of the regular polygon with n vertices and unit radius
			double[] phi = RegularPolygon.GetPolarAngles(n);

			// assign the point coordinates of the planar ring
			GetPoint(0).Set( 0.0, 0.0, 0.0 );
			GetPoint(1).Set( bondLength, 0.0, 0.0 );
			// The polygon is built by walking edges: each new vertex is the previous vertex plus
			// one bond vector of length bondLength.
			Point3D prec = GetPoint(1);
			for( int i = 2; i < n; ++i )
			{
				// calculate Cartesian coordinates by polar angles from the polygon vertices
				double x = bondLength * Math.Cos( phi[i-1] );
				// Bond i-1 points along the polar angle phi[i-1]; point 0 is the origin and point
				// 1 lies on the x axis at distance bondLength.
				double y = bondLength * Math.Sin( phi[i-1] );
				double z = 0.0;

				// translate and assign the point coordinates
				Point3D point = GetPoint(i);
				point.Set(x, y, z);
				// Set then Add places this point at prec plus the bond vector; prec must be
				// updated afterwards for the next step.
				point.Add(prec);

				prec = point;
			}
		}


		#region Properties.

		/// <summary>
		/// Gets the actual implementation of the fractal ring coordinates which is used in place of the planar polar angles.
		/// </summary>
		public FractalRingCoordinates FractalRingCoordinates
		{
			// Null when ringCoordinates is not a FractalRingCoordinates.
			get { return ringCoordinates as FractalRingCoordinates; }
		}

		/// <summary>
		/// Gets the actual 2D implementation of the fractal ring coordinates.
		/// </summary>
		public FractalRingCoordinates2D FractalRingCoordinates2D
		{
			// Null for a skeleton built in R³.
			get { return ringCoordinates as FractalRingCoordinates2D; }
		}

		/// <summary>
		/// Gets the actual 3D implementation of the fractal ring coordinates.
		/// </summary>
		public FractalRingCoordinates3D FractalRingCoordinates3D
		{
			// Null for a skeleton built in R².
			get { return ringCoordinates as FractalRingCoordinates3D; }
		}

		/// <summary>
		/// Gets or sets whether the triangles of the fractal ring coordinates should be made visible.
		/// </summary>
		/// <remarks>There is no valid implementation of triangle fractal visualisation for ring size 5.</remarks>
		public bool ShowTriangleFractal
		{
			get { return showTriangleFractal; }
			set
			{
				// Only acts on a real change, so repeated sets never connect or disconnect the
				// same edges twice.
				if( value != showTriangleFractal )
				{
					showTriangleFractal = value;
					if( showTriangleFractal )
					{
						// The 2D and 3D checks are exclusive, because ringCoordinates holds only
						// one of the two types.
						if( AreFractalRingCoordinates2D )
							MakeTriangleFractalVisible2D(true);
						if( AreFractalRingCoordinates3D )
							MakeTriangleFractalVisible3D(true);
					}
					else
					{
						if( AreFractalRingCoordinates2D )
							MakeTriangleFractalVisible2D(false);
						if( AreFractalRingCoordinates3D )
							MakeTriangleFractalVisible3D(false);
					}
				}
			}
		}

		/// <summary>
		/// Returns true if the ring coordinates are two-dimensional fractal ring coordinates.
		/// </summary>
		private bool AreFractalRingCoordinates2D
		{
			get { return ringCoordinates is FractalRingCoordinates2D; }
		}

		/// <summary>
		/// Returns true if the ring coordinates are three-dimensional fractal ring coordinates.
		/// </summary>
		private bool AreFractalRingCoordinates3D
		{
			get { return ringCoordinates is FractalRingCoordinates3D; }
		}

		#endregion Properties.


		#region IShape3D implementation.

		public override IShape3D CreateShape()
		{
			FlexibleRingSkeletonShape shape = new FlexibleRingSkeletonShape(this);
			// Default display: 4-pixel dots, 2-pixel lines and point ids as labels.
			shape.DotRadius = 4;
			shape.LineWidth = 2;
			shape.PointLabels = PointLabels3D.Number;
			return shape;
		}

		#endregion IShape3D implementation.


		#region Show triangle fractal methods.

		private void MakeTriangleFractalVisible2D(bool visible)
		{
			if( this.FractalRingCoordinates2D != null )
			{
				FractalRingCoordinates.Triangle[] triangles = this.FractalRingCoordinates2D.Triangles;
				// Triangle 0 is skipped; the edges of triangles from index 1 on are added to or
				// removed from the skeleton.
				for( int i = 1; i < triangles.Length; i++ ) // beginning at index 1 !
				{
					// Triangle vertices belong to the coordinate system, so the skeleton point
					// with the same id is looked up.
					Point3D a = FindPoint( triangles[i].point[0].Id );
					Point3D b = FindPoint( triangles[i].point[1].Id );
					if( visible )
						Connect(a.Id, b.Id);
					else
						Disconnect(a.Id, b.Id);
				}
			}
		}

		private void MakeTriangleFractalVisible3D(bool visible)
		{
			// get the map from ring coordinates vertices to actual ring atom vertices
			if( this.FractalRingCoordinates3D != null )
			{
				// Maps each vertex of the fractal coordinates to the skeleton point that stands
				// for it, because the triangles hold their own Point3D objects.
				System.Collections.Generic.Dictionary<Point3D, Point3D> map = this.FractalRingCoordinates3D.GetRingVertexMap( this.Points );

				// loop through all triangles of the fractal that define the inner ring
				System.Collections.Generic.IList<FractalRingCoordinates.Triangle> triangles = this.FractalRingCoordinates3D.TrianglesInner;
				// Triangle 0 of the inner ring is skipped, as in the 2D case.
				for( int i = 1; i < triangles.Count; i++ ) // beginning at index 1 !
				{
					Point3D a = map[triangles[i].point[0]];
					Point3D b = map[triangles[i].point[1]];
					if( visible )
						Connect(a.Id, b.Id);
					else
						Disconnect(a.Id, b.Id);
				}

				// loop through all triangles of the fractal that define the outer ring
				System.Collections.Generic.IList<FractalRingCoordinates.Triangle> outerTriangles = this.FractalRingCoordinates3D.TrianglesOuter;
				for( int i = 0; i < outerTriangles.Count; i++ )
				{
					// Outer triangles on the middle branch are left out; all other outer
					// triangles, from index 0, get an edge.
					if( outerTriangles[i].mainBranch != TernaryBranch.Middle )
					{
						Point3D a = map[outerTriangles[i].point[0]];
						Point3D b = map[outerTriangles[i].point[1]];
						if( visible )
							Connect(a.Id, b.Id);
						else
							Disconnect(a.Id, b.Id);
					}
				}
			}
		}

		#endregion Show triangle fractal methods.
		

		#region Methods for ring coordinates management.

		/// <summary>
		/// Gets the number of the actual generalized ring coordinates.
		/// </summary>
		public int CountRingCoordinates
		{
			// These members forward to ringCoordinates, which every working constructor sets.
			get { return ringCoordinates.CountRingCoordinates; }
		}

		/// <summary>
		/// Gets the ring coordinate at specified index. The index is zero-based.
		/// </summary>
		public double GetRingCoordinate(int index)
		{
			return ringCoordinates.GetRingCoordinate(index);
		}

		/// <summary>
		/// Sets the ring coordinate at specified index to a specified value. The index is zero-based.
		/// </summary>
		public void SetRingCoordinate(int index, double value)
		{
			ringCoordinates.SetRingCoordinate(index, value);
		}

		/// <summary>
		/// Gets the number of independent pseudo-rotation ring coordinates of the actual generalized ring coordinates.
		/// </summary>
		public int CountPseudoRingCoordinates
		{
			get { return ringCoordinates.CountPseudoRingCoordinates; }
		}

		/// <summary>
		/// Gets the independent pseudo-rotation ring coordinate at specified index. The index is zero-based.
		/// </summary>
		public double GetPseudoRingCoordinate(int index)
		{
			return ringCoordinates.GetPseudoRingCoordinate(index);
		}

		/// <summary>
		/// Sets the independent pseudo-rotation ring coordinate at specified index to a specified value. The index is zero-based.
		/// </summary>
		public void SetPseudoRingCoordinate(int index, double value)
		{
			ringCoordinates.SetPseudoRingCoordinate(index, value);
		}

		/// <summary>
		/// Gets the domain of the independent pseudo-rotation ring coordinate at specified index. The index is zero-based.
		/// </summary>
		public double[] GetPseudoRingCoordinateDomain(int index)
		{
			return ringCoordinates.GetPseudoRingCoordinateDomain(index);
		}

		/// <summary>
		/// Calculates the 3D Cartesian coordinates from the actual ring coordinates.
		/// </summary>
		/// <remarks>The geometry of the skeleton is changed according to the new coordinates of its ring atoms.</remarks>
		public void RingCoordinatesToCartesianCoordinates()
		{
			// Order matters: the coordinates are computed first and then copied into the skeleton
			// points.
			ringCoordinates.CalculateCartesianCoordinates();
			ringCoordinates.GetCartesianCoordinates(this.Points);
		}

		/// <summary>
		/// Calculates the actual ring coordinates from the 3D Cartesian coordinates of the skeleton.
		/// </summary>
		/// <remarks>Suppose the geometry of the skeleton has changed.</remarks>
		public void CartesianCoordinatesToRingCoordinates()
		{
			// The skeleton points are handed to the ring coordinates first, which are then
			// calculated from them; the points are not written here.
			ringCoordinates.SetCartesianCoordinates(this.Points);
			ringCoordinates.CalculateRingCoordinates();
		}

		#endregion Methods for ring coordinates management.
	}
}
