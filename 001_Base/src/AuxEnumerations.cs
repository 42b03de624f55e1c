namespace Base
{
	/// <summary>Provides methods for different list operations like intersection or union.</summary>
	public enum SetOperation { Intersection, Union }

	/// <summary>Provides options for sorting order: ascending or desceding.</summary>
	public enum SortOrder { Ascending, Descending }
}
