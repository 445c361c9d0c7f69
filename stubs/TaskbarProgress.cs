// Stand-in for the Windows taskbar's progress display, a host feature that this machine lacks:
// the call is accepted and nothing is shown.
using System;

namespace Win32.Taskbar
{
	public static class TaskbarProgress
	{
		public static void SetProgressValue(IntPtr windowHandle, ulong completed, ulong total)
		{
		}
	}
}
