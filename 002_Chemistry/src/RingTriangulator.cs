/*
 * Splits a ring of N points, labeled 1 to N, into triangles by recursive halving. Triangulate
 * starts from a base triangle on ids N and 1 and gets its middle corner C from the subclass's
 * GetIdC. It then splits the spans C–B and A–C into right and left child triangles, level by
 * level, until no span has a point strictly inside. Each triangle keeps its ids, the matching
 * array indexes from IdToIndex, its type and its parent and child links. The PS subclass always
 * rounds the midpoint up, and the MS subclass rounds it down for left triangles.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;

namespace Chemistry
{
    /// <summary>
    /// The RingTriangulator type.
    /// </summary>
    public abstract class RingTriangulator<T>
    {
        /// <summary>
        /// Triangulates the ring!
        /// </summary>
        /// <param name="N">The number of points.</param>
        public abstract T[] Triangulate(int N);
    }

    /// <summary>
    /// The FractalRingTriangulator type.
    /// </summary>
    public abstract class FractalRingTriangulator : RingTriangulator<FractalRingTriangulator.Triangle>
    {
        #region Public classes

        /// <summary>
        /// Right and Left mark children built on a parent's C–B and A–C spans; Base marks the first
        /// triangle.
        /// </summary>
        public enum TriangleType
        {
            Right = 0,
            Left = 1,
            Base = 2
        }

        /// <summary>
        /// One triangle of the split: three distinct ids of at least 1, three distinct array
        /// indexes of at least 0, and links to its parent and up to two children.
        /// </summary>
        public class Triangle
        {
            #region Private data members

            private Triangle parent = null;
            /// <summary>
            /// Slot 0 holds the right child and slot 1 the left; a slot stays null when its span
            /// had no inner point.
            /// </summary>
            private Triangle[] child = new Triangle[2];

            private TriangleType triangleType = TriangleType.Base;

            private int[] id = new int[3] { 1, 1, 1 };
            private int[] index = new int[3];

            #endregion

            #region Constructors and destructor

            public Triangle(TriangleType triangleType, int idA, int idB, int idC, int indexA, int indexB, int indexC)
            {
                // The range checks run before the distinctness checks, so an id of 0 raises
                // ArgumentOutOfRangeException even if it also repeats another id.
                if(idA < 1)
                {
                    throw new ArgumentOutOfRangeException("idA", "An identification number must satisfy condition: id >= 1");
                }
                if(idB < 1)
                {
                    throw new ArgumentOutOfRangeException("idB", "An identification number must satisfy condition: id >= 1");
                }
                if(idC < 1)
                {
                    throw new ArgumentOutOfRangeException("idC", "An identification number must satisfy condition: id >= 1");
                }

                if(indexA < 0)
                {
                    throw new ArgumentOutOfRangeException("indexA", "An index must satisfy condition: idx >= 0");
                }
                if(indexB < 0)
                {
                    throw new ArgumentOutOfRangeException("indexB", "An index must satisfy condition: idx >= 0");
                }
                if(indexC < 0)
                {
                    throw new ArgumentOutOfRangeException("indexC", "An index must satisfy condition: idx >= 0");
                }

                // A duplicate raises ArgumentException naming the later of the two parameters.
                if(idA == idB)
                {
                    throw new ArgumentException("The id of point B must be different from the id of point A", "idB");
                }
                if(idA == idC)
                {
                    throw new ArgumentException("The id of point C must be different from the id of point A", "idC");
                }
                if(idB == idC)
                {
                    throw new ArgumentException("The id of point C must be different from the id of point B", "idC");
                }

                if(indexA == indexB)
                {
                    throw new ArgumentException("The index of point B must be different from the index of point A", "indexB");
                }
                if(indexA == indexC)
                {
                    throw new ArgumentException("The index of point C must be different from the index of point A", "indexC");
                }
                if(indexB == indexC)
                {
                    throw new ArgumentException("The index of point C must be different from the index of point B", "indexC");
                }

                this.triangleType = triangleType;

                this.id[0] = idA;
                this.id[1] = idB;
                this.id[2] = idC;

                this.index[0] = indexA;
                this.index[1] = indexB;
                this.index[2] = indexC;
            }

            #endregion

            // parent
            public Triangle Parent
            {
                get { return parent; }
                set { parent = value; }
            }

            // child
            public Triangle[] Child
            {
                // Returns the array itself, which is how CreateChildTriangles fills a parent's
                // slots.
                get { return child; }
            }

            // type
            public TriangleType TriangleType
            {
                get { return triangleType; }
            }

            // ids
            public int IdA { get { return id[0]; } }
            public int IdB { get { return id[1]; } }
            public int IdC { get { return id[2]; } }

            // indexes
            public int IndexA { get { return index[0]; } }
            public int IndexB { get { return index[1]; } }
            public int IndexC { get { return index[2]; } }
        }
        #endregion

        #region Constructors and destructor

        protected FractalRingTriangulator()
        {
        }
        #endregion

        #region Protected methods

        /// <summary>
        /// Chooses corner C for the span from idB up to idA; children are only requested for spans
        /// with idA − idB ≥ 2.
        /// </summary>
        protected abstract int GetIdC(int idA, int idB, TriangleType triangleType);

        /// <param name="parent">The parent triangle.</param>
        /// <param name="N">The number of points.</param>
        /// <returns>Child triangles.</returns>
        protected virtual IList<Triangle> CreateChildTriangles(Triangle parent, int N)
        {
            // Creates zero, one or two children of parent and links each both ways. The right
            // child covers ids parent.IdB to parent.IdC and the left covers parent.IdC to
            // parent.IdA, each only when its span leaves a point strictly inside. Example N = 5
            // with base (5,1,3): right child (3,1,2), left child (5,3,4).
            List<Triangle> childTriangles = new List<Triangle>(2);

            Debug.Assert(childTriangles.Count == 0);

            /*
                  A
                  o           left triangle
              idC o           left triangle
            
          right o   o left    left triangle
              
              idB o           right triangle
                  o           right triangle
                  C
            */
            int[] idA = new int[2];
            int[] idB = new int[2];
            int[] idC = new int[2];

            // B,C
            idA[0] = parent.IdC; idB[0] = parent.IdB;

            // 0: right triangle
            if (idA[0] - idB[0] > 1)
            {
                idC[0] = this.GetIdC(idA[0], idB[0], TriangleType.Right);

                Triangle rightChildTriangle = new Triangle(
                    TriangleType.Right,
                    idA[0], idB[0], idC[0],
                    this.IdToIndex(idA[0], N), this.IdToIndex(idB[0], N), this.IdToIndex(idC[0], N)
                );
                rightChildTriangle.Parent = parent;
                parent.Child[0] = rightChildTriangle;

                childTriangles.Add(rightChildTriangle);
            }

            // A,C
            idA[1] = parent.IdA; idB[1] = parent.IdC;

            // 1: left triangle
            if (idA[1] - idB[1] > 1)
            {
                idC[1] = this.GetIdC(idA[1], idB[1], TriangleType.Left);

                Triangle leftChildTriangle = new Triangle(
                    TriangleType.Left,
                    idA[1], idB[1], idC[1],
                    this.IdToIndex(idA[1], N), this.IdToIndex(idB[1], N), this.IdToIndex(idC[1], N)
                );
                leftChildTriangle.Parent = parent;
                parent.Child[1] = leftChildTriangle;

                childTriangles.Add(leftChildTriangle);
            }

            return childTriangles;
        }

        /// <summary>
        /// For N = 5, ids (5, 1, 3) become indexes (0, 1, 3); ids 1 to N land on distinct indexes 0
        /// to N − 1.
        /// </summary>
        protected virtual int IdToIndex(int id, int N)
        {
            // id = N : index = 0
            // otherwise : index = id
            return id == N ? 0 : id;
        }
        #endregion

        #region Public methods

        /// <summary>
        /// Expands the triangles breadth-first: each pass asks every triangle of the current level
        /// for children, and a non-empty new level becomes current. The result lists the base
        /// first, then each level in order. With either subclass here, C falls strictly inside its
        /// span and child spans do not overlap, so ids 2 to N − 1 are each used once, giving N − 2
        /// triangles; N = 3 yields just (3, 1, 2). For N = 2, C comes out as 2 and the Triangle
        /// constructor throws.
        /// </summary>
        public override Triangle[] Triangulate(int N)
        {
            // A negative capacity throws, so N below 2 fails here before any triangle is built.
            List<Triangle> allTriangles = new List<Triangle>(N - 2);
            Debug.Assert(allTriangles.Count == 0);

            // create base triangle
            int idA = N;
            int idB = 1;
            int idC = this.GetIdC(idA, idB, TriangleType.Base);

            Triangle baseTriangle = new Triangle(
                TriangleType.Base,
                idA, idB, idC,
                this.IdToIndex(idA, N), this.IdToIndex(idB, N), this.IdToIndex(idC, N)
            );

            List<Triangle> currentTriangles = new List<Triangle>();
            List<Triangle> temporaryTriangles = new List<Triangle>();

            allTriangles.Add(baseTriangle);
            currentTriangles.Add(baseTriangle);

            bool loop = true;
            while(loop)
            {
                // Stays false unless some triangle of this level produced a child, and a false
                // value ends the loop.
                loop = false;

                for (int i = 0; i < currentTriangles.Count; ++i)
                {
                    IList<Triangle> childTriangles = this.CreateChildTriangles(currentTriangles[i], N);

                    if (childTriangles.Count > 0)
                    {
                        temporaryTriangles.AddRange(childTriangles);
                        loop = true;
                    }
                }
                
                if (loop)
                {
                    allTriangles.AddRange(temporaryTriangles);

                    // prepare for next while step
                    currentTriangles.Clear();
                    // temporaryTriangles is cleared after the copy; otherwise the next level would
                    // add this level's triangles again.
                    currentTriangles.AddRange(temporaryTriangles);
                    temporaryTriangles.Clear();
                }
            }

            return allTriangles.ToArray();
        }
        #endregion
    }

    /// <summary>
    /// The FractalRingTriangulatorPS type.
    /// </summary>
    public class FractalRingTriangulatorPS : FractalRingTriangulator
    {
        #region Constructors and destructor

        public FractalRingTriangulatorPS()
        {
        }
        #endregion

        #region Protected methods

        /// <summary>
        /// Rounds the midpoint of idA and idB up: (6, 1) gives 7, which is odd, so 4; (5, 1) gives
        /// 3. The triangle type plays no part.
        /// </summary>
        protected override int GetIdC(int idA, int idB, TriangleType triangleType)
        {
            int n = idA + idB;
            int idC = Mathematics.MathExt.IsOdd(n) ? (n + 1) / 2 : n / 2;

            return idC;
        }
        #endregion
    }

    /// <summary>
    /// The FractalRingTriangulatorMS type.
    /// </summary>
    public class FractalRingTriangulatorMS : FractalRingTriangulator
    {
        #region Constructors and destructor

        public FractalRingTriangulatorMS()
        {
        }
        #endregion
        #region Protected methods

        /// <summary>
        /// Rounds up like PS for Right and Base, but rounds down for Left: for ids (6, 1) a left
        /// triangle gets 3 and a right one 4. An enum value outside the three cases leaves −1,
        /// which the Triangle constructor rejects.
        /// </summary>
        protected override int GetIdC(int idA, int idB, TriangleType triangleType)
        {
            int idC = -1;

            switch (triangleType)
            {
                case TriangleType.Right:
                {
                    int n = idA + idB;
                    idC = Mathematics.MathExt.IsOdd(n) ? (n + 1) / 2 : n / 2;
                    break;
                }
                case TriangleType.Left:
                {
                    int n = idA + idB;
                    idC = Mathematics.MathExt.IsOdd(n) ? (n - 1) / 2 : n / 2;
                    break;
                }
                case TriangleType.Base:
                {
                    int n = idA + idB;
                    idC = Mathematics.MathExt.IsOdd(n) ? (n + 1) / 2 : n / 2;
                    break;
                }
            }

            return idC;
        }
        #endregion
    }
}
