// Stand-in for the game's backend (backend.php, not the real server): listens on loopback on the given
// port and answers each GET with the JSON file named on the command line, read afresh each time.
// Usage: dotnet run --project stubs/Backend -- PORT FILE
// The game reaches it through the proxy setting: http_proxy=http://127.0.0.1:PORT
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;

public static class Backend {

	public static void Main(string[] args){
		TcpListener listener = new TcpListener(IPAddress.Loopback, int.Parse(args[0]));
		listener.Start();
		Console.WriteLine("Serving " + args[1] + " on 127.0.0.1:" + args[0]);
		Serve(listener, args[1]);
	}

	/// <summary>
	/// Answers one request at a time until the listener is stopped.
	/// </summary>
	public static void Serve(TcpListener listener, string file){
		while(true){
			using(TcpClient client = listener.AcceptTcpClient()){
				NetworkStream stream = client.GetStream();
				StreamReader request = new StreamReader(stream, Encoding.ASCII);
				while(!string.IsNullOrEmpty(request.ReadLine())){
				}
				byte[] body = File.ReadAllBytes(file);
				byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Type: application/json; charset=utf-8\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n");
				stream.Write(head, 0, head.Length);
				stream.Write(body, 0, body.Length);
			}
		}
	}
}
