/*
 * Decompresses a DEFLATE-style bit stream from one Stream into another. Decompress pulls
 * 81920-byte chunks from an Inflater until Read returns 0. The Inflater reads block headers
 * through a BitReader, then emits stored runs, literal bytes or back-references. It mirrors every
 * output byte into a 32769-byte circular OutputWindow so later matches can copy from it. Block
 * type, trees and any half-copied match persist across Read calls, so a block or match can span
 * several output buffers. Header type codes follow the code's own numbering: 3 stored, 2 prebuilt
 * trees, 5 trees read from the stream.
 */
using System;
using System.IO;

/// <summary>
/// Entry point plus the nested decoder classes; holds no state of its own.
/// </summary>
internal sealed class InflateHelper
{
	/// <summary>
	/// Stops on the first Read that returns 0, which only happens after the final block; bytes are
	/// written in decode order.
	/// </summary>
	public static void Decompress(Stream input, Stream output)
	{
		byte[] array = new byte[81920];
		InflateHelper.Inflater inflater = new InflateHelper.Inflater(input);
		while (true)
		{
			int count = inflater.Read(array, 0, 81920);
			if (count > 0)
			{
				output.Write(array, 0, count);
				continue;
			}
			break;
		}
	}

	/// <summary>
	/// Pull-based decoder; each Read resumes from the block state left by the previous call.
	/// </summary>
	public sealed class Inflater
	{
		private BitReader bitReader;

		/// <summary>
		/// History of the most recent output bytes; literal, stored and copied bytes all go through
		/// it, or later back-references would read stale data.
		/// </summary>
		private OutputWindow outputWindow = new OutputWindow(32769);

		/// <summary>
		/// -1 means no current block; Read loads the next header whenever it sees a negative value.
		/// </summary>
		private int blockType = -1;

		/// <summary>
		/// Distance of the current back-reference, kept so CopyMatch can resume it on the next
		/// call.
		/// </summary>
		private int matchDistance = -1;

		private amk huffmanTrees;

		private bool finalBlockRead = false;

		/// <summary>
		/// Bytes still to copy from the current stored block.
		/// </summary>
		private int storedBytesRemaining;

		private long blockStartPosition;

		private long blockEndPosition;

		private bool endOfStream = false;

		/// <summary>
		/// Length left of a back-reference cut short because the caller's buffer filled.
		/// </summary>
		private int matchLengthRemaining;

		/// <summary>
		/// Set by symbol 256 or at once for stored blocks, which keeps the coded-symbol path from
		/// running.
		/// </summary>
		private bool endOfBlock = false;

		public Inflater(Stream input)
		{
			this.bitReader = new BitReader(input);
		}

		/// <summary>
		/// Fills up to count bytes, crossing block boundaries. A data pass that returns 0 marks the
		/// block done (blockType -1), so the next turn reads a new header. Returns fewer than count
		/// only at end of stream, and 0 for count 0 or once the stream has ended.
		/// </summary>
		public int Read(byte[] buffer, int offset, int count)
		{
			if (count == 0 || this.endOfStream)
			{
				return 0;
			}
			int read = 0;
			while (read < count)
			{
				while (this.blockType < 0 && !this.endOfStream)
				{
					// ReadBlockHeader returns false once the final-flagged block has been
					// consumed, which ends the stream.
					this.endOfStream = !this.ReadBlockHeader();
				}
				if (this.endOfStream)
				{
					break;
				}
				int num = this.ReadBlockData(buffer, offset + read, count - read);
				if (num > 0)
				{
					read += num;
				}
				else
				{
					this.blockType = -1;
				}
			}
			return read;
		}

