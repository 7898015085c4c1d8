using System;
using System.Threading;
using System.Windows.Forms;

namespace Torrimex.Navsuite.Common
{
	/// <summary>
	/// The GUI's one application context, which runs the calls of other threads on the GUI thread
	/// </summary>
	public class SingletonApplicationContext : ApplicationContext
	{
		#region Attributes
		private static SynchronizationContext _GuiContext;
		#endregion

		/// <summary>
		/// Created on the GUI thread with the main form, then run with Application.Run
		/// </summary>
		public SingletonApplicationContext(Form mainForm)
			: base(mainForm)
		{
			// Must be built on the GUI thread after a control exists; otherwise Current is null
			// and Invoke runs calls on the caller's thread.
			_GuiContext = SynchronizationContext.Current;
		}

		/// <summary>
		/// Runs the method on the GUI thread and waits for it to finish; at once on the caller's thread where there is no GUI
		/// </summary>
		public static void Invoke(Delegate method)
		{
			// Read once, so that ExitThreadCore clearing the field between the check and Send
			// cannot cause a null reference.
			SynchronizationContext guiContext = _GuiContext;
			if (guiContext == null)
			{
				method.DynamicInvoke();
				return;
			}
			guiContext.Send(delegate { method.DynamicInvoke(); }, null);
		}

		/// <summary>
		/// The GUI has ended: calls run on the caller's thread again
		/// </summary>
		protected override void ExitThreadCore()
		{
			// Cleared before the base call, so later calls do not go to a message loop that has
			// ended.
			_GuiContext = null;
			base.ExitThreadCore();
		}
	}
}
