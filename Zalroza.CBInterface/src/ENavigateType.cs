/*
 * Marks which navigation slot an MNavigateItem fills, or None.
 */
namespace Zalroza.CBInterface
{
    public enum ENavigateType
    {
        None,
        Info,
        History,
        Bet,
        Msg,
        Web,
    }
}
