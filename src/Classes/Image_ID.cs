/*
 * A WPF Image with an integer ID dependency property that starts at 0 and can be set from code,
 * XAML, bindings or styles.
 */
using System.Windows;
using System.Windows.Controls;

namespace Star_Wars_Destiny.Classes
{
    //Image avec propriété ID
    public class Image_ID : Image
    {
        //ID
        public int ID
        {
            get { return (int)GetValue(IDProperty); }
            set { SetValue(IDProperty, value); }
        }
        public static readonly DependencyProperty IDProperty =
        DependencyProperty.Register("ID", typeof(int), typeof(Image_ID), new UIPropertyMetadata(0));

    }
}
