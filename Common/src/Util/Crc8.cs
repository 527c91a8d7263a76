using System.Linq;

namespace com.bravarex.piwis.Common.Util
{
    /// <summary>
    /// This class encapsulates a CRC8 utility
    /// </summary>
    public static class Crc8
    {
        private const byte Poly = 0xD5;


        private static readonly byte[] table = new byte[256];


        /// <summary>
        /// Computes the CRC8 checksum of a 
        /// sequence of bytes
        /// </summary>
        /// <param name="bytes">bytes to use</param>
        /// <returns>CRC8 checksum</returns>
        public static byte ComputeChecksum(params byte[] bytes)
        {
            byte crc = 0;
            if (bytes != null && bytes.Length > 0)
            {
                crc = bytes.Aggregate(crc,
                                      (current, b) => table[current ^ b]);
            }
            return crc;
        }


        static Crc8()
        {
            for (int i = 0; i < 256; ++i)
            {
                var temp = i;
                for (int j = 0; j < 8; ++j)
                {
                    if ((temp & 0x80) != 0)
                    {
                        temp = (temp << 1) ^ Poly;
                    }
                    else
                    {
                        temp <<= 1;
                    }
                }
                table[i] = (byte) temp;
            }
        }
    }
}
