/*
 * Holds the packet ids of the arena, artifact and announcement messages as ushort constants;
 * nothing here sends or reads packets, so the code that builds or matches a message uses these
 * numbers directly.
 */
namespace Adventure.Client.Logic.Controller
{
    /// <summary>
    /// Packet ids of the arena (26xx), artifact (27xx) and announcement (19xx) messages; a request
    /// id is followed by the id of its reply.
    /// </summary>
    public static class Cmd
    {
        public const ushort CMD_OPEN_ARENA_REQUEST = 2600;
        public const ushort CMD_SYNC_ARENA = 2601;
        public const ushort CMD_CHALLENG_REQUEST = 2602;
        public const ushort CMD_CHALLENG_RESULT = 2603;
        public const ushort CMD_REFRESH_ARENA_REQUEST = 2604;
        public const ushort CMD_REFRESH_ARENA_RESULT = 2605;
        public const ushort CMD_RECIEVE_ARENA_REWARD_REQUEST = 2606;
        public const ushort CMD_CAN_RECIEVE_ARENA_REWARD_RESULT = 2607;

        public const ushort CMD_UNLOCK_ARTIFACT_SEAL_REQUEST = 2700;
        public const ushort CMD_UNLOCK_ARTIFACT_SEAL_RESULT = 2701;
        public const ushort CMD_EQUIP_ARTIFACT_REQUEST = 2702;
        public const ushort CMD_EQUIP_ARTIFACT_RESULT = 2703;
        public const ushort CMD_UPGRADE_ARTIFACT_REQUEST = 2704;
        public const ushort CMD_UPGRADE_ARTIFACT_RESULT = 2705;
        /// <summary>
        /// 2706 and 2707 follow the last request/reply pair with no request of their own, so the
        /// pairing pattern of the block ends at 2705.
        /// </summary>
        public const ushort CMD_SYNC_ARTIFACT_STATUS = 2706;
        public const ushort CMD_SYNC_ARTIFACT_SEAL_STATUS = 2707;

        /// <summary>
        /// Both announcement ids are pushes, with no request id before them.
        /// </summary>
        public const ushort CMD_PUSH_ANNOUNCEMENT = 1900;
        public const ushort CMD_PUSH_ANNOUNCEMENT_RICH = 1901;
    }
}
