/*
 * Brute-force grid searches over two or three variables, collecting the grid points that satisfy
 * an equation into a Function3D. The CalcSum methods keep points where a plain sum, a sum of
 * cosines or a sum of sines is within 1E-4 of a target. The combined method runs the cosine and
 * sine tests in one pass and also keeps the points that pass both. The Solve methods lay out a
 * planar chain of bonds of length 1.54 from grid angles and keep the angle tuples whose chain
 * closes with one more bond of that length, within 0.001. Angle steps are given in degrees and
 * stored as radians, and accepted points are numbered from 1.
 */
namespace Chemistry
{
    #region Using Directives

    using System;

    using Space3D;
    using Mathematics;

    #endregion

    /// <summary>
    /// Finesses and fudges.
    /// </summary>    
    public static class RingClosure2D
    {
        /// <summary>
        /// Match tolerance for the CalcSum methods; the Solve methods use 0.001 instead.
        /// </summary>
        private const double toleranceValue = 1E-4;

        /// <summary>
        /// Scans x, y and z from −range to +range inclusive in steps of increment and keeps points
        /// with x + y + z within 1E-4 of value. Example: range 1 and increment 0.5 give 5 values
        /// per axis and 125 tests, and value 0 keeps 19 of them, such as (−1, 0.5, 0.5). increment
        /// must be positive, or the loops never end.
        /// </summary>
        public static Function3D CalcSumXyzIs
        (
            double value,
            double range,
            double increment
        )
        {
            Function3D function = new Function3D();

            #region Preliminaries
            double limit = range;
            double step = increment;

            double delta = toleranceValue;
            #endregion

            // The loop variable accumulates increment, so with a step such as 0.1, rounding can
            // end a loop just short of +range.
            for (double x = -limit; x <= limit; x += step)
            {
                for (double y = -limit; y <= limit; y += step)
                {
                    for (double z = -limit; z <= limit; z += step)
                    {
                        double sum = x + y + z;
                        if(MathExt.IsEqual(sum, value, delta))
                        {
                            // Ids run 1, 2, 3 … in acceptance order, because each new point takes
                            // CountPoints + 1.
                            Point3D point = new Point3D(function.CountPoints + 1, x, y, z);
                            function.Add(point);                        
                        }
                    }
                }
            }
            return function;
        }

        /// <summary>
        /// Same search for cos i + cos j + cos k, with each angle from −π to π inclusive. A 10°
        /// step gives roughly 37 values per axis and about 50,000 tests; points carry the angles in
        /// radians.
        /// </summary>
        public static Function3D CalcSumCosIs(double value, double increment)
        {
            Function3D function = new Function3D();

            #region Preliminaries
            // Degrees to radians, so an increment of 90 becomes a step of π/2.
            double step = MathExt.ToRadians(increment);

            double delta = toleranceValue;
            #endregion

            for (double i = -Math.PI; i <= Math.PI; i += step)
            {
                for (double j = -Math.PI; j <= Math.PI; j += step)
                {
                    for (double k = -Math.PI; k <= Math.PI; k += step)
                    {
                        double sum = System.Math.Cos(i) + System.Math.Cos(j) + System.Math.Cos(k);
                        if(MathExt.IsEqual(sum, value, delta))
                        {
                            Point3D point = new Point3D(function.CountPoints + 1, i, j, k);
                            function.Add(point);                        
                        }
                    }
                }
            }
            return function;
        }

        /// <summary>
        /// Sine counterpart of CalcSumCosIs over the same inclusive grid.
        /// </summary>
        public static Function3D CalcSumSinIs(double value, double increment)
        {
            Function3D function = new Function3D();

            #region Preliminaries
            double step = MathExt.ToRadians(increment);

            double delta = toleranceValue;
            #endregion

            for (double i = -Math.PI; i <= Math.PI; i += step)
            {
                for (double j = -Math.PI; j <= Math.PI; j += step)
                {
                    for (double k = -Math.PI; k <= Math.PI; k += step)
                    {
                        // Each sine lies in [−1, 1], so a value more than 1E-4 outside [−3, 3]
                        // yields an empty function.
                        double sum = System.Math.Sin(i) + System.Math.Sin(j) + System.Math.Sin(k);
                        if(MathExt.IsEqual(sum, value, delta))
                        {
                            Point3D point = new Point3D(function.CountPoints + 1, i, j, k);
                            function.Add(point);                        
                        }
                    }
                }
            } 
            return function;
        }

