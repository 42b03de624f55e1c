namespace Evolution
{
	/// <summary>
	/// The indexes into Individual.Fitness; they equal the values of FitnessType.
	/// </summary>
	public static class Fitness
	{
		public const int Raw = (int)FitnessType.Raw;
		public const int Mapped = (int)FitnessType.Mapped;
		public const int Final = (int)FitnessType.Final;
	}
}
