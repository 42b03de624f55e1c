/*
 * Declares a function that is evaluated from one double or from a vector of doubles, and reports
 * its argument count.
 */
namespace Mathematics
{
    public interface IFunction
    {
        int CountArguments { get; }
        double GetValue(double argument);
        double GetValue(Vector<double> arguments);
    }
}