        /// <summary>
        /// Runs both sum tests over [0, 2π) per angle, with 2π excluded, and returns the cosine
        /// matches, the sine matches and the points matching both, in that order. Each function
        /// numbers its points from 1 on its own, so one angle triple can carry different ids in the
        /// three results.
        /// </summary>
        public static Tuple<Function3D, Function3D, Function3D> 
        CalcSumCosIsAndSumSinIsAndIntersect
        (
            double valueSumCos,
            double valueSumSin,
            double increment
        )
        {
            Function3D functionSumCosIs = new Function3D();
            Function3D functionSumSinIs = new Function3D();
            Function3D functionIntersect = new Function3D();

            #region Preliminaries
            double step = MathExt.ToRadians(increment);

            double delta = toleranceValue;
            #endregion

            for (double i = 0; i < 2.0 * Math.PI; i += step)
            {
                for (double j = 0; j < 2.0 * Math.PI; j += step)
                {
                    for (double k = 0; k < 2.0 * Math.PI; k += step)
                    {
                        double sumCos = System.Math.Cos(i) + System.Math.Cos(j) + System.Math.Cos(k);
                        if(MathExt.IsEqual(sumCos, valueSumCos, delta))
                        {
                            Point3D point = new Point3D(functionSumCosIs.CountPoints + 1, i, j, k);
                            functionSumCosIs.Add(point);
                        }

                        double sumSin = System.Math.Sin(i) + System.Math.Sin(j) + System.Math.Sin(k);
                        if(MathExt.IsEqual(sumSin, valueSumSin, delta))
                        {
                            Point3D point = new Point3D(functionSumSinIs.CountPoints + 1, i, j, k);
                            functionSumSinIs.Add(point);
                        }

                        // Repeats both comparisons; any point added here has also just been added
                        // to both other functions.
                        if(MathExt.IsEqual(sumSin, valueSumSin, delta) && MathExt.IsEqual(sumCos, valueSumCos, delta))
                        {
                            Point3D point = new Point3D(functionIntersect.CountPoints + 1, i, j, k);
                            functionIntersect.Add(point);
                        }                        
                    }
                }
            } 
            return new Tuple<Function3D, Function3D, Function3D>(functionSumCosIs, functionSumSinIs, functionIntersect);
        }

        /// <remarks>
        /// ComplexClosureProblems->CpClosure2DN_using_q = 204857;
        /// </remarks>
        public static Function3D SolveNumericUsePolarAngles(int ringSize, double increment)
        {
            // Only N = 4 and N = 5 have loops. The first bond is fixed along x, the other N − 2
            // free bonds take polar angles from the grid, and the vector back to the start is the
            // closing bond.
            if (ringSize < 4 || ringSize > 5)
            {
                throw new System.ArgumentOutOfRangeException
                (
                    "ringSize", 
                    "RingClosure2D.SolveNumericUsePolarAngles: The 2D ring closure problem can only be solved for ring sizes: N=4 and N=5"  
                );
            }

            Function3D function = new Function3D();
            
            #region Preliminaries
            // Length of every bond in the chain and also the target length of the closing bond.
            double bondLength = 1.54;
            double step = MathExt.ToRadians(increment);
            #endregion

            if(ringSize == 4)
            {
                for (double i = 0; i < 2.0 * Math.PI; i += step)
                {
                    for (double j = 0; j < 2.0 * Math.PI; j += step)
                    {                        
                        // Chain end after the fixed bond and bonds at polar angles i and j.
                        // Example with increment 90: i = π/2 and j = π give x = 1.54·(1 + 0 − 1) =
                        // 0 and y = 1.54·(0 + 1) = 1.54, a closing length of 1.54, so this square
                        // is kept.
                        double x = bondLength * (1.0 + Math.Cos(i) + Math.Cos(j));
                        double y = bondLength * (         Math.Sin(i) + Math.Sin(j));
                        
                        double closingLength = Math.Sqrt(x * x + y * y);
                        // With acceptance only within 0.001, a coarse step can miss every closing
                        // pair and return an empty function.
                        if (MathExt.IsEqual(bondLength, closingLength, 0.001))
                        {
                            // Angles are stored in radians; z is 0 because N = 4 has only two free
                            // angles.
                            Point3D point = new Point3D(function.CountPoints + 1, i, j, 0.0);
                            function.Add(point);
                        }
                    }
                }  
            }

            if(ringSize == 5)
            {
                for (double i = 0; i < 2.0 * Math.PI; i += step)
                {
                    for (double j = 0; j < 2.0 * Math.PI; j += step)
                    {
                        for (double k = 0; k < 2.0 * Math.PI; k += step)
                        {
                            // (2.8)
                            double x = bondLength * (1.0 + Math.Cos(i) + Math.Cos(j) + Math.Cos(k));
                            // Same closure test with a third free bond at polar angle k, so the
                            // point holds (i, j, k).
                            double y = bondLength * (         Math.Sin(i) + Math.Sin(j) + Math.Sin(k));
                            
                            double closingLength = Math.Sqrt(x * x + y * y);
                            if (MathExt.IsEqual(bondLength, closingLength, 0.001))
                            {
                                Point3D point = new Point3D(function.CountPoints + 1, i, j, k);
                                function.Add(point);
                            }
                        }
                    }
                }
            }

            return function;
        }

