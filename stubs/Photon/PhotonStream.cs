// Stand-in for Photon PUN Classic: PhotonStream, the values a PhotonView writes or reads in order.
using System.Collections.Generic;
using UnityEngine;

public class PhotonStream
{
	readonly bool write;
	readonly Queue<object> data = new Queue<object>();

	public PhotonStream(bool write, object[] incomingData)
	{
		this.write = write;
		if (incomingData != null)
		{
			foreach (object value in incomingData)
			{
				data.Enqueue(value);
			}
		}
	}

	public bool isWriting
	{
		get { return write; }
	}

	public bool isReading
	{
		get { return !write; }
	}

	public int Count
	{
		get { return data.Count; }
	}

	public void SendNext(object obj)
	{
		if (!write)
		{
			Debug.LogError("PhotonStream.SendNext() on a reading stream.");
			return;
		}
		data.Enqueue(obj);
	}

	public object ReceiveNext()
	{
		if (write)
		{
			Debug.LogError("PhotonStream.ReceiveNext() on a writing stream.");
			return null;
		}
		if (data.Count == 0)
		{
			Debug.LogError("PhotonStream.ReceiveNext() read past the end of the stream.");
			return null;
		}
		return data.Dequeue();
	}

	public object[] ToArray()
	{
		return data.ToArray();
	}
}
