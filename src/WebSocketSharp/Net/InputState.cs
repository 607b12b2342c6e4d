/*
 * HTTP request parsing stage: the request line first, then the headers.
 */
namespace WebSocketSharp.Net
{
  internal enum InputState
  {
    RequestLine,
    Headers
  }
}
