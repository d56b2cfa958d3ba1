[assembly: global::Xamarin.Forms.Xaml.XamlResourceId("Nortevan.PhoneApp.ResourceDictionaries.Converters.xaml", "ResourceDictionaries/Converters.xaml", typeof(global::__XamlGeneratedCode__.__Type0))]

namespace __XamlGeneratedCode__ {
    using System.Reflection;
    
    [Xamarin.Forms.Xaml.XamlFilePath("ResourceDictionaries\\Converters.xaml")]
    [Xamarin.Forms.Xaml.XamlCompilation(Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class __Type0 : Xamarin.Forms.ResourceDictionary {
        
        [System.CodeDom.Compiler.GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        public __Type0() {
            this.InitializeComponent();
        }
        
        [System.CodeDom.Compiler.GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private void InitializeComponent() {
            if (Xamarin.Forms.Internals.ResourceLoader.CanProvideContentFor(new Xamarin.Forms.Internals.ResourceLoader.ResourceLoadingQuery() {AssemblyName = typeof(__Type0).GetTypeInfo().Assembly.GetName(), ResourcePath = "ResourceDictionaries/Converters.xaml"})) {
                this.__InitComponentRuntime();
                return;
            }
            if (((Xamarin.Forms.Xaml.Internals.XamlLoader.XamlFileProvider != null) 
                        && (Xamarin.Forms.Xaml.Internals.XamlLoader.XamlFileProvider(this.GetType()) != null))) {
                this.__InitComponentRuntime();
                return;
            }
            Nortevan.PhoneApp.Converters.NegateBooleanConverter __refConverter = new Nortevan.PhoneApp.Converters.NegateBooleanConverter();
            Nortevan.PhoneApp.Converters.TimeAgoConverter __refTimeAgoConverter = new Nortevan.PhoneApp.Converters.TimeAgoConverter();
            Xamarin.Forms.ResourceDictionary __tmp = this;
            Xamarin.Forms.Internals.NameScope __nameScope = new Xamarin.Forms.Internals.NameScope();
            __tmp.Add("NegateBooleanConverter", __refConverter);
            __tmp.Add("TimeAgoConverter", __refTimeAgoConverter);
        }
        
        private void __InitComponentRuntime() {
            Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(__Type0));
        }
    }
}
