/*
 * Binds the dashboard page to a new view model and runs that view model's load-requests command
 * each time the page appears.
 */
using Nortevan.PhoneApp.ViewModels;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Nortevan.PhoneApp.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class DashboardPage : ContentPage
	{
		public DashboardPage()
        {
			// Assigned before InitializeComponent, so the bindings built from the XAML start out
			// against this view model.
			BindingContext = new DashboardViewModel();

			InitializeComponent();
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();

			((DashboardViewModel)BindingContext).LoadRequestsCommand.Execute(null);
		}
    }
}
