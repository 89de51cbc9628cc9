namespace AdvGame.LoginPlugin.SY185
{
    class SY185Callback
    {
    }
}
