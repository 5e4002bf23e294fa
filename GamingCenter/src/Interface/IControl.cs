/*
 * Contract with Select, Unselect and Close operations for a control.
 */
namespace GamingCenter.Interface
{
    public interface IControl
    {
        void Select();
        void Unselect();
        void Close();
    }
}
