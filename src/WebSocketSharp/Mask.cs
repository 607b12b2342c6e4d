/*
 * WebSocket MASK flag as a byte: Unmask is 0 and Mask is 1.
 */
namespace WebSocketSharp
{
  internal enum Mask : byte
  {
    Unmask = 0x0,
    Mask   = 0x1
  }
}
