/*
 * A WPF Border that carries an integer ID as a dependency property, defaulting to 0, so the ID can
 * be set from code, XAML, bindings or styles.
 */
using System.Windows;
using System.Windows.Controls;

namespace Star_Wars_Destiny.Classes
{
    //Border avec ID 
    public class Border_ID: Border
    {

        //ID
        public int ID
        {
            get { return (int)GetValue(IDProperty); }
            set { SetValue(IDProperty, value); }
        }
        public static readonly DependencyProperty IDProperty =
        DependencyProperty.Register("ID", typeof(int), typeof(Border_ID), new UIPropertyMetadata(0));

    }
}
