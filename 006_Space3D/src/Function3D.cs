/*
 * Point set with named coordinates that can be generated from analytic curves and surfaces,
 * filtered, transformed and saved. The Calc generators and the Extract filters build new
 * Function3D instances whose points get ids 1, 2, 3 as they are added. MakeCosine, MakeSine and
 * SetValues change the points of an existing instance instead. Load and Save hand the point list
 * to Helpers3D for reading and writing files.
 */
using System;
using Mathematics;

namespace Space3D {
	public class Function3D : Skeleton3D<Point3D> {

		private string variableNameX = "x";
		private string variableNameY = "y";
		private string variableNameZ = "z";
		//------------------------------
		#region Constructors...
		public Function3D() {
		}
		#endregion
		#region Public properties...
		public string VariableNameX {
			get {
				return variableNameX;
			}
			set {
				// When the name check fails, a null value is reported as ArgumentNullException and
				// anything else as ArgumentException.
				if(!MathExt.IsValidVariableName(value)) {
					if(value == null)
						throw new ArgumentNullException("VariableNameX");
					else
						throw new ArgumentException("'" + value + "' is not a valid name for a function variable", "VariableNameX");
				}
				
				variableNameX = value;
			}
		}

		public string VariableNameY {
			get {
				return variableNameY;
			}
			set {
				if(!MathExt.IsValidVariableName(value)) {
					if(value == null)
						throw new ArgumentNullException("VariableNameY");
					else
						throw new ArgumentException("'" + value + "' is not a valid name for a function variable", "VariableNameY");
				}
				
				variableNameY = value;
			}
		}

		public string VariableNameZ {
			get {
				return variableNameZ;
			}
			set {
				if(!MathExt.IsValidVariableName(value)) {
					if(value == null)
						throw new ArgumentNullException("VariableNameZ");
					else
						throw new ArgumentException("'" + value + "' is not a valid name for a function variable", "VariableNameZ");
				}
				
				variableNameZ = value;
			}
		}
		#endregion
		#region Public methods...
		/// <summary>
		/// Keeps points whose coordinate normal to the plane is within tolerance of zero: XY tests
		/// Z, XZ tests Y and YZ tests X. Matches are added as new Point3D objects numbered 1, 2, 3
		/// in source order, so the source points keep their ids.
		/// </summary>
		public Function3D ExtractPointsInPlane(CartesianPlane3D plane, double tolerance) {
			if(tolerance < 0)
				throw new ArgumentOutOfRangeException("tolerance", "The tolerance must satisfy condition: dt >= 0");
			
			Function3D result = new Function3D();
			
			for(int i = 0; i < this.CountPoints; i++) {
				Point3D point = GetPoint(i);
				
				double value = 0.0;
				switch(plane) {
					case CartesianPlane3D.XY :
						value = point.Z;
						break;
					case CartesianPlane3D.XZ :
						value = point.Y;
						break;
					case CartesianPlane3D.YZ :
						value = point.X;
						break;
				}
				
				if(MathExt.IsZero(value, tolerance)) {
					Point3D resultPoint = new Point3D(point);
					resultPoint.Id = result.CountPoints + 1;
					
					result.Add(resultPoint);
				}
			}
			
			return result;
		}

		/// <summary>
		/// Works like ExtractPointsInPlane, but compares the chosen coordinate with an arbitrary
		/// value instead of zero, using MathExt.IsEqual with the given tolerance.
		/// </summary>
		public Function3D ExtractPointsOfValue(CartesianCoordinate3D coordinate, double value, double tolerance) {
			if(tolerance < 0)
				throw new ArgumentOutOfRangeException("tolerance", "The tolerance must satisfy condition: dt >= 0");
			
			Function3D result = new Function3D();
			
			for(int i = 0; i < this.CountPoints; i++) {
				Point3D point = GetPoint(i);
				
				double ptvalue = 0.0;
				switch(coordinate) {
					case CartesianCoordinate3D.X :
						ptvalue = point.X;
						break;
					case CartesianCoordinate3D.Y :
						ptvalue = point.Y;
						break;
					case CartesianCoordinate3D.Z :
						ptvalue = point.Z;
						break;
				}
				
				if(MathExt.IsEqual(value, ptvalue, tolerance)) {
					Point3D resultPoint = new Point3D(point);
					resultPoint.Id = result.CountPoints + 1;
					
					result.Add(resultPoint);
				}
			}
			
			return result;
		}

