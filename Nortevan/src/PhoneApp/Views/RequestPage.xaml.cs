/*
 * Page that shows one request: it builds a RequestViewModel for the given id and runs its
 * LoadRequestCommand every time the page appears.
 */
using Nortevan.PhoneApp.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Nortevan.PhoneApp.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RequestPage : ContentPage
    {
        public RequestPage(Guid id)
        {
            var viewModel = new RequestViewModel(id);

            InitializeComponent();

            // OnAppearing casts BindingContext back to RequestViewModel, so replacing it with
            // another type would throw there.
            BindingContext = viewModel;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            ((RequestViewModel)BindingContext).LoadRequestCommand.Execute(null);
        }
    }
}
