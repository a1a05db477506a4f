/*
 * Connects a single socket to the configured game host in Start and queues packets from the
 * socket's receive callback under a lock, so another component can drain them with
 * GetReceivedPacket. SendPacket writes straight to the socket. A disconnect shows the disconnect
 * canvas on the UserData found under the "God" tag, and OnDestroy detaches the handlers,
 * disconnects and empties the queue.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using ExCore.Net;

public class GameNetwork : MonoBehaviour {

	//---- 게임 서버
	public	string				_gameHost				= "203.0.113.84";
	public	int					_gamePort				= 80;
	
	//---- Socket
	private ExSingleSocket		_socket					= null;

	private object				_queueLock				= null;
	private Queue<Packet>		_queuePacket			= null;
	
	private UserData			cUserData;
	
	void Start () 
	{
		if(null == _queueLock)
		{
			_queueLock = new object();
		}
		
		if(null == _queuePacket)
		{
			_queuePacket = new Queue<Packet>();
		}
		
		if (_socket == null)
		{
			_socket = new ExSingleSocket();
			// Delegate.Combine appends these handlers to any already on the socket instead of
			// replacing them.
			_socket.OnPacketReceivedCallback = (ExSingleSocket.PacketReceiveHandler)System.Delegate.Combine(_socket.OnPacketReceivedCallback, new ExSingleSocket.PacketReceiveHandler(_packetReceiveHandler));
			_socket.OnDisconnectedCallback = (ExSingleSocket.ExSocketEventHandler)System.Delegate.Combine(_socket.OnDisconnectedCallback, new ExSingleSocket.ExSocketEventHandler(_packetDisconnectedHandler));


			Debug.Log("Notice Server Connect GOOOO");
			
			if(!_socket.Connect(_gameHost, _gamePort))
			{
				// 연결 실패.
				Debug.Log("Notice Server Connect Fail");
				// Returning here leaves cUserData unassigned, because the tag lookup below runs
				// only after a successful connect or when a socket already existed.
				return;
			}
			else
			{
				Debug.Log("Notice Server Connect OK");
			}
		}
		
		cUserData = GameObject.FindGameObjectWithTag("God").GetComponent<UserData>();

	}
	
	void Update () 
	{

	}

	void OnDestroy()
	{
		if(null != _socket)
		{
			// Handlers are detached before Disconnect, so nothing further is routed to this
			// component.
			_socket.OnPacketReceivedCallback = null;
			_socket.OnDisconnectedCallback = null;

			_socket.Disconnect();
			_socket = null;
		}
		
		_queueLock = null;
		
		if(null != _queuePacket)
		{
			_queuePacket.Clear();
			_queuePacket = null;
		}
	}

	private void _packetReceiveHandler(Packet packet)
	{
		// After OnDestroy nulls the queue and the lock, packets that still arrive are dropped.
		if(null != packet && null != _queuePacket && null != _queueLock)
		{
			lock (_queueLock)
			{
				_queuePacket.Enqueue(packet);	
			}
		}
	}

	//소켓 연결 끊어질경우 끊김 팝업 호출.
	private void _packetDisconnectedHandler()
	{
		Debug.Log ("_packetDisconnectedHandler");

		cUserData.netDisCanvas.gameObject.SetActive (true);
	}

	public void SendPacket(Packet packet)
	{
		if(null != _socket)
		{
			_socket.SendPacket(packet);
		}
	}

	public bool GetReceivedPacket(ref Queue<Packet> packetQueue)
	{
		// Moves every pending packet into the caller's queue in arrival order while holding the
		// lock, and returns false only when this component is torn down or packetQueue is null.
		if(null != _queuePacket && null != _queueLock && null != packetQueue)
		{
			lock (_queueLock)
			{
				while(0 < _queuePacket.Count)
				{
					packetQueue.Enqueue(_queuePacket.Dequeue());
				}
			}
			
			return true;
		}
		else
		{
			return false;
		}
	}

}	