        /// <remarks>
        /// ComplexClosureProblems->CpClosure2DN_using_alpha = 204843
        /// ComplexClosureProblems->Cp_Closure_Problem_AB_WorkenvironmentPX.nb
        /// </remarks>
        public static Function3D SolveNumericUseBondAngles(int ringSize, double increment)
        {
            // Same closure test, but the bond directions come from accumulated bond angles: bond i
            // points at θi = (i − 1)π − (α1 + … + αi−1), and the first bond lies along x. Each α
            // runs from π down to just above −π, so π is on the grid and −π is not.
            if (ringSize < 4 || ringSize > 5)
            {
                throw new System.ArgumentOutOfRangeException
                (
                    "ringSize", 
                    "RingClosure2D.SolveNumericUseBondAngles: The 2D ring closure problem can only be solved for ring sizes: N=4 and N=5"  
                );
            }

            Function3D function = new Function3D();
            
            #region Preliminaries
            int N = ringSize;
            
            // Slots 1 to 3 of alpha and 2 to 4 of theta are used for N = 5; slot 0 of both stays
            // unused.
            double[]
                alpha = new double[5],
                theta = new double[5];

            double bondLength = 1.54;
            
            double step = MathExt.ToRadians(increment);
                                    
            double unitLower = -Math.PI;
            double unitUpper =  Math.PI;

            // take either equation (3.7) or (3.9) as the preferred solution                        
            bool normalizeAngles = false;
            bool cosineRule = false;

            // reset flag
            if(cosineRule) normalizeAngles = false;
            #endregion

            if(N == 4)
            {
                for (double a = unitUpper; a > unitLower; a -= step)
                {
                    alpha[1] = a;
                    for (double b = unitUpper; b > unitLower; b -= step)
                    {                       
                        alpha[2] = b;

                        double x = bondLength;
                        double y = 0.0;
                        
                        for(int i = 2; i <= N - 1; ++i)
                        {
                            double sumLeftToRight = 0.0;
                            for(int j = 1; j <= i - 1; ++j)
                            {
                                sumLeftToRight += alpha[j];
                            }

                            // Both branches give the same bond vector: since sin((i − 1)π) = 0,
                            // cos((i − 1)π − s) = cos((i − 1)π)·cos(−s) and sin((i − 1)π − s) =
                            // cos((i − 1)π)·sin(−s).
                            if(cosineRule)
                            {
                                x += bondLength * Math.Cos((i - 1) * Math.PI) * Math.Cos(-sumLeftToRight);
                                y += bondLength * Math.Cos((i - 1) * Math.PI) * Math.Sin(-sumLeftToRight);
                            }
                            else
                            {
                                // Example N = 4 with α1 = α2 = π/2: θ2 = π − π/2 = π/2 adds (0,
                                // 1.54), and θ3 = 2π − π = π adds (−1.54, 0). The end is at (0,
                                // 1.54), one bond length from the origin, so the pair is accepted.
                                theta[i] = (i - 1) * Math.PI - sumLeftToRight;

                                x += bondLength * Math.Cos(theta[i]);
                                y += bondLength * Math.Sin(theta[i]);

                                // Normalization runs after the bond was added, so it changes only
                                // the stored angle, not x or y.
                                if(normalizeAngles) theta[i] = MathExt.GetNormalizedAngle(theta[i]);
                            }
                        }

                        // (2.8)
                        double closingLength = Math.Sqrt(x * x + y * y);
                        if (MathExt.IsEqual(bondLength, closingLength, 0.001))
                        {
                            // Stores either the bond directions θ2, θ3 or the bond angles α1, α2,
                            // depending on normalizeAngles.
                            Point3D point = normalizeAngles ? 
                                new Point3D(function.CountPoints + 1, theta[2], theta[3], 0.0) :
                                new Point3D(function.CountPoints + 1, alpha[1], alpha[2], 0.0);

                            function.Add(point);
                        }
                    }
                }
            }
            
            // Three free bond angles give the end point after four bonds, and the fifth, closing
            // bond is tested against it.
            if(N == 5)
            {
                for (double a = unitUpper; a > unitLower; a -= step)
                {
                    alpha[1] = a;
                    for (double b = unitUpper; b > unitLower; b -= step)
                    {                       
                        alpha[2] = b;
                        for (double c = unitUpper; c > unitLower; c -= step)
                        {
                            alpha[3] = c;
                            
                            double x = bondLength;
                            double y = 0.0;

                            for(int i = 2; i <= N - 1; ++i)
                            {
                                double sumLeftToRight = 0.0;
                                for(int j = 1; j <= i - 1; ++j)
                                {
                                    sumLeftToRight += alpha[j];
                                }

                                if(cosineRule)
                                {
                                    x += bondLength * Math.Cos((i - 1) * Math.PI) * Math.Cos(-sumLeftToRight);
                                    y += bondLength * Math.Cos((i - 1) * Math.PI) * Math.Sin(-sumLeftToRight);
                                }
                                else
                                {
                                    theta[i] = (i - 1) * Math.PI - sumLeftToRight;

                                    x += bondLength * Math.Cos(theta[i]);
                                    y += bondLength * Math.Sin(theta[i]);

                                    if(normalizeAngles) theta[i] = MathExt.GetNormalizedAngle(theta[i]);
                                }
                            }

                            // (2.8)
                            double closingLength = Math.Sqrt(x * x + y * y);
                            if (MathExt.IsEqual(bondLength, closingLength, 0.001))
                            {
                                Point3D point = normalizeAngles ? 
                                    new Point3D(function.CountPoints + 1, theta[2], theta[3], theta[4]) :
                                    new Point3D(function.CountPoints + 1, alpha[1], alpha[2], alpha[3]);

                                function.Add(point);                                
                            }
                        }
                    }
                }
            }

            return function;
        }

