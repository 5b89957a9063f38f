namespace DRATELIO.GuiViewModels.Interface
{
	/// <summary>
	/// One category page of a device settings page.
	/// </summary>
	public interface ICategoryViewModel
	{
		bool IsModified { get; }
	}
}
