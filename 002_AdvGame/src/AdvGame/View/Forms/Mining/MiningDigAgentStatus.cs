/*
 * Five dig agent states. Lock is zero and therefore the default.
 */
namespace AdvGame.View.Forms.Mining {
	public enum MiningDigAgentStatus {
		Lock,
		Unlock,
		Digging,
		WaitDigging,
		WaitRecieving,
	}
}
