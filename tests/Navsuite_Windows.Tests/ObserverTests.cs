/*
 * Tests how channels notify their observers. One test checks the update counts as observers are
 * attached and detached. One checks that an update started on another thread runs on a GUI thread
 * created through SingletonApplicationContext. One checks that ApplicationChannelObserver raises
 * ChannelChanged for updates of any channel it is attached to.
 */
using System.Threading;
using System.Windows.Forms;

using Torrimex.Navsuite.ClientChannels;
using Torrimex.Navsuite.Common;
using Xunit;

namespace Torrimex.Navsuite.Tests
{
	public class ObserverTests
	{
		[Fact]
		public void DeviceUpdateReachesTheAttachedObservers()
		{
			ClientChannel channel = new ClientChannel("Nav.SOG", "Speed over ground", null, false, "Speed", null, null, null);
			RecordingObserver first = new RecordingObserver();
			RecordingObserver second = new RecordingObserver();
			channel.Attach(first);
			Assert.Equal(1, first.Updates);
			channel.Attach(second);
			// The counts below fit only if each Attach notifies every attached observer once and a
			// repeated Attach adds no second entry: first 1+1+1+1 gives 4, and second 1+1+1 gives
			// 3.
			channel.Attach(first);
			channel.OnChannelChanged("Nav.SOG", 6, "6", true);
			Assert.Equal(6, channel.CurrentValue);
			Assert.Equal("6", channel.TextValue);
			Assert.True(channel.IsAvailable);
			Assert.Equal(4, first.Updates);
			Assert.Equal(3, second.Updates);

			// After Detach, first stays at 4 while second goes on to 4.
			channel.Detach(first);
			channel.OnChannelChanged("Nav.SOG", 7, "7", true);
			Assert.Equal(4, first.Updates);
			Assert.Equal(4, second.Updates);
		}

		[Fact]
		public void UpdateFromAnotherThreadRunsOnTheGuiThread()
		{
			ClientChannel channel = new ClientChannel("Nav.SOG", "Speed over ground", null, false, "Speed", null, null, null);
			RecordingObserver observer = new RecordingObserver();
			Form form = null;
			int guiThreadID = 0;
			ManualResetEvent shown = new ManualResetEvent(false);
			// Runs a real message loop on its own STA thread, so that updates from the test thread
			// must cross over to it.
			Thread gui = new Thread(delegate()
			{
				form = new Form();
				guiThreadID = Thread.CurrentThread.ManagedThreadId;
				form.Shown += delegate { shown.Set(); };
				Application.Run(new SingletonApplicationContext(form));
			});
			gui.IsBackground = true;
			gui.SetApartmentState(ApartmentState.STA);
			gui.Start();
			// Waits at most 30 seconds until Shown, which means the static GUI context has been
			// captured.
			Assert.True(shown.WaitOne(30000));
			try
			{
				channel.Attach(observer);
				channel.OnChannelChanged("Nav.SOG", 6, "6", true);
				Assert.Equal(2, observer.Updates);
				// The update ran on the GUI thread, although OnChannelChanged was called from the
				// test thread.
				Assert.Equal(guiThreadID, observer.ThreadID);
			}
			finally
			{
				// Closes the form on its own thread, which ends Application.Run; ExitThreadCore
				// then clears the static context so that later calls run directly.
				SingletonApplicationContext.Invoke(new MethodInvoker(form.Close));
				gui.Join();
			}
		}

		[Fact]
		public void ApplicationObserverKeepsTheFirstChannelAndRaisesChannelChanged()
		{
			ClientChannel first = new ClientChannel("Nav.SOG", "Speed over ground", 6, true, "Speed", "6", null, null);
			ClientChannel second = new ClientChannel("Nav.Depth", "Depth", 12, true, "Depth", "12", null, null);
			ApplicationChannelObserver observer = new ApplicationChannelObserver();
			int changes = 0;
			observer.ChannelChanged += delegate { changes++; };
			first.Attach(observer);
			second.Attach(observer);
			second.OnChannelChanged("Nav.Depth", 13, "13", true);
			// The observer keeps the first channel attached to it, not the most recently updated
			// one.
			Assert.Same(first, observer.Channel);
			// Three changes: Attach of first, Attach of second, and the update of second.
			Assert.Equal(3, changes);
		}
	}
}
