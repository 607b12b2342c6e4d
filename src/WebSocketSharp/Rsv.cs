/*
 * Byte value for a WebSocket reserved bit: Off is 0 and On is 1.
 */
namespace WebSocketSharp
{
  internal enum Rsv : byte
  {
    Off = 0x0,
    On  = 0x1
  }
}
