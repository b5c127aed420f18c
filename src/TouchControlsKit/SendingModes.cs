/*
 * Names three ways of delivering messages, stored as the byte values 0, 1 and 2.
 */
namespace TouchControlsKit
{
    public enum SendingModes : byte
    {
        BroadcastMessage = 2,
        SendMessage = 0,
        SendMessageUpwards = 1
    }
}
