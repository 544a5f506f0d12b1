/*
 * Client side of a TCP license-server protocol, plus helpers that pick a working folder and decide
 * whether agreement files must be acknowledged again. Each public license request builds a
 * MessagePacket, opens a new socket with connectToSocket, sends the BinaryFormatter bytes with
 * sendMessage, and reads the reply with receiveMessage. It returns the reply's first item, or a
 * string starting with "FAILED!" on any failure. On the wire, a message is its serialized bytes
 * followed by the terminator, and the receiver answers with the acknowledgement token. Errors go
 * to a log file in the folder chosen by DetermineAppPath when the instance is built.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Principal;
using System.Windows.Forms;
using IxneMex.General;


namespace IxneMex.License
{
	/// <summary>
	/// Summary description for LicenseUtil.
	/// </summary>
	public class LicenseUtil
	{

		/// <summary>
		/// Every license request in this class connects to this port on the given server address.
		/// </summary>
		public const int LICENSE_SERVER_PORT = 44000;

		/// <summary>
		/// Written after the payload so the receiver can find the end of a message; receiveMessage
		/// stops reading once the last five bytes match it.
		/// </summary>
		public const String MESSAGE_TERMINATOR = "<EOF>";
		/// <summary>
		/// Sent back by the receiver once a whole message has arrived; sendMessage reads exactly
		/// this many bytes and treats the exchange as confirmed only if they match.
		/// </summary>
		public const String MESSAGE_ACKNOWLEDGEMENT = "<ACK>";

		public const String MESSAGE_CHECKOUT_CONCURRENT_LICENSE = "MESSAGE_CHECKOUT_CONCURRENT_LICENSE";

		public const String MESSAGE_CHECKIN_CONCURRENT_LICENSE = "MESSAGE_CHECKIN_CONCURRENT_LICENSE";

		public const String MESSAGE_CONCURRENT_LICENSE_USAGE_SUMMARY = "MESSAGE_CONCURRENT_LICENSE_USAGE_SUMMARY";

		public const String MESSAGE_REFRESH_LICENSE_RECORD_FILE = "MESSAGE_REFRESH_LICENSE_RECORD_FILE";
		
		public const String MESSAGE_VALIDATE_CONCURRENT_LICENSE = "MESSAGE_VALIDATE_CONCURRENT_LICENSE";
		
		/// <summary>
		/// Used both for connecting and for sending. sendMessage may reconnect on each of its 5
		/// tries, and each reconnect can try up to 5 connections, so the worst case is 25
		/// connection attempts.
		/// </summary>
		public const int DEFAULT_RETRY_ATTEMPTS = 5;

		
		
		
		/// <summary>
		/// Created once per instance and shared by every method that records errors.
		/// </summary>
		private Logger errorLogger;
		
		
		private bool _vistaCompliance;
		public bool VistaCompliance
		{
			get{return _vistaCompliance;}
		}
		
		
		public LicenseUtil()
		: this(false)
		{}
		
		
		/// <summary>
		/// The log file goes in the folder DetermineAppPath picks for the same flag, so with the
		/// flag set and an install under Program Files it goes to the common application data
		/// folder.
		/// </summary>
		public LicenseUtil(bool vistaCompliance)
		{
			_vistaCompliance = vistaCompliance;
			string workingPath = DetermineAppPath(vistaCompliance);
			errorLogger = new Logger(workingPath + "\\LicenseUtilLog.txt");
		}
		
		
		/// <summary>
		/// Returns the folder used for the log: the common application data folder when the flag is
		/// set and the base directory is under Program Files, otherwise the base directory with
		/// trailing backslashes removed and known build or test-output tails cut off.
		/// </summary>
		public static string DetermineAppPath(bool vistaCompliance)
		{
			string workingPath = AppDomain.CurrentDomain.BaseDirectory;
	
			if(vistaCompliance && workingPath.ToUpper().StartsWith("C:\\PROGRAM FILES\\"))
			{
				return Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData) + "\\PELRIMEX Engineering\\Slot3D2013\\EnterpriseManager";
			}
	
			// trim trailing '\' 
			while(workingPath.Substring(workingPath.Length-1).Equals("\\"))
				workingPath = workingPath.Substring(0, workingPath.Length-1);
	
			// Example: "C:\App\bin\Debug\" is trimmed to "C:\App\bin\Debug", and cutting the 10
			// characters of "\bin\Debug" leaves "C:\App".
			if(workingPath.ToUpper().EndsWith("\\BIN\\DEBUG"))
			{
				workingPath = workingPath.Substring(0, workingPath.Length-10);
			}
			else if(workingPath.ToUpper().EndsWith("\\OUT"))
			{
				// Keeps everything up to and including "TESTRESULTS" (11 characters), e.g.
				// "D:\Work\TestResults\Run1\Out" becomes "D:\Work\TestResults".
				workingPath = workingPath.Substring(0, workingPath.ToUpper().LastIndexOf("TESTRESULTS")+11);
			}
	
			return workingPath;
		}
		
		
		#region SOCKET connection routines
		
		/// <summary>
		/// Returns inSocket unchanged if it is still connected; otherwise makes up to "attempts"
		/// new connections and returns the first that succeeds, or null if all fail or attempts is
		/// zero or less.
		/// </summary>
		public Socket connectToSocket(Socket inSocket, string host, int port, int attempts)
		{
			// general purpose routine used to connect to a socket.
			Socket curSocket = null;
			
			if((inSocket != null) && (inSocket.Connected))
				return inSocket;
			
			int attempt = 0;
				
			while(attempt < attempts) 			// loop until "attempts" number of connections have been attempted
			{
				try
				{
					IPHostEntry iphe = Dns.GetHostEntry(host);
					// Only the first address DNS returns is tried, so each attempt resolves and
					// connects once.
					IPAddress ipAddr = iphe.AddressList[0];
					IPEndPoint ipe = new IPEndPoint(ipAddr, port);
						
					curSocket = new Socket(ipAddr.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
					curSocket.Connect(ipe);
						
					// setup the send and receive timeouts
					curSocket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.SendTimeout, 10000);
					// These timeouts make a later Send or Receive on this socket throw instead of
					// waiting forever; sendMessage counts that as a failed try.
					curSocket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReceiveTimeout, 30000);
					
					break;
				}
				catch
				{
					// A half-set-up socket from a failed attempt is closed so the next attempt
					// starts clean.
					if(curSocket != null)
						curSocket.Close();
					curSocket = null;
				}
				attempt += 1;
			}
			return curSocket;
		}
		#endregion SOCKET connection routines
		
		
		#region SOCKET message transmission
		
		/// <summary>
		/// Reads one terminated message into a fixed 1,000,000-byte buffer, acknowledges it, then
		/// rebuilds a MessagePacket from the bytes.
		/// </summary>
		public MessagePacket receiveMessage(Socket curSocket)
		{
			int count = 0;
			byte[] buffer = new byte[1000000]; // Big bucket to catch bytes
			
			// The loop ends once the last five bytes read equal the terminator. It also ends when
			// Poll reports the socket readable while nothing is available, which is how a closed
			// connection appears. Each pass reads whatever is available at that moment.
			while(((count < MESSAGE_TERMINATOR.Length) || (!Encoding.ASCII.GetString(buffer, 
			                                                                          (count - MESSAGE_TERMINATOR.Length), 
			                                                                          MESSAGE_TERMINATOR.Length).Equals(MESSAGE_TERMINATOR)))
			      &&
			      ((!curSocket.Poll(1, SelectMode.SelectRead)) || (curSocket.Available != 0)))
			{
				// if execution reaches this loop, we is still waiting for some more bytes.
				count += curSocket.Receive(buffer, count, curSocket.Available, SocketFlags.None);
			}
			
			// send an acknowledgement for the data's arrival 
			curSocket.Send(Encoding.ASCII.GetBytes(MESSAGE_ACKNOWLEDGEMENT));
			
			BinaryFormatter bf = new BinaryFormatter();
			// With this binder, any type in the data other than those the binder allows makes
			// Deserialize throw. The callers' catch blocks then turn that into a "FAILED!" result.
			bf.Binder = new MessagePacketBinder();
			MemoryStream ms = new MemoryStream(buffer, 0, buffer.Length - MESSAGE_TERMINATOR.Length);
			
			// decode the bytes into a MessagePacket object
			MessagePacket msg = (MessagePacket)bf.Deserialize(ms);
			
			// decode the bytes into a MessagePacket object
			msg.decode();
			
			return msg;
		}
		
		
		/// <summary>
		/// Sends on the given socket without reconnecting (no host) and with a single try, and
		/// throws if that try is not acknowledged.
		/// </summary>
		public bool sendMessage(Socket curSocket, byte[] msg)
		{
			if(!sendMessage(curSocket, null, -1, 1, msg))
			{
				throw new Exception("Unable to send message");
			}
			
			return (true);
		}
		
		
		public bool sendMessage(Socket curSocket, string msg)
		{
			return sendMessage(curSocket, Encoding.ASCII.GetBytes(msg));
		}
		
		
		/// <summary>
		/// Tries up to "attempts" times to send msg plus the terminator and to get the
		/// acknowledgement back. Any exception is logged and counts as one failed try. Returns true
		/// only when a reply starting with the acknowledgement arrives.
		/// </summary>
		public bool sendMessage(Socket curSocket, string host, int port, int attempts, byte[] msg)
		{
			bool confirmed = false;
			int retry = 0;
			byte[] res = new byte[1024];
			
			// retry routine that tries to successfully transmit the message "attempts" times
			while((retry < attempts) && (!confirmed))
			{
				try
				{
					// With a host, an already-connected socket is reused; a dropped one is
					// replaced by a new connection. This new socket is local to this method, so
					// the caller still holds the old one.
					if(host != null)	// only attempt to refresh the socket if we have a host address
					{
						curSocket = connectToSocket(curSocket, host, port, attempts);
					}
					
					// Without a host there is no way to reconnect, so a null socket ends the
					// method at once.
					if(curSocket == null)
						return false;
					
					int send = 0;
					
					// send the message in 1K chunks
					while(send < msg.Length)
					{
						// Send may accept fewer bytes than asked, so the offset grows by what was
						// actually sent. For example, a 2,500-byte message goes out as 1024, 1024
						// and 452 bytes.
						int quantity = Math.Min(1024, msg.Length - send);
						send += curSocket.Send(msg, send, quantity, SocketFlags.None);
					}
					
					
					// prepare the end-of-message indicator.
					send += curSocket.Send(Encoding.ASCII.GetBytes(MESSAGE_TERMINATOR));
					
					// Receive acknowledgement sent back from server
					int received = curSocket.Receive(res, MESSAGE_ACKNOWLEDGEMENT.Length, SocketFlags.None);
					// A reply shorter than five bytes, or any other text, leaves confirmed false
					// and triggers another try.
					confirmed = (Encoding.ASCII.GetString(res, 0, received).StartsWith(MESSAGE_ACKNOWLEDGEMENT));
				}
				catch(Exception e)
				{
					confirmed = false;
					errorLogger.recordMsg("ERROR in sendMessage(): " + e.Message + "\n" + e.StackTrace);
				}
				retry += 1;
			}
			
			return confirmed;
		}
		#endregion SOCKET message transmission
		
		
		
		#region License Server message routines
		/// <summary>
		/// Each of the license routines below follows the same path. It builds the packet,
		/// connects, sends, receives, and checks that the reply's type echoes the request's type.
		/// It returns item 0 of the reply. Any failure is logged and returned as text starting with
		/// "FAILED!". The socket is closed in every case.
		/// </summary>
		public string checkinConcurrentLicense(string licenseServerAddress, string machineIdentifier)
		{
			MessagePacket msg = new MessagePacket();
			Socket socket = null;

			try
			{
				msg.clear();
				msg.messageType = MESSAGE_CHECKIN_CONCURRENT_LICENSE;
				msg.messageItemList.Add(machineIdentifier);
				
				// connect to the license server
				socket = connectToSocket(socket, licenseServerAddress, LICENSE_SERVER_PORT, DEFAULT_RETRY_ATTEMPTS);
				// sendMessage gets the host too, so it can reconnect if this socket drops during a
				// retry.
				if(socket == null || (!sendMessage(socket, licenseServerAddress, LICENSE_SERVER_PORT, DEFAULT_RETRY_ATTEMPTS, msg.encode())))
				{
					Trace.WriteLine("FAILED! Unable to connect to license server.");
					errorLogger.recordMsg("ERROR in checkinConcurrentLicense(): Unable to connect to license server.");
					return "FAILED! Unable to connect to license server.";
				}

				msg = receiveMessage(socket);

				// A reply whose type differs from the request is rejected; its items are not read.
				if(!msg.messageType.Equals(MESSAGE_CHECKIN_CONCURRENT_LICENSE))
				{
					Trace.WriteLine("FAILED! Invalid data received from license server.");
					errorLogger.recordMsg("ERROR in checkinConcurrentLicense(): Invalid data received from license server.");
					return "FAILED! Invalid data received from license server.";
				}
				
				// The caller gets the server's answer as plain text and has to read it to tell
				// success from failure.
				return (msg.messageItemList[0].ToString());
			}
			
			catch (System.Exception e)
			{
				Trace.WriteLine("FAILED! " + e.StackTrace);
				errorLogger.recordMsg("ERROR in checkinConcurrentLicense(): " + e.Message + "\n" + e.StackTrace);
				
				// The caught exception's stack trace, not its message, is what the caller receives
				// after "FAILED! ".
				return "FAILED! " + e.StackTrace;
			}
			finally
			{
				if(socket != null)
					socket.Close();
			}
		}

		
		
		/// <summary>
		/// Sends only the machine identifier and returns the server's first reply item.
		/// </summary>
		public string validateConcurrentLicense(string licenseServerAddress, string machineIdentifier)
		{
			MessagePacket msg = new MessagePacket();
			Socket socket = null;

			try
			{
				msg.clear();
				msg.messageType = MESSAGE_VALIDATE_CONCURRENT_LICENSE;
				msg.messageItemList.Add(machineIdentifier);
				
				// connect to the license server
				socket = connectToSocket(socket, licenseServerAddress, LICENSE_SERVER_PORT, DEFAULT_RETRY_ATTEMPTS);
				if(socket == null || (!sendMessage(socket, licenseServerAddress, LICENSE_SERVER_PORT, DEFAULT_RETRY_ATTEMPTS, msg.encode())))
				{
					Trace.WriteLine("FAILED! Unable to connect to license server.");
					errorLogger.recordMsg("ERROR in validateConcurrentLicense(): Unable to connect to license server.");
					return "FAILED! Unable to connect to license server.";
				}

				msg = receiveMessage(socket);

				if(!msg.messageType.Equals(MESSAGE_VALIDATE_CONCURRENT_LICENSE))
				{
					Trace.WriteLine("FAILED! Invalid data received from license server.");
					errorLogger.recordMsg("ERROR in validateConcurrentLicense(): Invalid data received from license server.");
					return "FAILED! Invalid data received from license server.";
				}
				
				return (msg.messageItemList[0].ToString());
			}
			
			catch (System.Exception e)
			{
				Trace.WriteLine("FAILED! " + e.Message + "\n" + e.StackTrace);
				errorLogger.recordMsg("ERROR in validateConcurrentLicense(): " + e.Message + "\n" + e.StackTrace);
				
				return "FAILED! " + e.StackTrace;
			}
			finally
			{
				if(socket != null)
					socket.Close();
			}
		}

		
		
		/// <summary>
		/// Sends two items: the machine identifier, then the current Windows account name and
		/// machine name joined by a colon.
		/// </summary>
		public string checkoutConcurrentLicense(string licenseServerAddress, string machineIdentifier)
		{
			MessagePacket msg = new MessagePacket();
			Socket socket = null;

			try
			{
				msg.clear();
				msg.messageType = MESSAGE_CHECKOUT_CONCURRENT_LICENSE;
				msg.messageItemList.Add(machineIdentifier);
				msg.messageItemList.Add(WindowsIdentity.GetCurrent().Name + ":" + Environment.MachineName);
				
				// connect to the license server
				socket = connectToSocket(socket, licenseServerAddress, LICENSE_SERVER_PORT, DEFAULT_RETRY_ATTEMPTS);
				if(socket == null || (!sendMessage(socket, licenseServerAddress, LICENSE_SERVER_PORT, DEFAULT_RETRY_ATTEMPTS, msg.encode())))
				{
					Trace.WriteLine("FAILED! Unable to connect to license server.");
					errorLogger.recordMsg("ERROR in checkoutConcurrentLicense(): Unable to connect to license server.");
					return "FAILED! Unable to connect to license server.";
				}

				msg = receiveMessage(socket);

				if(!msg.messageType.Equals(MESSAGE_CHECKOUT_CONCURRENT_LICENSE))
				{
					Trace.WriteLine("FAILED! Invalid data received from license server.");
					errorLogger.recordMsg("ERROR in checkoutConcurrentLicense(): Invalid data received from license server.");
					return "FAILED! Invalid data received from license server.";
				}
				
				return (msg.messageItemList[0].ToString());
			}
			
			catch (System.Exception e)
			{
				Trace.WriteLine("FAILED! " + e.StackTrace);
				errorLogger.recordMsg("ERROR in checkoutConcurrentLicense(): " + e.Message + "\n" + e.StackTrace);
				
				return "FAILED! " + e.StackTrace;
			}
			finally
			{
				if(socket != null)
					socket.Close();
			}
		}

		
		
		/// <summary>
		/// The request carries no items, only the message type.
		/// </summary>
		public string queryLicenseUsageSummary(string licenseServerAddress)
		{
			MessagePacket msg = new MessagePacket();
			Socket socket = null;

			try
			{
				msg.clear();
				msg.messageType = MESSAGE_CONCURRENT_LICENSE_USAGE_SUMMARY;
				
				// connect to the license server
				socket = connectToSocket(socket, licenseServerAddress, LICENSE_SERVER_PORT, DEFAULT_RETRY_ATTEMPTS);
				if(socket == null || (!sendMessage(socket, licenseServerAddress, LICENSE_SERVER_PORT, DEFAULT_RETRY_ATTEMPTS, msg.encode())))
				{
					Trace.WriteLine("FAILED! Unable to connect to license server.");
					errorLogger.recordMsg("ERROR in queryLicenseUsageSummary(): Unable to connect to license server.");
					return "FAILED! Unable to connect to license server.";
				}

				msg = receiveMessage(socket);

				if(!msg.messageType.Equals(MESSAGE_CONCURRENT_LICENSE_USAGE_SUMMARY))
				{
					Trace.WriteLine("FAILED! Invalid data received from license server.");
					errorLogger.recordMsg("ERROR in queryLicenseUsageSummary(): Invalid data received from license server.");
					return "FAILED! Invalid data received from license server.";
				}
				
				return (msg.messageItemList[0].ToString());
			}
			
			catch (System.Exception e)
			{
				Trace.WriteLine("FAILED! " + e.StackTrace);
				errorLogger.recordMsg("ERROR in queryLicenseUsageSummary(): " + e.Message + "\n" + e.StackTrace);
				
				return "FAILED! " + e.StackTrace;
			}
			finally
			{
				if(socket != null)
					socket.Close();
			}
		}

		
		
		/// <summary>
		/// The request carries two items in this order: the external server address, then the
		/// license holder code.
		/// </summary>
		public string requestLicenses(string licenseServerAddress, string externalServerAddress, string licenseHolderCode)
		{
			MessagePacket msg = new MessagePacket();
			Socket socket = null;

			try
			{
				msg.clear();
				msg.messageType = MESSAGE_REFRESH_LICENSE_RECORD_FILE;
				msg.messageItemList.Add(externalServerAddress);
				msg.messageItemList.Add(licenseHolderCode);
				
				// connect to the license server
				socket = connectToSocket(socket, licenseServerAddress, LICENSE_SERVER_PORT, DEFAULT_RETRY_ATTEMPTS);
				if(socket == null || (!sendMessage(socket, licenseServerAddress, LICENSE_SERVER_PORT, DEFAULT_RETRY_ATTEMPTS, msg.encode())))
				{
					Trace.WriteLine("FAILED! Unable to connect to license server.");
					errorLogger.recordMsg("ERROR in requestLicenses(): Unable to connect to license server.");
					return "FAILED! Unable to connect to license server.";
				}

				msg = receiveMessage(socket);

				if(!msg.messageType.Equals(MESSAGE_REFRESH_LICENSE_RECORD_FILE))
				{
					Trace.WriteLine("FAILED! Invalid data received from license server.");
					errorLogger.recordMsg("ERROR in requestLicenses(): Invalid data received from license server.");
					return "FAILED! Invalid data received from license server.";
				}
				
				return (msg.messageItemList[0].ToString());
			}
			
			catch (System.Exception e)
			{
				Trace.WriteLine("FAILED! " + e.StackTrace);
				errorLogger.recordMsg("ERROR in requestLicenses(): " + e.Message + "\n" + e.StackTrace);
				
				return "FAILED! " + e.StackTrace;
			}
			finally
			{
				if(socket != null)
					socket.Close();
			}
		}
		#endregion License Server message routines


		
		/// <summary>
		/// Limits which types deserialization may create from data received by receiveMessage.
		/// </summary>
		private sealed class MessagePacketBinder : SerializationBinder
		{
			public override Type BindToType(string assemblyName, string typeName)
			{
				// only the types making up a message may be created from received data
				if(typeName == typeof(MessagePacket).FullName)
					return typeof(MessagePacket);
				if(typeName == typeof(ArrayList).FullName)
					return typeof(ArrayList);
				if(typeName == typeof(Hashtable).FullName)
					return typeof(Hashtable);
				
				// Any other type, including a type nested inside a message, stops deserialization
				// with this exception.
				throw new SerializationException("Unexpected type in message: " + typeName);
			}
		}


		
		/// <summary>
		/// Serialized through ISerializable as two named values, "messageType" and
		/// "messageItemList"; the constructor taking SerializationInfo reads back the same two
		/// names.
		/// </summary>
		[Serializable]
		public class MessagePacket : ISerializable
		{
			public String messageType;
			public ArrayList messageItemList = new ArrayList();
			
			
			public MessagePacket()
			{}
	
			
			/// <summary>
			/// Item 0 becomes the message type. Items 1 to Length-2 become list entries, and the
			/// last item is not copied. For example, {"LOG","OK","done",""} gives type "LOG" and
			/// items "OK","done".
			/// </summary>
			public MessagePacket(String [] messageItems)
			{
				messageType = messageItems[0];
				
				for(int i = 1; i < messageItems.Length - 1; i += 1)
				{
					messageItemList.Add(messageItems[i]);
				}
			}
	
			
    		/// <summary>
    		/// Called by the formatter during deserialization; it replaces the list created by the
    		/// field initializer with the stored one.
    		/// </summary>
    		public MessagePacket(SerializationInfo info, StreamingContext ctxt)
    		{
	    		messageType = (string)info.GetValue("messageType", typeof(string));
    			messageItemList = (ArrayList)info.GetValue("messageItemList", typeof(ArrayList));
    		}

    		
    		public void GetObjectData(SerializationInfo info, StreamingContext ctxt)
    		{
	    		info.AddValue("messageType", this.messageType);
    			info.AddValue("messageItemList", this.messageItemList);
    		}
			
			
			/// <summary>
			/// Produces the bytes that sendMessage transmits; this serializer has no binder, which
			/// is only set on the receiving side.
			/// </summary>
			public byte[] encode()
			{
	    		MemoryStream ms = new MemoryStream();
	    		BinaryFormatter bf = new BinaryFormatter();
	    		
	    		bf.Serialize(ms, this);
	    		
	    		return ms.ToArray();
			}
			
			
			public void decode()
			{
				
			}
			
			
			/// <summary>
			/// Joins the type and items with "|" and ends with one more "|". For example, type
			/// "LOG" with items "OK","done" gives "LOG|OK|done|". An item containing "|" cannot be
			/// told apart once joined.
			/// </summary>
			public byte[] encodeDelimited()
			{
				string content = "";
				
				content += this.messageType;
				
				for(int i = 0; i < this.messageItemList.Count; i++)
				{
					content += "|" + this.messageItemList[i].ToString();
				}
				
				content += "|";
				
				return Encoding.ASCII.GetBytes(content);
			}
			
			
			/// <summary>
			/// Resets the type to an empty string and empties the existing list rather than
			/// replacing it.
			/// </summary>
			public void clear()
			{
				this.messageType = "";
				this.messageItemList.Clear();
			}
			
			
			/// <summary>
			/// Builds a packet of type "LOG" whose two items are the status, then the message text.
			/// </summary>
			public void setupLogPacket(string logStatus, string logMessage)
			{
				clear();
				
				this.messageType = "LOG";
				this.messageItemList.Add(logStatus);
				this.messageItemList.Add(logMessage);
			}
			
			
			/// <summary>
			/// Serialized with the names "rows" and "columnTitles", matched by its deserializing
			/// constructor.
			/// </summary>
			[Serializable]
    		private class CursorWrapper : ISerializable
			{
				public ArrayList rows;
				public Hashtable columnTitles;
				
				public CursorWrapper(ArrayList rows, Hashtable columnTitles)
        		{
					this.rows = rows;
					this.columnTitles= columnTitles;
				}
				
				
				public CursorWrapper(SerializationInfo info, StreamingContext ctxt)
    			{
    				this.rows = (ArrayList)info.GetValue("rows", typeof(ArrayList));
    				this.columnTitles = (Hashtable)info.GetValue("columnTitles", typeof(Hashtable));
    			}
				
				
				public void GetObjectData(SerializationInfo info, StreamingContext ctxt)
	    		{
	    			info.AddValue("rows", this.rows);
	    			info.AddValue("columnTitles", this.columnTitles);
	    		}
				
			}
		}
		
		
		// The property under "LicenseAcknowledgements" that holds an agreement file's stamp: its
		// name in upper case, without dots and spaces. LicenseAcknowledgementDialog stores it.
		internal static string acknowledgementStampProperty(FileInfo agreementFile)
		{
			// Example: "License Agreement.rtf" becomes "LICENSEAGREEMENTRTF".
			return agreementFile.Name.ToUpper().Replace(".", "").Replace(" ", "");
		}
		
		
		/// <summary>
		/// Returns true if any .rtf or .txt file directly in licensePath has no stored stamp or a
		/// stamp older than its last write time. It returns false when every such file is covered
		/// or there are none. Any exception, such as a missing folder or an unparseable stamp, also
		/// gives true.
		/// </summary>
		public static bool licensesRequireAcknowledgement(PropertiesBase properties, string licensePath)
		{
			// Compare the license acknowedgement dates and determine if a re-ack is required
			try
			{
				string[] files = Directory.GetFiles(licensePath);
				string fileName, stampProperty, timeStamp;
				DateTime curTimeStamp;
				
				foreach(string rawFileName in files)
				{
					// get the upper case versions of the filenames.
					fileName  = rawFileName.Trim().ToUpper();
					
					// only consider license txt and rtf files.
					if(fileName.EndsWith(".RTF") || fileName.EndsWith(".TXT"))
					{
						// build the license name for the config file
                        FileInfo fileInfo = new FileInfo(rawFileName.Trim());

						// The file name is matched in upper case for the extension test, but the
						// property name is built from the untrimmed-case FileInfo name and then
						// upper-cased inside the helper.
						stampProperty = acknowledgementStampProperty(fileInfo);
						
						// get the modified time-stamp for the license file
                        curTimeStamp = fileInfo.LastWriteTime;
						
						// get the cached time-stamp
						timeStamp = properties.getProperty("LicenseAcknowledgements", 
						                                     stampProperty);

						// if a valid stamp is stored in the config file, 
						// compare them and see if the license file is newer
						if( timeStamp.Equals("") || (Convert.ToDateTime(timeStamp) < curTimeStamp) )
						{
							// need to re-ack
							return true;
						}
					}
				}
			}
			catch(Exception ex)
			{
				// Failures are only traced here, not written to the instance log, since this
				// method is static.
				Trace.WriteLine(ex.Message + "\n" + ex.StackTrace);
				return true;
			}
			
			return false;
		}

	}
}
