/*
 * A small dialog that shows a message under a given title and reveals one of four icon paths
 * chosen by the MsgBoxSymbole value. A value outside the four cases leaves the icons as the XAML
 * declares them. Its OK button reports acceptance through DialogResult.
 */
using System.Windows;
using System.Windows.Controls;
using Star_Wars_Destiny.Classes;


namespace Star_Wars_Destiny.Fenetre
{
    /// <summary>
    /// Interaction logic for MessageBox.xaml
    /// </summary>
    public partial class MessageBox : Window
    {

        public MessageBox(string question , string titre , MsgBoxSymbole symbole)
        {
            InitializeComponent();
            lblQuestion.Text = question;
            Title = titre;
            switch (symbole)
            {
                case MsgBoxSymbole.Croix:
                    PathIcon1.Visibility = Visibility.Visible;
                    break;
                case MsgBoxSymbole.Validation:
                    PathIcon2.Visibility = Visibility.Visible;
                    break;
                case MsgBoxSymbole.Engrenage:
                    PathIcon3.Visibility = Visibility.Visible;
                    break;
                case MsgBoxSymbole.Information:
                    PathIcon4.Visibility = Visibility.Visible;
                    break;
            }
        }

        private void btnDialogOk_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult on a window opened with ShowDialog closes it and makes
            // ShowDialog return true.
            DialogResult = true;
        }

    }
}
