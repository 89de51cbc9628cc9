/*
 * Internal callback type that receives a check box's current boolean value.
 */
namespace AdvGame.View.Components
{
    internal delegate void CheckBoxValueChanged(bool current);
}
