using System;
using System.IO;
using System.Reflection;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Zalnetra.Tests
{
	/// <summary>
	/// Mono reads HOME once per process, so the test command gives the run a temporary HOME;
	/// each test starts with its per-user folders (Documents and app data) removed.
	/// </summary>
	public class TestSupport : IDisposable
	{
		public readonly string Home = Environment.GetFolderPath(Environment.SpecialFolder.Personal);

		public TestSupport()
		{
			if (!Home.StartsWith(Path.GetTempPath().TrimEnd('/')))
				throw new InvalidOperationException("Run the tests with HOME under " + Path.GetTempPath());
			Dispose();
		}

		public string UserSettings
		{
			get { return Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "/EvteNor/AudioConverterApp2"; }
		}

		public static T Field<T>(object owner, string name)
		{
			return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(owner);
		}

		public static object Call(object owner, string name, params object[] args)
		{
			return owner.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(owner, args);
		}

		public static void Click(object owner, string handler)
		{
			Call(owner, handler, owner, EventArgs.Empty);
		}

		public void Dispose()
		{
			foreach (string folder in new string[] { Home + "/EvteNor", UserSettings })
				if (Directory.Exists(folder)) Directory.Delete(folder, true);
		}
	}
}
