/*
 * A WPF CheckBox with an integer ID dependency property, defaulting to 0; as a dependency property
 * it can be set from XAML, a binding or a style as well as from code.
 */
using System.Windows;
using System.Windows.Controls;

namespace Star_Wars_Destiny.Classes
{
    //CheckBox avec propriété ID correspondant à  une carte
    public class CheckBox_ID : CheckBox
    {
        //ID
        public int ID
        {
            get { return (int)GetValue(IDProperty); }
            set { SetValue(IDProperty, value); }
        }
        public static readonly DependencyProperty IDProperty =
        DependencyProperty.Register("ID", typeof(int), typeof(CheckBox_ID), new UIPropertyMetadata(0));


    }
}
