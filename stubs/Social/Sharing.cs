// Stand-in for sharing to the social networks, which is not rebuilt: a share counts as done, and
// what was shared is written out.
using System;
using System.Collections;

public enum ShareService
{
	Facebook
}

public static class Sharing
{
	public static IEnumerator Share(ShareService service, string message, Action<bool> onDone)
	{
		Console.WriteLine(string.Format("Shared on {0}: {1}", service, message));
		yield return null;
		onDone(true);
	}
}
