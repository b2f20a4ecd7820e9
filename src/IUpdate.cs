/// <summary>
/// Marks an item updated by state.
/// </summary>
public interface IUpdate
{
}
