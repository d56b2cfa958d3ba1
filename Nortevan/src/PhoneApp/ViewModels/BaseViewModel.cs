using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Nortevan.PhoneApp.DependencyInjection;
using Nortevan.PhoneApp.Enums;
using Nortevan.PhoneApp.Services.NavigationService;
using Xamarin.Forms;

namespace Nortevan.PhoneApp.ViewModels
{
    /// <summary>
    /// Base of every view model: change notification and what the navigation bar binds to.
    /// </summary>
    public abstract class BaseViewModel : INotifyPropertyChanged
    {
        private string _title;
        private bool _showTitleInNavigationBar;

        protected BaseViewModel()
        {
            NavigationService = DependencyServiceTools.GetRequired<INavigationService>();

            // Pages are made right after the navigation service entered their state, so this is
            // whether that state has a way back.
            HasBackButton = NavigationService.CanGoBack;
            BackCommand = new Command(async () => await NavigationService.TransitionAsync(NavigationAction.Back));
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected INavigationService NavigationService { get; }

        public bool HasBackButton { get; }

        public ICommand BackCommand { get; }

        public string Title
        {
            get => _title;
            set => SetProperty(ref _title, value);
        }

        public bool ShowTitleInNavigationBar
        {
            get => _showTitleInNavigationBar;
            set => SetProperty(ref _showTitleInNavigationBar, value);
        }

        protected bool SetProperty<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
            {
                return false;
            }

            field = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            return true;
        }
    }
}
