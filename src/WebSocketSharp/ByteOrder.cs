namespace WebSocketSharp
{
  /// <summary>
  /// Indicates the byte order.
  /// </summary>
  public enum ByteOrder : byte
  {
    /// <summary>
    /// Indicates the byte order is as little-endian.
    /// </summary>
    Little = 0,
    /// <summary>
    /// Indicates the byte order is as big-endian.
    /// </summary>
    Big = 1
  }
}
