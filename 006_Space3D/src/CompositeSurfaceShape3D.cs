/*
 * Draws a CompositeSurface3D by keeping one SurfaceShape3D per subdomain and forwarding
 * preparation, rendering, color, dot radius and visibility to them. The child list is built in the
 * constructor and rebuilt when the composite raises SubDomainsChanged with itself as the sender.
 * Property setters update the children first and raise PropertyChanged only when a value actually
 * changed.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Collections.Generic; 

namespace Space3D
{
	public class CompositeSurfaceShape3D : Shape3D
	{
		public event EventHandler PropertyChanged = null;
		public event EventHandler<Shape3DEventArgs> VisibleChanged = null;

		protected void OnPropertyChanged() {
			if(PropertyChanged != null)
				PropertyChanged(this, new EventArgs()); 
		}

		protected void OnVisibleChanged() {
			if(VisibleChanged != null)
				VisibleChanged(this, new Shape3DEventArgs(this));
		}

		private CompositeSurface3D surface = null;
		/// <summary>
		/// Matches the composite's subdomains as of the last rebuild: index i holds the shape of
		/// GetSubDomain(i).
		/// </summary>
		private List<SurfaceShape3D> subDomainShapes = new List<SurfaceShape3D>();
		private Color color = Color.SteelBlue;
		private int dotRadius = 1; 

		public CompositeSurfaceShape3D(CompositeSurface3D surface) {
			if(surface == null) throw new ArgumentNullException("surface"); 

			this.surface = surface;
			UpdateSubDomainShapes();
		}

		[Category("Rendering")]
		[Description("The base color used for rendering.")]
		public Color Color {
			get { return color; }
			set {
				// Setting the same color again changes nothing and raises no event.
				if(color != value) {
					color = value; 
					for(int i = 0;i < subDomainShapes.Count;i++)
						subDomainShapes[i].Color = color;
					OnPropertyChanged(); 
				} 
			}
		}

		[Description("The radius of dots used for rendering.")]
		[Category("Rendering")]
		public int DotRadius {
			get { return dotRadius; }
			set {
				// Validation runs before the equality test, so a value of 0 throws even when
				// nothing would change.
				if(value < 1)
					throw new ArgumentOutOfRangeException("DotRadius", "A dot radius must satisfy condition: r ≥ 1");
				if(dotRadius != value) {
					dotRadius = value;
					for(int i = 0;i < subDomainShapes.Count;i++)
						subDomainShapes[i].DotRadius = dotRadius;
					OnPropertyChanged();
				}
			}
		}

		[Category("Visibility")]
		[Description("Indicates whether to display the shape.")]
		public override bool Visible {
			get {
				// True as soon as any child is visible; an empty composite reports false.
				bool result = false;
				for(int i = 0;i < subDomainShapes.Count;i++)
					result |= subDomainShapes[i].Visible;
				return result; 
			}
			set {
				bool change = false;
				// Every child is set, but the events fire once and only if at least one child
				// changed; with no children, nothing is raised.
				for(int i = 0;i < subDomainShapes.Count;i++) {
					if(subDomainShapes[i].Visible != value) {
						subDomainShapes[i].Visible = value;
						change = true;
					}
				}
				if(change) {
					OnPropertyChanged();
					OnVisibleChanged();
				} 
			}
		}

		public override void PrepareRendering(Graphics3D graphics) {
			if(graphics == null) throw new ArgumentNullException("graphics"); 
			for(int i = 0;i < subDomainShapes.Count;i++) 
				subDomainShapes[i].PrepareRendering(graphics); 
		}

		public override void Render(Graphics3D graphics) {
			if(graphics == null) throw new ArgumentNullException("graphics"); 
			for(int i = 0;i < subDomainShapes.Count;i++)
				subDomainShapes[i].Render(graphics); 
		}

		public override void Render(Graphics3D graphics, IShape3D shape) {
			if(graphics == null) throw new ArgumentNullException("graphics");
			if(shape == null) throw new ArgumentNullException("shape");
			for(int i = 0;i < subDomainShapes.Count;i++)
				subDomainShapes[i].Render(graphics, shape);
		}

		/// <summary>
		/// Left empty because the public PrepareRendering and Render overrides forward straight to
		/// the child shapes.
		/// </summary>
		protected override void DoPrepareRendering(Graphics3D graphics) {
		}

		protected override void DoRendering(Graphics3D graphics) {
		}

		protected int CountSubDomainShapes {
			get { return subDomainShapes.Count; }
		}

		protected SurfaceShape3D GetSubDomainShape(int index) {
			return subDomainShapes[index]; 
		}

		public void CompositeSurface_SubDomainsChanged(object sender, EventArgs e) {
			// Events from any other surface are ignored.
			if(sender == surface) {
				UpdateSubDomainShapes();
			} 
		}

		private void UpdateSubDomainShapes() {
			// Old child shapes are dropped, so settings other than Color and DotRadius, such as
			// Visible, come back as each new shape's CreateShape provides them.
			subDomainShapes.Clear();
			for(int i = 0;i < surface.CountSubDomains;i++) {
				// Each subdomain's CreateShape must return a SurfaceShape3D; any other shape
				// throws InvalidCastException here.
				SurfaceShape3D item = (SurfaceShape3D)surface.GetSubDomain(i).CreateShape();
				item.Color = color;
				item.DotRadius = dotRadius;
				subDomainShapes.Add(item); 
			}
		}
	}
}
