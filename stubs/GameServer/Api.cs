// The game server stand-in's handler contract: each API path the game calls is answered by one static method
// marked [Api("api/...")] in a file under Api/, found by reflection. A handler reads the request's form and the
// signed-in user's state, changes that state, and returns the answer's data; the server wraps it as the game reads it.
using System;
using System.Collections.Generic;

namespace GameServer
{
	[AttributeUsage(AttributeTargets.Method)]
	public sealed class ApiAttribute : Attribute
	{
		public readonly string Path;
		public ApiAttribute(string path) { Path = path; }
	}

	public sealed class Request
	{
		public string Path;
		/// <summary>The host and port the request was sent to, for the addresses that the answer gives back.</summary>
		public string Host;
		public Dictionary<string, string> Form = new Dictionary<string, string>();
		/// <summary>The user whose session id the request carries; null before sign-in.</summary>
		public User User;
	}

	/// <summary>The user's state, kept in memory; its members are in Users.cs and in the files of the API areas.</summary>
	public partial class User
	{
	}
}
