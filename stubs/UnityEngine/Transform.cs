// Stand-in for the Unity engine's Transform: local pose, parent hierarchy and world maths.
using System;
using System.Collections;
using System.Collections.Generic;
using N = System.Numerics;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		[NonSerialized] private Transform parentTransform;
		[NonSerialized] private readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		internal Transform()
		{
		}

		/// <summary>
		/// Setting the parent keeps the world position, rotation and scale, as Unity does.
		/// </summary>
		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 p = position;
				Quaternion r = rotation;
				Vector3 s = lossyScale;
				bool was = gameObject.activeInHierarchy;
				SetParent(value);
				position = p;
				rotation = r;
				Vector3 ps = value == null ? Vector3.one : value.lossyScale;
				localScale = new Vector3(s.x / ps.x, s.y / ps.y, s.z / ps.z);
				gameObject.ActivationChanged(was);
			}
		}

		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
			set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}

		public Vector3 lossyScale
		{
			get
			{
				Vector3 s = parentTransform == null ? Vector3.one : parentTransform.lossyScale;
				return new Vector3(s.x * localScale.x, s.y * localScale.y, s.z * localScale.z);
			}
		}

		public Matrix4x4 localToWorldMatrix
		{
			get
			{
				N.Matrix4x4 local = N.Matrix4x4.CreateScale(localScale.ToNumerics()) * N.Matrix4x4.CreateFromQuaternion(localRotation.ToNumerics()) * N.Matrix4x4.CreateTranslation(localPosition.ToNumerics());
				return new Matrix4x4(parentTransform == null ? local : local * parentTransform.localToWorldMatrix.m);
			}
		}

		public Vector3 TransformPoint(Vector3 position)
		{
			return localToWorldMatrix.MultiplyPoint(position);
		}

		public Vector3 InverseTransformPoint(Vector3 position)
		{
			N.Matrix4x4 inverse;
			N.Matrix4x4.Invert(localToWorldMatrix.m, out inverse);
			return new Matrix4x4(inverse).MultiplyPoint(position);
		}

		/// <summary>
		/// Only relinks the hierarchy and leaves local values as they are, whereas Unity's
		/// SetParent(parent) keeps the world pose by default.
		/// </summary>
		internal void SetParent(Transform value)
		{
			if (parentTransform != null)
			{
				parentTransform.children.Remove(this);
			}
			parentTransform = value;
			if (value != null)
			{
				value.children.Add(this);
			}
		}

		/// <summary>
		/// Matches direct children by exact name only; unlike Unity, a path with slashes is not
		/// followed.
		/// </summary>
		public Transform Find(string name)
		{
			foreach (Transform child in children)
			{
				if (child.name == name)
				{
					return child;
				}
			}
			return null;
		}

		/// <summary>
		/// Enumerates the children as they are when the loop starts.
		/// </summary>
		public IEnumerator GetEnumerator()
		{
			return children.ToArray().GetEnumerator();
		}
	}
}
