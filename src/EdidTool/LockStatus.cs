/*
 * State of one slot's monitor: None for a slot with no NVIDIA monitor (or an unknown state),
 * Disconnect for a slot with no monitor, Lock when its EDID override is in place, Unlock when it
 * is not.
 */
namespace EdidTool
{
    public enum LockStatus
    {
        None,
        Disconnect,
        Lock,
        Unlock
    }
}
