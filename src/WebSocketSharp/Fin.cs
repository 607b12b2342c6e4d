/*
 * WebSocket FIN flag as a byte: More is 0 and Final is 1.
 */
namespace WebSocketSharp
{
  internal enum Fin : byte
  {
    More  = 0x0,
    Final = 0x1
  }
}
