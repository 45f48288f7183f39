/*
 * Window show states for a started process, with values not in declaration order.
 */
namespace OpenNETCF.Diagnostics
{
    public enum ProcessWindowStyle
    {
        Hidden = 0,
        Maximized = 3,
        Minimized = 2,
        Normal = 1
    }
}
