/*
 * Code-behind for the tympanogram form view; the only work done here is loading the XAML layout in
 * the constructor.
 */
namespace DRATELIO.Simulation.TestDataGenerator.Views
{
    /// <summary>
	/// Interaction logic for TympanogramFormView.xaml
	/// </summary>
	public partial class TympanogramFormView
    {
        #region Constructor

        public TympanogramFormView()
        {
            InitializeComponent();
        }

        #endregion
    }
}
