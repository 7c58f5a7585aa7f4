namespace enc_d_p
{
    /// <summary>
    /// A stand-in for the game's own cipher, which is not in the repository: a plain XOR of each
    /// char with a fixed value, in place, which the same call undoes. It only serves
    /// HttpCrypt.Encrypt; nothing decodes the game's data with it.
    /// </summary>
    public static class SampleCrypt
    {
        private const char KEY = (char)0x5A;

        public static void Encode(char[] buf, int len)
        {
            for (int i = 0; i < len; i++)
            {
                buf[i] = (char)(buf[i] ^ KEY);
            }
        }
    }
}
