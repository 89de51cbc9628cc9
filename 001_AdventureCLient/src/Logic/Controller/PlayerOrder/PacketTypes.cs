namespace Adventure.Client.Logic.Controller.PlayerOrder
{
    /// <summary>
    /// Packet ids of the ranking messages (32xx); a request id is followed by the id of its reply.
    /// </summary>
    public enum PacketTypes : ushort
    {
        GET_PLAYERS_LAST_ORDER = 3200,
        GET_PLAYERS_LAST_ORDER_RESULT = 3201,
        GET_FRIENDS_ORDER = 3202,
        GET_FRIENDS_ORDER_RESULT = 3203,
        GET_FS_ORDER = 3204,
        GET_FS_ORDER_RESULT = 3205,
        REQUEST_TEST_FIGHT = 3206,
    }
}
