using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace ScenarioParser
{
	/// <summary>
	/// Builds GUIDs for scenario ids: version 4 at random, and version 5 from a namespace and a
	/// name.
	/// </summary>
	internal static class GuidCreator
	{
		/// <summary>
		/// ランダムな値を基に Guid を作る(バージョン 4)
		/// </summary>
		/// <returns>ランダムな Guid</returns>
		internal static Guid CreateV4()
		{
			return Guid.NewGuid();
		}

		/// <summary>
		/// 文字列に対して Guid を作る(バージョン 5)
		/// </summary>
		/// <param name="namespaceId">作成する名前空間の ID</param>
		/// <param name="name">読み込み、生成に使用する任意のバイト情報</param>
		/// <returns>作成した Guid</returns>
		internal static Guid CreateV5(Guid namespaceId, string name)
		{
			var nameByteArray = Encoding.UTF8.GetBytes(name);
			var namespaceIdByteArray = namespaceId.ToByteArray();
			// ToByteArray stores the first three fields little-endian. The hash input needs them
			// in big-endian UUID order.
			if (BitConverter.IsLittleEndian)
			{
				SwapGuidByteOrder(namespaceIdByteArray);
			}
			byte[] uuid;
			using (var sha1 = SHA1.Create())
			{
				var hash = sha1.ComputeHash(namespaceIdByteArray.Concat(nameByteArray).ToArray());
				// SHA-1 yields 20 bytes, and only the first 16 form the UUID.
				uuid = hash.Take(16).ToArray();
			}
			byte version = 0x50;
			// The high nibble is set to version 5. For example, 0xA7 becomes 0x57.
			uuid[6] = (byte)((uuid[6] & 0x0F) | version);
			// The top two bits are set to the 10 variant. For example, 0xFF becomes 0xBF.
			uuid[8] = (byte)((uuid[8] & 0x3F) | 0x80);

			// The swap is its own inverse. Applying it again gives the layout that new
			// Guid(byte[]) expects.
			if (BitConverter.IsLittleEndian)
			{
				SwapGuidByteOrder(uuid);
			}

			return new Guid(uuid);
		}

		/// <summary>
		/// .NET の Guid のバイト列と UUID のバイト順を入れ替える
		/// </summary>
		/// <param name="guid"></param>
		private static void SwapGuidByteOrder(byte[] guid)
		{
			// https://docs.microsoft.com/ja-jp/dotnet/api/system.guid.tobytearray?view=netframework-4.7.2#System_Guid_ToByteArray
			// に記述されている例から推測した処理
			// ToByteArray() で返される内容は little endian として解釈した場合の値
			// であることを利用している。
			SwapBytes(guid, 0, 3);    // 0 と 3 を入れ替える
			SwapBytes(guid, 1, 2);    // 1 と 2 を入れ替える
			SwapBytes(guid, 4, 5);    // 4 と 5 を入れ替える
			SwapBytes(guid, 6, 7);    // 6 と 7 を入れ替える
		}

		private static void SwapBytes(byte[] guid, int left, int right)
		{
			var temp = guid[left];
			guid[left] = guid[right];
			guid[right] = temp;
		}
	}
}
