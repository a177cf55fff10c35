using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Bundesliga.WPF.CommonResources.UserControls
{
    /// <summary>
    /// Button, dessen Inhalt um ContentScale vergrößert oder verkleinert gezeigt wird.
    /// </summary>
    public class CustomButton : Button
    {
        public static readonly DependencyProperty ContentScaleProperty = DependencyProperty.Register(
            nameof(ContentScale), typeof(double), typeof(CustomButton), new PropertyMetadata(1.0, (d, e) => ((CustomButton)d).Scale()));

        public double ContentScale
        {
            get => (double)GetValue(ContentScaleProperty);
            set => SetValue(ContentScaleProperty, value);
        }

        protected override void OnContentChanged(object oldContent, object newContent)
        {
            base.OnContentChanged(oldContent, newContent);
            Scale();
        }

        private void Scale()
        {
            if (Content is FrameworkElement content)
            {
                content.LayoutTransform = new ScaleTransform(ContentScale, ContentScale);
            }
        }
    }
}
