/// <summary>
/// Receiver for network manager events. Callbacks cover challenge requests (received, rejected with
/// a reason, aborted), chat (connection, channel messages as sender and message arrays, friend
/// online status, private messages), and the connection, lobby and room lifecycle, including
/// players joining or disconnecting, lobby statistics updates, failures reported by error code or
/// disconnect cause, match properties arriving, and RPC messages carrying one parameter.
/// </summary>
public interface IGameEngineNetworkManagerListener
{
    void OnChallengeRequestAborted(GameEngineChallengeRequest challengeRequest_);
    void OnChallengeRequestReceived(GameEngineChallengeRequest challengeRequest_);
    void OnChallengeRequestRejected(GameEngineChallengeRequest challengeRequest_, string reason);
    void OnChatConnected();
    void OnChatGetMessages(string channelName, string[] senders, object[] messages);
    void OnChatOnlineStatusChanged(GameEngineChatFriend friend);
    void OnChatPrivateMessage(GameEngineChatMessage chatMessage);
    void OnLeftRoom();
    void OnMatchPropertiesReceived();
    void OnNetworkConnected();
    void OnNetworkConnectedMaster();
    void OnNetworkConnectFailed(DisconnectCause cause);
    void OnNetworkDisconnected();
    void OnNetworkLobbyJoined(string name);
    void OnNetworkLobbyStatisticsUpdated();
    void OnNetworkPlayerDisconnected(NetworkPlayer player);
    void OnNetworkPlayerJoined(NetworkPlayer player);
    void OnNetworkRoomJoined();
    void OnNetworkRoomJoinFailed(int errorCode);
    void OnNetworkRoomJoinRandomFailed(int errorCode);
    void OnNetworkRPC(string message, object param);
}
