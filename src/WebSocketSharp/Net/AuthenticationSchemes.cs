using System;

namespace WebSocketSharp.Net
{
  /// <summary>
  /// Contains the values of the schemes for the authentication.
  /// </summary>
  [Flags]
  public enum AuthenticationSchemes
  {
    /// <summary>
    /// Indicates the anonymous.
    /// </summary>
    Anonymous = 1 << 15,
    /// <summary>
    /// Indicates the basic.
    /// </summary>
    Basic     = 1 << 3,
    /// <summary>
    /// Indicates the digest.
    /// </summary>
    Digest    = 1 << 0,
    /// <summary>
    /// Indicates no authentication is allowed.
    /// </summary>
    None      = 0
  }
}
