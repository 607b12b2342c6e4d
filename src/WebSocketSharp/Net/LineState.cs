/*
 * Line-ending tracking state: None, then CR, then LF, for detecting a CRLF sequence.
 */
namespace WebSocketSharp.Net
{
  internal enum LineState
  {
    None,
    CR,
    LF
  }
}
