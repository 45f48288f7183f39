// Stand-in for OpenNETCF.EnvironmentEx (outside library): hands on to System.Environment.
namespace OpenNETCF
{
	public static class EnvironmentEx
	{
		public enum SpecialFolder
		{
			Personal = System.Environment.SpecialFolder.Personal
		}

		public static string GetFolderPath(SpecialFolder folder)
		{
			return System.Environment.GetFolderPath((System.Environment.SpecialFolder)folder);
		}
	}
}
