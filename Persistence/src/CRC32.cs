using System;
using System.Globalization;
using System.Text;
using System.IO.Hashing;

/// <summary>
/// Checksums that guard saved data against hand editing: the CRC-32 of the text, as eight hex digits.
/// </summary>
public static class CRC32 {

	public static string Secure(string data) {
		return Crc32.HashToUInt32(Encoding.UTF8.GetBytes(data)).ToString("x8");
	}

	public static string Secure(double data) {
		return Secure(data.ToString("R", CultureInfo.InvariantCulture));
	}

	public static bool IsValidData(string data, string crc) {
		return Secure(data) == crc;
	}
}
