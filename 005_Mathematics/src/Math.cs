/*
 * Declares two enums, one for the choice of distance metric and one for the kind of mean, without
 * any computation.
 */
namespace Mathematics
{
    public enum Metric
    {
        Manhattan,
        ManhattanMean,
        Euclidean,
        EuclideanRms 
    }

    public enum Mean
    {
        Arithmetic,
        Geometric
    }
}
