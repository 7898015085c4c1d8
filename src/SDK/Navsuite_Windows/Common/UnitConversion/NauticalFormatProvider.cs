using System.Collections.Generic;

namespace Torrimex.Navsuite.Common.UnitConversion
{
	/// <summary>
	/// Knows the nautical unit of each measurement type, and the magnetic variation
	/// </summary>
	public class NauticalFormatProvider
	{
		#region Attributes
		/// <summary>
		/// Shared answer for unknown types, so GetUnitInfo never returns null.
		/// </summary>
		private static readonly IUnitConversionInformation _NoUnit = new UnitConversionInformation(string.Empty);
		private static readonly NauticalFormatProvider _Instance = new NauticalFormatProvider();

		private Dictionary<string, IUnitConversionInformation> _UnitInfos;
		/// <summary>
		/// Stays 0 until it is set.
		/// </summary>
		private double _MagneticVariation;
		#endregion

		private NauticalFormatProvider()
		{
			Initialize();
		}

		#region Properties
		public static NauticalFormatProvider Instance
		{
			get { return _Instance; }
		}

		public double MagneticVariation
		{
			get { return _MagneticVariation; }
			set { _MagneticVariation = value; }
		}
		#endregion

		/// <summary>
		/// Builds the table of measurement type to unit info
		/// </summary>
		public void Initialize()
		{
			// A fresh table and fresh info objects each time, swapped in with one assignment;
			// infos fetched earlier are no longer the current ones.
			Dictionary<string, IUnitConversionInformation> unitInfos = new Dictionary<string, IUnitConversionInformation>();
			unitInfos["Speed"] = new UnitConversionInformation("kn");
			unitInfos["Distance"] = new UnitConversionInformation("NM");
			unitInfos["Depth"] = new UnitConversionInformation("m");
			unitInfos["Angle"] = new UnitConversionInformation("°");
			unitInfos["Temperature"] = new UnitConversionInformation("°C");
			_UnitInfos = unitInfos;
		}

		/// <summary>
		/// The unit info of a measurement type; one with an empty unit for a type that the table lacks
		/// </summary>
		public IUnitConversionInformation GetUnitInfo(string measurementType)
		{
			IUnitConversionInformation unitInfo;
			// Checked because Dictionary.TryGetValue throws on a null key.
			if (measurementType != null && _UnitInfos.TryGetValue(measurementType, out unitInfo))
			{
				return unitInfo;
			}
			return _NoUnit;
		}
	}
}
