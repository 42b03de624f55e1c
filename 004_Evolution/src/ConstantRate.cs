using System;
using System.ComponentModel;
using System.ComponentModel.Design;

namespace Evolution
{
	/// <summary>
	/// Description of ConstantRate.
	/// </summary>
	public class ConstantRate : Rate
	{
		public ConstantRate()
		{
		}
		
		/// <summary>
		/// This is a copy constructor.
		/// </summary>
		/// <param name="toCopy">The source for the copy process</param>
		/// <exception cref="T:System.ArgumentNullException">
		/// <para>If argument <I>toCopy</I> is equal to <B>Nothing</B>.</para>
		/// </exception>
		protected ConstantRate(ConstantRate toCopy)
			: base(toCopy)
		{
			if (null == toCopy) throw new System.ArgumentNullException("toCopy");
			this.constant = toCopy.constant;
		}
		
		/// <summary>
		/// Clone goes through the copy constructor, so the copy has the same constant.
		/// </summary>
		public override EvolutionObject Clone() 
		{
			return new ConstantRate(this);
		}
		
		
		/// <summary>
		/// The name of this rate.
		/// </summary>
        [
        Category("General"),
        Description("The name of the rate.")
        ]
		public override string Name {get {return "Constant rate";}}
		
		/// <summary>
		/// This property cluster contains "Constant" properties. 
		/// </summary>
        [
        Category("Rate over Time"),
        Description("The constant value of the rate.")
        ]
        public double Constant 
        {
            get {return this.constant;}
            set
            {
                // Values outside [0, 1] are rejected and the previous constant is kept. For
                // example 1.5 throws and 0.3 is stored.
                if (!IsValidRate(value)) throw new ArgumentOutOfRangeException("Constant", value,
                                                                               "A constant rate or probability must satisfy condition: r e [0, 1]");
                this.constant = value;
            }
        }

		/// <summary>
		/// This property cluster contains "Time Dependency" properties. 
		/// </summary>
        [
        Category("Rate over Time"),
        Description("The time dependency of the rate.")
        ]        
		public override TimeDependency TimeDependency {get {return Evolution.TimeDependency.Constant;}}
		
		
        /// <summary>
		/// This abstract property is used for function calculation. It returns the
		/// current function value.
		/// </summary>
		[Browsable(false)]
        public override double Value {get {return this.constant;}}

		
        /// <summary>
		/// This method recalcualtes this function value for a given time.
		/// </summary>
		public override void Recalculate() 
		{
			// Constant. We don't need to calculate anything...
		} 

        // implementation
        private double constant = 0.0;
	}
}
