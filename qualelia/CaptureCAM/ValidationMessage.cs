/*
 * Serializable validation result: a numeric type, text, level, overwrite flag, subtree ids and a
 * token.
 */
using System.Runtime.Serialization;

namespace qualelia.CaptureCAM {
	[DataContract]
	public class ValidationMessage {
		[DataMember]
		public int MessageType;

		[DataMember]
		public string Message;

		[DataMember]
		public int Level;

		[DataMember]
		public bool Overwrite;

		[DataMember]
		public int SubTreeId;

		[DataMember]
		public int ParentSubTreeId;

		[DataMember]
		public string Token;

		/// <summary>
		/// The shorter constructors chain to the full one, setting both subtree ids to 0 and the
		/// token to an empty string.
		/// </summary>
		public ValidationMessage(int msgType, string message, int level, bool overwrite) : this(msgType, message, level, overwrite, 0, 0) {
		}

		public ValidationMessage(int msgType, string message, int level, bool overwrite, int subTreeId, int parentSubTreeId) : this(msgType, message, level, overwrite, subTreeId, parentSubTreeId, "") {
		}

		public ValidationMessage(int msgType, string message, int level, bool overwrite, int subTreeId, int parentSubTreeId, string token) {
			MessageType = msgType;
			Message = message;
			Level = level;
			Overwrite = overwrite;
			SubTreeId = subTreeId;
			ParentSubTreeId = parentSubTreeId;
			Token = token;
		}

		public override string ToString() {
			// MessageType is cast to ValidationMessageType, so a known value prints its enum name
			// and an unknown one prints the number.
			return string.Format("MessageType = {0}; Message = {1}", (ValidationMessageType)MessageType, Message);
		}
	}
}
