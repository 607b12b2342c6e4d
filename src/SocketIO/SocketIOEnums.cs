namespace SocketIO
{
	/// <summary>
	/// Engine packet type.
	/// </summary>
	public enum EnginePacketType
	{
		/// <summary>
		/// -1 lies outside the protocol's single-digit type codes, so a parsed packet can never
		/// collide with it.
		/// </summary>
		UNKNOWN = -1,
		/// <summary>
		/// Values 0–6 are the Engine.IO packet-type digits that prefix every packet, so they must
		/// not be renumbered.
		/// </summary>
		OPEN    =  0,
		CLOSE   =  1,
		PING    =  2,
		PONG    =  3,
		MESSAGE =  4,
		UPGRADE =  5,
		NOOP    =  6
	}

	/// <summary>
	/// Socket packet type.
	/// </summary>
	public enum SocketPacketType
	{
		/// <summary>
		/// -1 is outside the Socket.IO type range and cannot collide with a received packet type.
		/// </summary>
		UNKNOWN = -1,
		CONNECT =  0,
		/// <summary>
		/// The following members are implicit, so they run DISCONNECT=1, EVENT=2, ACK=3, ERROR=4,
		/// BINARY_EVENT=5, BINARY_ACK=6, CONTROL=7. Inserting a member here would shift every later
		/// code.
		/// </summary>
		DISCONNECT ,
		EVENT,
		ACK,
		ERROR,
		BINARY_EVENT,
		BINARY_ACK,
		CONTROL
	}
}
