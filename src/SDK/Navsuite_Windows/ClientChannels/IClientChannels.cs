using System;
using System.Collections;

namespace Torrimex.Navsuite.ClientChannels
{
	/// <summary>
	/// Holds references to client channels
	/// </summary>
	public interface IClientChannels : IEnumerable, IDisposable
	{
		/// <summary>
		/// ClientChannelContainer returns null for an unknown channel ID.
		/// </summary>
		IClientChannel this[string channelID] {get;}
		IClientChannel GetChannelID(string ID);
		ICollection ChannelNames {get;}
	}
}
