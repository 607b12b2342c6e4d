/*
 * Subclasses TapjoyRuntimeCallbacks; its one override returns String.Empty as the user id.
 */
using System;


namespace TapjoyUnity
{
	public class TapjoyCallbacksSample : TapjoyRuntimeCallbacks
	{
		public TapjoyCallbacksSample() : base()
		{
			
		}		

		public override string GetFyberUserId()
		{
			return String.Empty;
		}		
	}
}
