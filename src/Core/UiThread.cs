using System.Threading;

namespace Zalnetra.Core
{
	/// <summary>
	/// The UI thread's context, taken where a job is built; Post runs a call there, or at once
	/// where there is none.
	/// </summary>
	class UiThread
	{
		readonly SynchronizationContext context = SynchronizationContext.Current;

		public void Post(SendOrPostCallback call)
		{
			if (context == null)
				call(null);
			else
				context.Post(call, null);
		}
	}
}
