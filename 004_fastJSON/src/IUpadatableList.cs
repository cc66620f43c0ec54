/// <summary>
/// A list that can be asked to refresh its contents through UpdateList.
/// </summary>
public interface IUpadatableList {
	void UpdateList();
}
