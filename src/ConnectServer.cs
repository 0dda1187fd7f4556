/*
 * Keeps one TCP connection from the game client to its server and converts between binary frames
 * and typed calls. The Send methods build each request with the Set helpers and hand it to
 * SendData, which opens the connection on demand. The PacketProc coroutine gathers incoming bytes
 * into a shared buffer and splits them into frames by their 2-byte length header. TCPPacket then
 * decodes each frame with the Get helpers and raises one of the virtual On callbacks. On the main
 * connection every frame is a little-endian length that counts its own two bytes, then a one-byte
 * command code, then fields. SessionKey, taken from the user-data reply, is written at the front
 * of most later requests.
 */
using UnityEngine;
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using Protocol;


/// <summary>
/// A single persistent MonoBehaviour reached through Instance. Replies reach the overrides of
/// whichever ConnectServer object is stored in instance, so a subclass that overrides the On hooks
/// must be the one registered there.
/// </summary>
[Serializable]
public 	class	ConnectServer	: MonoBehaviour
{
	/// <summary>
	/// Static, so every ConnectServer shares one socket. Null means no connection. PacketProc,
	/// SendData, Disconnect and OnApplicationQuit all test it before use.
	/// </summary>
	static Socket		SocketTCP;
	/// <summary>
	/// Controls two things. After a connect exception it selects ConnectLogin instead of Connect as
	/// the reported failure. When SendData has to reconnect, it also sends a SendPause(false) ahead
	/// of the pending packet.
	/// </summary>
	public bool isLogin { get; set; }
	public	string	heroName;

	/// <summary>
	/// Public fields on a MonoBehaviour are serialized, so values set in the inspector replace
	/// these initializers. StartConnect uses addr_live and port_live on every platform except the
	/// iOS branch.
	/// </summary>
	public	string	addr_live	= "203.0.113.10";
	public	int		port_live	= 10000;
	/// <summary>
	/// Private, so it is not serialized. On iOS StartConnect resolves it through DNS and uses the
	/// first address returned.
	/// </summary>
	private	string	addr_ios_live	= "game-server.example";

	public	int		port_ios_live	= 10000;

	/// <summary>
	/// Read only by StartNoticeServer, which opens its own short-lived socket rather than
	/// SocketTCP.
	/// </summary>
	public	string	addr_notice	= "203.0.113.11";
	public	int		port_notice	= 10010;

	public string	addr_test	= "203.0.113.12";
	/// <summary>
	/// Overwritten by StartConnect on each attempt with the port chosen for the platform, so any
	/// value set here only lasts until the next connect.
	/// </summary>
	public int		port		= 10000;

	/// <summary>
	/// Sets the capacity of the receive buffer and of each temporary read array. Frame headers are
	/// read as signed 16-bit values, so the longest frame the reader accepts is 32767 bytes.
	/// </summary>
	static int			PacketBuffer = 65535;
	public static int	ServerVersion = 1590;
	/// <summary>
	/// Accumulates bytes across Unity frames until whole packets are present. Bytes [0, readlen)
	/// are valid, and offset 0 is always the start of a frame because consumed frames are shifted
	/// out.
	/// </summary>
	private byte[]		buffer		= new byte[PacketBuffer];
	int					readlen;
	
	/// <summary>
	/// Empty until SC_USERDATA arrives. Static, so the key survives reconnects and is shared by all
	/// instances.
	/// </summary>
	public static string SessionKey = string.Empty;
	System.Random Rand = new System.Random();

	/// <summary>
	/// Holds Time.time of the last successful connect or the last live ping. SendLive compares
	/// against it.
	/// </summary>
	float				LiveTimer;
	public	float		ConnTimer;

	/// <summary>
	/// Stays zero until the first SC_LIVE_ACK, so before that every SendLive call sends a ping.
	/// </summary>
	int					LiveWaitSeconds;
	/// <summary>
	/// Both notice strings are filled from SC_VERSIONACK before OnGetVersion runs, so an override
	/// can read them inside the callback.
	/// </summary>
	public static string NoticeUrl;
	public static string NoticeLink;

//============= Callback
	public virtual void OnGetVersion(int version) {}
	/// <summary>
	/// Each On method is an empty hook that TCPPacket calls after decoding one reply. A subclass
	/// overrides only the ones it cares about, and any it leaves alone silently drop their data.
	/// </summary>
	public virtual void OnPurchase(string productid, string orderid){}
	public virtual void OnGetUserInfo(S_UserData result) {}
	/// <summary>
	/// The code comes from the single byte after the command byte in SC_ERRORACK, so it is always
	/// in the range 0 to 255.
	/// </summary>
	public virtual void OnServerError(int code){}
	public virtual void OnRequestAvatar(string AvatarId) {}
	public virtual void OnGetAvatar(S_AvatarData result) {}
	public virtual void OnRequestFriend(int index) {}
	public virtual void OnGetFriend(S_FriendData result) {}
	public virtual void OnDeleteFriend(int index) {}
	public virtual void OnGetEquip(S_EquipData result) {}
	public virtual void OnRequestEquipUnum(long unum) {}
	public virtual void OnDeleteEquipUnum(long unum) {}
	public virtual void OnRequestEquip(int index) {}
	public virtual void OnDeleteEquip(int index) {}
	public virtual void OnGetCollectEquip(S_ColEquipData result) {}
	public virtual void OnRequestCollectEquip(string key) {}
	public virtual void OnDeleteCollectEquip(string key) {}
	/// <summary>
	/// The type arrives as one byte in SC_UPDATEACK and is widened to int here.
	/// </summary>
	public virtual void OnUpdateMoney(int type, int value) {}
	public virtual void OnGetOption(S_Option result) {}
	public virtual void OnRequestOption() {}
	public virtual void OnGetBox(S_BoxData result) {}
	public virtual void OnRequestBox(int index) {}
	public virtual void OnDeleteBox(int index) {}

	public virtual void OnGetMailItem(S_MailBox result) {}
	public virtual void OnOpenMailItem(string number) {}


	public virtual void OnGetSpeech(string key) {}
	public virtual void OnGetParty(string key) {}

	public virtual void OnAddEquipUnum(S_EquipData data, string costType, int cost) {}
	public virtual void OnAddEquip(int index) {}
	public virtual void OnUpdateEquipUnum(S_EquipData data, string costType, int cost) {}
	public virtual void OnUpdateEquip(int index) {}

	public virtual void OnAddFriend(int index) {}
	public virtual void OnUpdateFriend(int index) {}

	/// <summary>
	/// Called from two sources. StartConnect passes ServerNotWorkingType values after a failed
	/// connect, and SC_SERVER_NOT_WORKING passes the server's raw type byte.
	/// </summary>
	public virtual void OnServerNotWorking(int type) {}
	
	public virtual void OnDungeonEvent(S_Dungeon result) {}
	public virtual void OnResetDungeonCount(S_Dungeon result) {}
	
	public virtual void OnGameEvent(S_Event result) {}

	public virtual void OnGetRelic(S_Relic result) {}
	public virtual void OnRequestRelic(string relicId) {}
	/// <summary>
	/// TCPPacket picks between add and update from a flag byte. 0 selects add, and any other value
	/// selects update.
	/// </summary>
	public virtual void OnAddAvatar(string AvatarId) {}
	public virtual void OnUpdateAvatar(string AvatarId) {}

	public virtual void OnQueryDirect(string screenName, string query) {}

	public virtual void OnAddRelic(string relidId) {}
	public virtual void OnUpdateRelic(string relidId) {}
	/// <summary>
	/// The result is the raw byte from SC_INPUT_COUPON_RESULT. The first string passed is the
	/// packet's title field, not the code that was entered.
	/// </summary>
	public virtual void OnCouponResult (string couponCode, string reward, byte result) {}
	/// <summary>
	/// Runs after LiveWaitSeconds has already been replaced by the server's value, so SendLive sees
	/// the new interval from then on.
	/// </summary>
	public virtual void OnLiveCallback() {}
	public virtual void OnReservedShutDown(int timer) {}

	public virtual void OnGetAvopt(S_AvoptData result) {}
	public virtual void OnRequestAvopt(int index) {}
	public virtual void OnDeleteAvopt(int index) {}
	public virtual void OnAddAvopt(int index) {}
	public virtual void OnUpdateAvopt(int index) {}

	public virtual void OnGetRefundVip(int refundVip) {}

	public virtual void OnGetJewelInfo(string list) {}

	#region SINGLETONE:ConnectServer
	/// <summary>
	/// Set either by the first Awake or by Instance creating a fallback object.
	/// </summary>
	private	static	ConnectServer				instance;
	/// <summary>
	/// When nothing is registered yet, this creates a GameObject named Client with a plain
	/// ConnectServer. That object's callbacks are all empty. AddComponent runs Awake immediately,
	/// which also stores the new component before it is returned.
	/// </summary>
	public	static	ConnectServer		Instance	{ get { if(instance == null)	{ var Object = new GameObject("Client");	instance = Object.AddComponent<ConnectServer>(); }	return	instance; } }
	/// <summary>
	/// The first component to wake becomes instance, and later ones do not replace it. Every
	/// component still marks its GameObject to survive scene loads.
	/// </summary>
	void	Awake()															{ if(instance == null)	instance = this;	 DontDestroyOnLoad(gameObject);	}
	#endregion

	/// <summary>
	/// Counts replies in the multi-step save chain handled in TCPPacket. Each DELETED reply resets
	/// it to 0, and each ADDSPEECH, REQBOX, REQCOLEQUIP or ADDPARTY reply adds one.
	/// </summary>
	public int updatingCount { get; set; }

