namespace Chemistry
{
	/// <summary>
	/// What the model tool modifies with the wheel after a click picks it.
	/// </summary>
	public enum ModelAction { ModifyBondLength, ModifyBondAngle, ModifyBondTorsion }

	/// <summary>
	/// What PerformSpatialAreaOperation does with the atoms and the sphere of the spatial area.
	/// </summary>
	public enum SpatialAreaOperation { SelectInside, GhostOutside, HideOutside, DefineActiveSite }

	/// <summary>
	/// Where PositionSpatialAreaCenter puts the centre of the spatial area.
	/// </summary>
	public enum SpatialAreaCenter { ToAtom }

	/// <summary>
	/// Slots of the cursor list that FrmChemSpace3D.LoadCursors fills (CursorRotateXZ is 1).
	/// </summary>
	public enum MouseToolStyle { CustomRotator = 1 }
}
