/*
 * Reads a whole stream into one byte array, growing a buffer as needed, and puts a seekable stream
 * back where it was afterward.
 */
using System;
using System.IO;

namespace CytaVan.Utils
{

	public class StreamUtils
	{
		/// <summary>
		/// Reads the given stream up to the end, returning the data as a byte
		/// array.
		/// </summary>
		public static byte[] ReadToEnd(Stream stream)
		{
			long originalPosition = 0;
			
			if(stream.CanSeek)
			{
				originalPosition = stream.Position;
				// Seekable streams are read from position 0, not from their current position.
				stream.Position = 0;
			}
			
			try
			{
				byte[] readBuffer = new byte[4096];
				
				int totalBytesRead = 0;
				int bytesRead;
				
				while ((bytesRead = stream.Read(readBuffer, totalBytesRead, readBuffer.Length - totalBytesRead)) > 0)
				{
					totalBytesRead += bytesRead;
					
					// When the buffer fills, one extra byte is read to tell end-of-stream from
					// more data. Only if a byte arrives is the buffer doubled (4096 to 8192) and
					// that byte stored.
					if (totalBytesRead == readBuffer.Length)
					{
						int nextByte = stream.ReadByte();
						if (nextByte != -1)
						{
							byte[] temp = new byte[readBuffer.Length * 2];
							Buffer.BlockCopy(readBuffer, 0, temp, 0, readBuffer.Length);
							Buffer.SetByte(temp, totalBytesRead, (byte)nextByte);
							readBuffer = temp;
							totalBytesRead++;
						}
					}
				}
				
				byte[] buffer = readBuffer;
				// Trims the result to the exact count, so an empty stream yields a zero-length
				// array.
				if (readBuffer.Length != totalBytesRead)
				{
					buffer = new byte[totalBytesRead];
					Buffer.BlockCopy(readBuffer, 0, buffer, 0, totalBytesRead);
				}
				return buffer;
			}
			finally
			{
				if(stream.CanSeek)
				{
					// This runs even when a read throws, so the caller's position is kept.
					stream.Position = originalPosition;
				}
			}
		}
	}
}
