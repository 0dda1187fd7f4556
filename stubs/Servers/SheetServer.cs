// Stand-in for the spreadsheet web service that DataConnector asks (not the real service): any path with ?sheet=NAME answers data/sheets/NAME.json, or [] when absent.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public class SheetServer
{
	readonly TcpListener listener;
	volatile bool running = true;

	public int Port { get; private set; }
	public string DataDir { get; private set; }

	public SheetServer(int port, string dataDir)
	{
		DataDir = Path.GetFullPath(dataDir);
		listener = new TcpListener(IPAddress.Loopback, port);
		listener.Start();
		Port = ((IPEndPoint)listener.LocalEndpoint).Port;
		new Thread(Accept) { IsBackground = true, Name = "sheets" }.Start();
	}

	public void Stop()
	{
		running = false;
		listener.Stop();
	}

	void Accept()
	{
		while (running)
		{
			Socket s;
			try { s = listener.AcceptSocket(); }
			catch (Exception) { return; }
			new Thread(() => Serve(s)) { IsBackground = true }.Start();
		}
	}

	// One request per connection, answered with Connection: close.
	void Serve(Socket s)
	{
		try
		{
			using (NetworkStream ns = new NetworkStream(s, true))
			{
				StringBuilder head = new StringBuilder();
				int c;
				while (head.Length < 65536 && (c = ns.ReadByte()) >= 0)
				{
					head.Append((char)c);
					if (head.Length >= 4 && head.ToString(head.Length - 4, 4) == "\r\n\r\n")
						break;
				}
				string[] first = head.ToString().Split("\r\n")[0].Split(' ');
				byte[] body = first.Length > 1 ? Answer(first[1]) : Encoding.UTF8.GetBytes("[]");
				string status = first.Length > 1 ? "200 OK" : "400 Bad Request";
				byte[] top = Encoding.ASCII.GetBytes("HTTP/1.1 " + status + "\r\nContent-Type: application/json; charset=utf-8\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n");
				ns.Write(top, 0, top.Length);
				if (first[0] != "HEAD")
					ns.Write(body, 0, body.Length);
			}
		}
		catch (Exception e)
		{
			StandInServers.Write("sheets: " + e.Message);
		}
	}

	byte[] Answer(string target)
	{
		string sheet = null;
		int q = target.IndexOf('?');
		if (q >= 0)
		{
			foreach (string pair in target.Substring(q + 1).Split('&'))
			{
				int eq = pair.IndexOf('=');
				if (eq > 0 && pair.Substring(0, eq) == "sheet")
					sheet = Uri.UnescapeDataString(pair.Substring(eq + 1).Replace('+', ' '));
			}
		}
		string file = sheet != null && sheet.Length > 0 && sheet.IndexOfAny(Path.GetInvalidFileNameChars()) < 0 && !sheet.Contains("..") ? Path.Combine(DataDir, sheet + ".json") : null;
		if (file == null || !File.Exists(file))
		{
			StandInServers.Write(string.Format("sheets: no sheet '{0}', answered []", sheet));
			return Encoding.UTF8.GetBytes("[]");
		}
		byte[] data = File.ReadAllBytes(file);
		if (data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF)
			data = data.AsSpan(3).ToArray();
		return data;
	}
}
