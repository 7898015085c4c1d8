using System;

namespace Torrimex.Navsuite.ClientChannels
{
	/// <summary>
	/// Allows a server object to pass in updated information received from the device
	/// </summary>
	public interface IChannelObserver
	{
        /// <summary>
        /// In ClientChannel the ID starts as Guid.Empty and is only stored.
        /// </summary>
        Guid ID { get; set; }
        string ChannelID { get; }
	}
}
