#if ILRuntime
using System.Collections.Generic;
using ILRuntime.CLR.Method;
using ILRuntime.Runtime.Enviorment;
using ILRuntime.Runtime.Stack;
using System;
using BestHTTP.WebSocket;
using Client.NativePlugin;
using static Client.NativePlugin.MediaLibrary;
using RenderHeads.Media.AVProVideo;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Video;
using agora_gaming_rtc;

public class AIStudentMethodAdapter : DefaultMethodAdapter
{
    public override void DelegaterRegister(ILRuntime.Runtime.Enviorment.AppDomain appDomain)
    {
        base.DelegaterRegister(appDomain);
        appDomain.DelegateManager.RegisterMethodDelegate<string[]>();
        appDomain.DelegateManager.RegisterMethodDelegate<string, float>();
        appDomain.DelegateManager.RegisterMethodDelegate<VideoPlayer, long>();
        appDomain.DelegateManager.RegisterDelegateConvertor<VideoPlayer.FrameReadyEventHandler>((act) =>
        {
            return new VideoPlayer.FrameReadyEventHandler((videoplayer, frameIdx) =>
            {
                ((Action<VideoPlayer, long>)act)(videoplayer, frameIdx);
            });
        });

        appDomain.DelegateManager.RegisterMethodDelegate<VideoPlayer>();
        appDomain.DelegateManager.RegisterDelegateConvertor<VideoPlayer.EventHandler>((act) =>
        {
            return new VideoPlayer.EventHandler((videoplayer) =>
            {
                ((Action<VideoPlayer>)act)(videoplayer);
            });
        });

        appDomain.DelegateManager.RegisterMethodDelegate<VideoPlayer, string>();
        appDomain.DelegateManager.RegisterDelegateConvertor<VideoPlayer.ErrorEventHandler>((act) =>
        {
            return new VideoPlayer.ErrorEventHandler((videoplayer, message) =>
            {
                ((Action<VideoPlayer, string>)act)(videoplayer, message);
            });
        });

        appDomain.DelegateManager.RegisterMethodDelegate<VideoPlayer, double>();
        appDomain.DelegateManager.RegisterDelegateConvertor<VideoPlayer.TimeEventHandler>((act) =>
        {
            return new VideoPlayer.TimeEventHandler((videoplayer, seconds) =>
            {
                ((Action<VideoPlayer, double>)act)(videoplayer, seconds);
            });
        });
        appDomain.DelegateManager.RegisterMethodDelegate<Dictionary<string, string>>();
        appDomain.DelegateManager.RegisterMethodDelegate<RtcStats>();
        appDomain.DelegateManager.RegisterDelegateConvertor<OnRtcStatsHandler>((act) =>
        {
            return new OnRtcStatsHandler((stats) =>
            {
                ((Action<RtcStats>)(act))(stats);
            });
        });
        appDomain.DelegateManager.RegisterDelegateConvertor<UnityAction<Texture2D>>((act) =>
        {
            return new UnityAction<Texture2D>((arg0) =>
            {
                ((System.Action<Texture2D>)act)(arg0);
            });
        });
        appDomain.DelegateManager.RegisterDelegateConvertor<UnityAction<int, int>>((act) =>
        {
            return new UnityAction<int, int>((arg0, arg1) =>
            {
                ((System.Action<int, int>)act)(arg0, arg1);
            });
        });
        appDomain.DelegateManager.RegisterMethodDelegate<BestHTTP.WebSocket.WebSocket>();
        appDomain.DelegateManager.RegisterDelegateConvertor<OnWebSocketOpenDelegate>((act) =>
        {
            return new OnWebSocketOpenDelegate((websocket) =>
            {
                ((Action<BestHTTP.WebSocket.WebSocket>)act)(websocket);
            });
        });

        appDomain.DelegateManager.RegisterMethodDelegate<BestHTTP.WebSocket.WebSocket, string>();
        appDomain.DelegateManager.RegisterDelegateConvertor<OnWebSocketMessageDelegate>((act) =>
        {
            return new OnWebSocketMessageDelegate((websocket, message) =>
            {
                ((Action<BestHTTP.WebSocket.WebSocket, string>)act)(websocket, message);
            });
        });

        appDomain.DelegateManager.RegisterMethodDelegate<BestHTTP.WebSocket.WebSocket, byte[]>();
        appDomain.DelegateManager.RegisterDelegateConvertor<OnWebSocketBinaryDelegate>((act) =>
        {
            return new OnWebSocketBinaryDelegate((websocket, bytes) =>
            {
                ((Action<BestHTTP.WebSocket.WebSocket, byte[]>)act)(websocket, bytes);
            });
        });

        appDomain.DelegateManager.RegisterMethodDelegate<BestHTTP.WebSocket.WebSocket, ushort, string>();
        appDomain.DelegateManager.RegisterDelegateConvertor<OnWebSocketClosedDelegate>((act) =>
        {
            return new OnWebSocketClosedDelegate((websocket, code, message) =>
            {
                ((Action<BestHTTP.WebSocket.WebSocket, ushort, string>)act)(websocket, code, message);
            });
        });
        appDomain.DelegateManager.RegisterMethodDelegate<BestHTTP.WebSocket.WebSocket, Exception>();
        appDomain.DelegateManager.RegisterDelegateConvertor<OnWebSocketErrorDelegate>((act) =>
        {
            return new OnWebSocketErrorDelegate((websocket, ex) =>
            {
                ((Action<BestHTTP.WebSocket.WebSocket, Exception>)act)(websocket, ex);
            });
        });
        appDomain.DelegateManager.RegisterMethodDelegate<BestHTTP.WebSocket.WebSocket, string>();
        appDomain.DelegateManager.RegisterDelegateConvertor<OnWebSocketErrorDescriptionDelegate>((act) =>
        {
            return new OnWebSocketErrorDescriptionDelegate((websocket, reason) =>
            {
                ((Action<BestHTTP.WebSocket.WebSocket, string>)act)(websocket, reason);
            });
        });
        appDomain.DelegateManager.RegisterMethodDelegate<string, uint, int>();
        appDomain.DelegateManager.RegisterDelegateConvertor<OnJoinChannelSuccessHandler>((act) =>
        {
            return new OnJoinChannelSuccessHandler((channelName, uid, elapsed) =>
            {
                ((Action<string, uint, int>)act)(channelName, uid, elapsed);
            });
        });

        appDomain.DelegateManager.RegisterMethodDelegate<RtcStats>();
        appDomain.DelegateManager.RegisterDelegateConvertor<OnLeaveChannelHandler>((act) =>
        {
            return new OnLeaveChannelHandler((stats) =>
            {
                ((Action<RtcStats>)act)(stats);
            });
        });
        appDomain.DelegateManager.RegisterDelegateConvertor<OnReJoinChannelSuccessHandler>((act) =>
        {
            return new OnReJoinChannelSuccessHandler((channelName, uid, elapsed) =>
            {
                ((Action<string, uint, int>)act)(channelName, uid, elapsed);
            });
        });

        appDomain.DelegateManager.RegisterDelegateConvertor<OnConnectionLostHandler>((act) =>
        {
            return new OnConnectionLostHandler(() =>
            {
                ((Action)act)();
            });
        });

        appDomain.DelegateManager.RegisterDelegateConvertor<OnConnectionInterruptedHandler>((act) =>
        {
            return new OnConnectionInterruptedHandler(() =>
            {
                ((Action)act)();
            });
        });
        appDomain.DelegateManager.RegisterDelegateConvertor<OnRequestTokenHandler>((act) =>
        {
            return new OnRequestTokenHandler(() =>
            {
                ((Action)act)();
            });
        });
        appDomain.DelegateManager.RegisterMethodDelegate<uint, int>();
        appDomain.DelegateManager.RegisterDelegateConvertor<OnUserJoinedHandler>((act) =>
        {
            return new OnUserJoinedHandler((uid, elapsed) =>
            {
                ((Action<uint, int>)act)(uid, elapsed);
            });
        });
        appDomain.DelegateManager.RegisterMethodDelegate<uint, USER_OFFLINE_REASON>();
        appDomain.DelegateManager.RegisterDelegateConvertor<OnUserOfflineHandler>((act) =>
        {
            return new OnUserOfflineHandler((uid, reason) =>
            {
                ((Action<uint, USER_OFFLINE_REASON>)act)(uid, reason);
            });
        });
        appDomain.DelegateManager.RegisterMethodDelegate<AudioVolumeInfo[], int, int>();
        appDomain.DelegateManager.RegisterDelegateConvertor<OnVolumeIndicationHandler>((act) =>
        {
            return new OnVolumeIndicationHandler((speakers, speakerNumber, totalVolume) =>
            {
                ((Action<AudioVolumeInfo[], int, int>)act)(speakers, speakerNumber, totalVolume);
            });
        });

        appDomain.DelegateManager.RegisterMethodDelegate<uint, bool>();
        appDomain.DelegateManager.RegisterDelegateConvertor<OnUserMutedAudioHandler>((act) =>
        {
            return new OnUserMutedAudioHandler((uid, muted) =>
            {
                ((Action<uint, bool>)act)(uid, muted);
            });
        });
        appDomain.DelegateManager.RegisterMethodDelegate<int, string>();
        appDomain.DelegateManager.RegisterDelegateConvertor<OnSDKWarningHandler>((act) =>
        {
            return new OnSDKWarningHandler((warn, msg) =>
            {
                ((Action<int, string>)act)(warn, msg);
            });
        });
        appDomain.DelegateManager.RegisterDelegateConvertor<OnSDKErrorHandler>((act) =>
        {
            return new OnSDKErrorHandler((warn, msg) =>
            {
                ((Action<int, string>)act)(warn, msg);
            });
        });
        appDomain.DelegateManager.RegisterDelegateConvertor<OnRtcStatsHandler>((act) =>
        {
            return new OnRtcStatsHandler((stats) =>
            {
                ((Action<RtcStats>)act)(stats);
            });
        });
        appDomain.DelegateManager.RegisterDelegateConvertor<OnAudioMixingFinishedHandler>((act) =>
        {
            return new OnAudioMixingFinishedHandler(() =>
            {
                ((Action)act)();
            });
        });
        appDomain.DelegateManager.RegisterMethodDelegate<AUDIO_ROUTE>();
        appDomain.DelegateManager.RegisterDelegateConvertor<OnAudioRouteChangedHandler>((act) =>
        {
            return new OnAudioRouteChangedHandler((route) =>
            {
                ((Action<AUDIO_ROUTE>)act)(route);
            });
        });
        appDomain.DelegateManager.RegisterMethodDelegate<uint, int, int, int>();
        appDomain.DelegateManager.RegisterDelegateConvertor<OnFirstRemoteVideoDecodedHandler>((act) =>
        {
            return new OnFirstRemoteVideoDecodedHandler((uid, width, height, elapsed) =>
            {
                ((Action<uint, int, int, int>)act)(uid, width, height, elapsed);
            });
        });
        appDomain.DelegateManager.RegisterDelegateConvertor<OnVideoSizeChangedHandler>((act) =>
        {
            return new OnVideoSizeChangedHandler((uid, width, height, elapsed) =>
            {
                ((Action<uint, int, int, int>)act)(uid, width, height, elapsed);
            });
        });
        appDomain.DelegateManager.RegisterMethodDelegate<CLIENT_ROLE_TYPE, CLIENT_ROLE_TYPE>();
        appDomain.DelegateManager.RegisterDelegateConvertor<OnClientRoleChangedHandler>((act) =>
        {
            return new OnClientRoleChangedHandler((oldRole, newRole) =>
            {
                ((Action<CLIENT_ROLE_TYPE, CLIENT_ROLE_TYPE>)act)(oldRole, newRole);
            });
        });
        appDomain.DelegateManager.RegisterFunctionDelegate<byte[], int, int>();
        appDomain.DelegateManager.RegisterMethodDelegate<string, int, int>();
        appDomain.DelegateManager.RegisterDelegateConvertor<OnUserMuteVideoHandler>((act) =>
        {
            return new OnUserMuteVideoHandler((uid, muted) =>
            {
                ((Action<uint, bool>)act)(uid, muted);
            });
        });

        appDomain.DelegateManager.RegisterMethodDelegate<bool>();
        appDomain.DelegateManager.RegisterDelegateConvertor<OnMicrophoneEnabledHandler>((act) =>
        {
            return new OnMicrophoneEnabledHandler((isEnabled) =>
            {
                ((Action<bool>)act)(isEnabled);
            });
        });

        appDomain.DelegateManager.RegisterMethodDelegate<int, string, string>();
        appDomain.DelegateManager.RegisterDelegateConvertor<OnApiExecutedHandler>((act) =>
        {
            return new OnApiExecutedHandler((err, api, result) =>
            {
                ((Action<int, string, string>)act)(err, api, result);
            });
        });
        appDomain.DelegateManager.RegisterMethodDelegate<int>();
        appDomain.DelegateManager.RegisterDelegateConvertor<OnLastmileQualityHandler>((act) =>
        {
            return new OnLastmileQualityHandler((quality) =>
            {
                ((Action<int>)act)(quality);
            });
        });
        appDomain.DelegateManager.RegisterMethodDelegate<int>();
        appDomain.DelegateManager.RegisterDelegateConvertor<OnFirstLocalAudioFrameHandler>((act) =>
        {
            return new OnFirstLocalAudioFrameHandler((elapsed) =>
            {
                ((Action<int>)act)(elapsed);
            });
        });
        appDomain.DelegateManager.RegisterMethodDelegate<uint, int>();
        appDomain.DelegateManager.RegisterDelegateConvertor<OnFirstRemoteAudioFrameHandler>((act) =>
        {
            return new OnFirstRemoteAudioFrameHandler((userId, elapsed) =>
            {
                ((Action<uint, int>)act)(userId, elapsed);
            });
        });
        appDomain.DelegateManager.RegisterMethodDelegate<uint, int, ushort, ushort>();
        appDomain.DelegateManager.RegisterDelegateConvertor<OnAudioQualityHandler>((act) =>
        {
            return new OnAudioQualityHandler((userId, quality, delay, lost) =>
            {
                ((Action<uint, int, ushort, ushort>)act)(userId, quality, delay, lost);
            });
        });
        appDomain.DelegateManager.RegisterMethodDelegate<string, uint, int>();
        appDomain.DelegateManager.RegisterDelegateConvertor<OnStreamInjectedStatusHandler>((act) =>
        {
            return new OnStreamInjectedStatusHandler((url, userId, status) =>
            {
                ((Action<string, uint, int>)act)(url, userId, status);
            });
        });
        appDomain.DelegateManager.RegisterMethodDelegate<string>();
        appDomain.DelegateManager.RegisterDelegateConvertor<OnStreamUnpublishedHandler>((act) =>
        {
            return new OnStreamUnpublishedHandler((url) =>
            {
                ((Action<string>)act)(url);
            });
        });
        appDomain.DelegateManager.RegisterMethodDelegate<string, int>();
        appDomain.DelegateManager.RegisterDelegateConvertor<OnStreamPublishedHandler>((act) =>
        {
            return new OnStreamPublishedHandler((url, error) =>
            {
                ((Action<string, int>)act)(url, error);
            });
        });
        appDomain.DelegateManager.RegisterMethodDelegate<uint, int, string, int>();
        appDomain.DelegateManager.RegisterDelegateConvertor<OnStreamMessageHandler>((act) =>
        {
            return new OnStreamMessageHandler((userId, streamId, data, length) =>
            {
                ((Action<uint, int, string, int>)act)(userId, streamId, data, length);
            });
        });
        appDomain.DelegateManager.RegisterDelegateConvertor<OnConnectionBannedHandler>((act) =>
        {
            return new OnConnectionBannedHandler(() =>
            {
                ((Action)act)();
            });
        });
        appDomain.DelegateManager.RegisterMethodDelegate<CONNECTION_STATE_TYPE, CONNECTION_CHANGED_REASON_TYPE>();
        appDomain.DelegateManager.RegisterDelegateConvertor<OnConnectionStateChangedHandler>((act) =>
        {
            return new OnConnectionStateChangedHandler((state, reason) =>
            {
                ((Action<CONNECTION_STATE_TYPE, CONNECTION_CHANGED_REASON_TYPE>)act)(state, reason);
            });
        });
        appDomain.DelegateManager.RegisterMethodDelegate<string>();
        appDomain.DelegateManager.RegisterDelegateConvertor<OnTokenPrivilegeWillExpireHandler>((act) =>
        {
            return new OnTokenPrivilegeWillExpireHandler((token) =>
            {
                ((Action<string>)act)(token);
            });
        });
        appDomain.DelegateManager.RegisterMethodDelegate<uint>();
        appDomain.DelegateManager.RegisterDelegateConvertor<OnActiveSpeakerHandler>((act) =>
        {
            return new OnActiveSpeakerHandler((uid) =>
            {
                ((Action<uint>)act)(uid);
            });
        });
        appDomain.DelegateManager.RegisterDelegateConvertor<OnVideoStoppedHandler>((act) =>
        {
            return new OnVideoStoppedHandler(() =>
            {
                ((Action)act)();
            });
        });
        appDomain.DelegateManager.RegisterMethodDelegate<int, int, int>();
        appDomain.DelegateManager.RegisterDelegateConvertor<OnFirstLocalVideoFrameHandler>((act) =>
        {
            return new OnFirstLocalVideoFrameHandler((width, height, elapsed) =>
            {
                ((Action<int, int, int>)act)(width, height, elapsed);
            });
        });
        appDomain.DelegateManager.RegisterMethodDelegate<uint, int, int, int>();
        appDomain.DelegateManager.RegisterDelegateConvertor<OnFirstRemoteVideoFrameHandler>((act) =>
        {
            return new OnFirstRemoteVideoFrameHandler((uid, width, height, elapsed) =>
            {
                ((Action<uint, int, int, int>)act)(uid, width, height, elapsed);
            });
        });
        appDomain.DelegateManager.RegisterMethodDelegate<uint, bool>();
        appDomain.DelegateManager.RegisterDelegateConvertor<OnUserEnableVideoHandler>((act) =>
        {
            return new OnUserEnableVideoHandler((uid, enabled) =>
            {
                ((Action<uint, bool>)act)(uid, enabled);
            });
        });
        appDomain.DelegateManager.RegisterMethodDelegate<uint, bool>();
        appDomain.DelegateManager.RegisterDelegateConvertor<OnUserEnableLocalVideoHandler>((act) =>
        {
            return new OnUserEnableLocalVideoHandler((uid, enabled) =>
            {
                ((Action<uint, bool>)act)(uid, enabled);
            });
        });
        appDomain.DelegateManager.RegisterMethodDelegate<uint, REMOTE_VIDEO_STATE, REMOTE_VIDEO_STATE_REASON, int>();
        appDomain.DelegateManager.RegisterDelegateConvertor<OnRemoteVideoStateChangedHandler>((act) =>
        {
            return new OnRemoteVideoStateChangedHandler((uid, state, reason, elapsed) =>
            {
                ((Action<uint, REMOTE_VIDEO_STATE, REMOTE_VIDEO_STATE_REASON, int>)act)(uid, state, reason, elapsed);
            });
        });

        appDomain.DelegateManager.RegisterMethodDelegate<bool>();
        appDomain.DelegateManager.RegisterDelegateConvertor<OnLocalPublishFallbackToAudioOnlyHandler>((act) =>
        {
            return new OnLocalPublishFallbackToAudioOnlyHandler((isFallbackOrRecover) =>
            {
                ((Action<bool>)act)(isFallbackOrRecover);
            });
        });
        appDomain.DelegateManager.RegisterMethodDelegate<uint, bool>();
        appDomain.DelegateManager.RegisterDelegateConvertor<OnRemoteSubscribeFallbackToAudioOnlyHandler>((act) =>
        {
            return new OnRemoteSubscribeFallbackToAudioOnlyHandler((uid, isFallbackOrRecover) =>
            {
                ((Action<uint, bool>)act)(uid, isFallbackOrRecover);
            });
        });

        appDomain.DelegateManager.RegisterMethodDelegate<uint, int, int>();
        appDomain.DelegateManager.RegisterDelegateConvertor<OnNetworkQualityHandler>((act) =>
        {
            return new OnNetworkQualityHandler((uid, txQuality, rxQuality) =>
            {
                ((Action<uint, int, int>)act)(uid, txQuality, rxQuality);
            });
        });
        appDomain.DelegateManager.RegisterMethodDelegate<LocalVideoStats>();
        appDomain.DelegateManager.RegisterDelegateConvertor<OnLocalVideoStatsHandler>((act) =>
        {
            return new OnLocalVideoStatsHandler((localVideoStats) =>
            {
                ((Action<LocalVideoStats>)act)(localVideoStats);
            });
        });
        appDomain.DelegateManager.RegisterMethodDelegate<RemoteVideoStats>();
        appDomain.DelegateManager.RegisterDelegateConvertor<OnRemoteVideoStatsHandler>((act) =>
        {
            return new OnRemoteVideoStatsHandler((remoteVideoStats) =>
            {
                ((Action<RemoteVideoStats>)act)(remoteVideoStats);
            });
        });
        appDomain.DelegateManager.RegisterMethodDelegate<RemoteAudioStats>();
        appDomain.DelegateManager.RegisterDelegateConvertor<OnRemoteAudioStatsHandler>((act) =>
        {
            return new OnRemoteAudioStatsHandler((remoteAudioStats) =>
            {
                ((Action<RemoteAudioStats>)act)(remoteAudioStats);
            });
        });
        appDomain.DelegateManager.RegisterMethodDelegate<string, int, int>();
        appDomain.DelegateManager.RegisterDelegateConvertor<OnAudioDeviceStateChangedHandler>((act) =>
        {
            return new OnAudioDeviceStateChangedHandler((deviceId, deviceType, deviceState) =>
            {
                ((Action<string, int, int>)act)(deviceId, deviceType, deviceState);
            });
        });
        appDomain.DelegateManager.RegisterDelegateConvertor<OnCameraReadyHandler>((act) =>
        {
            return new OnCameraReadyHandler(() =>
            {
                ((Action)act)();
            });
        });
        appDomain.DelegateManager.RegisterMethodDelegate<int, int, int, int>();
        appDomain.DelegateManager.RegisterDelegateConvertor<OnCameraFocusAreaChangedHandler>((act) =>
        {
            return new OnCameraFocusAreaChangedHandler((x, y, width, height) =>
            {
                ((Action<int, int, int, int>)act)(x, y, width, height);
            });
        });
        appDomain.DelegateManager.RegisterMethodDelegate<int, int, int, int>();
        appDomain.DelegateManager.RegisterDelegateConvertor<OnCameraExposureAreaChangedHandler>((act) =>
        {
            return new OnCameraExposureAreaChangedHandler((x, y, width, height) =>
            {
                ((Action<int, int, int, int>)act)(x, y, width, height);
            });
        });
        appDomain.DelegateManager.RegisterDelegateConvertor<OnRemoteAudioMixingBeginHandler>((act) =>
        {
            return new OnRemoteAudioMixingBeginHandler(() =>
            {
                ((Action)act)();
            });
        });
        appDomain.DelegateManager.RegisterDelegateConvertor<OnRemoteAudioMixingEndHandler>((act) =>
        {
            return new OnRemoteAudioMixingEndHandler(() =>
            {
                ((Action)act)();
            });
        });
        appDomain.DelegateManager.RegisterMethodDelegate<int>();
        appDomain.DelegateManager.RegisterDelegateConvertor<OnAudioEffectFinishedHandler>((act) =>
        {
            return new OnAudioEffectFinishedHandler((soundId) =>
            {
                ((Action<int>)act)(soundId);
            });
        });
        appDomain.DelegateManager.RegisterMethodDelegate<string, int, int>();
        appDomain.DelegateManager.RegisterDelegateConvertor<OnVideoDeviceStateChangedHandler>((act) =>
        {
            return new OnVideoDeviceStateChangedHandler((deviceId, deviceType, deviceState) =>
            {
                ((Action<string, int, int>)act)(deviceId, deviceType, deviceState);
            });
        });

        appDomain.DelegateManager.RegisterMethodDelegate<uint, ushort, ushort, ushort>();
        appDomain.DelegateManager.RegisterDelegateConvertor<OnRemoteVideoTransportStatsHandler>((act) =>
        {
            return new OnRemoteVideoTransportStatsHandler((uid, delay, lost, rxKBitRate) =>
            {
                ((Action<uint, ushort, ushort, ushort>)act)(uid, delay, lost, rxKBitRate);
            });
        });
        appDomain.DelegateManager.RegisterMethodDelegate<uint, ushort, ushort, ushort>();
        appDomain.DelegateManager.RegisterDelegateConvertor<OnRemoteAudioTransportStatsHandler>((act) =>
        {
            return new OnRemoteAudioTransportStatsHandler((uid, delay, lost, rxKBitRate) =>
            {
                ((Action<uint, ushort, ushort, ushort>)act)(uid, delay, lost, rxKBitRate);
            });
        });
        appDomain.DelegateManager.RegisterDelegateConvertor<OnTranscodingUpdatedHandler>((act) =>
        {
            return new OnTranscodingUpdatedHandler(() =>
            {
                ((Action)act)();
            });
        });
        appDomain.DelegateManager.RegisterMethodDelegate<MEDIA_DEVICE_TYPE, int, bool>();
        appDomain.DelegateManager.RegisterDelegateConvertor<OnAudioDeviceVolumeChangedHandler>((act) =>
        {
            return new OnAudioDeviceVolumeChangedHandler((deviceType, volume, muted) =>
            {
                ((Action<MEDIA_DEVICE_TYPE, int, bool>)act)(deviceType, volume, muted);
            });
        });
        appDomain.DelegateManager.RegisterDelegateConvertor<OnMediaEngineStartCallSuccessHandler>((act) =>
        {
            return new OnMediaEngineStartCallSuccessHandler(() =>
            {
                ((Action)act)();
            });
        });
        appDomain.DelegateManager.RegisterDelegateConvertor<OnMediaEngineLoadSuccessHandler>((act) =>
        {
            return new OnMediaEngineLoadSuccessHandler(() =>
            {
                ((Action)act)();
            });
        });
        appDomain.DelegateManager.RegisterMethodDelegate<AUDIO_MIXING_STATE_TYPE, AUDIO_MIXING_ERROR_TYPE>();
        appDomain.DelegateManager.RegisterDelegateConvertor<OnAudioMixingStateChangedHandler>((act) =>
        {
            return new OnAudioMixingStateChangedHandler((state, errorCode) =>
            {
                ((Action<AUDIO_MIXING_STATE_TYPE, AUDIO_MIXING_ERROR_TYPE>)act)(state, errorCode);
            });
        });
        appDomain.DelegateManager.RegisterMethodDelegate<uint, int>();
        appDomain.DelegateManager.RegisterDelegateConvertor<OnFirstRemoteAudioDecodedHandler>((act) =>
        {
            return new OnFirstRemoteAudioDecodedHandler((uid, elapsed) =>
            {
                ((Action<uint, int>)act)(uid, elapsed);
            });
        });
        appDomain.DelegateManager.RegisterMethodDelegate<LOCAL_VIDEO_STREAM_STATE, LOCAL_VIDEO_STREAM_ERROR>();
        appDomain.DelegateManager.RegisterDelegateConvertor<OnLocalVideoStateChangedHandler>((act) =>
        {
            return new OnLocalVideoStateChangedHandler((localVideoState, error) =>
            {
                ((Action<LOCAL_VIDEO_STREAM_STATE, LOCAL_VIDEO_STREAM_ERROR>)act)(localVideoState, error);
            });
        });
        appDomain.DelegateManager.RegisterMethodDelegate<string, RTMP_STREAM_PUBLISH_STATE, RTMP_STREAM_PUBLISH_ERROR>();
        appDomain.DelegateManager.RegisterDelegateConvertor<OnRtmpStreamingStateChangedHandler>((act) =>
        {
            return new OnRtmpStreamingStateChangedHandler((url, state, errCode) =>
            {
                ((Action<string, RTMP_STREAM_PUBLISH_STATE, RTMP_STREAM_PUBLISH_ERROR>)act)(url, state, errCode);
            });
        });
        appDomain.DelegateManager.RegisterMethodDelegate<NETWORK_TYPE>();
        appDomain.DelegateManager.RegisterDelegateConvertor<OnNetworkTypeChangedHandler>((act) =>
        {
            return new OnNetworkTypeChangedHandler((type) =>
            {
                ((Action<NETWORK_TYPE>)act)(type);
            });
        });
        appDomain.DelegateManager.RegisterMethodDelegate<LastmileProbeResult>();
        appDomain.DelegateManager.RegisterDelegateConvertor<OnLastmileProbeResultHandler>((act) =>
        {
            return new OnLastmileProbeResultHandler((result) =>
            {
                ((Action<LastmileProbeResult>)act)(result);
            });
        });
        appDomain.DelegateManager.RegisterMethodDelegate<uint, string>();
        appDomain.DelegateManager.RegisterDelegateConvertor<OnLocalUserRegisteredHandler>((act) =>
        {
            return new OnLocalUserRegisteredHandler((id, userAccount) =>
            {
                ((Action<uint, string>)act)(id, userAccount);
            });
        });
        appDomain.DelegateManager.RegisterMethodDelegate<uint, UserInfo>();
        appDomain.DelegateManager.RegisterDelegateConvertor<OnUserInfoUpdatedHandler>((act) =>
        {
            return new OnUserInfoUpdatedHandler((uid, userInfo) =>
            {
                ((Action<uint, UserInfo>)act)(uid, userInfo);
            });
        });
        appDomain.DelegateManager.RegisterMethodDelegate<LOCAL_AUDIO_STREAM_STATE, LOCAL_AUDIO_STREAM_ERROR>();
        appDomain.DelegateManager.RegisterDelegateConvertor<OnLocalAudioStateChangedHandler>((act) =>
        {
            return new OnLocalAudioStateChangedHandler((state, error) =>
            {
                ((Action<LOCAL_AUDIO_STREAM_STATE, LOCAL_AUDIO_STREAM_ERROR>)act)(state, error);
            });
        });
        appDomain.DelegateManager.RegisterMethodDelegate<uint, REMOTE_AUDIO_STATE, REMOTE_AUDIO_STATE_REASON, int>();
        appDomain.DelegateManager.RegisterDelegateConvertor<OnRemoteAudioStateChangedHandler>((act) =>
        {
            return new OnRemoteAudioStateChangedHandler((uid, state, reason, elapsed) =>
            {
                ((Action<uint, REMOTE_AUDIO_STATE, REMOTE_AUDIO_STATE_REASON, int>)act)(uid, state, reason, elapsed);
            });
        });
        appDomain.DelegateManager.RegisterMethodDelegate<LocalAudioStats>();
        appDomain.DelegateManager.RegisterDelegateConvertor<OnLocalAudioStatsHandler>((act) =>
        {
            return new OnLocalAudioStatsHandler((localAudioStats) =>
            {
                ((Action<LocalAudioStats>)act)(localAudioStats);
            });
        });
        appDomain.DelegateManager.RegisterMethodDelegate<CHANNEL_MEDIA_RELAY_STATE, CHANNEL_MEDIA_RELAY_ERROR>();
        appDomain.DelegateManager.RegisterDelegateConvertor<OnChannelMediaRelayStateChangedHandler>((act) =>
        {
            return new OnChannelMediaRelayStateChangedHandler((state, code) =>
            {
                ((Action<CHANNEL_MEDIA_RELAY_STATE, CHANNEL_MEDIA_RELAY_ERROR>)act)(state, code);
            });
        });
        appDomain.DelegateManager.RegisterMethodDelegate<CHANNEL_MEDIA_RELAY_EVENT>();
        appDomain.DelegateManager.RegisterDelegateConvertor<OnChannelMediaRelayEventHandler>((act) =>
        {
            return new OnChannelMediaRelayEventHandler((events) =>
            {
                ((Action<CHANNEL_MEDIA_RELAY_EVENT>)act)(events);
            });
        });
        appDomain.DelegateManager.RegisterMethodDelegate<uint, string, Transform>();
        appDomain.DelegateManager.RegisterMethodDelegate<ePickImageFinishReason, Texture2D>();
        appDomain.DelegateManager.RegisterDelegateConvertor<PickImageCompletion>((act) =>
        {
            return new PickImageCompletion((_reason, _image) =>
            {
                ((Action<ePickImageFinishReason, Texture2D>)act)(_reason, _image);
            });
        });
        appDomain.DelegateManager.RegisterMethodDelegate<bool>();
        appDomain.DelegateManager.RegisterDelegateConvertor<SaveImageToGalleryCompletion>((act) =>
        {
            return new SaveImageToGalleryCompletion((_success) =>
            {
                ((Action<bool>)act)(_success);
            });
        });
        appDomain.DelegateManager.RegisterMethodDelegate<MediaPlayer, MediaPlayerEvent.EventType, ErrorCode>();
        appDomain.DelegateManager.RegisterDelegateConvertor<UnityAction<MediaPlayer, MediaPlayerEvent.EventType, ErrorCode>>((act) =>
        {
            return new UnityAction<MediaPlayer, MediaPlayerEvent.EventType, ErrorCode>((arg0, arg1, arg2) =>
            {
                ((Action<MediaPlayer, MediaPlayerEvent.EventType, ErrorCode>)act)(arg0, arg1, arg2);
            });
        });
        appDomain.DelegateManager.RegisterMethodDelegate<Texture2D>();
        appDomain.DelegateManager.RegisterDelegateConvertor<MediaPlayer.ProcessExtractedFrame>((act) =>
        {
            return new MediaPlayer.ProcessExtractedFrame((extractedFrame) =>
            {
                ((Action<Texture2D>)act)(extractedFrame);
            });
        });
    }
}
#endif
