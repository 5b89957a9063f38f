using System.Collections.Generic;
using System.Threading.Tasks;
using DRATELIO.Common.TestData.Enums;

namespace DRATELIO.GuiViewModels.Interface
{
	/// <summary>
	/// The settings page of one device model, made of category pages.
	/// </summary>
	public interface IDeviceSettingsViewModel
	{
		string Title { get; }
		DeviceEnum DeviceId { get; }
		IEnumerable<ICategoryViewModel> CategoryViewModels { get; }
		ICategoryViewModel SelectedCategoryViewModel { get; set; }
		bool IsModified { get; }

		Task<bool> Save();
		Task<bool> Load();
	}
}
