/*
 * Provides triangle and regular-polygon geometry: a side-length validity test, the law of cosines
 * solved for a side or for an angle, and regular-polygon angles. All angles go in and come out in
 * radians, as Math.Cos and Math.Acos use them.
 */
using System;

namespace Mathematics
{
    public enum TrianglePoint
    {
        A, B, C
    }

    public enum TriangleAngle
    {
        alpha, beta, gamma
    }

    public enum TriangleSide
    {
        a, b, c
    }

    public static class Triangle
    {
        public static bool IsValidTriangle(double a, double b, double c)
        {
            // Every side must be positive and each pair must sum to more than the third. For
            // example, 1, 2, 3 fails because 1 + 2 is not greater than 3, which is a degenerate
            // flat triangle.
            return a > 0 && b > 0 && c > 0 ? a + b > c && a + c > b && b + c > a : false;
        }

        public static double CalcSideA(double b, double c, double alpha)
        {
            // Applies the law of cosines. With b = 3, c = 4 and alpha = π/2, the cosine term is 0
            // and the result is 5.
            return Math.Sqrt(b * b + c * c - 2 * b * c * Math.Cos(alpha));
        }

        public static double CalcSideB(double a, double c, double beta)
        {
            return Math.Sqrt(a * a + c * c - 2 * a * c * Math.Cos(beta));
        }

        public static double CalcSideC(double a, double b, double gamma)
        {
            return Math.Sqrt(a * a + b * b - 2 * a * b * Math.Cos(gamma));
        }

        public static double CalcAlpha(double a, double b, double c)
        {
            // Applies the inverse law of cosines. For a = 3, b = 4, c = 5 the argument is (16 + 25
            // − 9) / 40 = 0.8, which gives about 0.6435 rad.
            return Math.Acos((b*b + c*c - a*a) / (2*b*c));
        }

        public static double CalcBeta(double a, double b, double c)
        {
            return Math.Acos((a * a + c * c - b * b) / (2 * a * c));
        }

        public static double CalcGamma(double a, double b, double c)
        {
            return Math.Acos((a * a + b * b - c * c) / (2 * a * b));
        }
    }

    public static class RegularPolygon
    {
        public static double GetInnerAngle(int countVertices)
        {
            if (countVertices < 3) throw new ArgumentOutOfRangeException("countVertices", "The number of vertices of a regular polygon must satisfy condition: N ≥ 3)");
            // The inner angle is π − 2π/N. For a square, π − π/2 = π/2.
            return Math.PI - GetOuterAngle(countVertices);
        }

        public static double GetOuterAngle(int countVertices)
        {
            if (countVertices < 3) throw new ArgumentOutOfRangeException("countVertices", "The number of vertices of a regular polygon must satisfy condition: N ≥ 3)");
            return 2 * Math.PI / countVertices;
        }

        public static double[] GetPolarAngles(int countVertices)
        {
            if (countVertices < 3) throw new ArgumentOutOfRangeException("countVertices", "The number of vertices of a regular polygon must satisfy condition: N ≥ 3)");

            var angles = new double[countVertices];
            var innerAngle = GetInnerAngle(countVertices);
            for (int i = 0; i < countVertices; i++)
            {
                // π minus the inner angle equals the outer angle 2π/N, so vertex i sits at i·2π/N.
                // For N = 4 that gives 0, π/2, π and 3π/2.
                angles[i] = i*(Math.PI - innerAngle);
                angles[i] = MathExt.GetNormalizedAngle(angles[i]);
            }

            return angles;
        }
    }
}
