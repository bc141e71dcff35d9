using System;
using System.Diagnostics;

/// <summary>
/// Logs how long the code inside its using block took.
/// </summary>
public class BasicProfilerTimer : IDisposable
{
	private readonly string label;
	private readonly Stopwatch stopwatch = Stopwatch.StartNew();

	public BasicProfilerTimer(string label)
	{
		this.label = label;
	}

	public void Dispose()
	{
		UnityEngine.Debug.Log(string.Format("{0}: {1} ms", label, stopwatch.ElapsedMilliseconds));
	}
}
