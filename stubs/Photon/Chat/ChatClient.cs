// Stand-in for Photon Chat: ChatClient, the chat connection; its answers reach the listener when Service() is called.
using System;
using System.Collections.Generic;

namespace ExitGames.Client.Photon.Chat
{
	public class ChatClient
	{
		readonly IChatClientListener listener;
		readonly List<Action> incoming = new List<Action>();
		internal readonly HashSet<string> friends = new HashSet<string>();

		public ChatState State { get; private set; }
		public string UserId { get; private set; }

		public ChatClient(IChatClientListener listener)
		{
			this.listener = listener;
			State = ChatState.Uninitialized;
		}

		public bool CanChat
		{
			get { return State == ChatState.ConnectedToFrontEnd; }
		}

		// Without a user id, or with the network down, the connection ends without being made.
		public bool Connect(string appId, string appVersion, AuthenticationValues authValues)
		{
			if (State != ChatState.Uninitialized && State != ChatState.Disconnected)
			{
				return false;
			}
			UserId = authValues != null ? authValues.UserId : null;
			friends.Clear();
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
			PhotonServer.ChatDisconnect(this);
			State = ChatState.Disconnecting;
			incoming.Clear();
			incoming.Add(() =>
			{
				ChangeState(ChatState.Disconnected);
				listener.OnDisconnected();
			});
		}

		public bool AddFriends(string[] friendsToAdd)
		{
			if (!CanChat || friendsToAdd == null)
			{
				return false;
			}
			foreach (string friend in friendsToAdd)
			{
				friends.Add(friend);
			}
			PhotonServer.ChatFriendsAdded(this, friendsToAdd);
			return true;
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

		internal void Deliver(Action<IChatClientListener> call)
		{
			incoming.Add(() =>
			{
				if (CanChat)
				{
					call(listener);
				}
			});
		}

		void ChangeState(ChatState newState)
		{
			State = newState;
			listener.OnChatStateChange(newState);
		}
	}
}
