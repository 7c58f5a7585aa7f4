namespace CrypTool
{
    /// <summary>
    /// CRC-16/CCITT-FALSE (polynomial 0x1021, start value 0xFFFF) over the low byte of each char.
    /// </summary>
    public static class CRC16
    {
        public static int CalcCRC16(char[] buf, int len)
        {
            int crc = 0xFFFF;
            for (int i = 0; i < len; i++)
            {
                crc ^= (buf[i] & 0xFF) << 8;
                for (int bit = 0; bit < 8; bit++)
                {
                    if ((crc & 0x8000) != 0)
                    {
                        crc = ((crc << 1) ^ 0x1021) & 0xFFFF;
                    }
                    else
                    {
                        crc = (crc << 1) & 0xFFFF;
                    }
                }
            }
            return crc;
        }
    }
}
