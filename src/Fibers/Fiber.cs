using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Fibers
{
	/// <summary>
	/// Steps a routine frame by frame. A yielded IEnumerator runs nested to its end before the
	/// routine goes on; Wait pauses for a time; OnExit registers a handler for when the fiber ends.
	/// </summary>
	public class Fiber
	{
		public class Wait
		{
			public float seconds;

			public Wait(float seconds)
			{
				this.seconds = seconds;
			}
		}

		public class OnExit
		{
			public Action handler;

			public OnExit(Action handler)
			{
				this.handler = handler;
			}
		}

		private readonly Stack<IEnumerator> routines = new Stack<IEnumerator>();
		private readonly List<Action> exitHandlers = new List<Action>();
		private float waitTime;
		private float waited;
		private bool finished;

		/// <summary>
		/// Runs the routine up to its first frame now, then on every FiberCtrl update.
		/// </summary>
		public Fiber(IEnumerator routine) : this(routine, FiberCtrl.Pool, true)
		{
		}

		internal Fiber(IEnumerator routine, FiberCtrl ctrl, bool stepNow)
		{
			routines.Push(routine);
			if (ctrl != null)
			{
				ctrl.Add(this);
			}
			if (stepNow)
			{
				Step();
			}
		}

		public bool IsFinished
		{
			get { return finished; }
		}

		/// <summary>
		/// Runs the routine to its next frame; returns false once it has ended.
		/// </summary>
		internal bool Step()
		{
			if (finished)
			{
				return false;
			}
			if (waited < waitTime)
			{
				waited += Time.deltaTime;
				if (waited < waitTime)
				{
					return true;
				}
			}
			while (routines.Count > 0)
			{
				IEnumerator routine = routines.Peek();
				if (!routine.MoveNext())
				{
					routines.Pop();
					continue;
				}
				object current = routine.Current;
				if (current is IEnumerator)
				{
					routines.Push((IEnumerator)current);
				}
				else if (current is OnExit)
				{
					exitHandlers.Add(((OnExit)current).handler);
				}
				else
				{
					if (current is Wait)
					{
						waitTime = ((Wait)current).seconds;
						waited = 0;
					}
					return true;
				}
			}
			Terminate();
			return false;
		}

		/// <summary>
		/// Ends the fiber where it stands: the routines are disposed and the exit handlers run.
		/// </summary>
		public void Terminate()
		{
			if (finished)
			{
				return;
			}
			finished = true;
			while (routines.Count > 0)
			{
				IDisposable routine = routines.Pop() as IDisposable;
				if (routine != null)
				{
					routine.Dispose();
				}
			}
			foreach (Action handler in exitHandlers)
			{
				handler();
			}
		}
	}
}
