/*
 * Shows a XAML-compiled page whose bindings read from a fresh CreateRequestViewModel built for
 * each page instance.
 */
using Nortevan.PhoneApp.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Nortevan.PhoneApp.Services;

namespace Nortevan.PhoneApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CreateRequestPage : ContentPage
    {
        public CreateRequestPage()
        {
            // Set before InitializeComponent so bindings created from the XAML already find this
            // view model.
            BindingContext = new CreateRequestViewModel();
            InitializeComponent();
        }
    }
}