		/// <summary>
		/// Returns false without reading anything if the previous header carried the final flag.
		/// Otherwise it reads a 1-bit final flag and a 3-bit type, then sets up state for that
		/// type.
		/// </summary>
		private bool ReadBlockHeader()
		{
			if (this.finalBlockRead)
			{
				return false;
			}
			this.blockStartPosition = this.bitReader.Position;
			this.finalBlockRead = this.bitReader.ReadBits(1) > 0;
			this.blockType = this.bitReader.ReadBits(3);
			if (this.blockType == 3)
			{
				// Stored data starts on a byte boundary; the 16-bit length is kept XORed with a
				// fixed constant, and the XOR restores the byte count.
				this.bitReader.AlignToByte();
				this.storedBytesRemaining = this.bitReader.ReadBits(16) ^ 32432;
				this.huffmanTrees = null;
				this.endOfBlock = true;
			}
			else if (this.blockType == 2)
			{
				this.storedBytesRemaining = 0;
				// Prebuilt trees shared by every block of this type, so nothing more is read from
				// the header.
				this.huffmanTrees = ame.tdn;
				this.endOfBlock = false;
			}
			else if (this.blockType == 5)
			{
				// Reads this block's code-length tables from the stream and builds the literal and
				// distance trees from them.
				this.ReadDynamicTrees(this.bitReader, out var literalCodes, out var distanceCodes);
				this.storedBytesRemaining = 0;
				this.huffmanTrees = ame.tdx(literalCodes, distanceCodes);
				this.endOfBlock = false;
			}
			this.blockEndPosition = this.bitReader.Position;
			return true;
		}

		/// <summary>
		/// Writes into buffer from offset and returns the number of bytes produced; 0 tells Read
		/// the block is finished. Example: a stored block with 100 bytes left and count 40 returns
		/// 40 and leaves 60 for the next call.
		/// </summary>
		private int ReadBlockData(byte[] buffer, int offset, int count)
		{
			int start = offset;
			if (this.blockType == 3)
			{
				if (this.storedBytesRemaining > 0)
				{
					int num2 = Math.Min(count, this.storedBytesRemaining);
					this.bitReader.ReadBytes(buffer, offset, num2);
					this.outputWindow.Write(buffer, offset, num2);
					this.storedBytesRemaining -= num2;
					count -= num2;
					offset += num2;
				}
			}
			else if (!this.endOfBlock)
			{
				if (this.matchLengthRemaining > 0)
				{
					this.CopyMatch(buffer, ref offset, ref count);
				}
				if (count > 0)
				{
					do
					{
						// Symbols below 256 are literal bytes, 256 ends the block, and 257 to 285
						// start a length/distance pair.
						int num3 = DecodeSymbol(this.bitReader, this.huffmanTrees.tey);
						this.endOfBlock = num3 == 256;
						if (this.endOfBlock)
						{
							break;
						}
						if (num3 < 256)
						{
							buffer[offset++] = (byte)num3;
							this.outputWindow.WriteByte((byte)num3);
							count--;
						}
						else if (num3 <= 285)
						{
							int num5 = Inflater.DecodeLength(this.bitReader, num3);
							int num6 = Inflater.DecodeDistance(this.bitReader, this.huffmanTrees.tez);
							this.matchDistance = num6;
							this.matchLengthRemaining = num5;
							// Copies as much of the match as fits; the rest stays in
							// matchLengthRemaining for the next call.
							this.CopyMatch(buffer, ref offset, ref count);
						}
					}
					while (count > 0);
				}
			}
			this.blockEndPosition = this.bitReader.Position;
			return offset - start;
		}

		/// <summary>
		/// Copies min(remaining length, count) bytes from matchDistance back. When the length
		/// exceeds the distance, the fetched chunk repeats, and each copy also enters the window.
		/// Example: distance 2 and length 5 over a window ending in AB fetch AB and write AB, AB,
		/// A.
		/// </summary>
		private void CopyMatch(byte[] buffer, ref int offset, ref int count)
		{
			int num = Math.Min(this.matchLengthRemaining, count);
			this.matchLengthRemaining -= num;
			byte[] array = this.outputWindow.GetBytes(this.matchDistance, Math.Min(num, this.matchDistance));
			count -= num;
			while (num > array.Length)
			{
				Array.Copy(array, 0, buffer, offset, array.Length);
				offset += array.Length;
				num -= array.Length;
				this.outputWindow.Write(array, 0, array.Length);
			}
			Array.Copy(array, 0, buffer, offset, num);
			this.outputWindow.Write(array, 0, num);
			offset += num;
		}

		/// <summary>
		/// Decodes and discards up to length bytes in 1024-byte pieces; returns false if the stream
		/// ends first.
		/// </summary>
		public bool Skip(int length)
		{
			byte[] array = new byte[1024];
			int num;
			while (length > 0 && (num = this.Read(array, 0, Math.Min(1024, length))) > 0)
			{
				length -= num;
			}
			return length <= 0;
		}

		/// <summary>
		/// Decodes and discards everything up to the end of the stream.
		/// </summary>
		public void SkipToEnd()
		{
			byte[] array = new byte[1024];
			while (this.Read(array, 0, 1024) > 0)
			{
			}
		}

