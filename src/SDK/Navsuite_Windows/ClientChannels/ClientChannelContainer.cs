/*
 * Keeps channels in one map keyed by channel ID, and a second map from channel name to channel ID.
 * Add throws on a duplicate ID, but a duplicate name quietly repoints the name to the newer ID.
 * Lookup by ID takes the map's SyncRoot lock, and enumeration yields the channel objects. Dispose
 * clears both maps and sets them to null, after which Add, lookup and enumeration throw.
 */
using System;
using System.Collections;
using System.Collections.Specialized;


namespace Torrimex.Navsuite.ClientChannels
{
	/// <summary>
	/// The ClientChannelContainer that holds all of the output channel objects, which can be controlled by various observers using client channels
	/// </summary>
    [Serializable]
	public class ClientChannelContainer : IClientChannels
	{
        #region Attributes
		private HybridDictionary _Channels = new HybridDictionary();
		private HybridDictionary _ChannelsNameKey = new HybridDictionary();
        #endregion


		public ClientChannelContainer()
		{
		}
		public void Add(IClientChannel channel)
		{
			_Channels.Add(channel.ChannelID, channel);
			// The name map stores IDs rather than channels, and only its keys are exposed through
			// ChannelNames.
			_ChannelsNameKey[channel.ChannelName] = channel.ChannelID;
		}

		public void Clear()
		{
			if(_Channels != null)
				_Channels.Clear();
			if(_ChannelsNameKey != null)
				_ChannelsNameKey.Clear();
		}
		#region IClientChannels Members

		public IClientChannel this[string ChannelID]
		{
			get	{return GetChannelID(ChannelID);}
		}


		/// <summary>
		/// Returns null for an unknown ID, or for a stored value that is not an IClientChannel.
		/// </summary>
		public  IClientChannel GetChannelID(string ID)
		{
			lock(_Channels.SyncRoot)
			{
				return _Channels[ID] as IClientChannel;
			}
		}

		public ICollection ChannelNames
		{
			get {return _ChannelsNameKey.Keys;}
		}

		#endregion

		#region IEnumerable Members

		public IEnumerator GetEnumerator()
		{
			return _Channels.Values.GetEnumerator();
		}

		#endregion

		#region IDisposable Members

		public void Dispose()
		{
			if(_Channels != null)
			{
				_Channels.Clear();
				_Channels = null;
			}

			if(_ChannelsNameKey != null)
			{
				_ChannelsNameKey.Clear();
				_ChannelsNameKey = null;
			}
		}

		#endregion
	}
}
