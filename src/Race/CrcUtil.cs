/*
 * Computes a CRC-32 value of a whole byte array, or of a slice of it, through Crc32.
 */
namespace Race {
	public class CrcUtil {

		public CrcUtil () {

		}

		public static long GetCrc32(byte[] data) {
			return GetCrc32(data,0,data.Length);
		}

		public static long GetCrc32(byte[] data, int off, int length) {
			Crc32 crc = new Crc32 ();
			crc.Crc (data,off,length);
			return crc.Value;
		}
	}
}
