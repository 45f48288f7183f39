/*
 * xUnit tests for saving and loading the configuration, reading the owner name from the registry,
 * refusing a bad registration key, the splash screen's background and text localization. Each test
 * instance starts from ProgramState's reset statics. The tests change program-wide statics
 * directly, so they depend on the tests not running in parallel.
 */
using System.Drawing;
using System.Text;
using Microsoft.Win32;
using Xunit;

namespace GPSmeterPPC.Tests
{
	public class ConfigTests : ProgramState
	{
		[Fact]
		public void SavedConfigComesBackOnLoad()
		{
			ConfigManagerClass.lang = "DE";
			ConfigManagerClass.unitsystem = "nautic";
			ConfigManagerClass.coordformat = "UTM";
			ConfigManagerClass.timestamps = 30;
			ConfigManagerClass.showgndroutes = false;
			ConfigManagerClass.satfixsound = true;
			GPSmeterPPC.gpsmanager.SerialPort = "COM5";
			GPSmeterPPC.gpsmanager.BaudRate = 4800;
			// The saved values are then overwritten with different ones, so the assertions pass
			// only if LoadConfigData reads them back from storage.
			ConfigManagerClass.SaveConfigData();

			ConfigManagerClass.lang = "EN";
			ConfigManagerClass.unitsystem = "metric";
			ConfigManagerClass.coordformat = "";
			ConfigManagerClass.timestamps = 0;
			ConfigManagerClass.showgndroutes = true;
			ConfigManagerClass.satfixsound = false;
			// A fresh manager shows that port and baud rate come from the saved configuration, not
			// from the old object.
			GPSmeterPPC.gpsmanager = new GPSDataManager_OpenNETCF();
			ConfigManagerClass.LoadConfigData();

			Assert.Equal("DE", ConfigManagerClass.lang);
			Assert.Equal("nautic", ConfigManagerClass.unitsystem);
			Assert.Equal("UTM", ConfigManagerClass.coordformat);
			Assert.Equal(30, ConfigManagerClass.timestamps);
			Assert.False(ConfigManagerClass.showgndroutes);
			Assert.True(ConfigManagerClass.satfixsound);
			Assert.Equal("COM5", GPSmeterPPC.gpsmanager.SerialPort);
			Assert.Equal(4800, GPSmeterPPC.gpsmanager.BaudRate);
		}

		[Fact]
		public void OwnerNameIsReadFromTheRegistryUpToTwoZeroBytes()
		{
			RegistryKey owner = Registry.CurrentUser.CreateSubKey("ControlPanel\\Owner");
			object previous = owner.GetValue("Owner");
			// Stored as UTF-16 bytes, with text after the zero characters; the load must stop
			// there and leave that text out of ownername.
			owner.SetValue("Owner", Encoding.Unicode.GetBytes("Max Muster\0\0ignored"), RegistryValueKind.Binary);
			try
			{
				ConfigManagerClass.LoadConfigData();
				Assert.Equal("Max Muster", ConfigManagerClass.ownername);
			}
			finally
			{
				// Puts back the value that was there before, or removes the one this test created.
				if (previous != null) owner.SetValue("Owner", previous, RegistryValueKind.Binary);
				else owner.DeleteValue("Owner");
			}
		}

		[Fact]
		public void WrongRegistrationKeyIsRefused()
		{
			ConfigManagerClass.ownername = "Max Muster";

			// A malformed key must be rejected and must leave IsRegistered false.
			Assert.False(ConfigManagerClass.SetRegistrationCode("not-a-key"));
			Assert.False(ConfigManagerClass.IsRegistered);
		}

		[Fact]
		public void SplashFillsItsScreenAroundTheImageWithItsColour()
		{
			SplashForm splash = new SplashForm();
			Bitmap shot = new Bitmap(splash.Width, splash.Height);
			splash.DrawToBitmap(shot, new Rectangle(0, 0, shot.Width, shot.Height));
			// Pixel (1, 1) is expected to lie outside the image, so it must have the form's
			// BackColor.
			Assert.Equal(splash.BackColor.ToArgb(), shot.GetPixel(1, 1).ToArgb());
			splash.Dispose();
		}

		[Fact]
		public void TextsComeInTheChosenLanguageWithTheWebsiteFilledIn()
		{
			ConfigManagerClass.lang = "DE";
			Assert.Equal("Messen", LanguageManagerClass.GetText("Measure"));
			Assert.Equal("no such text", LanguageManagerClass.GetText("no such text"));
			// The placeholder is filled in after translation, and the address depends on the
			// language.
			Assert.Equal("Web: www.DorsaVia.de", LanguageManagerClass.GetText("Web: <WEBSITE>"));

			ConfigManagerClass.lang = "EN";
			Assert.Equal("Measure", LanguageManagerClass.GetText("Measure"));
			Assert.Equal("Web: www.DorsaVia.com", LanguageManagerClass.GetText("Web: <WEBSITE>"));
		}
	}
}
