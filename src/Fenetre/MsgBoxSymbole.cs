/*
 * Names the four symbols a message box can show.
 */
using System.Windows;
using System.Windows.Controls;

namespace Star_Wars_Destiny.Fenetre
{
    public enum MsgBoxSymbole
    {
        Croix = 0,
        Validation = 1,
        Engrenage = 2,
        Information = 3
    }
}