		/// <summary>
		/// Walks the tree one bit per step, taking tew on 0 and tex on 1, until a node with teu
		/// set, then returns that node's tev.
		/// </summary>
		private static int DecodeSymbol(BitReader reader, amj node)
		{
			while (node != null && !node.teu)
			{
				node = ((reader.ReadBits(1) <= 0) ? node.tew : node.tex);
			}
			return node.tev;
		}

		/// <summary>
		/// ame.tea gives the base length and extra-bit count for the symbol; the extra bits are
		/// added as a plain integer.
		/// </summary>
		private static int DecodeLength(BitReader reader, int symbol)
		{
			ame.tea(symbol, out var baseLength, out var extraBits);
			if (extraBits > 0)
			{
				return baseLength + reader.ReadBits(extraBits);
			}
			return baseLength;
		}

		/// <summary>
		/// The decoded distance symbol indexes the base table ame.tdr and the extra-bit table
		/// ame.tds.
		/// </summary>
		private static int DecodeDistance(BitReader reader, amj tree)
		{
			int num = DecodeSymbol(reader, tree);
			int baseDistance = ame.tdr[num];
			int extraBits = ame.tds[num];
			if (extraBits <= 0)
			{
				return baseDistance;
			}
			return baseDistance + reader.ReadBits(extraBits);
		}

		/// <summary>
		/// The header gives 5 bits for the literal count (+257), 5 for the distance count (+1) and
		/// 4 for the code-length-code count (+4). Example: fields 29, 29 and 15 give 286 literal,
		/// 30 distance and 19 code-length codes. The code-length-code lengths arrive 3 bits each in
		/// ame.tdo order, and unlisted entries stay 0.
		/// </summary>
		private void ReadDynamicTrees(BitReader reader, out ami[] literalCodes, out ami[] distanceCodes)
		{
			int num = reader.ReadBits(5) + 257;
			int num2 = reader.ReadBits(5) + 1;
			int num3 = reader.ReadBits(4) + 4;
			int[] array = new int[19];
			for (int i = 0; i < num3; i++)
			{
				array[ame.tdo[i]] = reader.ReadBits(3);
			}
			amj codeLengthTree = ame.tdy(ame.tdv(array));
			// One combined sequence, so a repeat run may cross from literal lengths into distance
			// lengths before the split below.
			int[] array2 = ReadCodeLengths(reader, codeLengthTree, num + num2);
			literalCodes = new ami[num];
			for (int j = 0; j < num; j++)
			{
				literalCodes[j].tet = array2[j];
			}
			ame.tdw(literalCodes);
			distanceCodes = new ami[num2];
			for (int k = 0; k < num2; k++)
			{
				distanceCodes[k].tet = array2[k + num];
			}
			ame.tdw(distanceCodes);
		}

		/// <summary>
		/// Symbols 0 to 15 are lengths. 16 repeats the previous length 3 to 6 times, 17 skips 3 to
		/// 10 entries and 18 skips 11 to 138. Skipped entries stay 0 from the array's creation.
		/// </summary>
		private static int[] ReadCodeLengths(BitReader reader, amj tree, int count)
		{
			int[] array = new int[count];
			int num = 0;
			while (num < count)
			{
				int num2 = DecodeSymbol(reader, tree);
				if (num2 < 16)
				{
					array[num] = num2;
					num++;
					continue;
				}
				int num3;
				if (num2 == 16)
				{
					num3 = reader.ReadBits(2) + 3;
					for (int i = 0; i < num3; i++)
					{
						array[num + i] = array[num - 1];
					}
					num += num3 - 1;
				}
				else
				{
					if (num2 == 17)
					{
						num3 = reader.ReadBits(3) + 3;
						num += num3 - 1;
						num++;
						continue;
					}
					if (num2 == 18)
					{
						num3 = reader.ReadBits(7) + 11;
						num += num3 - 1;
					}
				}
				num++;
			}
			return array;
		}
	}

	/// <summary>
	/// Reads bits least-significant first from a byte stream, buffering bytes in a 32-bit word;
	/// Position counts bits consumed.
	/// </summary>
	private sealed class BitReader
	{
		private uint bitBuffer;

		private int bitOffset;

		private int bitCount;

		private Stream stream;

		internal long Position;

		internal BitReader(Stream input)
		{
			this.stream = input;
		}

