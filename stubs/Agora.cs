// Stand-in for the Agora RTC Unity SDK (agora_gaming_rtc): only the callback delegate types, enums and
// data types that the ILRuntime delegate adapter names; there is no engine behind them.

namespace agora_gaming_rtc
{
    /// <summary>
    /// Declares the SDK's callback delegate signatures along with the enums and structs they take
    /// as parameters, so that handler code can be written against them. None of those enums or
    /// structs carries any content.
    /// </summary>
    public delegate void OnActiveSpeakerHandler(uint uid);
    public delegate void OnApiExecutedHandler(int err, string api, string result);
    public delegate void OnAudioDeviceStateChangedHandler(string deviceId, int deviceType, int deviceState);
    public delegate void OnAudioDeviceVolumeChangedHandler(MEDIA_DEVICE_TYPE deviceType, int volume, bool muted);
    public delegate void OnAudioEffectFinishedHandler(int soundId);
    public delegate void OnAudioMixingFinishedHandler();
    public delegate void OnAudioMixingStateChangedHandler(AUDIO_MIXING_STATE_TYPE state, AUDIO_MIXING_ERROR_TYPE errorCode);
    public delegate void OnAudioQualityHandler(uint userId, int quality, ushort delay, ushort lost);
    public delegate void OnAudioRouteChangedHandler(AUDIO_ROUTE route);
    public delegate void OnCameraExposureAreaChangedHandler(int x, int y, int width, int height);
    public delegate void OnCameraFocusAreaChangedHandler(int x, int y, int width, int height);
    public delegate void OnCameraReadyHandler();
    public delegate void OnChannelMediaRelayEventHandler(CHANNEL_MEDIA_RELAY_EVENT events);
    public delegate void OnChannelMediaRelayStateChangedHandler(CHANNEL_MEDIA_RELAY_STATE state, CHANNEL_MEDIA_RELAY_ERROR code);
    public delegate void OnClientRoleChangedHandler(CLIENT_ROLE_TYPE oldRole, CLIENT_ROLE_TYPE newRole);
    public delegate void OnConnectionBannedHandler();
    public delegate void OnConnectionInterruptedHandler();
    public delegate void OnConnectionLostHandler();
    public delegate void OnConnectionStateChangedHandler(CONNECTION_STATE_TYPE state, CONNECTION_CHANGED_REASON_TYPE reason);
    public delegate void OnFirstLocalAudioFrameHandler(int elapsed);
    public delegate void OnFirstLocalVideoFrameHandler(int width, int height, int elapsed);
    public delegate void OnFirstRemoteAudioDecodedHandler(uint uid, int elapsed);
    public delegate void OnFirstRemoteAudioFrameHandler(uint userId, int elapsed);
    public delegate void OnFirstRemoteVideoDecodedHandler(uint uid, int width, int height, int elapsed);
    public delegate void OnFirstRemoteVideoFrameHandler(uint uid, int width, int height, int elapsed);
    public delegate void OnJoinChannelSuccessHandler(string channelName, uint uid, int elapsed);
    public delegate void OnLastmileProbeResultHandler(LastmileProbeResult result);
    public delegate void OnLastmileQualityHandler(int quality);
    public delegate void OnLeaveChannelHandler(RtcStats stats);
    public delegate void OnLocalAudioStateChangedHandler(LOCAL_AUDIO_STREAM_STATE state, LOCAL_AUDIO_STREAM_ERROR error);
    public delegate void OnLocalAudioStatsHandler(LocalAudioStats localAudioStats);
    public delegate void OnLocalPublishFallbackToAudioOnlyHandler(bool isFallbackOrRecover);
    public delegate void OnLocalUserRegisteredHandler(uint id, string userAccount);
    public delegate void OnLocalVideoStateChangedHandler(LOCAL_VIDEO_STREAM_STATE localVideoState, LOCAL_VIDEO_STREAM_ERROR error);
    public delegate void OnLocalVideoStatsHandler(LocalVideoStats localVideoStats);
    public delegate void OnMediaEngineLoadSuccessHandler();
    public delegate void OnMediaEngineStartCallSuccessHandler();
    public delegate void OnMicrophoneEnabledHandler(bool isEnabled);
    public delegate void OnNetworkQualityHandler(uint uid, int txQuality, int rxQuality);
    public delegate void OnNetworkTypeChangedHandler(NETWORK_TYPE type);
    public delegate void OnReJoinChannelSuccessHandler(string channelName, uint uid, int elapsed);
    public delegate void OnRemoteAudioMixingBeginHandler();
    public delegate void OnRemoteAudioMixingEndHandler();
    public delegate void OnRemoteAudioStateChangedHandler(uint uid, REMOTE_AUDIO_STATE state, REMOTE_AUDIO_STATE_REASON reason, int elapsed);
    public delegate void OnRemoteAudioStatsHandler(RemoteAudioStats remoteAudioStats);
    public delegate void OnRemoteAudioTransportStatsHandler(uint uid, ushort delay, ushort lost, ushort rxKBitRate);
    public delegate void OnRemoteSubscribeFallbackToAudioOnlyHandler(uint uid, bool isFallbackOrRecover);
    public delegate void OnRemoteVideoStateChangedHandler(uint uid, REMOTE_VIDEO_STATE state, REMOTE_VIDEO_STATE_REASON reason, int elapsed);
    public delegate void OnRemoteVideoStatsHandler(RemoteVideoStats remoteVideoStats);
    public delegate void OnRemoteVideoTransportStatsHandler(uint uid, ushort delay, ushort lost, ushort rxKBitRate);
    public delegate void OnRequestTokenHandler();
    public delegate void OnRtcStatsHandler(RtcStats stats);
    public delegate void OnRtmpStreamingStateChangedHandler(string url, RTMP_STREAM_PUBLISH_STATE state, RTMP_STREAM_PUBLISH_ERROR errCode);
    public delegate void OnSDKErrorHandler(int warn, string msg);
    public delegate void OnSDKWarningHandler(int warn, string msg);
    public delegate void OnStreamInjectedStatusHandler(string url, uint userId, int status);
    public delegate void OnStreamMessageHandler(uint userId, int streamId, string data, int length);
    public delegate void OnStreamPublishedHandler(string url, int error);
    public delegate void OnStreamUnpublishedHandler(string url);
    public delegate void OnTokenPrivilegeWillExpireHandler(string token);
    public delegate void OnTranscodingUpdatedHandler();
    public delegate void OnUserEnableLocalVideoHandler(uint uid, bool enabled);
    public delegate void OnUserEnableVideoHandler(uint uid, bool enabled);
    public delegate void OnUserInfoUpdatedHandler(uint uid, UserInfo userInfo);
    public delegate void OnUserJoinedHandler(uint uid, int elapsed);
    public delegate void OnUserMuteVideoHandler(uint uid, bool muted);
    public delegate void OnUserMutedAudioHandler(uint uid, bool muted);
    public delegate void OnUserOfflineHandler(uint uid, USER_OFFLINE_REASON reason);
    public delegate void OnVideoDeviceStateChangedHandler(string deviceId, int deviceType, int deviceState);
    public delegate void OnVideoSizeChangedHandler(uint uid, int width, int height, int elapsed);
    public delegate void OnVideoStoppedHandler();
    public delegate void OnVolumeIndicationHandler(AudioVolumeInfo[] speakers, int speakerNumber, int totalVolume);
    /// <summary>
    /// Every enum here is empty, unlike the SDK, whose enums name their states, reasons and errors.
    /// Any value is therefore a cast integer, and its ToString gives only digits.
    /// </summary>
    public enum AUDIO_MIXING_ERROR_TYPE { }
    public enum AUDIO_MIXING_STATE_TYPE { }
    public enum AUDIO_ROUTE { }
    public enum CHANNEL_MEDIA_RELAY_ERROR { }
    public enum CHANNEL_MEDIA_RELAY_EVENT { }
    public enum CHANNEL_MEDIA_RELAY_STATE { }
    public enum CLIENT_ROLE_TYPE { }
    public enum CONNECTION_CHANGED_REASON_TYPE { }
    public enum CONNECTION_STATE_TYPE { }
    public enum LOCAL_AUDIO_STREAM_ERROR { }
    public enum LOCAL_AUDIO_STREAM_STATE { }
    public enum LOCAL_VIDEO_STREAM_ERROR { }
    public enum LOCAL_VIDEO_STREAM_STATE { }
    public enum MEDIA_DEVICE_TYPE { }
    public enum NETWORK_TYPE { }
    public enum REMOTE_AUDIO_STATE { }
    public enum REMOTE_AUDIO_STATE_REASON { }
    public enum REMOTE_VIDEO_STATE { }
    public enum REMOTE_VIDEO_STATE_REASON { }
    public enum RTMP_STREAM_PUBLISH_ERROR { }
    public enum RTMP_STREAM_PUBLISH_STATE { }
    public enum USER_OFFLINE_REASON { }
    /// <summary>
    /// These structs have no fields, unlike the SDK's statistics and info types, so a handler
    /// receiving one can read nothing from it.
    /// </summary>
    public struct AudioVolumeInfo { }
    public struct LastmileProbeResult { }
    public struct LocalAudioStats { }
    public struct LocalVideoStats { }
    public struct RemoteAudioStats { }
    public struct RemoteVideoStats { }
    public struct RtcStats { }
    public struct UserInfo { }
}
