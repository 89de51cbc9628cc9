/*
 * Form placement kinds. Unknwon is zero, so an unset value reads Unknwon.
 */
namespace AdvGame.View
{
    public enum FrmType
    {
        Unknwon,
        Top,
        FillScreen,
        Center,
        IngoreTop,
        IngoreBottom
    }
}
