/*
 * Builds its own view model, makes it the binding context for the XAML-defined controls, and
 * passes navigation arrival notices on to that view model.
 */
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Nortevan.PhoneApp.ViewModels;

namespace Nortevan.PhoneApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AuthenticationPage : ContentPage, Services.NavigationService.INavigationServiceListener
    {
        private readonly AuthenticationViewModel _authenticationViewModel;

        public AuthenticationPage()
        {
            _authenticationViewModel = new AuthenticationViewModel();
            // The context is set before InitializeComponent, so bindings created while the XAML
            // loads already see the view model.
            BindingContext = _authenticationViewModel;

            InitializeComponent();
        }

        public async Task NavigatedToAsync(bool isNewInstance)
        {
            // Lets the view model do its own work each time this page is navigated to.
            await _authenticationViewModel.NavigatedToAsync();
        }
    }
}
