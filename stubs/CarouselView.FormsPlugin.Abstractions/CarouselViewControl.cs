// Stand-in for the carousel plug-in (package CarouselView.FormsPlugin), which no registry here
// serves: the control the sign-in page uses, on Xamarin.Forms' own CarouselView, with the
// properties its XAML and the theme's style set.
using Xamarin.Forms;

namespace CarouselView.FormsPlugin.Abstractions
{
    public enum CarouselViewOrientation
    {
        Horizontal,
        Vertical
    }

    public enum IndicatorsShape
    {
        Circle,
        Square
    }

    public class CarouselViewControl : Xamarin.Forms.CarouselView
    {
        public static readonly BindableProperty CurrentPageIndicatorTintColorProperty =
            BindableProperty.Create(nameof(CurrentPageIndicatorTintColor), typeof(Color), typeof(CarouselViewControl), Color.Default);

        public static readonly BindableProperty IndicatorsTintColorProperty =
            BindableProperty.Create(nameof(IndicatorsTintColor), typeof(Color), typeof(CarouselViewControl), Color.Default);

        public static readonly BindableProperty IndicatorsShapeProperty =
            BindableProperty.Create(nameof(IndicatorsShape), typeof(IndicatorsShape), typeof(CarouselViewControl), IndicatorsShape.Circle);

        /// <summary>
        /// These are plain properties here, so a style or binding cannot set them; the plug-in
        /// makes them bindable.
        /// </summary>
        public CarouselViewOrientation Orientation { get; set; }

        public int InterPageSpacing { get; set; }

        public bool ShowIndicators { get; set; }

        public Color CurrentPageIndicatorTintColor
        {
            get => (Color)GetValue(CurrentPageIndicatorTintColorProperty);
            set => SetValue(CurrentPageIndicatorTintColorProperty, value);
        }

        public Color IndicatorsTintColor
        {
            get => (Color)GetValue(IndicatorsTintColorProperty);
            set => SetValue(IndicatorsTintColorProperty, value);
        }

        public IndicatorsShape IndicatorsShape
        {
            get => (IndicatorsShape)GetValue(IndicatorsShapeProperty);
            set => SetValue(IndicatorsShapeProperty, value);
        }
    }
}