		internal int ReadBits(int count)
		{
			this.Position += (long)count;
			// Loads whole bytes until enough unread bits are buffered. Example: 3 bits left and
			// count 16 loads two bytes (13 needed, 8 per pass).
			for (int i = count - (this.bitCount - this.bitOffset); i > 0; i -= 8)
			{
				// Past the end of the stream ReadByte gives -1, and the checked cast then throws
				// OverflowException.
				this.bitBuffer |= checked((uint)this.stream.ReadByte()) << this.bitCount;
				this.bitCount += 8;
			}
			int result = (int)(this.bitBuffer >> this.bitOffset & (uint)((1 << count) - 1));
			this.bitOffset += count;
			// Resets once every buffered bit is used; otherwise, once a whole byte has been
			// consumed, it shifts the buffer down so bitOffset drops back to 0.
			if (this.bitCount == this.bitOffset)
			{
				this.bitBuffer = (uint)(this.bitCount = (this.bitOffset = 0));
			}
			else if (this.bitOffset >= 8)
			{
				this.bitBuffer >>= this.bitOffset;
				this.bitCount -= this.bitOffset;
				this.bitOffset = 0;
			}
			return result;
		}

		/// <summary>
		/// Discards every buffered unread bit, adding it to Position, so the next read starts at
		/// the next stream byte.
		/// </summary>
		internal void AlignToByte()
		{
			if (this.bitCount != this.bitOffset)
			{
				this.Position += this.bitCount - this.bitOffset;
			}
			this.bitBuffer = (uint)(this.bitCount = (this.bitOffset = 0));
		}

		/// <summary>
		/// Reads straight from the stream and skips the bit buffer, so the buffer must be empty
		/// (AlignToByte) first. Position grows by 8 per byte actually read, which may be fewer than
		/// count.
		/// </summary>
		internal void ReadBytes(byte[] buffer, int offset, int count)
		{
			int num = this.stream.Read(buffer, offset, count);
			this.Position += num << 3;
		}
	}

	/// <summary>
	/// Circular history of the last Capacity bytes; position is the next slot to write.
	/// </summary>
	private sealed class OutputWindow
	{
		private byte[] buffer;

		private int position;

		internal int Capacity;

		internal long TotalWritten;

		internal OutputWindow(int capacity)
		{
			this.Capacity = capacity;
			this.buffer = new byte[capacity];
		}

		internal void WriteByte(byte value)
		{
			this.buffer[this.position++] = value;
			if (this.position >= this.Capacity)
			{
				this.position = 0;
			}
			this.TotalWritten++;
		}

		/// <summary>
		/// Given Capacity bytes or more, keeps only the last Capacity and resets position;
		/// otherwise it wraps across the end. Example: capacity 10, position 8 and count 5 write 2
		/// bytes at the end and 3 at the start, leaving position 3.
		/// </summary>
		internal void Write(byte[] data, int offset, int count)
		{
			this.TotalWritten += count;
			if (count >= this.Capacity)
			{
				Array.Copy(data, offset + count - this.Capacity, this.buffer, 0, this.Capacity);
				this.position = 0;
				return;
			}
			if (this.position + count > this.Capacity)
			{
				int num = this.Capacity - this.position;
				int num2 = this.position + count - this.Capacity;
				Array.Copy(data, offset, this.buffer, this.position, num);
				Array.Copy(data, offset + num, this.buffer, 0, num2);
				this.position = num2;
			}
			else
			{
				Array.Copy(data, offset, this.buffer, this.position, count);
				this.position += count;
				if (this.position == this.Capacity)
				{
					this.position = 0;
				}
			}
		}

		/// <summary>
		/// Returns length bytes starting distance back from position, joining the buffer's tail and
		/// head when the span wraps. Example: capacity 10, position 2, distance 5 and length 4 take
		/// slots 7 to 9, then slot 0.
		/// </summary>
		internal byte[] GetBytes(int distance, int length)
		{
			byte[] array = new byte[length];
			if (this.position >= distance)
			{
				Array.Copy(this.buffer, this.position - distance, array, 0, length);
			}
			else
			{
				int num = distance - this.position;
				if (num >= length)
				{
					Array.Copy(this.buffer, this.Capacity - num, array, 0, length);
				}
				else
				{
					Array.Copy(this.buffer, this.Capacity - num, array, 0, num);
					Array.Copy(this.buffer, 0, array, num, length - num);
				}
			}
			return array;
		}
	}
}
