/// <summary>
/// Marks an item that takes touches.
/// </summary>
public interface IClickable
{
}
