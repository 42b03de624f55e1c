/*
 * Renders a Surface3D in one of three ways: as dots and lines through the base skeleton shape, as
 * filled polygons, or as lines plus normal arrows. The solid and normal-vector modes skip areas
 * that IsVisibleToViewer rejects. With flat shading on, they take each area's color from a
 * 32-entry table indexed by its light intensity. The table is built from the base color in the
 * constructor and rebuilt whenever Color changes. In normal-vector mode, preparation projects each
 * normal's tip so that drawing can use its device coordinates.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;

namespace Space3D
{
	public class SurfaceShape3D : SkeletonShape3D<SurfacePoint3D>
	{
		/// <summary>
		/// Holds 32 shades of the base color: index 0 uses factor 1.0, and each further index
		/// lowers the factor by 1/32.
		/// </summary>
		private Color[] colorShadings = null;
		private bool useFlatShading = true; 

		public SurfaceShape3D(Surface3D surface) : base(surface)  {
			SetupFlatShadingColors(base.Color);
		}

		public override Color Color {
			get { return base.Color; }
			set {
				if(base.Color != value) {
					// The table is rebuilt before base.Color is assigned, so it already matches
					// the new color.
					SetupFlatShadingColors(value);
					base.Color = value;
				} 
			}
		}

		[Description("Indicates whether to use flat shading for surface rendering.")]
		[Category("Rendering")]
		public bool UseFlatShading {
			get { return useFlatShading; }
			set { 
				if(useFlatShading != value) { 
					useFlatShading = value;
					DoRaisePropertyChanged(); 
				} 
			}
		}

		[Browsable(false)]
		public Surface3D Surface {
			// Null when the skeleton is not a Surface3D.
			get { return Skeleton as Surface3D; } 
		}

		protected override void DoPrepareRendering(Graphics3D graphics) {
			if(graphics == null) throw new ArgumentNullException("graphics"); 

			base.DoPrepareRendering(graphics);

			// The tip is the area center plus its normal, and its projected device coordinates are
			// copied into the normal vector itself.
			if(Rendering == Rendering3D.NormalVectors) {
				Point3D p = new Point3D(); 
				for(int i = 0;i < Surface.CountSurfaceAreas;i++) {
					SurfaceArea3D item = Surface.GetSurfaceArea(i); 
					graphics.Viewer.DoProjection(item.Center); 
					p.SetToSum(item.Center, item.NormalVector); 
					graphics.Viewer.DoProjection(p); 
					item.NormalVector.XDevice = p.XDevice; 
					item.NormalVector.YDevice = p.YDevice; 
					item.NormalVector.ZDevice = p.ZDevice; 
				}
			}
		}

		protected override void DoRendering(Graphics3D graphics) {
			if(graphics == null) throw new ArgumentNullException("graphics"); 

			// Modes without a case draw nothing.
			switch(Rendering) {
				case Rendering3D.Dots:
				case Rendering3D.Lines:
				case Rendering3D.DotsAndLines:
					base.DoRendering(graphics); 
					break; 
				case Rendering3D.Solid:
					RenderSurfaceAreas(graphics, Surface); 
					break; 
				case Rendering3D.NormalVectors:
					// Rendering switches to Lines only for the base call that draws the skeleton
					// lines, and is restored before the arrows are drawn.
					Rendering = Rendering3D.Lines; 
					base.DoRendering(graphics);
					Rendering = Rendering3D.NormalVectors; 
					RenderSurfaceNormalVectors(graphics, Surface);
					break; 
					
			}
		}

		private void RenderSurfaceNormalVectors(Graphics3D graphics, Surface3D surface) {
			graphics.BeginDraw(); 
			// Arrow end caps turn each normal line into an arrow that starts at the area center.
			graphics.LineEndCap = LineCap.ArrowAnchor; 
			if(useFlatShading) {
				for(int i = 0;i < surface.CountSurfaceAreas;i++) {
					SurfaceArea3D surfaceArea = surface.GetSurfaceArea(i);
					if(graphics.Viewer.IsVisibleToViewer(surfaceArea)) { 
						double intensity = graphics.Viewer.GetLightIntensity(surfaceArea);
						// Intensity 1 maps to index 0 and intensity 0 to index 31; 0.5 gives
						// (int)(0.5 * 31) = 15. Intensity outside 0..1 gives an index outside the
						// table.
						int shading = (int)((1.0 - intensity) * (colorShadings.Length - 1));
						graphics.DrawLine(surfaceArea.Center, surfaceArea.NormalVector, colorShadings[shading], LineWidth); 
					} 
				}
			}
			else {
				for(int i = 0;i < surface.CountSurfaceAreas;i++) {
					SurfaceArea3D surfaceArea = surface.GetSurfaceArea(i);
					if(graphics.Viewer.IsVisibleToViewer(surfaceArea)) {
						graphics.DrawLine(surfaceArea.Center, surfaceArea.NormalVector, Color, LineWidth);
					} 
				}
			}
			graphics.EndDraw();
		}

		private void RenderSurfaceAreas(Graphics3D graphics, Surface3D surface) {
			// BeginDraw and EndDraw enclose all areas of one pass.
			graphics.BeginDraw(); 
			if(useFlatShading) {
				for(int i = 0;i < surface.CountSurfaceAreas;i++) {
					SurfaceArea3D surfaceArea = surface.GetSurfaceArea(i);
					if(graphics.Viewer.IsVisibleToViewer(surfaceArea)) { 
						double intensity = graphics.Viewer.GetLightIntensity(surfaceArea);
						int shading = (int)((1.0 - intensity) * (colorShadings.Length - 1));
						// Uses the same index rule as the normal vectors; without flat shading,
						// every visible area is filled with the plain Color.
						graphics.FillPolygon(surfaceArea.GetPoints(), colorShadings[shading]);
					} 
				}
			}
			else {
				for(int i = 0;i < surface.CountSurfaceAreas;i++) {
					SurfaceArea3D surfaceArea = surface.GetSurfaceArea(i);
					if(graphics.Viewer.IsVisibleToViewer(surfaceArea)) { 
						graphics.FillPolygon(surfaceArea.GetPoints(), Color);
					} 
				}
			}
			graphics.EndDraw(); 
		}

		private void SetupFlatShadingColors(Color baseColor) {
			colorShadings = new Color[32]; 
			double stepSize = 1.0 / 32; 
			for(int i = 0;i < 32;i++) { 
				// For i = 16, the factor is 1 - 16/32 = 0.5.
				double factor = 1.0 - i * stepSize; 
				colorShadings[i] = Graphics3D.GetFlatShadedColor(baseColor, 0.2f, 0.4f, factor); 
			}
		}
	}
}
