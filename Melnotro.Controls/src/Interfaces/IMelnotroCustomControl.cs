/*
 * Lets a control switch its own custom drawing on and off.
 */
namespace Melnotro.Controls.Interfaces
{
    internal interface IMelnotroCustomControl
    {
        void DisableCustomDraw();
        void EnableCustomDraw();
    }
}
