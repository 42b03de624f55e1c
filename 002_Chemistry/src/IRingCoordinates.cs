/*
 * Declares a ring's internal coordinate model: indexed ring coordinates, each with a type, a
 * domain array and an internal value. It also declares a separate set of pseudo ring coordinates
 * and conversion to and from Cartesian positions.
 */
using System.Collections.Generic;
using Space3D;

namespace Chemistry {
    public interface IRingCoordinates {

        #region ring coordinates
        int CountRingCoordinates { get; }
        RingCoordinatesType RingCoordinatesType { get; }
        double GetRingCoordinate(int index);
        void SetRingCoordinate(int index, double value);
        double[] GetRingCoordinateDomain(int index);
        void CalculateRingCoordinates();

        double GetInternalRingCoordinate(int index);
		RingCoordinateType GetRingCoordinateType(int index);
        #endregion

        #region pseudo ring coordinates
        int CountPseudoRingCoordinates { get; }
        double GetPseudoRingCoordinate(int index);
        void SetPseudoRingCoordinate(int index, double value);
        double[] GetPseudoRingCoordinateDomain(int index);
		RingCoordinateType GetPseudoRingCoordinateType(int index);
        #endregion

        #region ring cartesian coordinates
        /// <summary>
        /// Cartesian coordinates can be read into or written from either plain Point3D vertices or
        /// Atom objects, with one list overload for each form.
        /// </summary>
        void CalculateCartesianCoordinates();
        void GetCartesianCoordinates(IList<Point3D> ringVertices);
        void GetCartesianCoordinates(IList<Atom> atoms);
        void SetCartesianCoordinates(IList<Point3D> ringVertices);
        void SetCartesianCoordinates(IList<Atom> atoms);
        #endregion
    }
}
