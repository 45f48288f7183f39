using System;
using System.Collections;
using System.Reflection;
using System.Xml;

namespace GPSmeterPPC
{
	/// <summary>
	/// Gives the program's texts in the language of ConfigManagerClass.lang. The texts in the
	/// code are the English ones; the German ones come from the embedded Localization_DE.xml.
	/// </summary>
	public class LanguageManagerClass
	{
		private static Hashtable german = new Hashtable();

		public static void LoadLocalizations()
		{
			german.Clear();
			XmlTextReader xr = new XmlTextReader(Assembly.GetExecutingAssembly().GetManifestResourceStream("GPSmeterPPC.Localization_DE.xml"));
			xr.XmlResolver = null;
			while (xr.Read())
			{
				if (xr.NodeType == XmlNodeType.Element && xr.Name == "text")
					german[xr.GetAttribute("en")] = xr.GetAttribute("de");
			}
			xr.Close();
		}

		/// <summary>
		/// A text with no German entry stays as it is.
		/// </summary>
		public static string GetText(string text)
		{
			string result = text;
			if (ConfigManagerClass.lang == "DE" && german.ContainsKey(text))
				result = (string)german[text];
			return result.Replace("<WEBSITE>", GetWebsite());
		}

		public static string GetWebsite()
		{
			if (ConfigManagerClass.lang == "DE") return "www.DorsaVia.de";
			return "www.DorsaVia.com";
		}
	}
}