        /// <remarks>
        /// ComplexClosureProblems->CpClosure2DN_using_alpha = 204843
        /// ComplexClosureProblems->Cp_Closure_Problem_AB_WorkenvironmentPX.nb
        /// </remarks>
        public static Function3D SolveExperimental(int ringSize, double increment)
        {
            #region Build molecular model
            // Builds the chain in a Molecule instead of by formula: atom 0 at the origin, atom 1
            // one bond along x, and each later atom from the two before it. α2, α3 and α4 each
            // sweep −π to π inclusive, and accepted points hold (α2, α3, α4). ringSize is not
            // checked: alpha has five slots, so N above 5 throws IndexOutOfRangeException at
            // alpha[5].
            Function3D function = new Function3D();

            int N = ringSize;

            Molecule molecule = MolecularModeller.CreateCarbonChain(N);
            #endregion

            #region Preliminaries
            double[]
                alpha = new double[5];

            double bondLength = 1.54;
            
            double step = MathExt.ToRadians(increment);
                                    
            double lower = -Math.PI;
            double upper =  Math.PI;
            
            alpha[1] = Math.PI;
            #endregion

            for (alpha[2] = lower; alpha[2] <= upper; alpha[2] += step)
            {
                for (alpha[3] = lower; alpha[3] <= upper; alpha[3] += step)
                {
                    for (alpha[4] = lower; alpha[4] <= upper; alpha[4] += step)
                    {
                        // assemble and build the chain
                        molecule.GetAtom(0).Set(0.0, 0.0, 0.0);
                        // The same molecule is reused for every angle triple, so atoms 0 and 1 are
                        // reset and atoms 2 to N − 1 rebuilt on each pass, and nothing carries
                        // over from the previous triple.
                        molecule.GetAtom(1).Set(bondLength, 0.0, 0.0);

                        for(int i = 2; i < N; ++i)
                        {                            
                            Atom motifA = molecule.GetAtom(i - 2);
                            Atom motifB = molecule.GetAtom(i - 1);
                            
                            Atom motifC = molecule.GetAtom(i);
                            // The rotation about Z by −αi comes before adding atom i − 1, so it
                            // turns the difference vector rather than an absolute position.
                            motifC.SetToDifference(motifA, motifB);
                            motifC.Rotate(CartesianAxis3D.Z, -alpha[i]);
                            motifC.Add(motifB);
                        }

                        Atom last = molecule.GetAtom(N - 1);
                        // The last atom's Length is compared with one bond length to within 0.001,
                        // with atom 0 fixed at the origin.
                        if(MathExt.IsEqual(last.Length, 1.54, 0.001))
                        {
                            function.Add(new Point3D(function.CountPoints + 1, alpha[2], alpha[3], alpha[4]));
                        }

                        // α4 is only read when N >= 5, so a single pass suffices otherwise.
                        if(N < 5) break;
                    }
                }
            }
            return function;
        }                
    }
}
