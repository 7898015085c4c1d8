namespace Torrimex.Navsuite.ClientChannels
{
	/// <summary>
	/// Observes a client channel and is updated when its value is set, implemented by pages or controls
	/// </summary>
	public interface IClientChannelObserver
	{
		/// <summary>
		/// ClientChannel calls this through SingletonApplicationContext.Invoke, once per observer
		/// on each Notify.
		/// </summary>
		void DoUpdate(IClientChannel channel);
	}
}