		/// <summary>
		/// Scans for the largest value of the chosen coordinate and keeps the first point on ties,
		/// since only a strictly greater value replaces it. Returns a new Point3D built from the
		/// match, or null for an empty function.
		/// </summary>
		public Point3D GetMaximum(CartesianCoordinate3D coordinate) {
			Point3D result = null;
			
			double maxValue = double.MinValue;
			
			//Find point with extreme value...
			for(int i = 0; i < this.CountPoints; i++) {
				Point3D point = this.GetPoint(i);
				
				switch(coordinate) {
					case CartesianCoordinate3D.X :
						if(point.X > maxValue) {
							maxValue = point.X;
							result = point;
						}
						break;
					case CartesianCoordinate3D.Y :
						if(point.Y > maxValue) {
							maxValue = point.Y;
							result = point;
						}
						break;
					case CartesianCoordinate3D.Z :
						if(point.Z > maxValue) {
							maxValue = point.Z;
							result = point;
						}
						break;
				}
			}
			
			return result != null ? new Point3D(result) : null;
		}
		
		/// <summary>
		/// Replaces each coordinate of every point in place with its cosine. ToCosine does the same
		/// on new points and returns a new function.
		/// </summary>
		public static void MakeCosine(Function3D function)
		{
			if(function == null)
				throw new ArgumentNullException("function");
			
			for(int i = 0; i < function.CountPoints; i++)
			{
				Point3D point = function.GetPoint(i);
				point.X = Math.Cos(point.X);
				point.Y = Math.Cos(point.Y);
				point.Z = Math.Cos(point.Z);
			}
		}
		
		/// <summary>
		/// In-place sine counterpart of MakeCosine. Use ToSine to leave the input unchanged.
		/// </summary>
		public static void MakeSine(Function3D function)
		{
			if(function == null)
				throw new ArgumentNullException("function");
			
			for(int i = 0; i < function.CountPoints; i++)
			{
				Point3D point = function.GetPoint(i);
				point.X = Math.Sin(point.X);
				point.Y = Math.Sin(point.Y);
				point.Z = Math.Sin(point.Z);
			}
		}
		
		public static Function3D ToCosine(Function3D function)
		{
			if(function == null)
				throw new ArgumentNullException("function");

			Function3D result = new Function3D();
			
			for(int i = 0; i < function.CountPoints; i++)
			{
				Point3D point = new Point3D(function.GetPoint(i));
				point.X = Math.Cos(point.X);
				point.Y = Math.Cos(point.Y);
				point.Z = Math.Cos(point.Z);
				
				// Add runs the duplicate and id checks of Skeleton3D for every new point.
				result.Add(point);
			}
			
			return result;
		}
		
		public static Function3D ToSine(Function3D function)
		{
			if(function == null)
				throw new ArgumentNullException("function");

			Function3D result = new Function3D();
			
			for(int i = 0; i < function.CountPoints; i++)
			{
				Point3D point = new Point3D(function.GetPoint(i));
				point.X = Math.Sin(point.X);
				point.Y = Math.Sin(point.Y);
				point.Z = Math.Sin(point.Z);
				
				result.Add(point);
			}
			
			return result;
		}
		
		//-----------------------------------
		public void SetValues(CartesianCoordinate3D coordinate, double value)
		{
			// Sets the chosen coordinate of every point to one value in place. For example, Z with
			// value 0 flattens the function onto the XY plane.
			for(int i = 0; i < CountPoints; i++)
			{
				Point3D point = GetPoint(i);
				
				switch(coordinate)
				{
					case CartesianCoordinate3D.X :
						point.X = value;
						break;
					case CartesianCoordinate3D.Y :
						point.Y = value;
						break;
					case CartesianCoordinate3D.Z :
						point.Z = value;
						break;
				}
			}
		}
		
		/// <summary>
		/// A null path is rejected here. Reading into the fresh instance is done by
		/// Helpers3D.ReadCartesians.
		/// </summary>
		public static Function3D Load(string path)
		{
			if(path == null) 
				throw new ArgumentNullException("path");
			
			Function3D function = new Function3D();
			
			Helpers3D.ReadCartesians(path, function);
			
			return function;
		}

