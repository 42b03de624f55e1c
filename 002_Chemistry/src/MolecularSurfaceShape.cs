/*
 * Renders a MolecularSurface through the composite surface shape and adds an option to colour each
 * atom's subdomain by its element. The per-atom colour is found by casting each subdomain shape's
 * surface to MolecularSurfaceDomain and reading its atom.
 */
using System.Diagnostics;
using System.ComponentModel;
using Space3D;

namespace Chemistry
{
	/// <summary>
	/// Represents a shape that renders a <see cref="MolecularSurface"/>.
	/// </summary>
	public class MolecularSurfaceShape : CompositeSurfaceShape3D
	{
		#region Private Data

		private bool useAtomColors = false;
		
		#endregion

		#region Construction and Destruction

		/// <summary>
		/// Initializes a MolecularSurfaceShape3D.
		/// </summary>
		/// <param name="molecularSurface">The <see cref="MolecularSurface"/> object
		/// that is rendered by this shape.</param>
		public MolecularSurfaceShape(MolecularSurface molecularSurface) :
			base(molecularSurface)
		{

		}

		#endregion

		#region Public Interface

		#region Properties

		[Category("Rendering")]
		[Description("Indicates whether to use atom colors for rendering.")]
		public bool UseAtomColors
		{
			get { return (useAtomColors); }
			set
			{
				if (useAtomColors != value)
				{
					useAtomColors = value;
					for (int i = 0; i < CountSubDomainShapes; i++)
					{
						SurfaceShape3D sh = GetSubDomainShape(i);
						Surface3D s = sh.Surface;
						Debug.Assert(s is MolecularSurfaceDomain, 
							"MolecularSurfaceShape.UseAtomColors: Unexpected type of subdomain!");
						Atom atom = (s as MolecularSurfaceDomain).Atom;
						// When colouring is turned off, each subdomain takes this shape's own
						// colour.
						sh.Color = useAtomColors ?
							MolecularShape3D.GetElementColor(atom.Element) : Color;
					}
				}

				// Raised on every set, including one that leaves the value unchanged.
				OnPropertyChanged();
			}
		}

		#endregion

		#endregion
	}
}
