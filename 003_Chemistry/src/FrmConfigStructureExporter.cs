using Base;

namespace Chemistry
{
	/// <summary>
	/// Edits the settings of a structure exporter (target directory, format, mode, file names)
	/// before it exports.
	/// </summary>
	public class FrmConfigStructureExporter : FrmObjectInspector
	{
		public StructureExporter StructureExporter
		{
			set
			{
				this.Object = value;
				this.Description = "Define where and how the structures are exported.";
			}
		}
	}
}
