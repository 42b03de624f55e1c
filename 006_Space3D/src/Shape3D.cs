using System;

namespace Space3D {
   /// <summary>
   /// Base class for any 3D archetype.
   /// </summary>
   ///
   public abstract class Shape3D : IShape3D {
      #region Class construction
      /// <summary>
      /// Initializes a new instance of the <see cref="Shape3D"/> class.
      /// </summary>
      ///
      protected Shape3D() {
      }
      #endregion

      #region IShape3D Members
      /// <summary>
      /// Prepares the shape for rendering.
      /// </summary>
      /// <param name="graphics">The <see cref="Graphics3D"/> used for rendering.</param>
      ///
      public virtual void PrepareRendering(Graphics3D graphics) {
         // The argument is checked here so that derived DoPrepareRendering overrides get a
         // non-null device.
         if (graphics == null) throw new ArgumentNullException("graphics");

         // This is a template method: derived classes put their work in DoPrepareRendering, not in
         // this wrapper.
         DoPrepareRendering(graphics);
      }

      /// <summary>
      /// Renders the shape on the specified <see cref="Graphics3D"/> device.
      /// </summary>
      /// <param name="graphics">The <see cref="Graphics3D"/> device used for rendering.</param>
      ///
      public virtual void Render(Graphics3D graphics) {
         // Both arguments are validated before the rendering is passed on to the overridable hook.
         if (graphics == null) throw new ArgumentNullException("graphics");

         DoRendering(graphics);
      }

      /// <summary>
      /// Renders the specified shape on the specified <see cref="Graphics3D"/> device.
      /// </summary>
      /// <param name="graphics">The <see cref="Graphics3D"/> device used for rendering.</param>
      /// <param name="shape">The shape to render.</param>
      ///
      public virtual void Render(Graphics3D graphics, IShape3D shape) {
         // Both arguments must be non-null before the call is passed to DoRendering(graphics,
         // shape).
         if (graphics == null) throw new ArgumentNullException("graphics");
         if (shape == null) throw new ArgumentNullException("shape");

         // The base hook does nothing, so this overload draws nothing unless a derived class
         // overrides it.
         DoRendering(graphics, shape);
      }

      /// <summary>
      /// Gets or sets a value indicating whether the shape is visible.
      /// </summary>
      /// <value><c>true</c> if visible; otherwise, <c>false</c>.</value>
      ///
      public abstract bool Visible {
         get;
         set;
      }
      #endregion

      #region Protected methods
      /// <summary>
      /// Performs the preparations required for rendering this shape.
      /// </summary>
      ///
      /// <param name="graphics">
      /// The <see cref="Graphics3D"/> device used for rendering this shape..
      /// </param>
      ///
      protected abstract void DoPrepareRendering(Graphics3D graphics);

      /// <summary>
      /// Performs the rendering.
      /// </summary>
      ///
      /// <param name="graphics">
      /// The <see cref="Graphics3D"/> device used for rendering this shape.
      /// </param>
      ///
      protected abstract void DoRendering(Graphics3D graphics);

      /// <summary>
      /// Performs the rendering of the specified shape.
      /// </summary>
      ///
      /// <param name="graphics"> The <see cref="Graphics3D"/> device used for rendering
      /// this shape.</param>
      ///
      /// <param name="shape">The shape to render.</param>
      ///
      protected virtual void DoRendering(Graphics3D graphics, IShape3D shape) {
      }
      #endregion
   }
}
