using System;
using System.Globalization;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GPSmeterPPC.Tests
{
	/// <summary>
	/// Puts the program's statics where GPSmeterPPC's constructor leaves them, with the
	/// invariant culture so formatted numbers compare the same on any machine. A control used
	/// from a thread other than its own throws, as under a debugger.
	/// </summary>
	public abstract class ProgramState
	{
		protected ProgramState()
		{
			System.Windows.Forms.Control.CheckForIllegalCrossThreadCalls = true;
			CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
			System.Threading.Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
			LanguageManagerClass.LoadLocalizations();
			ConfigManagerClass.lang = "EN";
			ConfigManagerClass.unitsystem = "metric";
			ConfigManagerClass.coordformat = "";
			ConfigManagerClass.timestamps = 0;
			ConfigManagerClass.seccounter = 0;
			GPSmeterPPC.gpsmanager = new GPSDataManager_OpenNETCF();
			GPSmeterPPC.datamanager = new DataManagerClass(13.4, 52.5, 100);
		}

		protected static string NewFolder()
		{
			string folder = Path.Combine(Path.GetTempPath(), "gpsmeter-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(folder);
			return folder;
		}

		protected static void WaitFor(Func<bool> condition, int seconds)
		{
			DateTime end = DateTime.Now.AddSeconds(seconds);
			while (!condition() && DateTime.Now < end)
			{
				System.Windows.Forms.Application.DoEvents();
				System.Threading.Thread.Sleep(50);
			}
			Assert.True(condition(), "condition not met within " + seconds + " s");
		}
	}
}
