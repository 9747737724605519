
/*
 * Numbers each kind of request explicitly from 1 to 14, so every member keeps its value even if
 * members are reordered or added.
 */
namespace ElreTec.Controller
{
    public enum Requests
    {
        DISCOVER_NETWORK_REQ = 1,

        BIND_DEVICE_REQ = 2,

        GET_BINDING_TABLE_REQ = 3,

        PC_STARTED = 4,
        PC_STOPPED = 5,

        SET_TIME_REQ = 6,
        GET_TIME_REQ = 7,

        PING_DEVICE_REQ = 8,

        APP_DATA = 9,

        GET_CONFIG_REQ = 10,
        SET_CONFIG_REQ = 11,

        SD_CARD_ERASE = 12
        , FORWARD_CMD_AS = 13

        , FORWARD_CMD_ALI= 14
    }
}
