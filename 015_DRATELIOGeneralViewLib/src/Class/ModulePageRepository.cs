/*
 * Resolves BaseViewModel keys to pages by their runtime type and other keys by the base mapping;
 * pages are registered under their view model type.
 */
using System.Windows.Controls;
using DRATELIO.GeneralViewLib.Pages;
using DRATELIO.ViewModelsLib;

namespace DRATELIO.GeneralViewLib.Class
{
  public class ModulePageRepository : PageRepository
  {
    public ModulePageRepository()
    {
    }

    public ModulePageRepository( PageRepository pageRepository ) : base( pageRepository ) { }

    public override Page this[object key]
    {
      get
      {
        // An unregistered type throws KeyNotFoundException.
        return key is BaseViewModel viewModel
                 ? m_mapping[ viewModel.GetType() ]
                 : base[ key ];
      }
    }

    public void AddModulePage(ModulePage modulePage)
    {
      AddMapping( modulePage.ViewModelType, modulePage );
    }
  }
}
