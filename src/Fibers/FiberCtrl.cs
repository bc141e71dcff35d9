using System.Collections;
using System.Collections.Generic;
using Fibers;
using UnityEngine;

/// <summary>
/// Steps every running fiber once a frame. One sits on the scene's root object; Pool is that one.
/// </summary>
public class FiberCtrl : MonoBehaviour
{
	private readonly List<Fiber> fibers = new List<Fiber>();

	public static FiberCtrl Pool { get; private set; }

	private void Awake()
	{
		Pool = this;
	}

	internal void Add(Fiber fiber)
	{
		fibers.Add(fiber);
	}

	/// <summary>
	/// Starts a fiber; with stepNow false its first step waits for the next update.
	/// </summary>
	public Fiber Run(IEnumerator routine, bool stepNow = true)
	{
		return new Fiber(routine, this, stepNow);
	}

	private void Update()
	{
		foreach (Fiber fiber in fibers.ToArray())
		{
			if (!fiber.Step())
			{
				fibers.Remove(fiber);
			}
		}
	}
}
