/*
 * Base of every streamed message, carrying a timestamp, an Ok flag, error text and four optional
 * state strings. Subtype fields sit in their own nested message, so their numbers never clash with
 * these.
 */
using System;

using ProtoBuf;

namespace DalbeRia.StreamMessages
{
	[ProtoContract]
	public class StreamMessage
	{
		[ProtoMember(1)]
		public long TimeStamp { get; set; }
		[ProtoMember(2, IsRequired = true)]
		public bool Ok { get; set; }
		[ProtoMember(3)]
		public string ErrorMessage { get; set; }
		//Extra info if supported
		[ProtoMember(4)]
		public string tracking_state;
		[ProtoMember(5)]
		public string target_state;
		[ProtoMember(6)]
		public string working_mode;
		[ProtoMember(7)]
		public string active;

		public StreamMessage ()
		{
			// Whole seconds since the Unix epoch in UTC; the cast drops fractions, so 90.7 seconds
			// becomes 90.
			TimeStamp = (long)(DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
			Ok = true;
			ErrorMessage = "";
		}
	}

}
