/*
 * Wraps a MemoryStream as a sequential reader and writer of primitive values. Loaded content
 * passes through BufferCodec.Decrypt in the byte and Base64 constructors, and output passes
 * through BufferCodec.Encrypt in ToBytes. Writers and readers share one stream position, so values
 * must be read back in the order and widths they were written. Integers use BitConverter, so their
 * byte order follows the machine, and strings are a four-byte length prefix followed by UTF-16
 * bytes. Dispose closes the stream and nulls it, after which only Rewind, SeekToEnd and SeekTo
 * tolerate the null.
 */
using System;
using System.IO;
using System.Text;

public partial class BinaryBuffer : IDisposable
{
	private MemoryStream stream;

	public BinaryBuffer()
	{
		stream = new MemoryStream();
	}

	public BinaryBuffer(string base64)
	{
		stream = new MemoryStream();
		byte[] array = BufferCodec.Decrypt(Convert.FromBase64String(base64));
		stream.Write(array, 0, array.Length);
		// Rewinds after loading so the first Read call starts at the first decoded byte; without
		// it, reads would begin at the end of the content.
		stream.Seek(0L, SeekOrigin.Begin);
	}

	public BinaryBuffer(byte[] data)
	{
		byte[] array = BufferCodec.Decrypt(data);
		stream = new MemoryStream();
		stream.Write(array, 0, array.Length);
		stream.Seek(0L, SeekOrigin.Begin);
	}

	public string ToBase64()
	{
		return Convert.ToBase64String(ToBytes());
	}

	public static bool IsValidBase64(string text)
	{
		if (text == null)
		{
			return false;
		}
		try
		{
			// Valid means the text parses as Base64 and BufferCodec.Decrypt does not throw on it;
			// the decoded bytes are discarded, so a caller that then builds a buffer decodes
			// twice.
			BufferCodec.Decrypt(Convert.FromBase64String(text));
			return true;
		}
		catch (Exception)
		{
			return false;
		}
	}

	public bool IsAtEnd()
	{
		return stream.Position >= GetLength();
	}

	public void Rewind()
	{
		if (stream != null)
		{
			stream.Seek(0L, SeekOrigin.Begin);
		}
	}

	public void SeekToEnd()
	{
		if (stream != null)
		{
			stream.Seek(0L, SeekOrigin.End);
		}
	}

	public virtual byte[] ToBytes()
	{
		return BufferCodec.Encrypt(stream.ToArray());
	}

	public void SeekTo(long position)
	{
		stream?.Seek(position, SeekOrigin.Begin);
	}

	public long GetPosition()
	{
		return stream.Position;
	}

	public void Dispose()
	{
		if (stream != null)
		{
			stream.Close();
			stream = null;
		}
	}

	public int GetLength()
	{
		return (int)stream.Length;
	}

	public void WriteDateTime(DateTime value)
	{
		WriteInt64(value.Ticks);
	}

	public void WriteInt32(int value)
	{
		byte[] bytes = BitConverter.GetBytes(value);
		stream.Write(bytes, 0, bytes.Length);
	}

	public void WriteUInt16(ushort value)
	{
		byte[] bytes = BitConverter.GetBytes(value);
		stream.Write(bytes, 0, bytes.Length);
	}

	public void WriteInt64(long value)
	{
		byte[] bytes = BitConverter.GetBytes(value);
		stream.Write(bytes, 0, bytes.Length);
	}

	public void WriteBool(bool value)
	{
		WriteByte((byte)(value ? 1 : 0));
	}

	public void WriteByte(byte value)
	{
		stream.WriteByte(value);
	}

	public void WriteString(string value)
	{
		// A null string is written as length -1 and the empty string as length 0 with no payload,
		// so ReadString can tell them apart. Otherwise the prefix counts bytes, not characters:
		// "ab" writes 4 and then four bytes.
		if (value == null)
		{
			WriteInt32(-1);
		}
		else if (value == string.Empty)
		{
			WriteInt32(0);
		}
		else
		{
			byte[] bytes = Encoding.Unicode.GetBytes(value);
			WriteInt32(bytes.Length);
			stream.Write(bytes, 0, bytes.Length);
		}
	}

	public DateTime ReadDateTime()
	{
		return new DateTime(ReadInt64());
	}

	public string ReadString()
	{
		int length = ReadInt32();
		// Any negative prefix, not only -1, reads back as null.
		if (length < 0)
		{
			return null;
		}
		if (length == 0)
		{
			return string.Empty;
		}
		byte[] array = new byte[length];
		stream.Read(array, 0, length);
		return Encoding.Unicode.GetString(array);
	}

	public int ReadInt32()
	{
		byte[] array = new byte[4];
		stream.Read(array, 0, 4);
		return BitConverter.ToInt32(array, 0);
	}

	public ushort ReadUInt16()
	{
		byte[] array = new byte[2];
		stream.Read(array, 0, 2);
		return BitConverter.ToUInt16(array, 0);
	}

	public long ReadInt64()
	{
		byte[] array = new byte[8];
		stream.Read(array, 0, 8);
		return BitConverter.ToInt64(array, 0);
	}

	public byte ReadByte()
	{
		// At end of stream the underlying ReadByte returns -1, which this cast turns into 255.
		return (byte)stream.ReadByte();
	}

	public bool ReadBool()
	{
		// Only the byte value 1 counts as true, matching the 1 or 0 that WriteBool writes.
		return ReadByte() == 1;
	}

	public byte PeekByte(int offset)
	{
		// Moves offset bytes ahead, reads one byte, then seeks back by offset plus the byte
		// consumed, so the position is unchanged. For offset 2 at position 10, it reads byte 12
		// and returns to 10.
		stream.Seek(offset, SeekOrigin.Current);
		byte result = (byte)stream.ReadByte();
		stream.Seek(-1 - offset, SeekOrigin.Current);
		return result;
	}

	private sealed partial class BufferCodec
	{
		public BufferCodec()
		{
		}
	}
}
