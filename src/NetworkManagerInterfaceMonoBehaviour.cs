/*
 * Gives empty virtual handlers for every network, chat, challenge and room event of the two
 * listener interfaces. A MonoBehaviour subclass overrides only the events it needs, and the rest
 * do nothing.
 */
using UnityEngine;

public class NetworkManagerInterfaceMonoBehaviour : MonoBehaviour, INetworkManagerListener, IGameEngineNetworkManagerListener {

	public virtual void OnNetworkConnected() {
	}

	public virtual void OnNetworkConnectedMaster() {
	}

	public virtual void OnNetworkDisconnected() {
	}

	/// <summary>
	/// Receives the disconnect cause of a failed connection; nothing happens unless a subclass
	/// overrides it.
	/// </summary>
	public virtual void OnNetworkConnectFailed(DisconnectCause cause) {
	}

	public virtual void OnNetworkLobbyJoined(string name) {
	}

	public virtual void OnNetworkLobbyStatisticsUpdated() {
	}

	public virtual void OnNetworkRoomJoinRandomFailed(int errorCode) {
	}

	public virtual void OnNetworkRoomJoinFailed(int errorCode) {
	}

	public virtual void OnNetworkRoomJoined() {
	}

	public virtual void OnNetworkPlayerJoined(NetworkPlayer player) {
	}

	public virtual void OnNetworkPlayerDisconnected(NetworkPlayer player) {
	}

	public virtual void OnChatGetMessages(string channelName, string[] senders, object[] messages) {
	}

	public virtual void OnChatPrivateMessage(GameEngineChatMessage chatMessage) {
	}

	public virtual void OnChatConnected() {
	}

	public virtual void OnChatOnlineStatusChanged(GameEngineChatFriend friend) {
	}

	public virtual void OnChallengeRequestReceived(GameEngineChallengeRequest challengeRequest_) {
	}
	
	public virtual void OnChallengeRequestAborted(GameEngineChallengeRequest challengeRequest_) {
	}

	public virtual void OnChallengeRequestRejected(GameEngineChallengeRequest challengeRequest_, string reason) {
	}

	public virtual void OnNetworkRPC(string message, object param) {
	}
	
	public virtual void OnMatchPropertiesReceived() {
	}

	public virtual void OnLeftRoom() {
	}
}
