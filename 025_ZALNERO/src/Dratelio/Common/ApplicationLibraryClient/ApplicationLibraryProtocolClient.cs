/*
 * Frames each outgoing message behind a five-byte header and passes it to the subclass's
 * SendPacket in a loop until every byte has gone out.
 */
using System;
using System.Diagnostics;
using System.Text;

namespace Dratelio.Common.ApplicationLibraryClient
{
	public abstract class ApplicationLibraryProtocolClient : IDisposable
	{
		public abstract event Action<byte[]> PacketReceived;
		public abstract event Action Disconnected;

		public abstract bool Connected { get; }

		public abstract bool Connect(object clientIdentifier);

		public abstract void Dispose();
		protected abstract int SendPacket(byte[] buffer, int offset, int bytesToSend);

		public virtual bool Send(byte[] message)
		{
			byte[] sendBuffer = new byte[message.Length + 5];
			// The prefix counts the whole frame, header included, in machine byte order; a 3-byte
			// message gives a length of 8.
			Buffer.BlockCopy(BitConverter.GetBytes(sendBuffer.Length), 0, sendBuffer, 0, 4);
			sendBuffer[4] = 0;
			Buffer.BlockCopy(message, 0, sendBuffer, 5, message.Length);

			int index = 0;
			int bytesToWrite = sendBuffer.Length;

			while (0 < bytesToWrite)
			{
				int bytesSent;
				try
				{
					bytesSent = this.SendPacket(sendBuffer, index, bytesToWrite);
				}
				catch (Exception e)
				{
					Trace.WriteLine("ERROR SVR: SendPacket: " + e);
					return false;
				}
				// A return of -1 means failure; any other count moves the offset past the bytes
				// already sent.
				if (-1 == bytesSent)
				{
					return false;
				}
				index += bytesSent;
				bytesToWrite -= bytesSent;
			}

			return true;
		}

		public virtual void StopReceiving()
		{
		}
	}
}
