// Stand-in for Photon Chat: ChatClient, the chat connection; its answers reach the listener when Service() is called.
using System;
using System.Collections.Generic;

namespace ExitGames.Client.Photon.Chat
{
	public class ChatClient
	{
		readonly IChatClientListener listener;
		readonly List<Action> incoming = new List<Action>();

		public ChatState State { get; private set; }
		public string UserId { get; private set; }

		public ChatClient(IChatClientListener listener)
		{
			this.listener = listener;
			State = ChatState.Uninitialized;
		}

		// Without a user id, or with the network down, the connection ends without being made.
		public bool Connect(string appId, string appVersion, AuthenticationValues authValues)
		{
			if (State != ChatState.Uninitialized && State != ChatState.Disconnected)
			{
				return false;
			}
			UserId = authValues != null ? authValues.UserId : null;
			State = ChatState.ConnectingToFrontEnd;
			bool accepted = PhotonServer.ChatConnect(this);
			incoming.Add(() =>
			{
				if (State != ChatState.ConnectingToFrontEnd)
				{
					return;
				}
				if (accepted)
				{
					ChangeState(ChatState.ConnectedToFrontEnd);
					listener.OnConnected();
				}
				else
				{
					ChangeState(ChatState.Disconnected);
					listener.OnDisconnected();
				}
			});
			return true;
		}

		public void Disconnect()
		{
			if (State == ChatState.Uninitialized || State == ChatState.Disconnected || State == ChatState.Disconnecting)
			{
				return;
			}
			State = ChatState.Disconnecting;
			incoming.Clear();
			incoming.Add(() =>
			{
				ChangeState(ChatState.Disconnected);
				listener.OnDisconnected();
			});
		}

		// Hands every answer received so far to the listener.
		public void Service()
		{
			List<Action> now = new List<Action>(incoming);
			incoming.Clear();
			foreach (Action answer in now)
			{
				answer();
			}
		}

		void ChangeState(ChatState newState)
		{
			State = newState;
			listener.OnChatStateChange(newState);
		}
	}
}
