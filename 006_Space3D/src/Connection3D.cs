/*
 * Represents an undirected edge between two distinct 3D points, held in a two-slot array whose
 * order decides which point is A and which is B. The constructor rejects null or equal endpoints.
 * Connects and GetPointConnectedTo accept the points in either order. Replace and SwapPoints
 * change the slots in place.
 */
using System;

using Mathematics;

namespace Space3D
{
    public class Connection3D<TPoint3D> : IEdge where TPoint3D: Point3D
    {
        /// <summary>
        /// Slot 0 is endpoint A and slot 1 is endpoint B; the constructor and Replace both reject
        /// null, so neither slot is null after construction.
        /// </summary>
        private TPoint3D[] points = new TPoint3D[2];

        public Connection3D(TPoint3D pointA, TPoint3D pointB)
        {
            if (pointA == null)
                throw new ArgumentNullException("pointA");
            if (pointB == null)
                throw new ArgumentNullException("pointB");
            if (pointA == pointB)
                throw new ArgumentException("A valid connection A-B must satisfy condition: A ≠ B: Cyclic connections A@ are not feasible");

            points[0] = pointA;
            points[1] = pointB;
        }

        public TPoint3D PointA
        {
            get { return points[0]; }
        }

        public TPoint3D PointB
        {
            get { return points[1]; }
        }

        /// <summary>
        /// Casts each endpoint to INode so the connection can act as an IEdge; the point type must
        /// also implement INode or these getters throw.
        /// </summary>
        public INode NodeA
        {
            get { return (INode)points[0]; }
        }

        public INode NodeB
        {
            get { return (INode)points[1]; }
        }

        public bool Connects(TPoint3D pointA, TPoint3D pointB)
        {
            return (points[0] == pointA && points[1] == pointB) || (points[0] == pointB && points[1] == pointA);
        }

        /// <summary>
        /// Returns the opposite endpoint, or null when the given point is neither endpoint.
        /// </summary>
        public TPoint3D GetPointConnectedTo(TPoint3D point)
        {
            if (point == points[0])
                return points[1];
            else if (point == points[1])
                return points[0];
            else
                return null;
        }

        /// <summary>
        /// Does nothing when newPoint is already an endpoint, so the edge cannot collapse to A-A; a
        /// point that is not an endpoint also leaves both slots unchanged.
        /// </summary>
        public void Replace(TPoint3D point, TPoint3D newPoint)
        {
            if (point == null)
                throw new ArgumentNullException("point");
            if (newPoint == null)
                throw new ArgumentNullException("newPoint");

            if (newPoint != points[0] && newPoint != points[1])
            {
                if (points[0] == point)
                    points[0] = newPoint;
                if (points[1] == point)
                    points[1] = newPoint;
            }
        }

        public void SwapPoints()
        {
            TPoint3D aux = points[0];
            points[0] = points[1];
            points[1] = aux;
        }

        /// <summary>
        /// Endpoints with Id 3 and 7, in slot order, give C(3-7).
        /// </summary>
        public override string ToString()
        {
            return "C(" + points[0].Id + "-" + points[1].Id + ")";
        }
    }
}
