namespace Torrimex.Navsuite.ClientChannels
{
	/// <summary>
	/// Allows client channels to work with multiple observers
	/// </summary>
	public interface IClientChannelSubject
	{
		/// <summary>
		/// ClientChannel ignores duplicate attaches and notifies every observer on each Attach.
		/// </summary>
		void Attach(IClientChannelObserver control);
		void Detach(IClientChannelObserver control);
		void Notify();
	}
}
