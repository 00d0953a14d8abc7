/*
 * Serialises save data in a fixed binary layout where each Write has a matching Read. Values must
 * be read back in the same order and types they were written in, because nothing tags them. The
 * writer and reader share one stream, so after writing, Position or SeekToBegin must return to the
 * start before reading. Collection writers put a count first: for example, Write(new int[] {7, 9})
 * emits 2, 7 and 9 as three little-endian 4-byte ints (12 bytes), and null emits just -1.
 */
using System.Collections.Generic;
using System.IO;

using CodeStage.AntiCheat.ObscuredTypes;

using BlMemoryStreamReader = System.IO.BinaryReader;
using BlMemoryStreamWriter = System.IO.BinaryWriter;

// 세이브 데이터용 메모리 스트림. 쓰기와 읽기가 같은 위치(Position)를 쓴다.
// 배열과 리스트는 개수(int) 다음에 원소를 쓴다. null 은 개수 -1 로 쓰고 null 로 읽는다.
// byte[] 는 길이 없이 그대로 쓰고, ReadBytes 는 현재 위치부터 끝까지 읽는다.
public class BlMemoryStream
{
	#region Members
	private MemoryStream m_stream = new MemoryStream();
	private BlMemoryStreamWriter m_writer;
	/// <summary>
	/// The writer and reader wrap the same MemoryStream, so both move the one shared position.
	/// </summary>
	private BlMemoryStreamReader m_reader;
	#endregion

	#region Constructors
	public BlMemoryStream()
	{
		m_writer = new BlMemoryStreamWriter(m_stream);
		m_reader = new BlMemoryStreamReader(m_stream);
	}
	#endregion

	#region Properties
	public int Position
	{
		// The position is cast to int, so it is limited to the int range.
		get { return (int)m_stream.Position; }
		set { m_stream.Position = value; }
	}
	#endregion

	#region Functions
	public void SeekToBegin()
	{
		m_stream.Position = 0;
	}

	// 위치와 상관없이 처음부터 끝까지의 내용
	public byte[] ToArray()
	{
		// Flushes the writer first so every written byte is in the stream before copying.
		m_writer.Flush();
		return m_stream.ToArray();
	}
	#endregion

	#region Write
	public void Write(int value)		{ m_writer.Write(value); }
	public void Write(long value)		{ m_writer.Write(value); }
	public void Write(double value)		{ m_writer.Write(value); }
	public void Write(bool value)		{ m_writer.Write(value); }
	/// <summary>
	/// A null string is stored as an empty string and so reads back as an empty string, not null.
	/// </summary>
	public void Write(string value)		{ m_writer.Write(value ?? string.Empty); }

	public void Write(byte[] data)
	{
		m_writer.Write(data);
	}

	public void Write(int[] array)
	{
		// WriteCount returns false for -1, which skips the element loop when the array is null.
		if (WriteCount(array == null ? -1 : array.Length))
		{
			for (int i = 0; i < array.Length; ++i) m_writer.Write(array[i]);
		}
	}

	public void Write(bool[] array)
	{
		if (WriteCount(array == null ? -1 : array.Length))
		{
			for (int i = 0; i < array.Length; ++i) m_writer.Write(array[i]);
		}
	}

	public void Write(ObscuredInt[] array)
	{
		if (WriteCount(array == null ? -1 : array.Length))
		{
			// Each element is stored as its plain int value, and ReadObscuredIntArray converts it
			// back by assignment.
			for (int i = 0; i < array.Length; ++i) m_writer.Write((int)array[i]);
		}
	}

	public void Write(List<int> list)
	{
		if (WriteCount(list == null ? -1 : list.Count))
		{
			for (int i = 0; i < list.Count; ++i) m_writer.Write(list[i]);
		}
	}

	public void Write(List<string> list)
	{
		if (WriteCount(list == null ? -1 : list.Count))
		{
			for (int i = 0; i < list.Count; ++i) Write(list[i]);
		}
	}

	// 레코드 리스트: 개수 다음에 각 레코드의 WriteTo
	public void Write<T>(List<T> list) where T : BlMemoryStreamHandler
	{
		if (WriteCount(list == null ? -1 : list.Count))
		{
			for (int i = 0; i < list.Count; ++i) list[i].WriteTo(this);
		}
	}

	private bool WriteCount(int count)
	{
		m_writer.Write(count);
		return count >= 0;
	}
	#endregion

	#region Read
	public int ReadInt()			{ return m_reader.ReadInt32(); }
	public long ReadLong()			{ return m_reader.ReadInt64(); }
	/// <summary>
	/// Same as ReadLong.
	/// </summary>
	public long ReadInt64()			{ return m_reader.ReadInt64(); }
	public double ReadDouble()		{ return m_reader.ReadDouble(); }
	public bool ReadBool()			{ return m_reader.ReadBoolean(); }
	/// <summary>
	/// Reads the length-prefixed form that BinaryWriter.Write(string) produces.
	/// </summary>
	public string ReadString()		{ return m_reader.ReadString(); }

	public byte[] ReadBytes()
	{
		// Takes every remaining byte, so anything written after a byte[] is swallowed into it.
		return m_reader.ReadBytes((int)(m_stream.Length - m_stream.Position));
	}

	public int[] ReadIntArray()
	{
		int count = ReadInt();
		// A negative count such as -1 restores null, and a count of zero gives an empty array.
		if (count < 0) return null;
		int[] array = new int[count];
		for (int i = 0; i < count; ++i) array[i] = ReadInt();
		return array;
	}

	public bool[] ReadBoolArray()
	{
		int count = ReadInt();
		if (count < 0) return null;
		bool[] array = new bool[count];
		for (int i = 0; i < count; ++i) array[i] = ReadBool();
		return array;
	}

	public ObscuredInt[] ReadObscuredIntArray()
	{
		int count = ReadInt();
		if (count < 0) return null;
		ObscuredInt[] array = new ObscuredInt[count];
		for (int i = 0; i < count; ++i) array[i] = ReadInt();
		return array;
	}

	public List<int> ReadIntList()
	{
		int count = ReadInt();
		if (count < 0) return null;
		List<int> list = new List<int>(count);
		for (int i = 0; i < count; ++i) list.Add(ReadInt());
		return list;
	}

	public List<string> ReadStringList()
	{
		int count = ReadInt();
		if (count < 0) return null;
		List<string> list = new List<string>(count);
		for (int i = 0; i < count; ++i) list.Add(ReadString());
		return list;
	}

	// 레코드마다 새로 만들어 ReadFrom 한다. 하나라도 실패하면 readSuccess 는 false.
	public List<T> ReadBlMemoryStreamHandlerList<T>(out bool readSuccess) where T : BlMemoryStreamHandler, new()
	{
		readSuccess = true;
		int count = ReadInt();
		if (count < 0) return null;
		List<T> list = new List<T>(count);
		for (int i = 0; i < count; ++i)
		{
			T record = new T();
			// A failed record is still added to the list, and the loop goes on to the next record.
			if (!record.ReadFrom(this))
			{
				readSuccess = false;
			}
			list.Add(record);
		}
		return list;
	}

	public List<T> ReadBlMemoryStreamHandlerList<T>() where T : BlMemoryStreamHandler, new()
	{
		bool readSuccess;
		return ReadBlMemoryStreamHandlerList<T>(out readSuccess);
	}
	#endregion
}
