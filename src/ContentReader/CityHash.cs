using System;
using System.Security.Cryptography;
using System.Text;
using App.Parsing;

namespace ContentReader
{
	/// <summary>
	/// 128-bit hashes of urls, host names and other keys. The digest comes from the framework's
	/// MD5 over the UTF-8 text, so the same text gives the same hash in every run and process.
	/// </summary>
	public static class CityHash
	{
		/// <summary>
		/// A 128-bit value kept as two 64-bit halves; default(uint128) (all zero) stands for "no
		/// hash". Its binary form is 16 bytes, low half first, each half little-endian.
		/// </summary>
		public struct uint128 : IEquatable<uint128>
		{
			private readonly ulong low;
			private readonly ulong high;

			public uint128(byte[] data) : this(data, 0)
			{
			}

			/// <summary>
			/// Reads 16 bytes from data at offset; fewer than 16 bytes left there throws.
			/// </summary>
			public uint128(byte[] data, int offset)
			{
				low = BitConverter.ToUInt64(data, offset);
				high = BitConverter.ToUInt64(data, offset + 8);
			}

			public bool Equals(uint128 other)
			{
				return low == other.low && high == other.high;
			}

			public override bool Equals(object obj)
			{
				return obj is uint128 && Equals((uint128)obj);
			}

			public override int GetHashCode()
			{
				return HashCode.Combine(low, high);
			}

			public byte[] ToBinary()
			{
				byte[] data = new byte[16];
				CopyBinary(data, 0);
				return data;
			}

			/// <summary>
			/// Writes the 16 bytes of ToBinary into dst at offset.
			/// </summary>
			public void CopyBinary(byte[] dst, int offset)
			{
				BitConverter.TryWriteBytes(new Span<byte>(dst, offset, 8), low);
				BitConverter.TryWriteBytes(new Span<byte>(dst, offset + 8, 8), high);
			}

			/// <summary>
			/// The 32 hex chars of ToBinary, as Codec writes them.
			/// </summary>
			public char[] ToChars()
			{
				return Codec.ToHexChars(ToBinary());
			}

			public override string ToString()
			{
				return Codec.ToHexString(ToBinary());
			}
		}

		public static uint128 ComputeHash(string text)
		{
			return new uint128(MD5.HashData(Encoding.UTF8.GetBytes(text)));
		}
	}
}
