// Stand-in for the few WPF types (PresentationCore, PresentationFramework, WindowsBase,
// WindowsFormsIntegration) that the suite names: ribbon images, image controls and the
// ElementHost that carries Revit's PreviewControl. Mono has no WPF; these types only hold
// what is assigned to them, so the code that sets them runs. Nothing is drawn.
using System;

namespace System.Windows
{
    public enum HorizontalAlignment { Left, Center, Right, Stretch }

    public struct Thickness
    {
        public double Left, Top, Right, Bottom;
        public Thickness(double left, double top, double right, double bottom) { Left = left; Top = top; Right = right; Bottom = bottom; }
    }

    public struct Int32Rect
    {
        public int X, Y, Width, Height;
        public static Int32Rect Empty { get { return new Int32Rect(); } }
    }

    public class UIElement
    {
    }

    public class FrameworkElement : UIElement
    {
        public HorizontalAlignment HorizontalAlignment { get; set; }
        public Thickness Margin { get; set; }
    }
}

namespace System.Windows.Media
{
    public abstract class ImageSource
    {
    }
}

namespace System.Windows.Media.Imaging
{
    public class BitmapSource : System.Windows.Media.ImageSource
    {
    }

    /// <summary>An image named by its URI; the file is not read.</summary>
    public class BitmapImage : BitmapSource
    {
        public BitmapImage() { }
        public BitmapImage(Uri uriSource) { UriSource = uriSource; }
        public Uri UriSource { get; set; }
    }

    public class BitmapSizeOptions
    {
        public static BitmapSizeOptions FromEmptyOptions() { return new BitmapSizeOptions(); }
    }
}

namespace System.Windows.Interop
{
    public static class Imaging
    {
        public static System.Windows.Media.Imaging.BitmapSource CreateBitmapSourceFromHBitmap(IntPtr bitmap, IntPtr palette, Int32Rect sourceRect, System.Windows.Media.Imaging.BitmapSizeOptions sizeOptions)
        {
            return new System.Windows.Media.Imaging.BitmapSource();
        }
    }
}

namespace System.Windows.Controls
{
    public class Control : FrameworkElement
    {
    }

    public class Image : FrameworkElement
    {
        public System.Windows.Media.ImageSource Source { get; set; }
    }
}

namespace System.Windows.Forms.Integration
{
    /// <summary>A WinForms control that would host a WPF element; here it only keeps it.</summary>
    public class ElementHost : System.Windows.Forms.Control
    {
        public System.Windows.UIElement Child { get; set; }
    }
}
