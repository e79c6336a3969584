using System;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.CompilerServices;
using Xunit;

// Refusing GDPR consent quits by killing the app's own process (GDPRController.OnConfirmAppQuit), which would end
// the test run too. A test that goes that way runs itself in a child process (this assembly started again with the
// test's class and method) and checks from outside that the child was killed.
public static class ChildProcess
{
	const int KilledExitCode = 128 + 9; // SIGKILL

	static bool isChild;

	public static int Main(string[] args)
	{
		if (args.Length != 2) return 0;
		isChild = true;
		Type type = Type.GetType(args[0]);
		object test = Activator.CreateInstance(type);
		type.GetMethod(args[1]).Invoke(test, null);
		return 0;
	}

	// In the test run: runs the calling test in a child process, asserts the child was killed, and returns true.
	// In the child: returns false, and the test goes on.
	public static bool RunKilled(object test, [CallerMemberName] string method = null)
	{
		if (isChild) return false;
		ProcessStartInfo info = new ProcessStartInfo("dotnet") { RedirectStandardError = true, UseShellExecute = false };
		foreach (string arg in new[] { "exec", Assembly.GetExecutingAssembly().Location, test.GetType().FullName, method })
			info.ArgumentList.Add(arg);
		using (Process child = Process.Start(info))
		{
			string errors = child.StandardError.ReadToEnd();
			Assert.True(child.WaitForExit(60000), method + " did not end");
			Assert.True(child.ExitCode == KilledExitCode, method + " ended with " + child.ExitCode + ", not killed: " + errors);
		}
		return true;
	}
}
