using System.IO;
using UnityEngine;

/// <summary>
/// Reads and writes a level element's data over a binary stream; values are read back in the order
/// they were saved.
/// </summary>
public class SerializerHelper
{
	private readonly BinaryReader reader;
	private readonly BinaryWriter writer;

	public SerializerHelper(Stream stream)
	{
		if (stream.CanRead)
		{
			reader = new BinaryReader(stream);
		}
		if (stream.CanWrite)
		{
			writer = new BinaryWriter(stream);
		}
	}

	public int LoadInt()
	{
		return reader.ReadInt32();
	}

	public float LoadFloat()
	{
		return reader.ReadSingle();
	}

	public Bounds LoadBounds()
	{
		Vector3 center = new Vector3(LoadFloat(), LoadFloat(), LoadFloat());
		Vector3 size = new Vector3(LoadFloat(), LoadFloat(), LoadFloat());
		return new Bounds(center, size);
	}

	public void Save(int value)
	{
		writer.Write(value);
	}

	public void Save(float value)
	{
		writer.Write(value);
	}

	public void Save(Bounds value)
	{
		Vector3 center = value.center;
		Vector3 size = value.size;
		Save(center.x);
		Save(center.y);
		Save(center.z);
		Save(size.x);
		Save(size.y);
		Save(size.z);
	}
}
