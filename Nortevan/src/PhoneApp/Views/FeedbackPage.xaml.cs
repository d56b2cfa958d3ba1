/*
 * Code-behind for a compiled-XAML page that binds its markup to a new FeedbackViewModel.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Nortevan.PhoneApp.ViewModels;

namespace Nortevan.PhoneApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FeedbackPage : ContentPage
    {
        public FeedbackPage()
        {
            // Set before InitializeComponent, so the XAML bindings resolve against the view model
            // as they are created.
            BindingContext = new FeedbackViewModel();
            InitializeComponent();
        }
    }
}
