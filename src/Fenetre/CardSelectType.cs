/*
 * Names the kinds of card choice a selection can offer: battlefields, heroes, other cards or all.
 */
using Star_Wars_Destiny.Classes;
using System.Windows;
using System.Windows.Controls;

namespace Star_Wars_Destiny.Fenetre
{
    public enum CardSelectType : int
    {
        Terrain,
        Heros,
        Cartes,
        All
    }

   
}
