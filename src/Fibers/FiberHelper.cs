using System.Collections;
using System.Collections.Generic;

namespace Fibers
{
	public static class FiberHelper
	{
		/// <summary>
		/// Steps all routines side by side each frame and ends when every one of them has ended.
		/// </summary>
		public static IEnumerator Compound(params IEnumerator[] routines)
		{
			List<Fiber> fibers = new List<Fiber>();
			try
			{
				foreach (IEnumerator routine in routines)
				{
					fibers.Add(new Fiber(routine, null, false));
				}
				while (true)
				{
					bool running = false;
					foreach (Fiber fiber in fibers)
					{
						running |= fiber.Step();
					}
					if (!running)
					{
						yield break;
					}
					yield return null;
				}
			}
			finally
			{
				foreach (Fiber fiber in fibers)
				{
					fiber.Terminate();
				}
			}
		}
	}
}
