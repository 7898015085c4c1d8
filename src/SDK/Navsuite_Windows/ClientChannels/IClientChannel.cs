using System.Collections;

using Torrimex.Navsuite.Common.UnitConversion;

namespace Torrimex.Navsuite.ClientChannels
{
	/// <summary>
	/// Allows client channels to be used for two way updates between GUi and device
	/// 
	/// This interface should be passed to controls whenever possible, to allow them to observe the state of the client channel, and to allow them to change its value like a 2-way control channel
	/// </summary>
	public interface IClientChannel : IClientChannelSubject
	{
		/// <summary>
		/// In ClientChannel, a null currentValue becomes the string "(null)", and observers are
		/// notified after the update.
		/// </summary>
		void OnChannelChanged(string channelID, object currentValue, string textValue, bool isAvailable);

		string ChannelID {get;}
		string ChannelName {get;}

        IUnitConversionInformation ChannelUnitInfo { get; }

		object CurrentValue {get;}
		bool IsAvailable {get;}
		string MeasurementType {get;}
		/// <summary>
		/// The string value of CurrentValue (perfect for most labels)
		/// </summary>
		string TextValue { get; }
        string DisplayTitle { get; }
		/// <summary>
		/// Holds a list of controls that are observers of the value
		/// </summary>
		ArrayList Observers {get;set;}
		string UserChannelGroup { get; }
        void OnUnitFormattingChanged();
        string ToDebugInfo();
	}
}
