/*
 * Reverses byte order, either in place within a byte array or for short, int and long values.
 */
namespace Race {
	public class DataUtil {
		public DataUtil () {

		}

		public static void Reverse(ref byte[] data,int length) {
			byte tmp = 0;
			// A length of zero or less means the whole array; otherwise only the first length
			// bytes are swapped.
			if (length <= 0) {
				length = data.Length;
			}
			for (int i = 0; i < length / 2; i++) {
				tmp = data[i];
				data[i] = data[length  - i - 1];
				data[length  - i - 1] = tmp;
			}
		}

		public static void Reverse(ref byte[] data) {
			byte tmp = 0;
			int length = data.Length;
			for (int i = 0; i < length / 2; i++) {
				tmp = data[i];
				data[i] = data[length  - i - 1];
				data[length  - i - 1] = tmp;
			}
		}

		public static short Reverse(short value) {
			int temp = 0;
			byte size = 2;
			for (int i = 0; i < size; i++) {
				// Byte i of the result takes byte size-i-1 of the input, so 0x1234 becomes 0x3412.
				temp += ((value >> ((size - i - 1) * 8)) & 255) << (i * 8);
			}
			return (short)temp;
		}

		public static int Reverse(int value) {
			int temp= 0;
			byte size = 4;
			for (int i = 0; i < size; i++) {
				// 0x01020304 becomes 0x04030201; a low byte of 0x80 or more moved into the top
				// byte makes the result negative.
				temp += ((value >> ((size - i - 1) * 8)) & 255) << (i * 8);
			}
			return temp;
		}

		public static long Reverse(long value) {
			long temp = 0;
			byte size = 8;
			for (int i = 0; i < size; i++) {
				temp += ((value >> ((size - i - 1) * 8)) & 255L) << (i * 8);
			}
			return temp;
		}
	}
}
