/*
 * Internal page contract with one Default method that takes and returns nothing.
 */
namespace AdvGame.View.Forms
{
	internal interface IFrmSetting2Page {
		void Default();
	}
}
