using System;

namespace Torrimex.Navsuite.Geo
{
	/// <summary>
	/// A Loran-C position by time differences, measured on the chain of one GRI (group repetition interval)
	/// </summary>
	[Serializable]
	public class TDPair
	{
		/// <summary>
		/// Appended to the TDs title: GRI 9960 gives "TDs 9960".
		/// </summary>
		private int _GRI;

		public TDPair(int gri)
		{
			_GRI = gri;
		}

		public int GRI
		{
			get { return _GRI; }
		}
	}
}
