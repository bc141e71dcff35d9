/// <summary>
/// A component beside a level element that keeps data of its own in the element's level data.
/// </summary>
public interface IGameElementHelper
{
	void Load(SerializerHelper serializer);
	void Save(SerializerHelper serializer);
	void Refresh();
}
