using Nortevan.PhoneApp.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Nortevan.PhoneApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TutorialPage : ContentPage
    {
        public TutorialPage()
        {
            // Set before InitializeComponent so the greeting and the command bind on creation.
            BindingContext = new TutorialViewModel();
            InitializeComponent();
        }
    }
}
