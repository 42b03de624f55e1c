/*
 * Groups several Surface3D subdomains into one object and forwards every geometric operation to
 * each of them. Mass is the sum of the subdomain masses, and the center is recomputed on each read
 * from the subdomain centers and masses. CreateShape builds a CompositeSurfaceShape3D and
 * subscribes it to SubDomainsChanged, so the shape can rebuild its per-subdomain shapes when that
 * event is raised.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Base;
using Mathematics;

namespace Space3D
{
	public class CompositeSurface3D : Object3D
	{
		public event EventHandler PropertyChanged = null;
		public event EventHandler SubDomainsChanged = null;

		protected void OnPropertyChanged() {
			if(PropertyChanged != null) PropertyChanged(this, new EventArgs());
		}

		protected void OnSubDomainsChanged() {
			if(SubDomainsChanged != null) SubDomainsChanged(this, new EventArgs());
		}

		/// <summary>
		/// Keeps insertion order; Add allows each surface object at most once.
		/// </summary>
		private List<Surface3D> subDomains = new List<Surface3D>();

		public CompositeSurface3D() {
		}

		[Category("Surface")]
		[Description("The number of subdomains composing the surface.")]
		public int CountSubDomains {
			get { return subDomains.Count; }
		}

		public void Add(Surface3D subDomain) {
			if(subDomain == null) throw new ArgumentNullException("subDomain"); 
			// List.Contains uses Equals, so the duplicate test follows Surface3D's equality.
			if(subDomains.Contains(subDomain)) throw new DuplicateObjectException("The specified subdomain is already part of the surface", "subDomain"); 
			subDomains.Add(subDomain);
		}

		public Surface3D GetSubDomain(int index) {
			// An index outside 0..CountSubDomains-1 throws ArgumentOutOfRangeException from the
			// list.
			return subDomains[index]; 
		}

		public virtual void Clear() {
			// Each subdomain is cleared before the list is emptied, so the contained surfaces are
			// emptied and not only detached.
			for(int i = 0;i < subDomains.Count;i++)
				subDomains[i].Clear();
			subDomains.Clear();
		}

		[Browsable(false)]
		public override Vector3D Center {
			// Nothing is cached: each read walks all subdomains through CalcCenter.
			get { return CalcCenter(); }
		}

		[Description("The total mass of the object.")]
		[Category("Physical")]
		public override double Mass {
			get {
				double result = 0;
				// An empty composite has mass 0.
				for(int i = 0;i < subDomains.Count;i++)
					result += subDomains[i].Mass;
				return result; 
			} 			
		}

		protected Vector3D CalcCenter() {
			if(subDomains.Count > 0) {
				// Each subdomain becomes a Point3D that carries its center together with its mass,
				// and the whole set goes to PointSetOperations3D.CalcCenter.
				List<Point3D> pointSet = new List<Point3D>(subDomains.Count);
				for(int i = 0;i < subDomains.Count;i++) {
					Point3D point = new Point3D();
					point.Set(subDomains[i].Center);
					point.Mass = subDomains[i].Mass;
					pointSet.Add(point);
				}
				return PointSetOperations3D.CalcCenter<Point3D>(pointSet);
			}
			// An empty composite returns Vector3D.Null instead of passing an empty set on.
			return Vector3D.Null; 
		}

		public override void SetCenter(Vector3D position) {
			if(position == null) throw new ArgumentNullException("position"); 
			// The same shift goes to every subdomain through Translate, so the subdomains keep
			// their positions relative to each other.
			Vector3D shift = Vector3D.CalcDifference(position, CalcCenter());
			Translate(shift);
		}

		public override void Rotate(CartesianAxis3D axis, double angle) {
			// Rotations, translations and frame transforms are applied to each subdomain in turn
			// with the same arguments; with no subdomains they do nothing.
			for(int i = 0;i < subDomains.Count;i++)
				subDomains[i].Rotate(axis, angle); 
		}

		public override void Rotate(Vector3D center, CartesianAxis3D axis, double angle) {
			for(int i = 0;i < subDomains.Count;i++)
				subDomains[i].Rotate(center, axis, angle); 
		}

		public override void Rotate(Vector3D axis, double angle) {
			for(int i = 0;i < subDomains.Count;i++)
				subDomains[i].Rotate(axis, angle); 
		}

		public override void Rotate(Vector3D center, Vector3D axis, double angle) {
			for(int i = 0;i < subDomains.Count;i++)
				subDomains[i].Rotate(center, axis, angle);
		}

		public override void RotateEuler(double phi, double theta, double psi) {
			for(int i = 0;i < subDomains.Count;i++)
				subDomains[i].RotateEuler(phi, theta, psi);
		}

		public override void RotateEuler(Vector3D center, double phi, double theta, double psi) {
			for(int i = 0;i < subDomains.Count;i++)
				subDomains[i].RotateEuler(center, phi, theta, psi); 
		}

		public override void Translate(Vector3D direction) {
			for(int i = 0;i < subDomains.Count;i++)
				subDomains[i].Translate(direction);
		}

		public override void TransformTo(CartesianSystem3D cartesianSystem) {
			for(int i = 0;i < subDomains.Count;i++)
				subDomains[i].TransformTo(cartesianSystem); 
		}

		public override void TransformFrom(CartesianSystem3D cartesianSystem) {
			for(int i = 0;i < subDomains.Count;i++)
				subDomains[i].TransformFrom(cartesianSystem); 
		}

		public override IShape3D CreateShape() {
			CompositeSurfaceShape3D result = DoCreateShape();
			// Each call adds one more subscription, and the composite's event keeps every created
			// shape reachable.
			SubDomainsChanged += result.CompositeSurface_SubDomainsChanged;
			return result; 
		}

		protected virtual CompositeSurfaceShape3D DoCreateShape() {
			// Subclasses can override this to supply a derived composite shape; CreateShape still
			// wires up the event.
			return new CompositeSurfaceShape3D(this); 
		}
	}
}
