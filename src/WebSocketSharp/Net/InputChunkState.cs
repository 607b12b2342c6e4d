/*
 * Stages for reading a chunked body: none, body, finished body, then the trailer.
 */
namespace WebSocketSharp.Net
{
  internal enum InputChunkState
  {
    None,
    Body,
    BodyFinished,
    Trailer
  }
}