		/// <summary>
		/// Both arguments are checked before Helpers3D.WriteCartesians writes the points to path.
		/// </summary>
		public static void Save(Function3D function, string path)
		{
			if(function == null)
				throw new ArgumentNullException("function");

			if(path == null) 
				throw new ArgumentNullException("path");
			
			Helpers3D.WriteCartesians(path, function);
		}
		#endregion
		#region Calculative methods...
		/// <summary>
		/// Samples x = a cos ϕ, y = b sin ϕ in the XY plane, starting at ϕ = 0 and stepping by dϕ
		/// while ϕ &lt; 2π. Example: a = 2, b = 1 gives (2, 0, 0) first and, with dϕ = π/2, next
		/// about (0, 1, 0).
		/// </summary>
		public static Function3D CalcEllipse(double halfAxisA, double halfAxisB, double deltaPhi) {
			if(!(halfAxisA > 0))
				throw new ArgumentOutOfRangeException("halfAxisA", "The value for half axis a must satisfy condition: a > 0");
			
			if(!(halfAxisB > 0))
				throw new ArgumentOutOfRangeException("halfAxisB", "The value for half axis b must satisfy condition: b > 0");
			
			// The negated comparisons also reject NaN, which fails every comparison.
			if(!(deltaPhi > 0) || !(deltaPhi < 2 * Math.PI))
				throw new ArgumentOutOfRangeException("deltaPhi", "The increment for polar angle ϕ must satisfy condition: dϕ ϵ ]0, 2π[");
				
			Function3D function = new Function3D();
			
			for(double phi = 0; phi < 2 * Math.PI; phi += deltaPhi)
			{
				double x = halfAxisA * Math.Cos(phi);
				double y = halfAxisB * Math.Sin(phi);
				
				Point3D point = new Point3D(function.CountPoints + 1, x, y, 0);
				function.Add(point);
			}
			
			return function;
		}
		
		/// <summary>
		/// Samples only ϕ from 0 to π/2 inclusive and mirrors each sample into the four quadrants.
		/// Each step therefore adds four points with ids n+1 to n+4.
		/// </summary>
		public static Function3D CalcSuperEllipse(double halfAxisA, double halfAxisB, double exponent, double deltaPhi) {
			if(!(halfAxisA > 0))
				throw new ArgumentOutOfRangeException("halfAxisA", "The value for half axis a must satisfy condition: a > 0");
			
			if(!(halfAxisB > 0))
				throw new ArgumentOutOfRangeException("halfAxisB", "The value for half axis b must satisfy condition: b > 0");
			
			if(exponent < 0)
				throw new ArgumentOutOfRangeException("exponent", "The exponent r must satisfy condition: r >= 0");

			if(!(deltaPhi > 0) || !(deltaPhi < 2 * Math.PI))
				throw new ArgumentOutOfRangeException("deltaPhi", "The increment for polar angle ϕ must satisfy condition: dϕ ϵ ]0, 2π[");
				
			Function3D function = new Function3D();
			
			for(double phi = 0; phi <= Math.PI / 2; phi += deltaPhi) {
				double cos = Math.Cos(phi);
				double sin = Math.Sin(phi);
				
				// Cos and sin are raised to 2/r. With r = 2 the power is 1, giving the ordinary
				// ellipse. With r = 1 they become cos² and sin², so x/a + y/b = 1 and the quadrant
				// is a straight edge.
				cos = Math.Pow(cos, 2 / exponent);
				sin = Math.Pow(sin, 2 / exponent);
				
				double x = halfAxisA * cos;
				double y = halfAxisB * sin;
				
				Point3D pointU = new Point3D(function.CountPoints + 1, +x, +y, 0);
				Point3D pointV = new Point3D(function.CountPoints + 2, -x, +y, 0);
				Point3D pointW = new Point3D(function.CountPoints + 3, +x, -y, 0);
				Point3D pointZ = new Point3D(function.CountPoints + 4, -x, -y, 0);

				function.Add(pointU);
				function.Add(pointV);
				function.Add(pointW);
				function.Add(pointZ);				
			}
			
			return function;
		}
		
