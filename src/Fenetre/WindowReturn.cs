/*
 * The two outcomes a window can report: OK or Cancel.
 */
namespace Star_Wars_Destiny.Fenetre
{
    public enum WindowReturn
    {
        OK,
        Cancel
    }
}
