/*
 * Window identifiers that start at FrmQuest = 0, then FrmTradeTroop 1 and Friends 2.
 */
namespace AdvGame.View.Forms.Quest
{
	public enum Wins
	{
		FrmQuest = 0,
		FrmTradeTroop,
		Friends,
	}
}
