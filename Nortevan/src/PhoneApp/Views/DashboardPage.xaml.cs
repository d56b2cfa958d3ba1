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
			var viewModel = new DashboardViewModel();

			// BindingContext is set before InitializeComponent so XAML bindings resolve against
			// the view model from the start.
			BindingContext = viewModel;

			InitializeComponent();
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();

			var viewModel = (DashboardViewModel)BindingContext;
			// Reloads requests every time the page reappears, so counts refresh after returning
			// from a request.
			viewModel.LoadRequestsCommand.Execute(null);
		}
    }
}
