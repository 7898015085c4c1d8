/*
 * Tests that ClientChannelContainer finds channels by ID, lists their names, enumerates the
 * channels, rejects a duplicate ID and empties on Clear. They also test a BinaryFormatter round
 * trip, after which the copied channels still format their values, keep a TD title and notify new
 * observers.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;

using Torrimex.Navsuite.ClientChannels;
using Torrimex.Navsuite.Geo;
using Xunit;

namespace Torrimex.Navsuite.Tests
{
	public class ContainerTests
	{
		[Fact]
		public void ContainerFindsListsAndClearsItsChannels()
		{
			ClientChannel sog = new ClientChannel("Nav.SOG", "Speed over ground", 6, true, "Speed", "6", null, null);
			ClientChannel depth = new ClientChannel("Nav.Depth", "Depth", 12, true, "Depth", "12", null, null);
			ClientChannelContainer container = new ClientChannelContainer();
			container.Add(sog);
			container.Add(depth);
			// The indexer and GetChannelID both look up by ID, and an unknown ID gives null.
			Assert.Same(sog, container["Nav.SOG"]);
			Assert.Same(depth, container.GetChannelID("Nav.Depth"));
			Assert.Null(container["Nav.Heading"]);
			// ChannelNames lists display names, not IDs; the order is not fixed, so both sides are
			// sorted first.
			Assert.Equal(new[] { "Depth", "Speed over ground" }, container.ChannelNames.Cast<string>().OrderBy(name => name));
			// Enumeration yields the channels themselves, and OrderBy sorts them by
			// ClientChannel's ID comparison.
			Assert.Equal(new[] { depth, sog }, container.Cast<ClientChannel>().OrderBy(channel => channel));
			// A second channel with an existing ID throws even when its name differs.
			Assert.Throws<ArgumentException>(() => container.Add(new ClientChannel("Nav.SOG", "SOG", 7, true, "Speed", "7", null, null)));

			container.Clear();
			Assert.Null(container["Nav.SOG"]);
			Assert.Empty(container.ChannelNames);
		}

		[Fact]
		public void ContainerSurvivesABinaryRoundTrip()
		{
			ClientChannelContainer container = new ClientChannelContainer();
			container.Add(new ClientChannel("Nav.SOG", "Speed over ground", 6, true, "Speed", "6", null, null));
			container.Add(new ClientChannel("Nav.TDs", "TDs", new TDPair(9960), true, null, null, null, "TDs"));
			BinaryFormatter formatter = new BinaryFormatter();
			MemoryStream stream = new MemoryStream();
			// Needs the container, the channels and TDPair to be serializable.
			formatter.Serialize(stream, container);
			stream.Position = 0;
			ClientChannelContainer copy = (ClientChannelContainer)formatter.Deserialize(stream);

			IClientChannel sog = copy["Nav.SOG"];
			// The copy still resolves the Speed unit "kn".
			Assert.Equal("Speed(Nav.SOG \"Speed over ground\" = 6 kn)", sog.ToString());
			Assert.Equal("TDs 9960", copy["Nav.TDs"].DisplayTitle);
			RecordingObserver observer = new RecordingObserver();
			sog.Attach(observer);
			sog.OnChannelChanged("Nav.SOG", 7, "7", true);
			// Two updates on the copy: one from Attach and one from the change.
			Assert.Equal(2, observer.Updates);
		}
	}
}
