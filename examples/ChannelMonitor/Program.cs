/*
 * Builds a window with one label for each channel in a shared container. Each label is attached to
 * its channel as an observer. Once the form is shown, a background thread reads "ID value" lines
 * from standard input and pushes each value into the channel with that ID, whose observers then
 * rewrite their labels. The container field is shared by Main, which fills it before the reader
 * thread starts, and by that thread, which only looks channels up in it.
 */
using System;
using System.Threading;
using System.Windows.Forms;

using Torrimex.Navsuite.ClientChannels;
using Torrimex.Navsuite.Common;

namespace Torrimex.Navsuite.Examples.ChannelMonitor
{
	/// <summary>
	/// Shows one line per channel, and updates it from "ChannelID value" lines read on standard input
	/// </summary>
	public static class Program
	{
		#region Attributes
		/// <summary>
		/// Filled once in Main and then only read, by ID, from the reader thread; an unknown ID
		/// gives null.
		/// </summary>
		private static ClientChannelContainer _Channels = new ClientChannelContainer();
		#endregion

		/// <summary>
		/// A label that shows the channel it observes
		/// </summary>
		private class ChannelLabel : Label, IClientChannelObserver
		{
			/// <summary>
			/// The tests show that Attach already calls this once, so each label shows "Title: n/a"
			/// before any input arrives, because every channel starts unavailable.
			/// </summary>
			public void DoUpdate(IClientChannel channel)
			{
				if (!channel.IsAvailable)
				{
					Text = channel.DisplayTitle + ": n/a";
					return;
				}
				// For example, "Nav.SOG 6" gives "SOG: 6 kn", the unit being the one for the Speed
				// measurement type.
				Text = string.Format("{0}: {1} {2}", channel.DisplayTitle, channel.TextValue, channel.ChannelUnitInfo.CurrentUnit);
			}
		}

		[STAThread]
		public static void Main()
		{
			// The value is null, availability false and the text null, so nothing is shown until a
			// line for this ID is read; the last argument is the title shown on the label.
			_Channels.Add(new ClientChannel("Nav.SOG", "Speed over ground", null, false, "Speed", null, "Navigation", "SOG"));
			_Channels.Add(new ClientChannel("Nav.Depth", "Depth", null, false, "Depth", null, "Navigation", "Depth"));
			_Channels.Add(new ClientChannel("Nav.Heading", "Heading", null, false, "Angle", null, "Navigation", "Heading"));
			// The tests show that an available numeric value on this channel sets the shared
			// magnetic variation, so the input "Mag.Variation -3" sets it to -3.
			_Channels.Add(new ClientChannel("Mag.Variation", "Magnetic variation", null, false, "Angle", null, "Navigation", "Mag. variation"));

			Form form = new Form();
			form.Text = "Channel monitor";
			int top = 10;
			foreach (IClientChannel channel in _Channels)
			{
				ChannelLabel label = new ChannelLabel();
				label.SetBounds(10, top, 260, 20);
				form.Controls.Add(label);
				channel.Attach(label);
				// Stacks the labels 25 pixels apart: they sit at 10, 35, 60 and 85.
				top += 25;
			}

			Thread device = new Thread(ReadDevice);
			// A background thread keeps a blocked ReadLine from holding the process open after the
			// form closes.
			device.IsBackground = true;
			// Starting at Shown means the context below has captured the GUI thread's
			// synchronization context before any update arrives.
			form.Shown += delegate { device.Start(); };
			// Application.Run returns when the form closes, and ExitThreadCore then clears the
			// static GUI context.
			Application.Run(new SingletonApplicationContext(form));
		}

		/// <summary>
		/// Stands in for the device: each line of standard input sets one channel
		/// </summary>
		private static void ReadDevice()
		{
			string line;
			// The loop ends at the end of input, when ReadLine returns null.
			while ((line = Console.In.ReadLine()) != null)
			{
				// Splits at the first space into at most two parts: "Nav.Depth 12.5" gives the ID
				// and "12.5", while "Nav.Depth" alone gives one part and is skipped.
				string[] parts = line.Split(new char[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
				IClientChannel channel = parts.Length == 2 ? _Channels[parts[0]] : null;
				if (channel == null)
				{
					Console.Error.WriteLine("Skipped, no such channel or no value: " + line);
					continue;
				}
				// The same string serves as both the value and the text, and the channel is marked
				// available.
				channel.OnChannelChanged(parts[0], parts[1], parts[1], true);
			}
		}
	}
}