		/// <summary>
		/// Samples x = a sinθ cosϕ, y = b sinθ sinϕ, z = c cosθ. θ runs from 0 to π inclusive
		/// inside ϕ from 0 up to below 2π, so each ϕ yields one meridian from the +Z pole to the −Z
		/// pole.
		/// </summary>
		public static Function3D CalcEllipsoid(double halfAxisA, double halfAxisB, double halfAxisC, double deltaTheta, double deltaPhi) {
			if(!(halfAxisA > 0))
				throw new ArgumentOutOfRangeException("halfAxisA", "The value for half axis a must satisfy condition: a > 0");
			
			if(!(halfAxisB > 0))
				throw new ArgumentOutOfRangeException("halfAxisB", "The value for half axis b must satisfy condition: b > 0");
			
			if(!(halfAxisC > 0))
				throw new ArgumentOutOfRangeException("halfAxisC", "The value for half axis c must satisfy condition: c > 0");

			if(!(deltaTheta > 0) || !(deltaTheta <= Math.PI))
				throw new ArgumentOutOfRangeException("deltaTheta", "The increment for polar angle ϑ must satisfy condition: dϑ ϵ ]0, π]");
			
			if(!(deltaPhi > 0) || !(deltaPhi < 2 * Math.PI))
				throw new ArgumentOutOfRangeException("deltaPhi", "The increment for azimuthal angle ϕ must satisfy condition: dϕ ϵ ]0, 2π[");
			
			Function3D function = new Function3D();
			
			for(double phi = 0; phi < 2 * Math.PI; phi += deltaPhi) {
				for(double theta = 0; theta <= Math.PI; theta += deltaTheta) {
					double x = halfAxisA * Math.Sin(theta) * Math.Cos(phi);
					double y = halfAxisB * Math.Sin(theta) * Math.Sin(phi);
					// Example: θ = π/2, ϕ = 0 gives about (a, 0, 0), and θ = 0 gives (0, 0, c) for
					// every ϕ.
					double z = halfAxisC * Math.Cos(theta);
					
					Point3D point = new Point3D(function.CountPoints + 1, x, y, z);
					function.Add(point);
				}
			}
			
			return function;
		}

		/// <summary>
		/// Works like CalcEllipsoid, but each direction is divided by the norm computed below.
		/// Example: n = 2 gives value = √(cos²θ + sin²θ(cos²ϕ + sin²ϕ)) = 1, so the result equals
		/// CalcEllipsoid.
		/// </summary>
		public static Function3D CalcSuperEllipsoid(double halfAxisA, double halfAxisB, double halfAxisC, double exponent, double deltaTheta, double deltaPhi) {
			if(!(halfAxisA > 0))
				throw new ArgumentOutOfRangeException("halfAxisA", "The value for half axis a must satisfy condition: a > 0");
			
			if(!(halfAxisB > 0))
				throw new ArgumentOutOfRangeException("halfAxisB", "The value for half axis b must satisfy condition: b > 0");
			
			if(!(halfAxisC > 0))
				throw new ArgumentOutOfRangeException("halfAxisC", "The value for half axis c must satisfy condition: c > 0");
			
			if(exponent < 0)
				throw new ArgumentOutOfRangeException("exponent", "The exponent n must satisfy condition: n >= 0");

			if(!(deltaTheta > 0) || !(deltaTheta <= Math.PI))
				throw new ArgumentOutOfRangeException("deltaTheta", "The increment for polar angle ϑ must satisfy condition: dϑ ϵ ]0, π]");
			
			if(!(deltaPhi > 0) || !(deltaPhi < 2 * Math.PI))
				throw new ArgumentOutOfRangeException("deltaPhi", "The increment for azimuthal angle ϕ must satisfy condition: dϕ ϵ ]0, 2π[");
			
			Function3D function = new Function3D();
			
			double r = exponent;
			
			for(double phi = 0; phi < 2 * Math.PI; phi += deltaPhi) {
				
				double cos1 = Math.Cos(phi);
				double sin1 = Math.Sin(phi);
				
				for(double theta = 0; theta <= Math.PI; theta += deltaTheta) {
					
					double cos2 = Math.Cos(theta);
					double sin2 = Math.Sin(theta);
					
					// Absolute values keep the powers defined for any n; samples that still give
					// NaN or non-positive values are dropped below.
					double value = Math.Pow(Math.Abs(cos2), r) + Math.Pow(Math.Abs(sin2), r) * (Math.Pow(Math.Abs(cos1), r) + Math.Pow(Math.Abs(sin1), r));
					value = Math.Pow(value, 1 / r);
					
					if(value > 0 && !double.IsNaN(value)) {
					
						// Dividing by value makes the point satisfy |x/a|^n + |y/b|^n + |z/c|^n =
						// 1, since the numerators raised to n sum to value^n.
						double x = halfAxisA * sin2 * cos1 / value;
						double y = halfAxisB * sin2 * sin1 / value;
						double z = halfAxisC * cos2 / value;
					
						Point3D point = new Point3D(function.CountPoints + 1, x, y, z);
						function.Add(point);
					}
				}
			}
			
			return function;
		}
		#endregion
	}
}
