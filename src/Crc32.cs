using System;
using System.IO;

/// <summary>
/// CRC-32 trailer for save games: SaveGame appends it after writing, LoadGame checks it before
/// reading. The checksum itself comes from System.IO.Hashing.
/// </summary>
public static class Crc32
{
	// Length of the trailer in bytes.
	const int CHECKSUM_LENGTH = 4;

	//
	// Appends the CRC-32 of the whole file to the file. False on any I/O error.
	//
	public static bool CalcAndAppendChecksum(string path)
	{
		try
		{
			byte[] data = File.ReadAllBytes(path);
			byte[] crc = System.IO.Hashing.Crc32.Hash(data);
			using (FileStream fs = new FileStream(path, FileMode.Append, FileAccess.Write))
			{
				fs.Write(crc, 0, CHECKSUM_LENGTH);
			}
			return true;
		}
		catch (Exception)
		{
			return false;
		}
	}

	//
	// Recomputes the CRC-32 over all but the last 4 bytes and compares it with them. False on a
	// mismatch, a file shorter than the trailer or any I/O error.
	//
	public static bool VerifyChecksum(string path)
	{
		try
		{
			byte[] data = File.ReadAllBytes(path);
			if (data.Length < CHECKSUM_LENGTH)
				return false;

			int length = data.Length - CHECKSUM_LENGTH;
			byte[] body = new byte[length];
			Array.Copy(data, body, length);
			byte[] crc = System.IO.Hashing.Crc32.Hash(body);

			for (int i = 0; i < CHECKSUM_LENGTH; i++)
			{
				if (crc[i] != data[length + i])
					return false;
			}
			return true;
		}
		catch (Exception)
		{
			return false;
		}
	}
}
