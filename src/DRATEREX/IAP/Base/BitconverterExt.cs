/*
 * Converts a decimal to 16 bytes and back. GetBytes writes the four 32-bit parts from
 * decimal.GetBits in order, each in the machine's byte order, and ToDecimal reads them back from
 * the same offsets, so a round trip holds only between machines of the same endianness.
 */
using System;
using System.Collections.Generic;

namespace DRATEREX.IAP.Base
{
    /// <summary>
    /// BitConverter Extension to convert decimal type into byte array and vice versa.
    /// See https://stackoverflow.com/a/13389564/5705541.
    /// </summary>
    internal class BitconverterExt
    {
        /// <summary>
        /// Gets the bytes from a decimal.
        /// </summary>
        public static byte[] GetBytes(decimal dec)
        {
            var bits = decimal.GetBits(dec);
            var bytes = new List<byte>();
            foreach (var i in bits)
            {
                bytes.AddRange(BitConverter.GetBytes(i));
            }

            return bytes.ToArray();
        }

        /// <summary>
        /// Converts an array of bytes to decimal.
        /// </summary>
        public static decimal ToDecimal(byte[] bytes)
        {
            // Any other length is rejected because the decimal constructor needs exactly four
            // ints.
            if (bytes.Length != 16)
            {
                throw new Exception("[ACTk] A decimal must be created from exactly 16 bytes");
            }

            var bits = new int[4];
            // Offsets 0, 4, 8 and 12 fill bits[0] to bits[3].
            for (var i = 0; i <= 15; i += 4)
            {
                bits[i / 4] = BitConverter.ToInt32(bytes, i);
            }

            return new decimal(bits);
        }
    }
}
