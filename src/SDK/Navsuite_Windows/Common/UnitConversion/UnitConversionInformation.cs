namespace Torrimex.Navsuite.Common.UnitConversion
{
	/// <summary>
	/// The unit in which the values of one measurement type are shown
	/// </summary>
	public class UnitConversionInformation : IUnitConversionInformation
	{
		/// <summary>
		/// Fixed at construction: another unit needs a new instance.
		/// </summary>
		private string _CurrentUnit;

		public UnitConversionInformation(string currentUnit)
		{
			_CurrentUnit = currentUnit;
		}

		public string CurrentUnit
		{
			get { return _CurrentUnit; }
		}
	}
}
