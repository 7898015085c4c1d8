/*
 * Tests of ClientChannel's text output, null handling, TD title, magnetic variation, unit refresh
 * and sort orders. RecordingObserver is also used by the container and observer tests. Several of
 * these tests change NauticalFormatProvider.Instance, which every test shares; the magnetic
 * variation test depends on no other test setting the variation while it runs.
 */
using System.Collections.Generic;
using System.Threading;

using Torrimex.Navsuite.ClientChannels;
using Torrimex.Navsuite.Common.UnitConversion;
using Torrimex.Navsuite.Geo;
using Xunit;

// The unit formatting and the GUI context are shared by every channel
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Torrimex.Navsuite.Tests
{
	/// <summary>
	/// Counts the updates of a channel, and keeps the thread and unit info of the last one
	/// </summary>
	public class RecordingObserver : IClientChannelObserver
	{
		public int Updates;
		public int ThreadID;
		public IUnitConversionInformation UnitInfo;

		public void DoUpdate(IClientChannel channel)
		{
			Updates++;
			// Lets the observer tests check which thread ran the update.
			ThreadID = Thread.CurrentThread.ManagedThreadId;
			// Keeps the instance itself, so that a test can check with Assert.Same that it was
			// fetched again.
			UnitInfo = channel.ChannelUnitInfo;
		}
	}

	public class ClientChannelTests
	{
		[Fact]
		public void ToStringShowsValueAndUnitOrNotAvailable()
		{
			ClientChannel speed = new ClientChannel("Nav.SOG", "Speed over ground", 6, true, "Speed", "6", "Navigation", "SOG");
			// The format is Type(ID "Name" = text unit); Speed maps to "kn".
			Assert.Equal("Speed(Nav.SOG \"Speed over ground\" = 6 kn)", speed.ToString());
			Assert.Equal("SOG", speed.DisplayTitle);
			// Ratio is not in the unit table, so its unit is empty, which leaves a space before
			// ")".
			Assert.Equal("Ratio(Nav.Trim \"Trim\" = 1 )", new ClientChannel("Nav.Trim", "Trim", 1, true, "Ratio", "1", null, null).ToString());
			// An unavailable channel shows only its ID and "n/a".
			Assert.Equal("Nav.SOG n/a", new ClientChannel("Nav.SOG", "Speed over ground", 6, false, "Speed", "6", "Navigation", "SOG").ToString());
		}

		[Fact]
		public void NullValueIsKeptAndDebugInfoShowsNewlines()
		{
			ClientChannel channel = new ClientChannel("Nav.Text", "Text", null, true, null, "a\nb", null, null);
			// A null value is reported as the string "(null)".
			Assert.Equal("(null)", channel.CurrentValue);
			// The debug text wraps the text in backquotes and writes a newline as \n.
			Assert.Equal("Nav.Text (null) `a\\nb`", channel.ToDebugInfo());
			Assert.Equal(string.Empty, channel.DisplayTitle);
		}

		[Fact]
		public void DisplayTitleOfTDsNamesTheGri()
		{
			// A TDPair value adds its GRI to the title: "TDs" and 9960 give "TDs 9960".
			ClientChannel tds = new ClientChannel("Nav.TDs", "TDs", new TDPair(9960), true, null, null, null, "TDs");
			Assert.Equal("TDs 9960", tds.DisplayTitle);
			Assert.Equal(string.Empty, new ClientChannel("Nav.TDs", "TDs", null, true, null, null, null, "TDs").DisplayTitle);
			// After an unavailable update the TD title is empty again.
			tds.OnChannelChanged("Nav.TDs", null, null, false);
			Assert.Equal(string.Empty, tds.DisplayTitle);
		}

		[Fact]
		public void MagneticVariationIsSetOnlyByAnAvailableNumericValue()
		{
			// Construction with an available value already sets the variation, and the string "-3"
			// is read as a number.
			ClientChannel magVar = new ClientChannel("Mag.Variation", "Magnetic variation", "-3", true, "Angle", "-3", null, null);
			Assert.Equal(-3, NauticalFormatProvider.Instance.MagneticVariation);
			// Neither a non-numeric value, nor "(null)", nor an unavailable 7, nor a different
			// channel (Heading) changes -3.
			magVar.OnChannelChanged("Mag.Variation", "east", "east", true);
			magVar.OnChannelChanged("Mag.Variation", "(null)", string.Empty, true);
			magVar.OnChannelChanged("Mag.Variation", 7, "7", false);
			new ClientChannel("Nav.Heading", "Heading", 7, true, "Angle", "7", null, null);
			Assert.Equal(-3, NauticalFormatProvider.Instance.MagneticVariation);
			magVar.OnChannelChanged("Mag.Variation", 2, "2", true);
			// Only an available numeric value on Mag.Variation moves it, here to 2.
			Assert.Equal(2, NauticalFormatProvider.Instance.MagneticVariation);
		}

		[Fact]
		public void UnitFormattingChangeFetchesTheUnitInfoAgainAndNotifies()
		{
			ClientChannel depth = new ClientChannel("Nav.Depth", "Depth", 12, true, "Depth", "12", null, null);
			RecordingObserver observer = new RecordingObserver();
			depth.Attach(observer);
			// Initialize builds new unit info objects, so the Same check below proves that the
			// channel fetched them again.
			NauticalFormatProvider.Instance.Initialize();
			depth.OnUnitFormattingChanged();
			// Two updates: one from Attach and one from OnUnitFormattingChanged.
			Assert.Equal(2, observer.Updates);
			Assert.Same(NauticalFormatProvider.Instance.GetUnitInfo("Depth"), observer.UnitInfo);
			Assert.Equal("m", observer.UnitInfo.CurrentUnit);
		}

		[Fact]
		public void ChannelsSortByIdAndBySorters()
		{
			// InstanceSorter orders by the last argument: c, given none, sorts before b (1) and a
			// (2).
			ClientChannel a = new ClientChannel("A", "Xray", null, true, null, null, "G2", null, true, 2);
			ClientChannel b = new ClientChannel("B", "Zulu", null, true, null, null, "G3", null, true, 1);
			ClientChannel c = new ClientChannel("C", "Yankee", null, true, null, null, "G1", null);
			List<ClientChannel> channels = new List<ClientChannel> { b, c, a };
			// The default sort uses CompareTo, which orders by ID: A, B, C.
			channels.Sort();
			Assert.Equal(new[] { a, b, c }, channels);
			// By group: G1, G2, G3. By name: Xray, Yankee, Zulu.
			channels.Sort(ClientChannel.GroupSorter);
			Assert.Equal(new[] { c, a, b }, channels);
			channels.Sort(ClientChannel.InstanceSorter);
			Assert.Equal(new[] { c, b, a }, channels);
			channels.Sort(ClientChannel.NameSorter);
			Assert.Equal(new[] { a, c, b }, channels);
			channels.Sort(ClientChannel.IDSorter);
			Assert.Equal(new[] { a, b, c }, channels);

			// Any channel compares greater than null, and every sorter puts a null entry first.
			Assert.Equal(1, a.CompareTo(null));
			channels.Add(null);
			foreach (IComparer<ClientChannel> sorter in new[] { ClientChannel.GroupSorter, ClientChannel.InstanceSorter, ClientChannel.NameSorter, ClientChannel.IDSorter })
			{
				channels.Sort(sorter);
				Assert.Null(channels[0]);
			}
		}
	}
}
