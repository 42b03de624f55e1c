/*
 * A clock that only moves forward: Progress adds a positive step and returns the new time.
 */
using System;

namespace Evolution.Lorlavia
{
    public class Time : ITime
    {
        private double time = 0.0;
        public Time() { }
        public Time(double time) { this.time = time; }
        public double Current { get { return time; } }
        public double Progress(double dt)
        {
            // Written as !(dt > 0.0) so that NaN is rejected along with zero and negative steps.
            if (!(dt > 0.0)) throw new ArgumentOutOfRangeException("dt", "A time increment must satisfy condition: dt > 0");
            time += dt;
            return time;
        }
    }
}
