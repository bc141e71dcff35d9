// Stand-in for the Unity engine's player loop, Time, Random and small enums and attributes.
// Engine.RunFrame and Engine.Clear are the stand-in's own calls: the host runs frames with them.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>
		/// One frame: sets Time.deltaTime, then calls Update and then LateUpdate on every active,
		/// enabled behaviour.
		/// </summary>
		public static void RunFrame(float deltaTime)
		{
			Time.deltaTime = deltaTime;
			Send("Update");
			Send("LateUpdate");
		}

		private static void Send(string message)
		{
			foreach (GameObject go in GameObject.all.ToArray())
			{
				foreach (Component c in go.components.ToArray())
				{
					if (c is Behaviour && c.IsEnabled() && go.activeInHierarchy)
					{
						c.Call(message, null);
					}
				}
			}
		}

		/// <summary>
		/// Destroys every object and forgets what was drawn, so a new scene can be built.
		/// </summary>
		public static void Clear()
		{
			foreach (GameObject go in GameObject.all.ToArray())
			{
				if (go.transform.parent == null)
				{
					Object.Destroy(go);
				}
			}
			Gizmos.drawn.Clear();
			Time.deltaTime = 0;
		}
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
	}

	public static class Random
	{
		private static readonly System.Random random = new System.Random();

		public static float value
		{
			get { return (float)random.NextDouble(); }
		}
	}

	public enum HideFlags
	{
		HideAndDontSave = 61
	}

	public enum PrimitiveType
	{
		Cube,
		Quad
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute
	{
	}
}
