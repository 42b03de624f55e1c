/*
 * Point set with connections between pairs of its points, where each connection holds the point
 * objects themselves. Center, mass and every geometric operation delegate to PointSetOperations3D
 * over the point list. Points are looked up by Id, and removing a point also drops its
 * connections. Merge absorbs another skeleton, reusing coincident points and renumbering ids
 * afterwards.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Collections.Generic;
using Base;

namespace Space3D {
	public class Skeleton3D<TPoint3D> : Object3D where TPoint3D : Point3D {

		/// <summary>
		/// The same list is returned by Points, so changes made through that property skip the
		/// duplicate and id checks of Add.
		/// </summary>
		IList<TPoint3D> points = new List<TPoint3D>();
		IList<Connection3D<TPoint3D>> connections = new List<Connection3D<TPoint3D>>();
		//------------------------------
		#region Constructors...
		public Skeleton3D() {
		}
		#endregion
		#region IObject3D member...
		[Browsable(false)]
		public override Vector3D Center {
			get {
				return PointSetOperations3D.CalcCenter(this.points);
			}
		}

		[Category("Physical"), Description("The total mass of the object.")]
		public override double Mass {
			get {
				return PointSetOperations3D.CalcMass(this.points);
			}
		}
	
		//--------------------
		public override void SetCenter(Vector3D position) {
			PointSetOperations3D.SetCenter(this.points, position);
		}

		public override void Rotate(CartesianAxis3D axis, double angle) {
			PointSetOperations3D.Rotate(this.points, axis, angle);
		}

		public override void Rotate(Vector3D center, CartesianAxis3D axis, double angle) {
			PointSetOperations3D.Rotate(this.points, center, axis, angle);
		}

		public override void Rotate(Vector3D axis, double angle) {
			PointSetOperations3D.Rotate(this.points, axis, angle);
		}


		public override void Rotate(Vector3D center, Vector3D axis, double angle) {
			PointSetOperations3D.Rotate(this.points, center, axis, angle);
		}

		public override void RotateEuler(double phi, double theta, double psi) {
			PointSetOperations3D.RotateEuler(this.points, phi, theta, psi);
		}

		public override void RotateEuler(Vector3D center, double phi, double theta, double psi) {
			PointSetOperations3D.RotateEuler(this.points, center, phi, theta, psi);
		}

		//--------------------
		public override void Translate(Vector3D direction) {
			PointSetOperations3D.Translate(this.points, direction);
		}

		//--------------------
		public override void TransformTo(CartesianSystem3D cartesianSystem) {
			PointSetOperations3D.TransformTo(this.points, cartesianSystem);
		}
			
		public override void TransformFrom(CartesianSystem3D cartesianSystem) {
			PointSetOperations3D.TransformFrom(this.points, cartesianSystem);
		}

		public override IShape3D CreateShape() {
			return new SkeletonShape3D<TPoint3D>(this);
		}
		#endregion
		#region Public properties...
		[Category("Topography"), Description("The number of points in R³ that define the object.")]
		public int CountPoints {
			get {
				return points.Count;
			}
		}
		
		[Browsable(false)]
		public IList<TPoint3D> Points {
			get {
				return points;
			}
		}
		#endregion
		#region Public methods...
		/// <summary>
		/// Rejects a point already in the list and any point whose Id is taken. Both checks scan
		/// the whole list, so adding n points costs O(n²).
		/// </summary>
		public virtual void Add(TPoint3D point) {
			if(point == null)
				throw new ArgumentNullException("point");
			
			if(Contains(point)) 
				throw new DuplicateObjectException("Point is already part of the object skeleton: " + point.ToString(), "point");
			
			if(FindPoint(point.Id) != null)
				throw new ArgumentException("A point with the same identification number is already part of the object skeleton: " + point.ToString(), "point");
			
			points.Add(point);
		}

		/// <summary>
		/// With both flags false this only appends, so repeated ids can occur until RecalcPointIds
		/// is run.
		/// </summary>
		public void Add(TPoint3D point, bool checkDuplication, bool checkId) {
			if(point == null)
				throw new ArgumentNullException("point");
			
			if(checkDuplication) {
				if(Contains(point)) 
					throw new DuplicateObjectException("Point is already part of the object skeleton: " + point.ToString(), "point");
			}
			
			if(checkId) {
				if(FindPoint(point.Id) != null)
					throw new ArgumentException("A point with the same identification number is already part of the object skeleton: " + point.ToString(), "point");
			}
			
			points.Add(point);
		}

		public bool Contains(TPoint3D point) {
			return points.Contains(point);
		}

		/// <summary>
		/// Linear search by Id that returns the first match, or null when the id is absent.
		/// </summary>
		public TPoint3D FindPoint(int id) {
			TPoint3D result = default(TPoint3D);
			
			for(int i = 0; i < points.Count; i++) {
				TPoint3D point = points[i];
				if(point.Id == id) {
					result = points[i];
					break;
				}
			}
			
			return result;
		}
		
		public TPoint3D GetPoint(int index) {
			return this.points[index];
		}
		
		public void Remove(TPoint3D point) {
			//Remove point from the point list...
			points.Remove(point);
		
			if(connections.Count > 0) {
				//Collect set of all connections to be removed...
				List<Connection3D<TPoint3D>> conForRemoval = new List<Connection3D<TPoint3D>>(10);
				for(int i = 0; i < connections.Count; i++) {
					Connection3D<TPoint3D> connection = connections[i];
					if(connection.PointA == point || connection.PointB == point) conForRemoval.Add(connection);
				}
				//Remove connections from the connection list...
				for(int i = 0; i < conForRemoval.Count; i++) connections.Remove(conForRemoval[i]);
			}
		}		
		
		public virtual void Clear() {
			this.points.Clear();
			this.connections.Clear();
		}
		
		//------------------------------------
		[Category("Topography"), Description("The number of connections defined between the points in R³.")]
		public int CountConnections {
			get {
				return connections.Count;
			}
		}
		
		/// <summary>
		/// Resolves both ids to points and throws if either is missing or if FindConnection already
		/// finds a link between them. Otherwise it creates, stores and returns the new connection.
		/// </summary>
		public Connection3D<TPoint3D> Connect(int idA, int idB)
		{
			TPoint3D pointA = this.FindPoint(idA);
			TPoint3D pointB = this.FindPoint(idB);
			
			if (pointA == null) throw new ArgumentException("Point A not found: Id = " + idA, "idA");
			if (pointB == null) throw new ArgumentException("Point B not found: Id = " + idB, "idB");
			
			Connection3D<TPoint3D> connection = this.FindConnection(pointA, pointB);
			if (connection != null) throw new ArgumentException("Connection already exists: " + connection.ToString());
			
			connection = new Connection3D<TPoint3D>(pointA, pointB);
			connections.Add(connection);
			
			return connection;
		}

		/// <summary>
		/// Mirror of Connect: the connection must exist, is removed from the list and is returned
		/// to the caller.
		/// </summary>
		public Connection3D<TPoint3D> Disconnect(int idA, int idB)
		{
			TPoint3D pointA = this.FindPoint(idA);
			TPoint3D pointB = this.FindPoint(idB);
			
			if (pointA == null) throw new ArgumentException("Point A not found: Id = " + idA, "idA");
			if (pointB == null) throw new ArgumentException("Point B not found: Id = " + idB, "idB");
			
			Connection3D<TPoint3D> connection = this.FindConnection(pointA, pointB);
			if (connection == null) throw new ArgumentException("Connection does not exist: " + pointA.ToString() + " - " + pointB.ToString());
			
			connections.Remove(connection);
			
			return connection;
		}
				
		/// <summary>
		/// Returns the first connection for which Connects reports the pair, or null.
		/// </summary>
		public Connection3D<TPoint3D> FindConnection(TPoint3D pointA, TPoint3D pointB) {
			Connection3D<TPoint3D> result = null;
			
			for(int i = 0; i < connections.Count; i++) {
				Connection3D<TPoint3D> con = connections[i];
				if(con.Connects(pointA, pointB)) {
					result = con;
					break;
				}
			}
			return result;
		}
		
		public Connection3D<TPoint3D> GetConnection(int index) {
			return connections[index];
		}
	
		//------------------------------------
		public void Merge(Skeleton3D<TPoint3D> other) {
			if(other == null)
				throw new ArgumentNullException("other");

			//Process points...
			for(int i = 0; i < other.points.Count; i++) {
				TPoint3D pointToMerge = other.points[i];
				
				TPoint3D existingPoint = this.FindFirstPointAt(pointToMerge, 0.001);
				
				if(existingPoint != null)
					other.Replace(i, existingPoint);
				else
					points.Add(pointToMerge);
			}

			//Process connections...
			for(int i = 0; i < other.connections.Count; i++) 
				connections.Add(other.connections[i]);
				
			// Clearing empties the other skeleton's lists, and its points and connections now
			// belong to this one. Ids are renumbered because appended points keep their old ids,
			// which may clash.
			other.Clear();
			
			RecalcPointIds();
		}

		/// <summary>
		/// Linear search that returns the first point IsEqual accepts within tolerance, or null.
		/// </summary>
		private TPoint3D FindFirstPointAt(TPoint3D point, double tolerance) {
			TPoint3D result = default(TPoint3D);
			
			for(int j = 0; j < points.Count; j++) {
				TPoint3D skeletonPoint = points[j];
				if(skeletonPoint.IsEqual(point, tolerance)) {
					result = skeletonPoint;
					break;
				}
			}
			return result;
		}
		
		/// <summary>
		/// Puts newPoint at index and moves every connection of this skeleton that touches the old
		/// point onto the new one. Merge calls it on the other skeleton.
		/// </summary>
		private void Replace(int index, TPoint3D newPoint) {
			Debug.Assert(!Contains(newPoint), "Skeleton3D.Replace: Cannot replace with a point that is already part of the object skeleton!");
			
			TPoint3D oldPoint = points[index];			
			points[index] = newPoint;
			
			for(int i = 0; i < connections.Count; i++) {
				Connection3D<TPoint3D> con = connections[i];
				if(con.PointA == oldPoint || con.PointB == oldPoint)
					con.Replace(oldPoint, newPoint);
			}
		}
		
		//------------------------------------
		public TPoint3D FindClosestPoint(TPoint3D point, CartesianCoordinate3D compareCoordinate) {
			if(point == null)
				throw new ArgumentNullException("point");

			// Distance is measured along one coordinate only, as an absolute difference, and the
			// first point with the smallest difference wins. Example: comparing X for x = 2.5
			// against points at 1, 3 and 2 gives differences 1.5, 0.5 and 0.5, so the point at 3
			// is returned.
			TPoint3D result = default(TPoint3D);
			
			double distMin = double.MaxValue;
			
			for(int i = 0; i < points.Count; i++) {
				TPoint3D otherPoint = points[i];
				
				double dist = double.MaxValue;
				switch(compareCoordinate) {
					case CartesianCoordinate3D.X :
						dist = point.X - otherPoint.X;
						break;
					case CartesianCoordinate3D.Y :
						dist = point.Y - otherPoint.Y;
						break;
					case CartesianCoordinate3D.Z :
						dist = point.Z - otherPoint.Z;
						break;
				}
				
				if(Math.Abs(dist) < distMin) {
					distMin = Math.Abs(dist);
					result = otherPoint;
				}
			}
			return result;
		}
		
		/// <summary>
		/// Assigns ids 1 to n in current list order. For example, three points become 1, 2 and 3 in
		/// the order they now sit in the list.
		/// </summary>
		public void RecalcPointIds() {
			for(int i = 0; i < points.Count; i++) {
				TPoint3D point = points[i];
				point.Id = i + 1;
			}
		}
		
		/// <summary>
		/// Ids can be renumbered in the sorted order afterwards with RecalcPointIds.
		/// </summary>
		public void SortPoints(bool descending) {
			PointSetOperations3D.Sort(this.points, descending);
		}
		
		public void SortPoints(CartesianCoordinate3D compareCoordinate, bool descending) {
			PointSetOperations3D.Sort(this.points, compareCoordinate, descending);
		}
		
		//--------------------
		public void Stretch(double factor) {
			if(factor <= 0)
				throw new ArgumentOutOfRangeException("factor", "The factor of stretching must satisfy condition: f > 0");

			// Applies each point's own Stretch with the same factor.
			for(int i = 0; i < points.Count; i++) {
				TPoint3D point = points[i];
				point.Stretch(factor);
			}
		}
		#endregion
	}
}
