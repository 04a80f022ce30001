/*
 * Base protobuf reply: a success flag plus an error message that describes a failure.
 */
namespace DalbeRia.Replies
{
	using ProtoBuf;
	
	[ProtoContract]
	public class Reply
	{
		[ProtoMember(1)]
		public bool Ok { get; set; }

		[ProtoMember(2)]
		public string ErrorMessage { get; set; }

		/// <summary>
		/// OK leaves ErrorMessage null, while Error sets Ok to false and stores the given message.
		/// </summary>
		public static Reply OK() { return new Reply { Ok = true }; }
		public static Reply Error(string message) { return new Reply { Ok = false, ErrorMessage = message }; }
	}
}
