/*
 * Teaches protobuf-net's shared default model the inheritance tree of the device protocol. Each
 * value serialized as a DeviceRequest, Reply or StreamMessage then carries a field number that
 * names its concrete class, and it is read back as that class. Register first calls
 * DefaultRegistration for the connect pair and the stream messages. It then adds one request
 * subtype and one reply subtype per device operation, giving both the same number. Everything
 * lands in RuntimeTypeModel.Default, so these numbers form a wire contract with whatever reads the
 * data. The calls need to run before any of these types is first serialized or deserialized.
 */
using ProtoBuf;
using ProtoBuf.Meta;


using DalbeRia.Requests;
using DalbeRia.Replies;
using DalbeRia.StreamMessages;

namespace DalbeRia
{
	public static class RequestRegistration
	{
		/// <summary>
		/// Registers the full set of subtypes. It already calls DefaultRegistration, so invoking
		/// both methods would add every default subtype to the model a second time.
		/// </summary>
		public static void Register()
		{
			// Claims number 5000 on DeviceRequest, Reply and StreamMessage, plus 5001 to 5004 on
			// StreamMessage. The 55xx range below stays clear of all of these.
			DefaultRegistration();
			//Requests
			RuntimeTypeModel.Default[typeof(DeviceRequest)].AddSubType(5501, typeof(MeasureRequest));
			// Reply reuses 5501 because a subtype number only has to be unique within one base
			// type. A MeasureRequest travels as a DeviceRequest whose field 5501 holds the
			// MeasureRequest members. A MeasureReply travels as a Reply with its own field 5501,
			// and the two never share one contract.
			RuntimeTypeModel.Default[typeof(Reply)].AddSubType(5501, typeof(MeasureReply));

			RuntimeTypeModel.Default[typeof(DeviceRequest)].AddSubType(5502, typeof(SetDRRequest));
			RuntimeTypeModel.Default[typeof(Reply)].AddSubType(5502, typeof(SetDRReply));

			RuntimeTypeModel.Default[typeof(DeviceRequest)].AddSubType(5503, typeof(BeginIdleAnglesRequest));
			RuntimeTypeModel.Default[typeof(Reply)].AddSubType(5503, typeof(BeginIdleAnglesReply));

			RuntimeTypeModel.Default[typeof(DeviceRequest)].AddSubType(5504, typeof(EndIdleAnglesRequest));
			RuntimeTypeModel.Default[typeof(Reply)].AddSubType(5504, typeof(EndIdleAnglesReply));

			// No pair in this method uses 5505 or 5506. A new operation may take a number only if
			// it is unused on both DeviceRequest and Reply.
			RuntimeTypeModel.Default[typeof(DeviceRequest)].AddSubType(5507, typeof(GetPowerSourceRequest));
			RuntimeTypeModel.Default[typeof(Reply)].AddSubType(5507, typeof(GetPowerSourceReply));

			RuntimeTypeModel.Default[typeof(DeviceRequest)].AddSubType(5508, typeof(SetTrackLightConfigurationRequest));
			RuntimeTypeModel.Default[typeof(Reply)].AddSubType(5508, typeof(SetTrackLightConfigurationReply));

			RuntimeTypeModel.Default[typeof(DeviceRequest)].AddSubType(5509, typeof(SetLaserPointerRequest));
			RuntimeTypeModel.Default[typeof(Reply)].AddSubType(5509, typeof(SetLaserPointerReply));

			RuntimeTypeModel.Default[typeof(DeviceRequest)].AddSubType(5510, typeof(SetTiltCompensatorRequest));
			RuntimeTypeModel.Default[typeof(Reply)].AddSubType(5510, typeof(SetTiltCompensatorReply));

			RuntimeTypeModel.Default[typeof(DeviceRequest)].AddSubType(5511, typeof(SetTargetTypeRequest));
			RuntimeTypeModel.Default[typeof(Reply)].AddSubType(5511, typeof(SetTargetTypeReply));

			RuntimeTypeModel.Default[typeof(DeviceRequest)].AddSubType(5512, typeof(SetSDevForSingleMeasurementRequest));
			RuntimeTypeModel.Default[typeof(Reply)].AddSubType(5512, typeof(SetSDevForSingleMeasurementReply));

			RuntimeTypeModel.Default[typeof(DeviceRequest)].AddSubType(5513, typeof(GetTargetTypeRequest));
			RuntimeTypeModel.Default[typeof(Reply)].AddSubType(5513, typeof(GetTargetTypeReply));

			RuntimeTypeModel.Default[typeof(DeviceRequest)].AddSubType(5514, typeof(GetTargetTypesRequest));
			RuntimeTypeModel.Default[typeof(Reply)].AddSubType(5514, typeof(GetTargetTypesReply));

			RuntimeTypeModel.Default[typeof(DeviceRequest)].AddSubType(5515, typeof(StartTrackingRequest));
			RuntimeTypeModel.Default[typeof(Reply)].AddSubType(5515, typeof(StartTrackingReply));

			RuntimeTypeModel.Default[typeof(DeviceRequest)].AddSubType(5516, typeof(StopTrackingRequest));
			RuntimeTypeModel.Default[typeof(Reply)].AddSubType(5516, typeof(StopTrackingReply));

			RuntimeTypeModel.Default[typeof(DeviceRequest)].AddSubType(5517, typeof(BeginMeasureRequest));
			RuntimeTypeModel.Default[typeof(Reply)].AddSubType(5517, typeof(BeginMeasureReply));

			RuntimeTypeModel.Default[typeof(DeviceRequest)].AddSubType(5518, typeof(ChangeFaceRequest));
			RuntimeTypeModel.Default[typeof(Reply)].AddSubType(5518, typeof(ChangeFaceReply));

			RuntimeTypeModel.Default[typeof(DeviceRequest)].AddSubType(5519, typeof(GetFaceRequest));
			RuntimeTypeModel.Default[typeof(Reply)].AddSubType(5519, typeof(GetFaceReply));

			RuntimeTypeModel.Default[typeof(DeviceRequest)].AddSubType(5520, typeof(GetSupportedJoystickTurnTypesRequest));
			RuntimeTypeModel.Default[typeof(Reply)].AddSubType(5520, typeof(GetSupportedJoystickTurnTypesReply));

			RuntimeTypeModel.Default[typeof(DeviceRequest)].AddSubType(5521, typeof(JoystickTurnRequest));
			RuntimeTypeModel.Default[typeof(Reply)].AddSubType(5521, typeof(JoystickTurnReply));

			RuntimeTypeModel.Default[typeof(DeviceRequest)].AddSubType(5522, typeof(JoystickStopRequest));
			RuntimeTypeModel.Default[typeof(Reply)].AddSubType(5522, typeof(JoystickStopReply));

			RuntimeTypeModel.Default[typeof(DeviceRequest)].AddSubType(5523, typeof(SetRadioChannelRequest));
			RuntimeTypeModel.Default[typeof(Reply)].AddSubType(5523, typeof(SetRadioChannelReply));

			RuntimeTypeModel.Default[typeof(DeviceRequest)].AddSubType(5524, typeof(SetNetworkIdRequest));
			RuntimeTypeModel.Default[typeof(Reply)].AddSubType(5524, typeof(SetNetworkIdReply));

			RuntimeTypeModel.Default[typeof(DeviceRequest)].AddSubType(5525, typeof(TurnToAngleRequest));
			RuntimeTypeModel.Default[typeof(Reply)].AddSubType(5525, typeof(TurnToAngleReply));

			RuntimeTypeModel.Default[typeof(DeviceRequest)].AddSubType(5526, typeof(GetTiltObservationsRequest));
			RuntimeTypeModel.Default[typeof(Reply)].AddSubType(5526, typeof(GetTiltObservationsReply));

			RuntimeTypeModel.Default[typeof(DeviceRequest)].AddSubType(5527, typeof(GetTrackLightTypeListRequest));
			RuntimeTypeModel.Default[typeof(Reply)].AddSubType(5527, typeof(GetTrackLightTypeListReply));

			RuntimeTypeModel.Default[typeof(DeviceRequest)].AddSubType(5528, typeof(SearchRequest));
			RuntimeTypeModel.Default[typeof(Reply)].AddSubType(5528, typeof(SearchReply));

			RuntimeTypeModel.Default[typeof(DeviceRequest)].AddSubType(5529, typeof(GetSearchTypeListRequest));
			RuntimeTypeModel.Default[typeof(Reply)].AddSubType(5529, typeof(GetSearchTypeListReply));

			RuntimeTypeModel.Default[typeof(DeviceRequest)].AddSubType(5530, typeof(GetRelativeSearchRangeListRequest));
			RuntimeTypeModel.Default[typeof(Reply)].AddSubType(5530, typeof(GetRelativeSearchRangeListReply));

			RuntimeTypeModel.Default[typeof(DeviceRequest)].AddSubType(5531, typeof(BeginCancelMeasureRequest));
			RuntimeTypeModel.Default[typeof(Reply)].AddSubType(5531, typeof(BeginCancelMeasureReply));

			RuntimeTypeModel.Default[typeof(DeviceRequest)].AddSubType(5532, typeof(GetTrackLightStateRequest));
			RuntimeTypeModel.Default[typeof(Reply)].AddSubType(5532, typeof(GetTrackLightStateReply));

			RuntimeTypeModel.Default[typeof(DeviceRequest)].AddSubType(5533, typeof(BeginSearchRequest));
			RuntimeTypeModel.Default[typeof(Reply)].AddSubType(5533, typeof(BeginSearchReply));

			RuntimeTypeModel.Default[typeof(DeviceRequest)].AddSubType(5534, typeof(BeginChangeFaceRequest));
			RuntimeTypeModel.Default[typeof(Reply)].AddSubType(5534, typeof(BeginChangeFaceReply));

			RuntimeTypeModel.Default[typeof(DeviceRequest)].AddSubType(5535, typeof(BeginCancelSearchRequest));
			RuntimeTypeModel.Default[typeof(Reply)].AddSubType(5535, typeof(BeginCancelSearchReply));

			RuntimeTypeModel.Default[typeof(DeviceRequest)].AddSubType(5536, typeof(GetSensorModelNameRequest));
			RuntimeTypeModel.Default[typeof(Reply)].AddSubType(5536, typeof(GetSensorModelNameReply));

			RuntimeTypeModel.Default[typeof(DeviceRequest)].AddSubType(5537, typeof(GetPressureRequest));
			RuntimeTypeModel.Default[typeof(Reply)].AddSubType(5537, typeof(GetPressureReply));

			RuntimeTypeModel.Default[typeof(DeviceRequest)].AddSubType(5538, typeof(GetDRRangesRequest));
			RuntimeTypeModel.Default[typeof(Reply)].AddSubType(5538, typeof(GetDRRangesReply));

			RuntimeTypeModel.Default[typeof(DeviceRequest)].AddSubType(5539, typeof(SetDRRangesRequest));
			RuntimeTypeModel.Default[typeof(Reply)].AddSubType(5539, typeof(SetDRRangesReply));

			RuntimeTypeModel.Default[typeof(DeviceRequest)].AddSubType(5540, typeof(GetLostTargetFollowTimesRequest));
			RuntimeTypeModel.Default[typeof(Reply)].AddSubType(5540, typeof(GetLostTargetFollowTimesReply));

			RuntimeTypeModel.Default[typeof(DeviceRequest)].AddSubType(5541, typeof(SetLostTargetFollowTimeRequest));
			RuntimeTypeModel.Default[typeof(Reply)].AddSubType(5541, typeof(SetLostTargetFollowTimeReply));

			RuntimeTypeModel.Default[typeof(DeviceRequest)].AddSubType(5542, typeof(BeginTurnToAngleRequest));
			RuntimeTypeModel.Default[typeof(Reply)].AddSubType(5542, typeof(BeginTurnToAngleReply));

			RuntimeTypeModel.Default[typeof(DeviceRequest)].AddSubType(5543, typeof(BeginJoystickTurnRequest));
			RuntimeTypeModel.Default[typeof(Reply)].AddSubType(5543, typeof(BeginJoystickTurnReply));

			RuntimeTypeModel.Default[typeof(DeviceRequest)].AddSubType(5544, typeof(BeginJoystickStopRequest));
			// Every pair above gives its request and its reply the same number. A new operation
			// would follow the pattern with the next free number, 5545, on both bases.
			RuntimeTypeModel.Default[typeof(Reply)].AddSubType(5544, typeof(BeginJoystickStopReply));
		}

