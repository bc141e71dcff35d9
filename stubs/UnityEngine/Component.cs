// Stand-in for the Unity engine's Component, Behaviour and MonoBehaviour, with message dispatch.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Component : Object
	{
		private static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		[NonSerialized] internal GameObject gameObjectLink;
		[NonSerialized] internal bool awoken;

		public GameObject gameObject
		{
			get { return gameObjectLink; }
			internal set { gameObjectLink = value; }
		}

		public Transform transform
		{
			get { return gameObjectLink.transform; }
		}

		public override string name
		{
			get { return gameObjectLink.name; }
			set { gameObjectLink.name = value; }
		}

		public T GetComponent<T>()
		{
			return gameObjectLink.GetComponent<T>();
		}

		public T[] GetComponentsInChildren<T>()
		{
			return gameObjectLink.GetComponentsInChildren<T>(false);
		}

		internal virtual bool IsEnabled()
		{
			return true;
		}

		internal void Awaken()
		{
			if (!awoken)
			{
				awoken = true;
				Call("Awake", null);
			}
		}

		/// <summary>
		/// Calls the named message method of this component's class, if it has one.
		/// </summary>
		internal void Call(string methodName, object value)
		{
			string key = GetType().FullName + "." + methodName;
			MethodInfo method;
			if (!methods.TryGetValue(key, out method))
			{
				method = GameObject.FindMethod(GetType(), methodName);
				methods[key] = method;
			}
			if (method != null && !destroyed)
			{
				GameObject.Invoke(method, this, value);
			}
		}

		internal override void OnDestroyed()
		{
			if (awoken)
			{
				Call("OnDestroy", null);
			}
			gameObjectLink.components.Remove(this);
			base.OnDestroyed();
		}
	}

	public class Behaviour : Component
	{
		private bool isEnabled = true;

		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if (isEnabled && !value && awoken && gameObject.activeInHierarchy)
				{
					Call("OnDisable", null);
				}
				isEnabled = value;
			}
		}

		internal override bool IsEnabled()
		{
			return isEnabled;
		}
	}

	public class MonoBehaviour : Behaviour
	{
	}
}
