/*
 * Page code-behind that creates its own view model and runs its load-requests command each time
 * the page appears.
 */
using Nortevan.PhoneApp.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Nortevan.PhoneApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IncomingRequestsPage : ContentPage
    {
        public IncomingRequestsPage()
        {
            // Set before InitializeComponent so the XAML bindings already find this view model
            // when they are created.
            BindingContext = new IncomingRequestsViewModel();
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            ((IncomingRequestsViewModel)BindingContext).LoadRequestsCommand.Execute(null);
        }
    }
}
