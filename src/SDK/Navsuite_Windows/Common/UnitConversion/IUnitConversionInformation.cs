namespace Torrimex.Navsuite.Common.UnitConversion
{
	/// <summary>
	/// Tells in which unit the values of one measurement type are shown
	/// </summary>
	public interface IUnitConversionInformation
	{
		/// <summary>
		/// The unit shown after a value; empty for a measurement type with no unit.
		/// </summary>
		string CurrentUnit { get; }
	}
}