	/// <summary>
	/// Makes one blocking request on the calling thread. It connects to the notice endpoint, reads
	/// until one complete frame is present, logs three strings and closes. Connect sits outside any
	/// try, so a refused connection throws to the caller. Every other exit closes the socket before
	/// returning.
	/// </summary>
	public void StartNoticeServer()
	{
		IPAddress target = IPAddress.Parse(addr_notice);
		Socket serverSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
		// With the 10 s timeouts, a silent server makes Receive throw. The catch below leaves
		// nread at 0, so the loop closes the socket and returns.
		serverSocket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReceiveTimeout, 10000);
		serverSocket.SetSocketOption (SocketOptionLevel.Socket, SocketOptionName.SendTimeout, 10000);
		serverSocket.Connect(new IPEndPoint(target, Convert.ToInt32(port_notice)));
		byte[] buffer = new byte[PacketBuffer];
		int readlen = 0;
		while (true)
		{
			{
				byte[] buff = new byte[10000];
				// Limits the read to the free space left in buffer so the BlockCopy below cannot
				// write past its end.
				int count = Math.Min(buff.Length, buffer.Length - readlen);
				int nread = 0;
				try
				{
					nread = serverSocket.Receive(buff, count, SocketFlags.None);
				}
				catch (SocketException)
				{
				}
				if (nread > 0)
				{
					Buffer.BlockCopy(buff, 0, buffer, readlen, nread);
					readlen += nread;
					while (readlen > 2)
					{
						// The header counts its own two bytes, and the 10 s socket timeouts above
						// cap how long each read waits.
						int length = System.BitConverter.ToInt16(buffer, 0);
						// A length under 3 cannot hold even the header and one byte. Lengths of
						// 0x8000 and above read as negative through ToInt16 and are also rejected
						// here.
						if (length < 3 || length > buffer.Length)
						{
							readlen = 0;
							serverSocket.Close();
							return;
						}
						if (readlen >= length)
						{
							// Strings are read from offset 2, right after the header. A notice
							// frame has no command byte, unlike frames on the main connection.
							int index = 2;
							string subURL;
							index = GetString(buff, index, out subURL);
							string versionDisplay;
							index = GetString(buff, index, out versionDisplay);
							string revealDate;
							index = GetString(buff, index, out revealDate);
							Debug.Log(subURL + " : " + versionDisplay + " : " + revealDate);
							serverSocket.Close();
							return;
						}
						else
							break;
					}
				}
				else
				{
					// nread of 0 means the peer closed the connection or the receive above threw
					// and was swallowed. Both cases end the request.
					serverSocket.Close();
					return;
				}
			}
		}
	}

	/// <summary>
	/// Blocks the caller for up to 3 seconds while connecting. The previous socket is torn down
	/// first, so calling this while already connected starts a fresh stream.
	/// </summary>
	public void StartConnect()
	{
		try
		{
				Disconnect();
			IPAddress target;
			// iOS devices use the iOS endpoints, and so does the editor when ClientManager asks
			// for the iOS server. Every other platform uses addr_live and port_live.
			if (Application.platform == RuntimePlatform.IPhonePlayer || (Application.isEditor && ClientManager.Instance._isIOSServer))
			{
				if (PLogger.Instance._isIOSTestServer)
				{
					// A fixed endpoint and port chosen by a PLogger flag. It also overwrites the
					// serialized port field.
					target = IPAddress.Parse("203.0.113.12");
					port = 20010;
				}
				else
				{
					IPHostEntry ipinfo = Dns.GetHostEntry(addr_ios_live);
					// Only the first resolved address is tried. An empty AddressList would throw
					// IndexOutOfRangeException, which the SocketException handler below does not
					// catch.
					target = ipinfo.AddressList[0];
					port = port_ios_live;
				}
			}
			else
			{
				target = IPAddress.Parse(addr_live);
				port = port_live;
			}

			ConnTimer = Time.time;
			int nport = Convert.ToInt32(port);

			// The socket's address family follows the target, so an IPv6 result from DNS gets an
			// IPv6 socket.
			SocketTCP = new Socket(target.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
			SocketTCP.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReceiveTimeout, 10000);
			SocketTCP.SetSocketOption (SocketOptionLevel.Socket, SocketOptionName.SendTimeout, 10000);
			IAsyncResult result = SocketTCP.BeginConnect(target, nport, null, null);
			// BeginConnect plus WaitOne caps the wait at 3000 ms instead of the operating system's
			// connect timeout. WaitOne returns false when that time runs out.
			bool success = result.AsyncWaitHandle.WaitOne(3000, true);
			if (success)
			{
				// EndConnect finishes the attempt and throws SocketException if the server
				// refused. That exception lands in the catch below.
				SocketTCP.EndConnect(result);

				// The reader starts only once the socket is connected. LiveTimer is reset so the
				// next SendLive waits a full interval from now.
				StartCoroutine(PacketProc());
				LiveTimer = Time.time;
			}
			else
			{
				// Timeout path: the attempt is abandoned and reported as a plain Connect failure
				// whatever isLogin holds.
				PLogger.Log("StartConnect failure");
				Disconnect();
				OnServerNotWorking((int)ServerNotWorkingType.Connect);
			}
		}
		catch (SocketException)
		{
			PLogger.Log("StartConnect socketException");
			Disconnect();
			// DNS failures and refused connections arrive here. isLogin decides which failure type
			// the callback receives.
			if(isLogin)
			{
				OnServerNotWorking((int) ServerNotWorkingType.ConnectLogin);
			}
			else
			{
				OnServerNotWorking((int) ServerNotWorkingType.Connect);
			}
		}
	}

	/// <summary>
	/// readlen is cleared unconditionally so a partial frame from the old stream can never prefix
	/// data from a new one. The socket is closed and released only when it reports Connected.
	/// </summary>
	public void Disconnect()
	{
		readlen = 0;
		if (SocketTCP != null && SocketTCP.Connected)
		{
			StopCoroutine(PacketProc());
			SocketTCP.Close();
			SocketTCP = null;
		}
	}

	/// <summary>
	/// Runs as a coroutine on the main thread, once per rendered frame. It calls Receive only when
	/// Available is positive, so the read never blocks the game loop.
	/// </summary>
	IEnumerator PacketProc()
	{
		while(true)
		{
			{
				if (SocketTCP != null && SocketTCP.Available > 0)
				{
					byte[] buff = new byte[PacketBuffer];
					// Three limits apply. The read takes no more than has arrived, no more than
					// the temp array holds, and no more than the free space in buffer.
					int count = Math.Min(SocketTCP.Available, Math.Min(buff.Length, buffer.Length - readlen));
					int nread = SocketTCP.Receive(buff, count, SocketFlags.None);
					if (nread > 0)
					{
						Buffer.BlockCopy(buff, 0, buffer, readlen, nread);
						readlen += nread;
						// A complete frame needs at least 3 bytes (header plus command byte), so
						// at most 2 buffered bytes can never be a full frame.
						while (readlen > 2)
						{
							// Lengths are read as a signed 16-bit value from the first two
							// buffered bytes. For example, 0A 00 means a 10-byte frame: 2 header
							// bytes, 1 command byte and 7 field bytes.
							int length = System.BitConverter.ToInt16(buffer, 0);
							// A bad length means the byte stream can no longer be framed. The
							// connection is dropped instead of guessing where the next frame
							// starts.
							if (length < 3 || length > buffer.Length)
							{
								readlen = 0;
								Disconnect();
								break;
							}
							if (readlen >= length)
							{
								// The whole buffer is passed in, and TCPPacket reads from fixed
								// offsets 2 and 3. That is why each frame must sit at offset 0
								// when it is dispatched.
								TCPPacket(buffer, length-2);
								// A handler that disconnects ends the old stream; Disconnect has already dropped
								// its bytes.
								if (readlen == 0)
									break;

								// Shifts the leftover bytes to the front. With readlen 10 and a
								// 6-byte frame, 4 bytes move from offset 6 to offset 0, and the
								// loop then checks whether they form another whole frame.
								readlen -= length;
								Buffer.BlockCopy(buffer, length, buffer, 0, readlen);
							}
							else
								break;
						}
					}
				}
			}

			yield	return	null;
		}
	}

	/// <summary>
	/// Returns the value in little-endian order. For example, 0x01020304 becomes 04 03 02 01.
	/// </summary>
	public byte[] GetBytes(uint value)
	{
		return	new byte[4] {
			(byte)(value & 0xFF ),
			(byte)(value >>  8  & 0xFF ),
			(byte)(value >> 16  & 0xFF ),
			(byte)(value >> 24 & 0xFF )
		};
	}
	/// <summary>
	/// Little-endian, the same layout SetLong writes in place.
	/// </summary>
	public static byte[] LongToByte(long val)
	{
		byte[] convert = new byte[8];
		convert[7] = (byte)(val >> 56);
		convert[6] = (byte)(val >> 48);
		convert[5] = (byte)(val >> 40);
		convert[4] = (byte)(val >> 32);
		convert[3] = (byte)(val >> 24);
		convert[2] = (byte)(val >> 16);
		convert[1] = (byte)(val >> 8);
		convert[0] = (byte)(val);
		return convert;
	}
	/// <summary>
	/// The top mask is a long literal, so val is widened before masking. The result still matches
	/// SetInteger, with 0x01020304 giving 04 03 02 01.
	/// </summary>
	public byte[] IntToByte(int val)
	{
		byte[] convert = new byte[4];
		convert[3] = (byte)((val & 0xff000000L) >> 24);
		convert[2] = (byte)((val & 0xff0000) >> 16);
		convert[1] = (byte)((val & 0xff00) >> 8);
		convert[0] = (byte)(val & 0xff);
		return convert;
	}
	
	/// <summary>
	/// Keeps only the low 16 bits in little-endian order. For example, 70000 (0x11170) becomes 70
	/// 11. Every Send method uses this for its frame header.
	/// </summary>
	public byte[] ShortToByte(int val)
	{
		byte[] convert = new byte[2];
		convert[1] = (byte)((val & 0xff00) >> 8);
		convert[0] = (byte)(val & 0xff);
		return convert;
	}
	
	
	/// <summary>
	/// The Set helpers write at index and return the number of bytes written. Callers therefore do
	/// index += Set...(). The Get helpers below return the next index instead.
	/// </summary>
	public int SetBool(byte[] buff, int index, bool value)
	{
		buff[index] = (byte)(value ? 1 : 0);
		return 1;
	}
	public int SetChar(byte[] buff, int index, int value)
	{
		buff[index] = (byte)(value);
		return 1;
	}
	/// <summary>
	/// Writes the low two bytes little-endian. For example, 300 becomes 2C 01.
	/// </summary>
	public int SetShort(byte[] buff, int index, int value)
	{
		buff[index+1] = (byte)(value >> 8);
		buff[index+0] = (byte)(value );
		return 2;
	}
	/// <summary>
	/// Always little-endian because the shifts are explicit, whatever the host byte order.
	/// </summary>
	public int SetInteger(byte[] buff, int index, int value)
	{
		buff[index+3] = (byte)(value >> 24);
		buff[index+2] = (byte)(value >> 16);
		buff[index+1] = (byte)(value >> 8);
		buff[index+0] = (byte)(value);
		return 4;
	}
	/// <summary>
	/// Unlike the integer writers, this one uses BitConverter, so the bytes come out in the host's
	/// order. That is little-endian on little-endian machines.
	/// </summary>
	public int SetFloat(byte[] buff, int index, float value)
	{
		Byte[] convert = System.BitConverter.GetBytes(value);
		Buffer.BlockCopy(convert, 0, buff, index, 4);
		return 4;
	}
	/// <summary>
	/// Eight bytes, least significant first, matching what GetLong reads back on a little-endian
	/// host.
	/// </summary>
	public int SetLong(byte[] buff, int index, long value)
	{
		buff[index+7] = (byte)(value >> 56);
		buff[index+6] = (byte)(value >> 48);
		buff[index+5] = (byte)(value >> 40);
		buff[index+4] = (byte)(value >> 32);
		buff[index+3] = (byte)(value >> 24);
		buff[index+2] = (byte)(value >> 16);
		buff[index+1] = (byte)(value >> 8);
		buff[index+0] = (byte)(value);
		return 8;
	}
	/// <summary>
	/// Writes a 2-byte count of UTF-8 bytes, then the bytes, and returns count + 2. For example,
	/// "abc" becomes 03 00 61 62 63 and returns 5. The count is in bytes rather than characters, so
	/// "é" costs 2. A null text makes GetBytes throw.
	/// </summary>
	public int SetString(byte[] buff, int index, string text)
	{
		Buffer.BlockCopy(ShortToByte((System.Text.Encoding.UTF8.GetBytes(text)).Length), 0, buff, index, 2);
		Buffer.BlockCopy(System.Text.Encoding.UTF8.GetBytes(text), 0, buff, index+2, (System.Text.Encoding.UTF8.GetBytes(text)).Length);
		return	System.Text.Encoding.UTF8.GetBytes(text).Length + 2;
	}
	/// <summary>
	/// Any non-zero byte reads as true. Like every Get helper, this returns the index just past the
	/// value, not a byte count.
	/// </summary>
	public int GetBool(byte[] buffer, int index, out bool value)
	{
		value = buffer[index] == 0 ? false : true;
		return index+1;
	}
	public int GetChar(byte[] buffer, int index, out byte value)
	{
		value = buffer[index];
		return index+1;
	}
	/// <summary>
	/// BitConverter reads in host byte order. This mirrors the explicit little-endian writers only
	/// on little-endian hosts.
	/// </summary>
	public int GetShort(byte[] buffer, int index, out short value)
	{
		value = System.BitConverter.ToInt16(buffer, index);
		return index+2;
	}
	public int GetInteger(byte[] buffer, int index, out int value)
	{
		value = System.BitConverter.ToInt32(buffer, index);
		return index+4;
	}
	public int GetFloat(byte[] buffer, int index, out float value)
	{
		value = System.BitConverter.ToSingle(buffer, index);
		return index+4;
	}
	public int GetLong(byte[] buffer, int index, out long value)
	{
		value = System.BitConverter.ToInt64(buffer, index);
		return index+8;
	}
	/// <summary>
	/// Reads a 2-byte length and that many UTF-8 bytes, then returns the index past them. For
	/// example, at index 5 with length 3 the text is bytes 7 to 9 and the method returns 10.
	/// </summary>
	public int GetString(byte[] buffer, int index, out string text)
	{
		short length;
		GetShort(buffer, index, out length);
		// A negative length, or one that runs past the end of the array, throws. The exception
		// propagates out of TCPPacket into whichever caller is decoding.
		if (length < 0 || index + 2 + length > buffer.Length)
			throw new ArgumentOutOfRangeException("length");
		text = System.Text.Encoding.UTF8.GetString(buffer, index+2, length);
		return index + length + 2;
	}

	/// <summary>
	/// Decodes one frame that starts at offset 0 of buff. The command byte is at offset 2 and
	/// fields begin at 3. Each branch must read fields in exactly the order the server wrote them,
	/// because no field carries its own position.
	/// </summary>
	public void TCPPacket(byte[] buff, int length)
	{
		int index = 2;
		byte cmd = buff[index++];
		if(PLogger.Instance._isLogNetwork)
		{
			PLogger.LogO(string.Format("<<<<< packet: {0}", (ServerPacket)cmd));
		}

		// Ping replies are consumed and otherwise ignored.
		if (cmd == (byte) ServerPacket.SC_PING)
		{
		}
		else if (cmd == (byte) ServerPacket.SC_COMMAND)
		{
			string command;
			index = GetString(buff, index, out command);
			// Command replies are colon-separated text. token[0] selects the action, and later
			// tokens are its arguments, read by position.
			string[] token = command.Split(':');
			PersistData persist = PersistData.GetInstance();
			string temp = string.Empty;
			// Builds a space-joined copy that is used only for the log line below.
			foreach (string item in token)
				temp = temp + item + " ";
			if(PLogger.Instance._isLogNetwork)
			{
				PLogger.Log(string.Format("received S_COMMAND {0}", temp));
			}

			// These verbs are accepted and dropped, so they do not fall through to later
			// comparisons.
			if (token[0].Equals("NO_GD"))
			{
			}
			else if (token[0].Equals("HAS_GUILD"))
			{
			}
			else if (token[0].Equals("CANUSE_GD_NAME"))
			{
			}
			else if (token[0].Equals("EXIST_GD_NAME"))
			{
			}
			else if (token[0].Equals("CREATE_GD"))
			{
			}
			else if (token[0].Equals("MY_GD"))
			{
			}
			else if (token[0].Equals("CHAT"))
			{
			}
			else if (token[0].Equals("NEWUSER"))
			{
				// While a load of all info is in progress, NEWUSER means the account does not
				// exist. Both progress flags are cleared and a message is shown if the main scene
				// exists.
				if (ClientManager.Instance._isLoadingAllInfo)
				{
					ClientManager.Instance._isLoadingAllInfo = false;
					ClientManager.Instance._isConnecting = false;
					MainScene scene	= (MainScene)	GameData.GetInstance().GetMainSceneComponent();
					if(scene != null)
					{
						scene.obj_connecting.SetActive(false);
						scene.cLineMsg.SetMsg(GameData.GetInstance().GetTxt("TXT_NOT_EXIST_ACCOUNT"), 1f, 0f);
					}
				}
				else
				{
					Debug.Log("발급 받은 아이디는 " + token[1] + " 입니다.");
					// Outside that load, token[1] is the newly issued id, and it is passed on to
					// build the local profile.
					ClientManager.Instance.GenerateMyInfo(token[1]);
				}
			}
			else if (token[0].Equals("PURCHASE"))
			{
				if(PLogger.Instance._isLogNetwork)
				{
					PLogger.Log("결제에 성공한 아이템은 " + token[1] + " 입니다.");
				}
				// Closes the purchase web view first, then credits the product in token[1] through
				// the shop popup, passing a fixed market tag.
				AndroidBilling.Instance.CloseWebview();
				MainScene oScene = (MainScene) GameData.GetInstance().GetMainSceneComponent();
				if(oScene != null)
					oScene.cPopShop.CallbackSupply(token[1], "google");
			}
			else if (token[0].Equals("PURCHASEFAILED"))
			{
				if(PLogger.Instance._isLogNetwork)
				{
					PLogger.Log("결제 내역이 없습니다.");
				}
			}
			else if (token[0].Equals("REMAINSTONE") ||
			         token[0].Equals("CHECKSTONE") ||
			         token[0].Equals("GETSTONE") ||
			         token[0].Equals("HAVENOT") ||
			         token[0].Equals("EMPTY"))
			{
				// token[1] must be present. token[2] is optional and becomes an empty string when
				// the reply has only two tokens.
				ClientManager.Instance.CallbackMonth(token[0], token[1], token.Length > 2 ? token[2] : string.Empty);
			}
			else if (token[0].Equals("DELETED"))
			{
				// Each DELETED reply in continuous mode resets updatingCount before uploading that
				// category again. The ADD or REQ replies for the new uploads then count up from 0.
				if (token.Length > 1)
				{
					if (token[1].Equals("speech"))
					{
						if (PLogger.Instance._isContinuous)
						{
							updatingCount = 0;
							ClientManager.Instance.UpdateSpeechCollection();
						}
					}
					else if (token[1].Equals("equipitem"))
					{
						if (PLogger.Instance._isContinuous)
						{
							updatingCount = 0;
							ClientManager.Instance.UpdateEquip();
						}
					}
					else if (token[1].Equals("friends"))
					{
						if (PLogger.Instance._isContinuous)
						{
							updatingCount = 0;
							ClientManager.Instance.UpdateFriend();
						}
					}
					else if (token[1].Equals("boxdata"))
					{
						if (PLogger.Instance._isContinuous)
						{
							updatingCount = 0;
							ClientManager.Instance.UpdateBox();
						}
					}
					else if (token[1].Equals("collectequip"))
					{
						if (PLogger.Instance._isContinuous)
						{
							updatingCount = 0;
							ClientManager.Instance.UpdateCollectionEquip();
						}
					}
					else if (token[1].Equals("party"))
					{
						if (PLogger.Instance._isContinuous)
						{
							updatingCount = 0;
							ClientManager.Instance.UpdateCollectionFriend();
						}
					}
				}
			}
			else if (token[0].Equals("MYINFO"))
			{
				// Finishing a full save moves on to the option upload in continuous mode. Any
				// other MYINFO reply just refreshes the user data.
				if (ClientManager.Instance._isSavingAllInfo)
				{
					ClientManager.Instance._isSavingAllInfo = false;
					if(PLogger.Instance._isContinuous)
					{
						ClientManager.Instance.UpdateOption();
					}
				}
				else
				{
					SendGetUserInfo(persist.googleId);
				}
			}
			else if (token[0].Equals("REQOPTION"))
			{
				// The option reply starts the next stage of the chain by asking the server to
				// delete the speech records.
				if(PLogger.Instance._isContinuous)
				{
					ClientManager.Instance.SendCommand(persist.googleId, "DELETE:speech");
				}
			}
			else if (token[0].Equals("ADDSPEECH"))
			{
				if(PLogger.Instance._isContinuous)
				{
					// Counts one reply per uploaded entry. With 3 entries in speechClearList, the
					// third ADDSPEECH makes the count 3 and triggers DELETE:equipitem. The
					// equality test fires once, so extra replies do not repeat it.
					updatingCount++;
					if(updatingCount == persist.speechClearList.Count)
					{
						ClientManager.Instance.SendCommand(persist.googleId, "DELETE:equipitem");
					}
				}
			}
			else if (token[0].Equals("REQBOX"))
			{
				if(PLogger.Instance._isContinuous)
				{
					// Same pattern for boxes. Once replies match obtainedBoxList.Count, the chain
					// moves on to collection equipment.
					updatingCount++;
					if(updatingCount == persist.obtainedBoxList.Count)
					{
						ClientManager.Instance.SendCommand(persist.googleId, "DELETE:collectequip");
					}
				}
			}
			else if (token[0].Equals("REQCOLEQUIP"))
			{
				if(PLogger.Instance._isContinuous)
				{
					// Once replies match collectEquipDataList.Count, the party records are deleted
					// next.
					updatingCount++;
					if(updatingCount == persist.collectEquipDataList.Count)
					{
						ClientManager.Instance.SendCommand(persist.googleId, "DELETE:party");
					}
				}
			}
			else if (token[0].Equals("ADDPARTY"))
			{
				if(PLogger.Instance._isContinuous)
				{
					// Last step of the chain. When replies match collectFriendDataList.Count, the
					// save popup is told the save is complete.
					updatingCount++;
					if (updatingCount == persist.collectFriendDataList.Count)
					{
						MainScene oScene = (MainScene) GameData.GetInstance().GetMainSceneComponent();
						if(oScene != null)
						{
							oScene.cPopSave.CallBackCompletedSave();
						}
					}
				}
			}
		}
		else if(cmd == (byte) ServerPacket.SC_USERDATA)
		{
			S_UserData temp = new S_UserData();
			// The session key is the first field, stored straight into the static field. Every
			// later request that carries SessionKey depends on this reply.
			index = GetString(buff,	index, out SessionKey);
			if(PLogger.Instance._isLogNetwork)
			{
				PLogger.LogR("SessionKey received");
			}
			// The remaining fields follow in fixed wire order. Inserting or reordering a read
			// shifts every field after it.
			index = GetString(buff,	index, out temp.heroName);
			index = GetInteger(buff,	index, out temp.intro);
			index = GetInteger(buff,	index, out temp.curStageNo);
			index = GetInteger(buff,	index, out temp.timeAmpliLevel);
			index = GetChar(buff,	index, out temp.goblinHunter);
			index = GetChar(buff,	index, out temp.autoPosion);
			index = GetInteger(buff,	index, out temp.curMagicType);
			index = GetInteger(buff,	index, out temp.rebirthNum);
			index = GetInteger(buff,	index, out temp.magicKey);
			index = GetInteger(buff,	index, out temp.freeBox);
			index = GetInteger(buff,	index, out temp.ticket);
			index = GetLong(buff,	index, out temp.gold);
			index = GetInteger(buff,	index, out temp.stone);
			index = GetInteger(buff,	index, out temp.key);
			index = GetInteger(buff,	index, out temp.posion);
			index = GetInteger(buff,	index, out temp.soul);
			index = GetLong(buff,	index, out temp.killNum);
			index = GetLong(buff,	index, out temp.playTime);
			index = GetInteger(buff,	index, out temp.ether);		
			index = GetInteger(buff,	index, out temp.blueStone);	
			index = GetInteger(buff,	index, out temp.orangeStone);
			index = GetInteger(buff,	index, out temp.purpleStone);
			index = GetInteger(buff,	index, out temp.awStone);
			index = GetInteger(buff,	index, out temp.level);
			index = GetInteger(buff,	index, out temp.maxLevel);
			index = GetLong(buff,		index, out temp.exp);
			index = GetInteger(buff,	index, out temp.vipPoint);
			index = GetInteger(buff,	index, out temp.devilCoin);
			index = GetInteger(buff,	index, out temp.advLevel);
			index = GetLong(buff,		index, out temp.advExp);
			index = GetInteger(buff,	index, out temp.relicTotalLevel);
			index = GetInteger(buff,	index, out temp.cntDivinBox);
			index = GetString(buff,		index, out temp.version);
			index = GetInteger(buff,	index, out temp.curStageTier);
			index = GetInteger(buff,	index, out temp.openStageTier);
			index = GetLong(buff,		index, out temp.shard);
			index = GetInteger(buff, 	index, out temp.hellDust);
			index = GetLong(buff, 	index, out temp.mat1);
			index = GetInteger(buff, 	index, out temp.mat2);
			index = GetInteger(buff, 	index, out temp.vipUsePoint);
			index = GetInteger(buff, 	index, out temp.rewardVip);
			index = GetInteger(buff, 	index, out temp.mat3);
			index = GetInteger(buff, 	index, out temp.mat4);
			index = GetInteger(buff, 	index, out temp.mat5);
			index = GetInteger(buff, 	index, out temp.mat6);
			index = GetInteger(buff, 	index, out temp.mat7);
			index = GetInteger(buff, 	index, out temp.mat8);
			index = GetInteger(buff, 	index, out temp.mat9);
			index = GetInteger(buff, 	index, out temp.mat10);

			OnGetUserInfo(temp);
		}
		else if(cmd == (byte) ServerPacket.SC_FRENDACK)
		{
			S_FriendData temp = new S_FriendData();
			// The friend index is two bytes on the wire here, read as a short.
			index = GetShort(	buff,	index, out temp.Index);
			index = GetString(	buff,	index, out temp.UnitId);
			index = GetString(	buff,	index, out temp.Name);
			index = GetLong(	buff,	index, out temp.HealthPoint);
			index = GetLong(	buff,	index, out temp.MaxHealthPoint);
			index = GetLong(	buff,	index, out temp.AttackPoint);
			index = GetLong(	buff,	index, out temp.DefensePoint);
			index = GetFloat(	buff,	index, out temp.AttackSpeed);
			index = GetFloat(	buff,	index, out temp.MoveSpeed);
			index = GetFloat(	buff,	index, out temp.AttackDelay);
			index = GetFloat(	buff,	index, out temp.CriticalRate);
			index = GetInteger(	buff,	index, out temp.CriticalPoint);
			index = GetFloat(	buff,	index, out temp.AvoidRate);
			index = GetInteger(	buff,	index, out temp.MaxLevel);
			index = GetInteger(	buff,	index, out temp.Level);
			index = GetInteger(	buff,	index, out temp.Grade);
			index = GetInteger(	buff,	index, out temp.EquipedIdx);
			index = GetInteger(	buff,	index, out temp.SlotIdx);
			index = GetBool(	buff,	index, out temp.IsLock);
			index = GetInteger(	buff,	index, out temp.Rank);

			OnGetFriend(temp);
		}
		else if(cmd == (byte) ServerPacket.SC_REQFRIENDACK)
		{
			int nIdx;
			// Request and delete acknowledgements carry a 4-byte index and nothing else.
			index = GetInteger(buff,	index, out nIdx);
			OnRequestFriend(nIdx);
		}
		else if(cmd == (byte) ServerPacket.SC_DELFRIENDACK)
		{
			int nIdx;
			index = GetInteger(buff,	index, out nIdx);
			OnDeleteFriend(nIdx);
		}
		else if(cmd == (byte) ServerPacket.SC_QUERYDIRECTACK)
		{
			string scr;
			string query;
			index = GetString(buff, index, out scr);
			index = GetString(buff, index, out query);
			OnQueryDirect(scr, query);
		}
		else if(cmd == (byte) ServerPacket.SC_RELICACK)
		{
			S_Relic temp = new S_Relic();
			index = GetString(	buff,	index, out temp.relicId);
			index = GetInteger(	buff,	index, out temp.relicLv);
			index = GetString(	buff,	index, out temp.relicVal);

			OnGetRelic(temp);
		}
		else if(cmd == (byte) ServerPacket.SC_REQRELICACK)
		{
			string relicId;
			index = GetString(buff,	index, out relicId);
			OnRequestRelic(relicId);
		}
		else if(cmd == (byte) ServerPacket.SC_EQUIPACK)
		{
			S_EquipData temp = new S_EquipData();
			index = GetShort(	buff,	index, out temp.index);
			index = GetString(	buff,	index, out temp.EquipId);
			index = GetString(	buff,	index, out temp.Name);
			index = GetInteger(	buff,	index, out temp.Grade);
			index = GetInteger(	buff,	index, out temp.Level);
			index = GetInteger(	buff,	index, out temp.DropLevel);
			index = GetFloat(	buff,	index, out temp.AttackSpeed);
			index = GetFloat(	buff,	index, out temp.AttackDelay);
			index = GetInteger(	buff,	index, out temp.AttackPoint);
			index = GetInteger(	buff,	index, out temp.DefensePoint);
			index = GetInteger(	buff,	index, out temp.HealthPoint);
			index = GetInteger(	buff,	index, out temp.Type);
			index = GetInteger(	buff,	index, out temp.PairType);
			index = GetString(	buff,	index, out temp.EquipSetId);
			index = GetInteger(	buff,	index, out temp.EquipedIdx);
			// Reading into temp.OptionIdx[i] requires S_EquipData to create these arrays already
			// sized, with at least five elements, because index 4 is filled further down.
			index = GetInteger(	buff,	index, out temp.OptionIdx[0]);
			index = GetInteger(	buff,	index, out temp.OptionIdx[1]);
			index = GetInteger(	buff,	index, out temp.OptionIdx[2]);
			index = GetInteger(	buff,	index, out temp.OptionIdx[3]);
			index = GetFloat(	buff,	index, out temp.OptionValue[0]);
			index = GetFloat(	buff,	index, out temp.OptionValue[1]);
			index = GetFloat(	buff,	index, out temp.OptionValue[2]);
			index = GetFloat(	buff,	index, out temp.OptionValue[3]);
			index = GetInteger(	buff,	index, out temp.InitValue);
			index = GetBool(	buff,	index, out temp.IsLock);
			index = GetInteger(	buff,	index, out temp.fallPoint);

			// These trailing fields follow fallPoint, and their order has to match the server's
			// layout.
			index = GetString(buff,		index, out temp.jewel);
			index = GetInteger(buff,	index, out temp.enhancePoint);
			index = GetInteger(buff,	index, out temp.OptionIdx[4]);
			index = GetFloat(buff,	index, out temp.OptionValue[4]);
			index = GetString(buff,		index, out temp.OptionTrans);
			OnGetEquip(temp);
		}
		else if(cmd == (byte) ServerPacket.SC_REQEQUIPACK)
		{
			int nIdx;
			index = GetInteger(buff,	index, out nIdx);
			OnRequestEquip(nIdx);
		}
		else if (cmd == (byte) ServerPacket.SC_COLEQUIPACK)
		{
			S_ColEquipData temp = new S_ColEquipData();
			index = GetString(	buff,	index, out temp.indexKey);
			index = GetString(	buff,	index, out temp.collected);
			index = GetInteger(	buff,	index, out temp.reward);
			OnGetCollectEquip(temp);
		}
		else if(cmd == (byte) ServerPacket.SC_REQCOLEQUIPACK)
		{
			string indexKey;
			index = GetString(buff,	index, out indexKey);
			OnRequestCollectEquip(indexKey);
		}
		else if(cmd == (byte) ServerPacket.SC_DELCOLEQUIPACK)
		{
			string indexKey;
			index = GetString(buff,	index, out indexKey);
			OnDeleteCollectEquip(indexKey);
		}
		else if(cmd == (byte) ServerPacket.SC_BOXDATAACK)
		{
			S_BoxData temp = new S_BoxData();
			// Skips two bytes before rewardID that are not kept in S_BoxData.
			index += 2;
			index = GetString(	buff,	index, out temp.rewardID);
			index = GetString(	buff,	index, out temp.EquipIndex);
			index = GetString(	buff,	index, out temp.EquipOptionIndex);
			index = GetChar(	buff,	index, out temp.isEquiReforged);
			index = GetString(	buff,	index, out temp.FriendIndex);
			index = GetString(	buff,	index, out temp.moneyType);
			index = GetInteger(	buff,	index, out temp.moneyCount);

			OnGetBox(temp);
		}
		else if(cmd == (byte) ServerPacket.SC_REQBOXACK)
		{
			int nIdx;
			index = GetInteger(buff,	index, out nIdx);
			OnRequestBox(nIdx);
		}
		else if(cmd == (byte) ServerPacket.SC_DELBOXACK)
		{
			int nIdx;
			index = GetInteger(buff,	index, out nIdx);
			OnDeleteBox(nIdx);
		}
		else if(cmd == (byte) ServerPacket.SC_REQAVATARACK)
		{
			string AvatarId;
			index = GetString(buff,	index, out AvatarId);
			OnRequestAvatar(AvatarId);
		}
		else if(cmd == (byte) ServerPacket.SC_AVATARACK)
		{
			S_AvatarData temp = new S_AvatarData();
			index = GetString(	buff,	index, out temp.AvatarId);
			index = GetString(	buff,	index, out temp.Name);
			index = GetInteger(	buff,	index, out temp.Grade);
			index = GetInteger(	buff,	index, out temp.PieceNum);
			index = GetInteger(	buff,	index, out temp.Type);
			index = GetInteger(	buff,	index, out temp.PairType);
			index = GetInteger(	buff,	index, out temp.EquipedIdx);
			// The avatar layout fills only the first four option slots.
			index = GetInteger(	buff,	index, out temp.OptionIdx[0]);
			index = GetInteger(	buff,	index, out temp.OptionIdx[1]);
			index = GetInteger(	buff,	index, out temp.OptionIdx[2]);
			index = GetInteger(	buff,	index, out temp.OptionIdx[3]);
			index = GetFloat(	buff,	index, out temp.OptionValue[0]);
			index = GetFloat(	buff,	index, out temp.OptionValue[1]);
			index = GetFloat(	buff,	index, out temp.OptionValue[2]);
			index = GetFloat(	buff,	index, out temp.OptionValue[3]);

			OnGetAvatar(temp);
		}
		else if(cmd == (byte) ServerPacket.SC_VERSIONACK)
		{
			int nVersion;
			index = GetInteger(	buff,	index, out nVersion);
			// Both notice strings are stored in statics before the callback, so they remain
			// available after it returns.
			index = GetString(	buff,	index, out NoticeUrl);
			index = GetString(	buff,	index, out NoticeLink);
			OnGetVersion(nVersion);
		}
		else if (cmd == (byte)ServerPacket.SC_PURCHASEACK)
		{
			string productid;
			string orderid;
			index = GetString(	buff,	index, out productid);
			index = GetString(	buff,	index, out orderid);
			OnPurchase(productid, orderid);
		}
		else if(cmd == (byte) ServerPacket.SC_UPDATEACK)
		{
			int nValue;
			byte bType;
			// A one-byte type, then a 4-byte value.
			index = GetChar(	buff,	index, out bType);
			index = GetInteger(	buff,	index, out nValue);
			OnUpdateMoney(bType, nValue);
		}
		else if(cmd == (byte) ServerPacket.SC_REFUNDVIPACK)
		{
			int nValue;
			index = GetInteger(	buff,	index, out nValue);
			OnGetRefundVip(nValue);
		}
		else if(cmd == (byte) ServerPacket.SC_JEWELACK)
		{
			string jiewelInfoList;
			index = GetString(	buff,	index, out jiewelInfoList);
			OnGetJewelInfo(jiewelInfoList);
		}
		else if(cmd == (byte) ServerPacket.SC_OPTIONACK)
		{
			S_Option temp = new S_Option();
			index = GetInteger(	buff,	index, out temp.curEquipSlotIdx);
			index = GetInteger(	buff,	index, out temp.openEquipInvenNum);
			index = GetInteger(	buff,	index, out temp.openBoxInvenNum);
			index = GetBool(	buff,	index, out temp.isEffectMode);
			index = GetBool(	buff,	index, out temp.isBurnInMode);
			index = GetInteger(	buff,	index, out temp.openAnotherWorldNo);
			index = GetBool(	buff,	index, out temp.isBossKingClear);
			index = GetString(	buff,	index, out temp.openPartySlot);
			index = GetString(	buff,	index, out temp.buffTime);
			index = GetFloat(	buff,	index, out temp.ampliTime);
			index = GetInteger(	buff,	index, out temp.openFriendInvenNum);
			index = GetInteger(	buff,	index, out temp.curFriendSlotIdx);
			index = GetString(	buff,	index, out temp.heroSkillList);
			index = GetInteger(	buff,	index, out temp.dieCount);
			index = GetString(	buff,	index, out temp.potionTime);
			index = GetString(	buff,	index, out temp.relicList);
			index = GetInteger(	buff,	index, out temp.cntTicketUsed);
			index = GetInteger(	buff,	index, out temp.cntCounter);
			index = GetInteger(	buff,	index, out temp.maxStage);
			index = GetInteger(	buff,	index, out temp.cntBossKilled);
			index = GetLong(	buff,	index, out temp.cntKeyUsed);
			OnGetOption(temp);
		}
		else if(cmd == (byte) ServerPacket.SC_MAILITEM)
		{
			S_MailBox temp = new S_MailBox();
			index = GetString(	buff,	index, out temp.number);
			index = GetString(	buff,	index, out temp.title);
			index = GetString(	buff,	index, out temp.content);
			index = GetString(	buff,	index, out temp.itemType);
			index = GetInteger(	buff,	index, out temp.amount);
			index = GetString(	buff,	index, out temp.date);
			
			OnGetMailItem(temp);
		}
		else if(cmd == (byte) ServerPacket.SC_OPENMAIL)
		{
			string number;
			index = GetString(buff,	index, out number);
			
			OnOpenMailItem(number);
		}
		else if(cmd == (byte) ServerPacket.SC_REQOPTIONACK)
		{
			OnRequestOption();
		}
		else if(cmd == (byte) ServerPacket.SC_ERRORACK)
		{
			// The error code is the raw byte right after the command byte, read without a helper.
			int nCode = buff[index++];
			OnServerError(nCode);
		}
		else if(cmd == (byte) ServerPacket.SC_SPEECHACK)
		{
			string key;
			index = GetString(buff,	index, out key);
			OnGetSpeech(key);
		}
		else if(cmd == (byte) ServerPacket.SC_PARTYACK)
		{
			string key;
			index = GetString(buff,	index, out key);
			OnGetParty(key);
		}
		else if(cmd == (byte) ServerPacket.SC_NEWRELICACK)
		{
			byte bnew;
			string data;
			index = GetChar(buff, index, out bnew);
			index = GetString(buff,	index, out data);
			// Relic, avatar, equipment, friend and avopt announcements share this form: a flag
			// byte, then an identifier. 0 means newly added, and anything else means updated.
			if (bnew == 0)
				OnAddRelic(data);
			else
				OnUpdateRelic(data);
		}
		else if(cmd == (byte) ServerPacket.SC_NEWAVATARACK)
		{
			byte bnew;
			string data;
			index = GetChar(buff, index, out bnew);
			index = GetString(buff,	index, out data);
			if (bnew == 0)
				OnAddAvatar(data);
			else
				OnUpdateAvatar(data);
		}
		else if(cmd == (byte) ServerPacket.SC_NEWEQUIPACK)
		{
			int					nIdx;
			byte	bnew;
			index = GetChar(buff, index, out bnew);
			index = GetInteger(buff,	index, out nIdx);
			if (bnew == 0)
				OnAddEquip(nIdx);
			else
				OnUpdateEquip(nIdx);
		}
		else if(cmd == (byte) ServerPacket.SC_NEWFRIENDACK)
		{
			int					nIdx;
			byte	bnew;
			index = GetChar(buff, index, out bnew);
			index = GetInteger(buff,	index, out nIdx);
			if (bnew == 0)
				OnAddFriend(nIdx);
			else
				OnUpdateFriend(nIdx);
		}
		else if(cmd == (byte) ServerPacket.SC_DUNGEON_COUNT_ACK)
		{
			S_Dungeon temp = new S_Dungeon();
			// The reset-count reply reuses S_Dungeon with its own field order. Fields it does not
			// read, such as remainSec, keep their default values.
			index = GetString(buff, index, out temp.dungeonName);
			index = GetInteger(buff, index, out temp.resetCount);
			index = GetInteger(buff, index, out temp.maxReset);
			index = GetInteger(buff, index, out temp.enterCount);
			OnResetDungeonCount(temp);
		}
		else if(cmd == (byte) ServerPacket.SC_DUNGEONACK)
		{
			S_Dungeon temp = new S_Dungeon();
			// The full dungeon reply reads seven fields in a different order from the reset-count
			// reply, ending with the isEnter flag.
			index = GetString(buff, index, out temp.dungeonName);
			index = GetInteger(buff, index, out temp.remainSec);
			index = GetInteger(buff, index, out temp.maxCount);
			index = GetInteger(buff, index, out temp.enterCount);
			index = GetInteger(buff, index, out temp.maxReset);
			index = GetInteger(buff, index, out temp.resetCount);
			index = GetBool(buff, index, out temp.isEnter);

			OnDungeonEvent(temp);
		}
		else if(cmd == (byte) ServerPacket.SC_EVENTACK)
		{
			S_Event temp = new S_Event();
			index = GetInteger(buff, index, out temp.eventType);
			index = GetString(buff, index, out temp.title);
			index = GetInteger(buff, index, out temp.remainSeconds);
			OnGameEvent(temp);
		}
		else if(cmd == (byte) ServerPacket.SC_INPUT_COUPON_RESULT)
		{
			string title;
			string reward;
			byte bCheck;

			index = GetString(buff, index, out title);
			index = GetString(buff, index, out reward);
			index = GetChar(buff, index, out bCheck);

			OnCouponResult(title, reward, bCheck);
		}
		else if(cmd == (byte) ServerPacket.SC_SERVER_NOT_WORKING)
		{
			byte bType;
			index = GetChar(buff, index, out bType);
			OnServerNotWorking(bType);
		}
		else if(cmd == (byte)ServerPacket.SC_LIVE_ACK)
		{
			// The server sets the minimum number of seconds between live pings. SendLive uses this
			// value from then on.
			index = GetInteger(buff, index, out LiveWaitSeconds);
			OnLiveCallback();
		}
		else if(cmd == (byte)ServerPacket.SC_RESERVED_SHUT_DOWN)
		{
			int time;
			index = GetInteger(buff, index, out time);
			OnReservedShutDown(time);
		}
		else if(cmd == (byte) ServerPacket.SC_AVOPTACK)
		{
			S_AvoptData temp = new S_AvoptData();
			// Like the friend reply, the index arrives as 2 bytes, while the acknowledgements
			// below use 4-byte indices.
			index = GetShort(	buff,	index, out temp.Index);
			index = GetInteger(	buff,	index, out temp.Type);
			index = GetInteger(	buff,	index, out temp.OptionIdx[0]);
			index = GetInteger(	buff,	index, out temp.OptionIdx[1]);
			index = GetInteger(	buff,	index, out temp.OptionIdx[2]);
			index = GetInteger(	buff,	index, out temp.OptionIdx[3]);
			index = GetFloat(	buff,	index, out temp.OptionValue[0]);
			index = GetFloat(	buff,	index, out temp.OptionValue[1]);
			index = GetFloat(	buff,	index, out temp.OptionValue[2]);
			index = GetFloat(	buff,	index, out temp.OptionValue[3]);
			OnGetAvopt(temp);
		}
		else if(cmd == (byte) ServerPacket.SC_REQAVOPTACK)
		{
			int nIdx;
			index = GetInteger(buff,	index, out nIdx);
			OnRequestAvopt(nIdx);
		}
		else if(cmd == (byte) ServerPacket.SC_DELAVOPTACK)
		{
			int nIdx;
			index = GetInteger(buff,	index, out nIdx);
			OnDeleteAvopt(nIdx);
		}
		else if(cmd == (byte) ServerPacket.SC_NEWAVOPTACK)
		{
			int					nIdx;
			byte				bnew;
			index = GetChar(buff, index, out bnew);
			index = GetInteger(buff,	index, out nIdx);
			if (bnew == 0)
				OnAddAvopt(nIdx);
			else
				OnUpdateAvopt(nIdx);
		}
	}
	/// <summary>
	/// Connects first if no socket is connected. A failed send only disappears into the empty
	/// catch, so callers get no sign that a packet was lost.
	/// </summary>
	public void SendData(byte[] data, int length)
	{
		try
		{
			if (SocketTCP == null || !SocketTCP.Connected)
			{
				if(PLogger.Instance._isLogNetwork)
				{
					PLogger.LogO("StartConnect");
				}
				// May block for up to 3 seconds and may fire OnServerNotWorking before returning.
				StartConnect();

				if(isLogin && SocketTCP != null && SocketTCP.Connected)
				{
					// After a reconnect while logged in, SendPause re-enters SendData on the
					// now-open socket. The pause packet therefore goes out before the packet that
					// caused the reconnect.
					SendPause(PersistData.GetInstance().googleId, false);
				}
			}

			if (SocketTCP != null && SocketTCP.Connected)
			{
				if(PLogger.Instance._isLogNetwork)
				{
					// Byte 2 of every outgoing frame is the command code, so it can be logged as
					// ClientPacket.
					PLogger.LogO(">>>>> packet: " + (ClientPacket)data[2]);
				}
				SocketTCP.Send(data, length, SocketFlags.None);
			}
		}
		catch(SocketException)
		{
		}
	}

	/// <summary>
	/// Sends at most one ping per LiveWaitSeconds. For example, with LiveWaitSeconds 30 and
	/// LiveTimer 75, a call at time 100 sends nothing (25 &lt; 30), and a call at 105 sends and
	/// sets LiveTimer to 105.
	/// </summary>
	public void SendLive()
	{
		if(Time.time - LiveTimer >= LiveWaitSeconds)
		{
			int index = 2;
			byte[] send_buff = new byte[512];
			send_buff[index++] = (byte) ClientPacket.CS_LIVE;
			// A ping frame is just header plus command, so the written length is 3.
			Buffer.BlockCopy(ShortToByte(index), 0, send_buff, 0, 2);
			SendData(send_buff, index);
			LiveTimer = Time.time;
		}
	}

	/// <summary>
	/// This request carries no SessionKey, because its SC_USERDATA reply is what supplies one. The
	/// client version, device identifier and google parameter identify the caller instead.
	/// </summary>
	public void SendGetUserInfo(string google)
	{
		int index = 2;
		byte[] send_buff = new byte[256];
		send_buff[index++] = (byte) ClientPacket.CS_USERDATA;
		index += SetInteger(send_buff,	index, GameData.GetInstance().clientVersion);
		index += SetString(send_buff,	index, SystemInfo.deviceUniqueIdentifier);
		index += SetString(send_buff,	index, google);
		Buffer.BlockCopy(ShortToByte(index), 0, send_buff, 0, 2);
		SendData(send_buff, index);
	}
	public void SendMyInfo(S_UserData temp)
	{
		int index = 2;
		// Sized at 2048 because this request carries four strings plus about forty numeric fields.
		byte[] send_buff = new byte[2048];
		send_buff[index++] = (byte) ClientPacket.CS_MYINFO;
		index += SetString(send_buff,	index, SessionKey);
		index += SetString(send_buff,	index, SystemInfo.deviceUniqueIdentifier);
		index += SetString(send_buff,	index, temp.google);
		index += SetString(send_buff,	index, temp.heroName);
		index += SetInteger(send_buff,	index, temp.intro);
		index += SetInteger(send_buff,	index, temp.curStageNo);
		index += SetInteger(send_buff,	index, temp.timeAmpliLevel);
		index += SetChar(send_buff,		index, temp.goblinHunter);
		index += SetChar(send_buff,		index, temp.autoPosion);
		index += SetInteger(send_buff,	index, temp.curMagicType);
		index += SetInteger(send_buff,	index, temp.rebirthNum);
		index += SetInteger(send_buff,	index, temp.magicKey);
		index += SetInteger(send_buff,	index, temp.freeBox);
		index += SetInteger(send_buff,	index, temp.ticket);
		index += SetLong(send_buff,		index, temp.gold);
		index += SetInteger(send_buff,	index, temp.stone);
		index += SetInteger(send_buff,	index, temp.key);
		index += SetInteger(send_buff,	index, temp.posion);
		index += SetInteger(send_buff,	index, temp.soul);
		index += SetLong(send_buff,		index, temp.killNum);
		index += SetLong(send_buff,		index, temp.playTime);
		index += SetInteger(send_buff,	index, temp.ether);			
		index += SetInteger(send_buff,	index, temp.blueStone);		
		index += SetInteger(send_buff,	index, temp.orangeStone);	
		index += SetInteger(send_buff,	index, temp.purpleStone);	
		index += SetInteger(send_buff,	index, temp.awStone);		
		index += SetInteger(send_buff,	index, temp.level);			
		index += SetInteger(send_buff,	index, temp.maxLevel);		
		index += SetLong(send_buff,		index, temp.exp);
		// The upload layout is its own and does not mirror SC_USERDATA. For example, country and
		// platform are sent here but never read back there.
		index += SetString(send_buff,	index, temp.country);
		index += SetString(send_buff,	index, temp.platform);
		index += SetInteger(send_buff,	index, temp.advLevel);
		index += SetLong(send_buff,		index, temp.advExp);
		index += SetInteger(send_buff,	index, temp.curStageTier);
		index += SetInteger(send_buff,	index, temp.openStageTier);
		index += SetLong(send_buff,		index, temp.shard);
		Buffer.BlockCopy(ShortToByte(index), 0, send_buff, 0, 2);
		SendData(send_buff, index);
	}
	public void SendGetOption(string google)
	{
		int index = 2;
		byte[] send_buff = new byte[256];
		send_buff[index++] = (byte) ClientPacket.CS_OPTION;
		// The usual request prefix: SessionKey first, then the player id string, then the
		// request's own fields.
		index += SetString(send_buff,	index, SessionKey);
		index += SetString(send_buff,	index, google);
		Buffer.BlockCopy(ShortToByte(index), 0, send_buff, 0, 2);
		SendData(send_buff, index);
	}
	public void SendRequestOption(S_Option temp)
	{
		int index = 2;
		byte[] send_buff = new byte[1024];
		// Uploads part of S_Option. Of the counters SC_OPTIONACK reads after relicList, only
		// maxStage is written here.
		send_buff[index++] = (byte) ClientPacket.CS_REQOPTIONACK;
		index += SetString(send_buff,	index, SessionKey);
		index += SetString(send_buff,	index, temp.google);
		index += SetInteger(send_buff,	index, temp.curEquipSlotIdx);
		index += SetInteger(send_buff,	index, temp.openEquipInvenNum);
		index += SetInteger(send_buff,	index, temp.openBoxInvenNum);
		index += SetBool(send_buff,		index, temp.isEffectMode);
		index += SetBool(send_buff,		index, temp.isBurnInMode);
		index += SetInteger(send_buff,	index, temp.openAnotherWorldNo);
		index += SetBool(send_buff,		index, temp.isBossKingClear);
		index += SetString(send_buff,	index, temp.openPartySlot);
		index += SetString(send_buff,	index, temp.buffTime);
		index += SetFloat(send_buff,	index, temp.ampliTime);
		index += SetInteger(send_buff,	index, temp.openFriendInvenNum);
		index += SetInteger(send_buff,	index, temp.curFriendSlotIdx);
		index += SetString(send_buff,	index, temp.heroSkillList);
		index += SetInteger(send_buff,	index, temp.dieCount);
		index += SetString(send_buff,	index, temp.potionTime);
		index += SetString(send_buff,	index, temp.relicList);
		index += SetInteger(send_buff,	index, temp.maxStage);
		Buffer.BlockCopy(ShortToByte(index), 0, send_buff, 0, 2);
		SendData(send_buff, index);
	}
	/// <summary>
	/// The index parameter is the slot number, written as 2 bytes, so i is used as the write cursor
	/// instead.
	/// </summary>
	public void SendGetFriend(string google, int index)
	{
		int i = 2;
		byte[] send_buff = new byte[512];
		send_buff[i++] = (byte) ClientPacket.CS_FRENDREQ;
		i += SetString(send_buff,	i, SessionKey);
		i += SetString(send_buff,	i, google);
		i += SetShort(send_buff,	i, index);
		Buffer.BlockCopy(ShortToByte(i), 0, send_buff, 0, 2);
		SendData(send_buff, i);
	}
	public void SendReqFriend(S_FriendData temp)
	{
		int index = 2;
		byte[] send_buff = new byte[1024];
		send_buff[index++] = (byte) ClientPacket.CS_FRIENDDATA;
		index += SetString(send_buff,	index, SessionKey);
		index += SetString(send_buff,	index, temp.google);
		// The full friend upload writes Index as a 4-byte integer, unlike the 2-byte slot in the
		// get and delete requests.
		index += SetInteger(send_buff,	index, temp.Index);
		index += SetString(send_buff,	index, temp.UnitId);
		index += SetString(send_buff,	index, temp.Name);
		index += SetLong(send_buff,		index, temp.HealthPoint);
		index += SetLong(send_buff,		index, temp.MaxHealthPoint);
		index += SetLong(send_buff,		index, temp.AttackPoint);
		index += SetLong(send_buff,		index, temp.DefensePoint);
		index += SetFloat(send_buff,	index, temp.AttackSpeed);
		index += SetFloat(send_buff,	index, temp.MoveSpeed);
		index += SetFloat(send_buff,	index, temp.AttackDelay);
		index += SetFloat(send_buff,	index, temp.CriticalRate);
		index += SetInteger(send_buff,	index, temp.CriticalPoint);
		index += SetFloat(send_buff,	index, temp.AvoidRate);
		index += SetInteger(send_buff,	index, temp.MaxLevel);
		index += SetInteger(send_buff,	index, temp.Level);
		index += SetInteger(send_buff,	index, temp.Grade);
		index += SetInteger(send_buff,	index, temp.EquipedIdx);
		index += SetInteger(send_buff,	index, temp.SlotIdx);
		index += SetBool(send_buff,		index, temp.IsLock);
		index += SetInteger(send_buff,	index, temp.Rank);
		Buffer.BlockCopy(ShortToByte(index), 0, send_buff, 0, 2);
		SendData(send_buff, index);
	}
	public void SendDelFriend(string google, int index)
	{
		int i = 2;
		byte[] send_buff = new byte[512];
		send_buff[i++] = (byte) ClientPacket.CS_FRIENDDEL;
		i += SetString(send_buff,	i, SessionKey);
		i += SetString(send_buff,	i, google);
		i += SetShort(send_buff,	i, index);
		Buffer.BlockCopy(ShortToByte(i), 0, send_buff, 0, 2);
		SendData(send_buff, i);
	}
	public void SendGetEquip(string google, short unum)
	{
		int index = 2;
		byte[] send_buff = new byte[512];
		send_buff[index++] = (byte) ClientPacket.CS_EQUIPREQ;
		index += SetString(send_buff,	index, SessionKey);
		index += SetString(send_buff,	index, google);
		// Equipment lookups send the number as a 2-byte short.
		index += SetShort(send_buff,	index, unum);
		Buffer.BlockCopy(ShortToByte(index), 0, send_buff, 0, 2);
		SendData(send_buff, index);
	}
	public void SendReqEquip(S_EquipData temp)
	{
		int index = 2;
		byte[] send_buff = new byte[1024];
		send_buff[index++] = (byte) ClientPacket.CS_EQUIPDATA;
		index += SetString(send_buff,	index, SessionKey);
		index += SetString(send_buff,	index, temp.google);
		index += SetInteger(send_buff,	index, temp.index);
		index += SetString(send_buff,	index, temp.EquipId);
		index += SetString(send_buff,	index, temp.Name);
		index += SetInteger(send_buff,	index, temp.Grade);
		index += SetInteger(send_buff,	index, temp.Level);
		index += SetInteger(send_buff,	index, temp.DropLevel);
		index += SetFloat(send_buff,	index, temp.AttackSpeed);
		index += SetFloat(send_buff,	index, temp.AttackDelay);
		index += SetInteger(send_buff,	index, temp.AttackPoint);
		index += SetInteger(send_buff,	index, temp.DefensePoint);
		index += SetInteger(send_buff,	index, temp.HealthPoint);
		index += SetInteger(send_buff,	index, temp.Type);
		index += SetInteger(send_buff,	index, temp.PairType);
		index += SetString(send_buff,	index, temp.EquipSetId);
		index += SetInteger(send_buff,	index, temp.EquipedIdx);
		index += SetInteger(send_buff,	index, temp.OptionIdx[0]);
		index += SetInteger(send_buff,	index, temp.OptionIdx[1]);
		index += SetInteger(send_buff,	index, temp.OptionIdx[2]);
		index += SetInteger(send_buff,	index, temp.OptionIdx[3]);
		index += SetFloat(send_buff,	index, temp.OptionValue[0]);
		index += SetFloat(send_buff,	index, temp.OptionValue[1]);
		index += SetFloat(send_buff,	index, temp.OptionValue[2]);
		index += SetFloat(send_buff,	index, temp.OptionValue[3]);
		index += SetInteger(send_buff,	index, temp.InitValue);
		// IsLock is written as 1 or 0 through SetChar, the same single byte SetBool would produce.
		index += SetChar(send_buff,		index, temp.IsLock ? 1 : 0);
		index += SetInteger(send_buff,	index, temp.fallPoint);
		index += SetString(send_buff,	index, temp.jewel);
		// These five trailing fields line up with the trailing reads in the SC_EQUIPACK branch of
		// TCPPacket.
		index += SetInteger(send_buff,	index, temp.enhancePoint);
		index += SetInteger(send_buff,	index, temp.OptionIdx[4]);
		index += SetFloat(send_buff,	index, temp.OptionValue[4]);
		index += SetString(send_buff,	index, temp.OptionTrans);
		Buffer.BlockCopy(ShortToByte(index), 0, send_buff, 0, 2);
		SendData(send_buff, index);
	}
	public void SendGetAvopt(string google, int index)
	{
		int i = 2;
		byte[] send_buff = new byte[512];
		send_buff[i++] = (byte) ClientPacket.CS_AVOPTREQ;
		i += SetString(send_buff,	i, SessionKey);
		i += SetString(send_buff,	i, google);
		i += SetShort(send_buff,	i, index);
		Buffer.BlockCopy(ShortToByte(i), 0, send_buff, 0, 2);
		SendData(send_buff, i);
	}
	public void SendReqAvopt(S_AvoptData temp)
	{
		int index = 2;
		byte[] send_buff = new byte[1024];
		send_buff[index++] = (byte) ClientPacket.CS_AVOPTDATA;
		index += SetString(send_buff,		index, SessionKey);
		index += SetString(send_buff,		index, temp.google);
		index += SetInteger(send_buff,		index, temp.Index);
		index += SetInteger(send_buff,		index, temp.Type);
		index += SetInteger(send_buff,		index, temp.OptionIdx[0]);
		index += SetInteger(send_buff,		index, temp.OptionIdx[1]);
		index += SetInteger(send_buff,		index, temp.OptionIdx[2]);
		index += SetInteger(send_buff,		index, temp.OptionIdx[3]);
		index += SetFloat(send_buff,		index, temp.OptionValue[0]);
		index += SetFloat(send_buff,		index, temp.OptionValue[1]);
		index += SetFloat(send_buff,		index, temp.OptionValue[2]);
		index += SetFloat(send_buff,		index, temp.OptionValue[3]);
		Buffer.BlockCopy(ShortToByte(index), 0, send_buff, 0, 2);
		SendData(send_buff, index);
	}
	public void SendDelAvopt(string google, int index)
	{
		int i = 2;
		byte[] send_buff = new byte[512];
		send_buff[i++] = (byte) ClientPacket.CS_AVOPTDEL;
		i += SetString(send_buff,	i, SessionKey);
		i += SetString(send_buff,	i, google);
		i += SetShort(send_buff,	i, index);
		Buffer.BlockCopy(ShortToByte(i), 0, send_buff, 0, 2);
		SendData(send_buff, i);
	}
	public void SendRequestRelic(S_Relic temp)
	{
		int index = 2;
		byte[] send_buff = new byte[1024];
		send_buff[index++] = (byte) ClientPacket.CS_RELICDATA;
		index += SetString(send_buff,	index, SessionKey);
		index += SetString(send_buff,	index, temp.google);
		index += SetString(send_buff,	index, temp.relicId);
		index += SetInteger(send_buff,	index, temp.relicLv);
		index += SetString(send_buff,	index, temp.relicVal);
		Buffer.BlockCopy(ShortToByte(index), 0, send_buff, 0, 2);
		SendData(send_buff, index);
	}
	public void SendGetRelic(string google, string relicId)
	{
		int index = 2;
		byte[] send_buff = new byte[1024];
		send_buff[index++] = (byte) ClientPacket.CS_RELICREQ;
		index += SetString(send_buff,	index, SessionKey);
		index += SetString(send_buff,	index, google);
		index += SetString(send_buff,	index, relicId);
		Buffer.BlockCopy(ShortToByte(index), 0, send_buff, 0, 2);
		SendData(send_buff, index);
	}
	public void SendDelEquip(string google, short index)
	{
		int i = 2;
		byte[] send_buff = new byte[512];
		send_buff[i++] = (byte) ClientPacket.CS_EQUIPDEL;
		i += SetString(send_buff,	i, SessionKey);
		i += SetString(send_buff,	i, google);
		i += SetShort(send_buff,	i, index);
		Buffer.BlockCopy(ShortToByte(i), 0, send_buff, 0, 2);
		SendData(send_buff, i);
	}
	public void SendGetCollectEquip(string google, string indexkey)
	{
		int index = 2;
		byte[] send_buff = new byte[512];
		send_buff[index++] = (byte) ClientPacket.CS_COLEQUIPREQ;
		index += SetString(send_buff,	index, SessionKey);
		index += SetString(send_buff,	index, google);
		index += SetString(send_buff,	index, indexkey);
		Buffer.BlockCopy(ShortToByte(index), 0, send_buff, 0, 2);
		SendData(send_buff, index);
	}
	public void SendReqCollectEquip(S_ColEquipData temp)
	{
		int index = 2;
		byte[] send_buff = new byte[1024];
		send_buff[index++] = (byte) ClientPacket.CS_COLEQUIPDATA;
		index += SetString(send_buff,	index, SessionKey);
		index += SetString(send_buff,	index, temp.google);
		index += SetString(send_buff,	index, temp.indexKey);
		index += SetString(send_buff,	index, temp.collected);
		index += SetInteger(send_buff,	index, temp.reward);
		Buffer.BlockCopy(ShortToByte(index), 0, send_buff, 0, 2);
		SendData(send_buff, index);
	}
	public void SendDelCollectEquip(string google, string indexkey)
	{
		int index = 2;
		byte[] send_buff = new byte[512];
		send_buff[index++] = (byte) ClientPacket.CS_COLEQUIPDEL;
		index += SetString(send_buff,	index, SessionKey);
		index += SetString(send_buff,	index, google);
		index += SetString(send_buff,	index, indexkey);
		Buffer.BlockCopy(ShortToByte(index), 0, send_buff, 0, 2);
		SendData(send_buff, index);
	}
	public void SendGetBox(string google, int index)
	{
		int i = 2;
		byte[] send_buff = new byte[512];
		send_buff[i++] = (byte) ClientPacket.CS_REQBOX;
		i += SetString(send_buff,	i, SessionKey);
		i += SetString(send_buff,	i, google);
		i += SetShort(send_buff,	i, index);
		Buffer.BlockCopy(ShortToByte(i), 0, send_buff, 0, 2);
		SendData(send_buff, i);
	}
	public void SendReqBox(S_BoxData temp)
	{
		int index = 2;
		byte[] send_buff = new byte[1024];
		send_buff[index++] = (byte) ClientPacket.CS_BOXDATA;
		index += SetString(send_buff,	index, SessionKey);
		index += SetString(send_buff,	index, temp.google);
		index += SetInteger(send_buff,	index, temp.index);
		index += SetString(send_buff,	index, temp.rewardID);
		index += SetString(send_buff,	index, temp.EquipIndex);
		index += SetString(send_buff,	index, temp.EquipOptionIndex);
		index += SetChar(send_buff,		index, temp.isEquiReforged);
		index += SetString(send_buff,	index, temp.FriendIndex);
		index += SetString(send_buff,	index, temp.moneyType);
		index += SetInteger(send_buff,	index, temp.moneyCount);
		Buffer.BlockCopy(ShortToByte(index), 0, send_buff, 0, 2);
		SendData(send_buff, index);
	}
	public void SendDelBox(string google, int index)
	{
		int i = 2;
		byte[] send_buff = new byte[512];
		send_buff[i++] = (byte) ClientPacket.CS_BOXDEL;
		i += SetString(send_buff,	i, SessionKey);
		i += SetString(send_buff,	i, google);
		i += SetShort(send_buff,	i, index);
		Buffer.BlockCopy(ShortToByte(i), 0, send_buff, 0, 2);
		SendData(send_buff, i);
	}
	public void SendGetAvatar(string google, string AvatarId)
	{
		int index = 2;
		byte[] send_buff = new byte[512];
		send_buff[index++] = (byte) ClientPacket.CS_AVATARREQ;
		index += SetString(send_buff,	index, SessionKey);
		index += SetString(send_buff,	index, google);
		index += SetString(send_buff,	index, AvatarId);
		Buffer.BlockCopy(ShortToByte(index), 0, send_buff, 0, 2);
		SendData(send_buff, index);
	}
	public void SendReqAvatar(S_AvatarData temp)
	{
		int index = 2;
		byte[] send_buff = new byte[1024];
		send_buff[index++] = (byte) ClientPacket.CS_AVATARDATA;
		index += SetString(send_buff,	index, SessionKey);
		index += SetString(send_buff,	index, temp.google);
		index += SetString(send_buff,	index, temp.AvatarId);
		index += SetString(send_buff,	index, temp.Name);
		index += SetInteger(send_buff,	index, temp.Grade);
		index += SetInteger(send_buff,	index, temp.PieceNum);
		index += SetInteger(send_buff,	index, temp.Type);
		index += SetInteger(send_buff,	index, temp.PairType);
		index += SetInteger(send_buff,	index, temp.EquipedIdx);
		index += SetInteger(send_buff,	index, temp.OptionIdx[0]);
		index += SetInteger(send_buff,	index, temp.OptionIdx[1]);
		index += SetInteger(send_buff,	index, temp.OptionIdx[2]);
		index += SetInteger(send_buff,	index, temp.OptionIdx[3]);
		index += SetFloat(send_buff,	index, temp.OptionValue[0]);
		index += SetFloat(send_buff,	index, temp.OptionValue[1]);
		index += SetFloat(send_buff,	index, temp.OptionValue[2]);
		index += SetFloat(send_buff,	index, temp.OptionValue[3]);
		Buffer.BlockCopy(ShortToByte(index), 0, send_buff, 0, 2);
		SendData(send_buff, index);
	}
	/// <summary>
	/// The smallest request: a 3-byte frame with no session or player fields.
	/// </summary>
	public void SendGetVersion()
	{
		int index = 2;
		byte[] send_buff = new byte[512];
		send_buff[index++] = (byte) ClientPacket.CS_VERSION;
		Buffer.BlockCopy(ShortToByte(index), 0, send_buff, 0, 2);
		SendData(send_buff, index);
	}
	/// <summary>
	/// Unlike most requests, the market name is sent as a string after the two integers.
	/// </summary>
	public void SendPurchase(string google, string productid, string orderid, int point, int price, string market)
	{
		int index = 2;
		byte[] send_buff = new byte[1024];
		send_buff[index++] = (byte) ClientPacket.CS_PURCHASE;
		index += SetString(send_buff,	index, SessionKey);
		index += SetString(send_buff,	index, google);
		index += SetString(send_buff,	index, productid);
		index += SetString(send_buff,	index, orderid);
		index += SetInteger(send_buff,	index, point);
		index += SetInteger(send_buff,	index, price);
		index += SetString(send_buff,	index, market);
		Buffer.BlockCopy(ShortToByte(index), 0, send_buff, 0, 2);
		SendData(send_buff, index);
	}
	/// <summary>
	/// The type is sent as one byte, matching the byte SC_UPDATEACK sends back.
	/// </summary>
	public void SendUpdate(string google, byte type, int value)
	{
		int index = 2;
		byte[] send_buff = new byte[512];
		send_buff[index++] = (byte) ClientPacket.CS_UPDATEREQ;
		index += SetString(send_buff,	index, SessionKey);
		index += SetString(send_buff,	index, google);
		index += SetChar(send_buff,		index, type);
		index += SetInteger(send_buff,	index, value);
		Buffer.BlockCopy(ShortToByte(index), 0, send_buff, 0, 2);
		SendData(send_buff, index);
	}
	public void SendUpdateBufTime(string google, string value)
	{
		int index = 2;
		byte[] send_buff = new byte[512];
		send_buff[index++] = (byte) ClientPacket.CS_UPDATE_BUFTIME;
		index += SetString(send_buff,	index, SessionKey);
		index += SetString(send_buff,	index, google);
		index += SetString(send_buff,	index, value);
		Buffer.BlockCopy(ShortToByte(index), 0, send_buff, 0, 2);
		SendData(send_buff, index);
	}
	public void SendUpdateHeroSkill(string google, string value)
	{
		int index = 2;
		byte[] send_buff = new byte[512];
		send_buff[index++] = (byte) ClientPacket.CS_UPDATE_HERO_SKILL;
		index += SetString(send_buff,	index, SessionKey);
		index += SetString(send_buff,	index, google);
		index += SetString(send_buff,	index, value);
		Buffer.BlockCopy(ShortToByte(index), 0, send_buff, 0, 2);
		SendData(send_buff, index);
	}
	public void SendUpdatePotionTime(string google, string value)
	{
		int index = 2;
		byte[] send_buff = new byte[512];
		send_buff[index++] = (byte) ClientPacket.CS_UPDATE_POTION_TIME;
		index += SetString(send_buff,	index, SessionKey);
		index += SetString(send_buff,	index, google);
		index += SetString(send_buff,	index, value);
		Buffer.BlockCopy(ShortToByte(index), 0, send_buff, 0, 2);
		SendData(send_buff, index);
	}
	public void SendUpdateRelicList(string google, string value)
	{
		int index = 2;
		byte[] send_buff = new byte[512];
		send_buff[index++] = (byte) ClientPacket.CS_UPDATE_RELIC_LIST;
		index += SetString(send_buff,	index, SessionKey);
		index += SetString(send_buff,	index, google);
		index += SetString(send_buff,	index, value);
		Buffer.BlockCopy(ShortToByte(index), 0, send_buff, 0, 2);
		SendData(send_buff, index);
	}
	public void SendBuyLog(string google, string productname, int amount)
	{
		int index = 2;
		byte[] send_buff = new byte[1024];
		send_buff[index++] = (byte) ClientPacket.CS_BUYLOG;
		index += SetString(send_buff,	index, SessionKey);
		index += SetString(send_buff,	index, google);
		index += SetString(send_buff,	index, productname);
		index += SetInteger(send_buff,	index, amount);
		Buffer.BlockCopy(ShortToByte(index), 0, send_buff, 0, 2);
		SendData(send_buff, index);
	}
	/// <summary>
	/// Only the name is sent, with no SessionKey, so this check can run before a session exists.
	/// </summary>
	public void SendCheckNick(string heroName)
	{
		int index = 2;
		byte[] send_buff = new byte[1024];
		send_buff[index++] = (byte) ClientPacket.CS_NICKCHECK;
		index += SetString(send_buff,	index, heroName);
		Buffer.BlockCopy(ShortToByte(index), 0, send_buff, 0, 2);
		SendData(send_buff, index);
	}
	public void SendSaveNick(string google, string heroName)
	{
		int index = 2;
		byte[] send_buff = new byte[1024];
		send_buff[index++] = (byte) ClientPacket.CS_NICKSAVE;
		index += SetString(send_buff,	index, SessionKey);
		index += SetString(send_buff,	index, google);
		index += SetString(send_buff,	index, heroName);
		Buffer.BlockCopy(ShortToByte(index), 0, send_buff, 0, 2);
		SendData(send_buff, index);
	}
	public void SendGetMailBox(string google, string heroName)
	{
		int index = 2;
		byte[] send_buff = new byte[1024];
		send_buff[index++] = (byte) ClientPacket.CS_REQMAILITEM;
		index += SetString(send_buff,	index, SessionKey);
		index += SetString(send_buff,	index, google);
		index += SetString(send_buff,	index, heroName);
		Buffer.BlockCopy(ShortToByte(index), 0, send_buff, 0, 2);
		SendData(send_buff, index);
	}
	public void SendOpenMailBox(string google, string heroName, string Number)
	{
		int index = 2;
		byte[] send_buff = new byte[1024];
		send_buff[index++] = (byte) ClientPacket.CS_OPENMAIL;
		index += SetString(send_buff,	index, SessionKey);
		index += SetString(send_buff,	index, google);
		index += SetString(send_buff,	index, heroName);
		index += SetString(send_buff,	index, Number);
		Buffer.BlockCopy(ShortToByte(index), 0, send_buff, 0, 2);
		SendData(send_buff, index);
	}
	public void SendGetSpeech(string google)
	{
		int index = 2;
		byte[] send_buff = new byte[1024];
		send_buff[index++] = (byte) ClientPacket.CS_REQSPEECH;
		index += SetString(send_buff,	index, SessionKey);
		index += SetString(send_buff,	index, google);
		Buffer.BlockCopy(ShortToByte(index), 0, send_buff, 0, 2);
		SendData(send_buff, index);
	}
	public void SendGetParty(string google)
	{
		int index = 2;
		byte[] send_buff = new byte[1024];
		send_buff[index++] = (byte) ClientPacket.CS_REQPARTY;
		index += SetString(send_buff,	index, SessionKey);
		index += SetString(send_buff,	index, google);
		Buffer.BlockCopy(ShortToByte(index), 0, send_buff, 0, 2);
		SendData(send_buff, index);
	}
	public void SendAddSpeech(string google, string key)
	{
		int index = 2;
		byte[] send_buff = new byte[1024];
		send_buff[index++] = (byte) ClientPacket.CS_ADDSPEECH;
		index += SetString(send_buff,	index, SessionKey);
		index += SetString(send_buff,	index, google);
		index += SetString(send_buff,	index, key);
		Buffer.BlockCopy(ShortToByte(index), 0, send_buff, 0, 2);
		SendData(send_buff, index);
	}
	public void SendAddParty(string google, string key)
	{
		int index = 2;
		byte[] send_buff = new byte[1024];
		send_buff[index++] = (byte) ClientPacket.CS_ADDPARTY;
		index += SetString(send_buff,	index, SessionKey);
		index += SetString(send_buff,	index, google);
		index += SetString(send_buff,	index, key);
		Buffer.BlockCopy(ShortToByte(index), 0, send_buff, 0, 2);
		SendData(send_buff, index);
	}
	public void SendKillNum(string google, long killNum)
	{
		int index = 2;
		byte[] send_buff = new byte[1024];
		send_buff[index++] = (byte) ClientPacket.CS_KILLNUM;
		index += SetString(send_buff, index, SessionKey);
		index += SetString(send_buff, index, google);
		index += SetLong(send_buff, index, killNum);
		Buffer.BlockCopy(ShortToByte(index), 0, send_buff, 0, 2);
		SendData(send_buff, index);
	}
	/// <summary>
	/// Shares CS_DUNGEON with SendGetDungeon. The trailing flag tells them apart, true here and
	/// false there.
	/// </summary>
	public void SendDungeon(string google, string dungeonName)
	{
		int index = 2;
		byte[] send_buff = new byte[1024];
		send_buff[index++] = (byte) ClientPacket.CS_DUNGEON;
		index += SetString(send_buff, index, SessionKey);
		index += SetString(send_buff, index, google);
		index += SetString(send_buff, index, dungeonName);
		index += SetBool(send_buff, index, true);
		Buffer.BlockCopy(ShortToByte(index), 0, send_buff, 0, 2);
		SendData(send_buff, index);
	}

	public void SendUseResetCount(string google, string dungeonName)
	{
		int index = 2;
		byte[] send_buff = new byte[1024];
		send_buff[index++] = (byte) ClientPacket.CS_COUNTUSE;
		index += SetString(send_buff, index, SessionKey);
		index += SetString(send_buff, index, google);
		index += SetString(send_buff, index, dungeonName);
		Buffer.BlockCopy(ShortToByte(index), 0, send_buff, 0, 2);
		SendData(send_buff, index);
	}
	/// <summary>
	/// Same layout as SendDungeon, but the trailing flag is false.
	/// </summary>
	public void SendGetDungeon(string google, string dungeonName)
	{
		int index = 2;
		byte[] send_buff = new byte[1024];
		send_buff[index++] = (byte) ClientPacket.CS_DUNGEON;
		index += SetString(send_buff, index, SessionKey);
		index += SetString(send_buff, index, google);
		index += SetString(send_buff, index, dungeonName);
		index += SetBool(send_buff, index, false);
		Buffer.BlockCopy(ShortToByte(index), 0, send_buff, 0, 2);
		SendData(send_buff, index);
	}
	public void SendGetEvent(string google)
	{
		int index = 2;
		byte[] send_buff = new byte[1024];
		send_buff[index++] = (byte) ClientPacket.CS_EVENT;
		index += SetString(send_buff, index, SessionKey);
		index += SetString(send_buff, index, google);
		Buffer.BlockCopy(ShortToByte(index), 0, send_buff, 0, 2);
		SendData(send_buff, index);
	}
	public void SendQueryDirect(string google, string screenName, string tableName, string query)
	{
		int index = 2;
		// Uses the larger 4096-byte buffer because the query text is free-form.
		byte[] send_buff = new byte[4096];
		send_buff[index++] = (byte) ClientPacket.CS_QUERYDIRECT;
		index += SetString(send_buff, index, SessionKey);
		index += SetString(send_buff, index, google);
		index += SetString(send_buff, index, screenName);
		index += SetString(send_buff, index, tableName);
		index += SetString(send_buff, index, query);
		Buffer.BlockCopy(ShortToByte(index), 0, send_buff, 0, 2);
		SendData(send_buff, index);
	}
	public void SendUseCoupon(string google, string couponId)
	{
		int index = 2;
		byte[] send_buff = new byte[1024];
		send_buff[index++] = (byte) ClientPacket.CS_INPUT_COUPON;
		index += SetString(send_buff, index, SessionKey);
		index += SetString(send_buff, index, google);
		index += SetString(send_buff, index, couponId);
		Buffer.BlockCopy(ShortToByte(index), 0, send_buff, 0, 2);
		SendData(send_buff, index);
	}

	/// <summary>
	/// The pause flag is followed by the client version. SendData calls this with false after a
	/// reconnect while logged in.
	/// </summary>
	public void SendPause(string google, bool pause)
	{
		int index = 2;
		byte[] send_buff = new byte[256];
		send_buff[index++] = (byte) ClientPacket.CS_PAUSE;
		index += SetString(send_buff, index, SessionKey);
		index += SetString(send_buff, index, google);
		index += SetBool(send_buff, index, pause);
		index += SetInteger(send_buff, index, GameData.GetInstance().clientVersion);
		Buffer.BlockCopy(ShortToByte(index), 0, send_buff, 0, 2);
		SendData(send_buff, index);
	}

	/// <summary>
	/// The command is free text that the server answers with SC_COMMAND. The save chain in
	/// TCPPacket sends DELETE:&lt;category&gt; strings through here.
	/// </summary>
	public void SendCommand(string google, string command)
	{
		int index = 2;
		byte[] send_buff = new byte[4096];
		send_buff[index++] = (byte) ClientPacket.CS_COMMAND;
		index += SetString(send_buff, index, SessionKey);
		index += SetString(send_buff, index, google);
		index += SetString(send_buff, index, command);
		Buffer.BlockCopy(ShortToByte(index), 0, send_buff, 0, 2);
		SendData(send_buff, index);
	}

	public void SendGetRefundVip(string google)
	{
		int index = 2;
		byte[] send_buff = new byte[512];
		send_buff[index++] = (byte) ClientPacket.CS_REFUNDVIP;
		index += SetString(send_buff, index, SessionKey);
		index += SetString(send_buff, index, google);
		Buffer.BlockCopy(ShortToByte(index), 0, send_buff, 0, 2);
		SendData(send_buff, index);
	}

	public void SendGetJewelInfo(string google)
	{
		int index = 2;
		byte[] send_buff = new byte[512];
		send_buff[index++] = (byte) ClientPacket.CS_JEWELDATA;
		index += SetString(send_buff, index, SessionKey);
		index += SetString(send_buff, index, google);
		Buffer.BlockCopy(ShortToByte(index), 0, send_buff, 0, 2);
		SendData(send_buff, index);
	}

	/// <summary>
	/// Both branches are empty, so pausing or resuming the app does not touch the connection.
	/// </summary>
	void OnApplicationPause(bool pauseStatus)
	{
		if (pauseStatus)
		{
		}
		else
		{
			
		}
	}
	/// <summary>
	/// Closes the shared socket on exit, but only if it still reports Connected.
	/// </summary>
	void OnApplicationQuit()
	{
		if (SocketTCP != null && SocketTCP.Connected)
		{
			StopCoroutine(PacketProc());
			SocketTCP.Close();
			SocketTCP = null;
		}
	}
}
