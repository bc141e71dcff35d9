using System.IO;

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

	public void Save(int value)
	{
		writer.Write(value);
	}
}
