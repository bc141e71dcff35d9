using UnityEngine;

public static class SystemInfoHelper
{
	/// <summary>
	/// Devices with under 1 GB of memory or a single core get the lighter assets.
	/// </summary>
	public static bool IsLowPerformanceDevice()
	{
		return SystemInfo.systemMemorySize < 1024 || SystemInfo.processorCount < 2;
	}
}
