// Stand-in for OpenNETCF.Win32.Registry (outside library): hands on to Mono's
// Microsoft.Win32.Registry.
namespace OpenNETCF.Win32
{
	public static class Registry
	{
		public static Microsoft.Win32.RegistryKey CurrentUser
		{
			get { return Microsoft.Win32.Registry.CurrentUser; }
		}
	}
}
