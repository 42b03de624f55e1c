using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using Base;

namespace Space3D {
   /// <summary>
   /// Helpers for the Space3D namespace.
   /// </summary>
   ///
   public static class Helpers3D {
      #region Public methods
      /// <summary>
      /// Checks whether all points inside of the specified device coordinates rectangle
      /// </summary>
      ///
      /// <param name="points">The points to check.</param>
      /// <param name="x">The x coordinate.</param>
      /// <param name="y">The y coordinate.</param>
      /// <param name="width">The width.</param>
      /// <param name="height">The height.</param>
      ///
      public static bool CheckDeviceCoordinatesInsideRect(IList<Point3D> points,
                                    int x, int y, int width, int height) {
         if (points == null) throw new ArgumentNullException("points");

         // An empty list never enters the loop, so the result is true.
         bool result = true;
         Rectangle rect = new Rectangle(x, y, width, height);

         for (int i = 0; i < points.Count; i++) {
            // Rectangle.Contains excludes the right and bottom edges, so x == x + width counts as
            // outside.
            if (!rect.Contains(points[i].XDevice, points[i].YDevice)) {
               result = false;
               break;
            }
         }

         return result;
      }

      /// <summary>
      /// Gets the min max device coordinates.
      /// </summary>
      ///
      /// <param name="points">The points.</param>
      /// <param name="xDeviceMin">The x device min.</param>
      /// <param name="xDeviceMax">The x device max.</param>
      /// <param name="yDeviceMin">The y device min.</param>
      /// <param name="yDeviceMax">The y device max.</param>
      ///
      private static void GetMinMaxDeviceCoordinates(IList<Point3D> points,
         ref int xDeviceMin, ref int xDeviceMax, ref int yDeviceMin, ref int yDeviceMax) {
         if (points == null) throw new ArgumentNullException("points");

         // For an empty list the ref arguments are left exactly as the caller passed them.
         if (points.Count > 0) {
            // The minimums start at int.MaxValue and the maximums at int.MinValue, so the first
            // point replaces all four.
            xDeviceMin = yDeviceMin = int.MaxValue;
            xDeviceMax = yDeviceMax = int.MinValue;

            for (int i = 0; i < points.Count; i++) {
               Point3D act = points[i];

               if (act.XDevice < xDeviceMin) xDeviceMin = act.XDevice;
               if (act.XDevice > xDeviceMax) xDeviceMax = act.XDevice;
               if (act.YDevice < yDeviceMin) yDeviceMin = act.YDevice;
               if (act.YDevice > yDeviceMax) yDeviceMax = act.YDevice;
            }
         }
      }

      /// <summary>
      /// Converts the specified point set from cartesian to spherics coordinates.
      /// </summary>
      ///
      /// <param name="pointSet">The specified point set.</param>
      ///
      public static void CartesiansToSpherics(Skeleton3D<Point3D> pointSet) {
         if (pointSet == null) throw new ArgumentNullException("pointSet");

         for (int i = 0; i < pointSet.CountPoints; i++) {
            Point3D act = pointSet.GetPoint(i);
            Spherics3D spherics = act.GetSpherics();

            // Each point is overwritten in place: X takes Phi, Y takes Theta, and Z takes R.
            act.Set(spherics.Phi, spherics.Theta, spherics.R);
         }
      }

      /// <summary>
      /// Reads the specified point set from a file.
      /// </summary>
      ///
      /// <param name="path">The path to the file convening the point set.</param>
      /// <param name="pointSet">The point set to import points into.</param>
      ///
      public static void ReadCartesians(string path, Skeleton3D<Point3D> pointSet) {
         if (path == null) throw new ArgumentNullException("path");
         if (pointSet == null) throw new ArgumentNullException("pointSet");
         // The file's existence is checked before the reader is opened.
         if (System.IO.File.Exists(path) == false) throw new FileNotFoundException("File not found", path);

         using (StreamReader reader = new StreamReader(path)) {
            TextFileTokenizer tokenizer = new TextFileTokenizer(reader);

            // Each line of the file becomes one point.
            while (tokenizer.ReadNextLine()) {
               // A missing token becomes 0.0, so a line with only x and y gives z = 0.
               double x = tokenizer.ReadNextLineToken() ? tokenizer.TokenAsDouble : 0.0;
               double y = tokenizer.ReadNextLineToken() ? tokenizer.TokenAsDouble : 0.0;
               double z = tokenizer.ReadNextLineToken() ? tokenizer.TokenAsDouble : 0.0;
               // New Ids continue from the current count, so points read into a set of 3 get Ids
               // 4, 5 and so on.
               Point3D newPoint = new Point3D(pointSet.CountPoints + 1, x, y, z);

               // Points are only added here and are never connected to each other.
               pointSet.Add(newPoint, false, false);
            }
         }
      }

      /// <summary>
      /// Writes the specified point set into a file.
      /// </summary>
      ///
      /// <param name="path">The path to the file to write points into.</param>
      /// <param name="pointSet">The point set to export points.</param>
      ///
      public static void WriteCartesians(string path, Skeleton3D<Point3D> pointSet) {
         if (path == null) throw new ArgumentNullException("path");
         if (pointSet == null) throw new ArgumentNullException("pointSet");

         using (StreamWriter writer = new StreamWriter(path)) {
            for (int i = 0; i < pointSet.CountPoints; i++) {
               Point3D act = pointSet.GetPoint(i);
               // Each line holds three tab-separated values with three decimals in the current
               // culture, the same layout ReadCartesians reads back.
               writer.WriteLine(act.X.ToString("F3") + "\t" + act.Y.ToString("F3") + "\t" + act.Z.ToString("F3"));
            }
         }
      }
      #endregion
   }
}
