[assembly: global::Xamarin.Forms.Xaml.XamlResourceId("Nortevan.PhoneApp.ResourceDictionaries.FontAwesome.xaml", "ResourceDictionaries/FontAwesome.xaml", typeof(global::__XamlGeneratedCode__.__Type1))]

namespace __XamlGeneratedCode__ {
    using System.Reflection;
    
    [Xamarin.Forms.Xaml.XamlFilePath("ResourceDictionaries\\FontAwesome.xaml")]
    [Xamarin.Forms.Xaml.XamlCompilation(Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class __Type1 : Xamarin.Forms.ResourceDictionary {
        
        [System.CodeDom.Compiler.GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        public __Type1() {
            this.InitializeComponent();
        }
        
        [System.CodeDom.Compiler.GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private void InitializeComponent() {
            if (Xamarin.Forms.Internals.ResourceLoader.CanProvideContentFor(new Xamarin.Forms.Internals.ResourceLoader.ResourceLoadingQuery() {AssemblyName = typeof(__Type1).GetTypeInfo().Assembly.GetName(), ResourcePath = "ResourceDictionaries/FontAwesome.xaml"})) {
                this.__InitComponentRuntime();
                return;
            }
            if (((Xamarin.Forms.Xaml.Internals.XamlLoader.XamlFileProvider != null) 
                        && (Xamarin.Forms.Xaml.Internals.XamlLoader.XamlFileProvider(this.GetType()) != null))) {
                this.__InitComponentRuntime();
                return;
            }
            Xamarin.Forms.On __element0 = new Xamarin.Forms.On();
            Xamarin.Forms.On __element1 = new Xamarin.Forms.On();
            Xamarin.Forms.On __element2 = new Xamarin.Forms.On();
            Xamarin.Forms.OnPlatform<string> __element3 = new Xamarin.Forms.OnPlatform<string>();
            Xamarin.Forms.On __element4 = new Xamarin.Forms.On();
            Xamarin.Forms.On __element5 = new Xamarin.Forms.On();
            Xamarin.Forms.On __element6 = new Xamarin.Forms.On();
            Xamarin.Forms.OnPlatform<string> __element7 = new Xamarin.Forms.OnPlatform<string>();
            Xamarin.Forms.On __element8 = new Xamarin.Forms.On();
            Xamarin.Forms.On __element9 = new Xamarin.Forms.On();
            Xamarin.Forms.On __element10 = new Xamarin.Forms.On();
            Xamarin.Forms.OnPlatform<string> __element11 = new Xamarin.Forms.OnPlatform<string>();
            Xamarin.Forms.ResourceDictionary __tmp = this;
            Xamarin.Forms.Internals.NameScope __nameScope = new Xamarin.Forms.Internals.NameScope();
            __element0.Platform = new System.Collections.Generic.List<string>(1) {"Android"};
            __element0.Value = ((string)("FontAwesome5Brands.otf#Regular"));
            __element3.Platforms.Add(__element0);
            __element1.Platform = new System.Collections.Generic.List<string>(1) {"iOS"};
            __element1.Value = ((string)("FontAwesome5Brands-Regular"));
            __element3.Platforms.Add(__element1);
            __element2.Platform = new System.Collections.Generic.List<string>(1) {"UWP"};
            __element2.Value = ((string)("/Assets/FontAwesome5Brands.otf#Font Awesome 5 Brands"));
            __element3.Platforms.Add(__element2);
            __tmp.Add("FontAwesomeBrands", __element3);
            __element4.Platform = new System.Collections.Generic.List<string>(1) {"Android"};
            __element4.Value = ((string)("FontAwesome5Solid.otf#Regular"));
            __element7.Platforms.Add(__element4);
            __element5.Platform = new System.Collections.Generic.List<string>(1) {"iOS"};
            __element5.Value = ((string)("FontAwesome5Free-Solid"));
            __element7.Platforms.Add(__element5);
            __element6.Platform = new System.Collections.Generic.List<string>(1) {"UWP"};
            __element6.Value = ((string)("/Assets/FontAwesome5Solid.otf#Font Awesome 5 Free"));
            __element7.Platforms.Add(__element6);
            __tmp.Add("FontAwesomeSolid", __element7);
            __element8.Platform = new System.Collections.Generic.List<string>(1) {"Android"};
            __element8.Value = ((string)("FontAwesome5Regular.otf#Regular"));
            __element11.Platforms.Add(__element8);
            __element9.Platform = new System.Collections.Generic.List<string>(1) {"iOS"};
            __element9.Value = ((string)("FontAwesome5Free-Regular"));
            __element11.Platforms.Add(__element9);
            __element10.Platform = new System.Collections.Generic.List<string>(1) {"UWP"};
            __element10.Value = ((string)("/Assets/FontAwesome5Regular.otf#Font Awesome 5 Free"));
            __element11.Platforms.Add(__element10);
            __tmp.Add("FontAwesomeRegular", __element11);
        }
        
        private void __InitComponentRuntime() {
            Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(__Type1));
        }
    }
}
