using System;

namespace Torrimex.Navsuite.ClientChannels
{
	/// <summary>
	/// This class allows the channel to be set before the control that observes it is drawn
	/// </summary>
	public class ApplicationChannelObserver : IClientChannelObserver
	{
		IClientChannel _channel = null;

		public event EventHandler ChannelChanged;

		public IClientChannel Channel
		{
			get { return _channel; }
		}

		#region IClientChannelObserver Members

		public void DoUpdate(IClientChannel channel)
		{
			// Only the first channel passed in is kept. Later updates still raise ChannelChanged,
			// but they never replace it.
			if(_channel == null)
			{
				_channel = channel;
			}
			if(ChannelChanged != null)
			{
				ChannelChanged(this, null);
			}
		}

		#endregion
	}
}