		/// <summary>
		/// Registers the subtypes outside the numbered device operations: the connect request and
		/// reply, and five stream message kinds numbered 5000 to 5004. Calling it alone registers
		/// just these seven subtypes.
		/// </summary>
		public static void DefaultRegistration()
		{
			// Each base type keeps its own number space, so this 5000 on DeviceRequest is
			// independent of the 5000s used on StreamMessage and Reply.
			RuntimeTypeModel.Default[typeof(DeviceRequest)].AddSubType(5000, typeof(ConnectToDeviceRequest));

			//Messages
			RuntimeTypeModel.Default[typeof(StreamMessage)].AddSubType(5000,typeof(IdleAnglesMessage));
			// StreamMessage already uses field numbers 1 to 7 for its own members. Subtype numbers
			// from 5000 up cannot collide with those, whereas a subtype number equal to a base
			// member number would be ambiguous on the wire.
			RuntimeTypeModel.Default[typeof(StreamMessage)].AddSubType(5001,typeof(MeasureMessage));
			RuntimeTypeModel.Default[typeof(StreamMessage)].AddSubType(5002,typeof(TrackingMeasureMessage)); 
			RuntimeTypeModel.Default[typeof(StreamMessage)].AddSubType(5003,typeof(ChangeFaceMessage)); 
			RuntimeTypeModel.Default[typeof(StreamMessage)].AddSubType(5004,typeof(TargetChangedMessage)); 

			// It does not matter that this comes after the stream messages. Only the number given
			// to each subtype on its base affects the encoding.
			RuntimeTypeModel.Default[typeof(Reply)].AddSubType(5000, typeof(ConnectToDeviceReply));
		}
	}
}
