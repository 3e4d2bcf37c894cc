using System;

namespace LANSAVAN.SLCP
{
    /// <summary>
    /// Table-driven CRC-8 with a zero initial value and no final XOR. The 256-entry table is built
    /// once per instance from the chosen polynomial.
    /// </summary>
    public class CRC8Calc
    {
        private byte[] table = new byte[256];  // Se almacena la tabla

        public CRC8Calc(CRC8_POLY polynomial)
        {
            table = GenerateTable(polynomial);
        }

        /// <summary>
        /// Calcula el checksum
        /// </summary>
        /// <param name="val">Secuencia de bytes</param>
        /// <returns>Checksum CRC</returns>
        public byte Checksum(params byte[] val)
        {
            if (val == null)
                throw new ArgumentNullException("val");

            byte hash = 0;
            foreach (byte b in val)
            {
                // Each input byte is folded in with one table lookup. An empty input returns 0.
                hash = table[hash ^ b];
            }
            return hash;
        }


        public byte[] Table
        {
            get { return table; }
            // The setter replaces the lookup table with no check. Checksum indexes it from 0 to
            // 255, so a shorter array throws.
            set { table = value; }
        }

        /// <summary>
        /// Genera una tabla de checksum segun el polinomio que se le pasa
        /// </summary>
        /// <param name="polynomial">Polinomio a utilizar</param>
        /// <returns>Tabla CRC</returns>
        public byte[] GenerateTable(CRC8_POLY polynomial)
        {
            byte[] csTable = new byte[256];

            for (int i = 0; i < 256; ++i)
            {
                int curByte = i;
                for (int j = 0; j < 8; ++j)
                {
                    // MSB-first shift. When the top bit is set before the shift, the polynomial is
                    // XORed in. Bits above bit 7 are discarded by the byte cast below.
                    if ((curByte & 0x80) != 0)
                    {
                        curByte = (curByte << 1) ^ (int)polynomial;
                    }
                    else
                    {
                        curByte <<= 1;
                    }
                }
                csTable[i] = (byte)curByte;
            }

            return csTable;
        }
    }
}
