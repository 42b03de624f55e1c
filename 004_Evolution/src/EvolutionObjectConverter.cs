using System;
using System.ComponentModel;
using System.Globalization;

namespace Evolution
{
	/// <summary>
	/// Shows an evolution object in a property grid under its name, with expandable properties.
	/// </summary>
	public class EvolutionObjectConverter<T> : ExpandableObjectConverter where T : EvolutionObject
	{
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			T evolutionObject = value as T;
			if (destinationType == typeof(string) && null != evolutionObject) return evolutionObject.Name;
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}
}
