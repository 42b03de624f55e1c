using System;
using System.Collections.Generic;
using Mathematics;

namespace Space3D {
   /// <summary>
   /// A 3D surface consisting of connected overlapping semi-spheres.
   /// </summary>
   ///
   public class OverlappingSpheres3D : Skeleton3D<SurfacePoint3D> {
      #region Public constants
      /// <summary>
      /// The num bit assigned to the ray +X (to the right).
      /// </summary>
      public const long PosX = 0x1;
      /// <summary>
      /// The num bit assigned to the ray +Y (up).
      /// </summary>
      public const long PosY = 0x2;
      /// <summary>
      /// The num bit assigned to the ray -X (to the left).
      /// </summary>
      public const long NegX = 0x4;
      /// <summary>
      /// The num bit assigned to the ray -Y (down).
      /// </summary>
      public const long NegY = 0x10;
      #endregion

      #region Class construction
      /// <summary>
      /// Initializes a new instance of the <see cref="OverlappingSpheres3D"/> class.
      /// </summary>
      public OverlappingSpheres3D() {
         // The skeleton is built once here, so every instance holds the same fixed dome and no
         // further setup call is needed.
         CalcSkeleton();
      }
      #endregion

      #region Private methods
      /// <summary>
      /// Main method for calculating the skeleton of the overlapping semi-spheres.
      /// </summary>
      ///
      private void CalcSkeleton() {
         // Clearing first lets this method rebuild from scratch; the point Ids below assume the
         // skeleton starts empty.
         Clear();

         double r = 5.0;
         int density = 12;
         List<SurfacePoint3D> horizontalSpheric = new List<SurfacePoint3D>();
         Spherics3D spherics = new Spherics3D();
         SurfacePoint3D actPoint = new SurfacePoint3D();

         // Ids are 1-based and follow insertion order, so the pole gets Id 1 and each later point
         // gets the next number.
         actPoint.Id = CountPoints + 1;
         // The pole sits on the +Z axis at theta 0. The loop starts at i = 1, so the pole is not
         // added twice.
         actPoint.Set(0, 0, r);
         Add(actPoint, false, false);

         // The number of theta steps from the pole down to the horizon. With r = 5 and density 12:
         // sqrt(5) * 12 ≈ 26.83, which truncates to 26.
         int numThetaUsed = (int)(Math.Sqrt(r) * density);
         // The count is rounded up to an even number, so 26 stays 26.
         if (MathExt.IsOdd(numThetaUsed)) numThetaUsed++;
         // The steps split a quarter turn, so the last ring (i = numThetaUsed) lies at theta =
         // PI/2, the horizontal plane.
         double deltaTheta = MathExt.PiHalf / numThetaUsed;

         for (int i = 1; i <= numThetaUsed; i++) {
            double theta = i * deltaTheta;
            // Rings get fewer points nearer the pole, in proportion to sin(theta). At the horizon
            // this gives 2 * 26 * 1 = 52 points; near the pole the product can truncate to 0.
            int numPhiUsed = (int)(2 * numThetaUsed * Math.Sin(theta));
            // The point count per ring is kept even, the same way as the theta count.
            if (MathExt.IsOdd(numPhiUsed)) numPhiUsed++;
            double deltaPhi = MathExt.PiDouble / numPhiUsed;
            for (int s = 0; s < numPhiUsed; s++) {
               double phi = s * deltaPhi;
               spherics.R = r;
               spherics.Theta = theta;
               spherics.Phi = phi;

               actPoint = new SurfacePoint3D();
               actPoint.Id = CountPoints + 1;
               actPoint.Set(spherics);
               Add(actPoint, false, false);
               // Floating-point steps may not land exactly on PI/2, so a 1E-3 tolerance picks out
               // the horizon ring.
               if (MathExt.IsDifferenceNearZero(theta, MathExt.PiHalf, 1E-3)) {
                  horizontalSpheric.Add(actPoint);
               }
            }
         }

         // Neighbouring points of the horizon ring are connected in the order they were generated.
         for (int i = 0; i < horizontalSpheric.Count - 1; i++)
            Connect(horizontalSpheric[i].Id, horizontalSpheric[i + 1].Id);
         // This joins the last point back to the first, closing the horizon ring into a loop.
         Connect(horizontalSpheric[horizontalSpheric.Count - 1].Id, horizontalSpheric[0].Id);
      }
      #endregion

      #region Overriden methods
      /// <summary>
      /// Creates the associate shape object.
      /// </summary>
      /// <returns>The new shape object.</returns>
      ///
      public override IShape3D CreateShape() {
         return new OverlappingSpheresShape3D(this);
      }
      #endregion
   }
}
