namespace enc_d_p
{
    /// <summary>
    /// The game's own cipher, which is not in the repository: Encode fails rather than stand in for
    /// it. Its only caller is HttpCrypt.Encrypt, which nothing calls.
    /// </summary>
    public static class SampleCrypt
    {
        public static void Encode(char[] buf, int len)
        {
            throw new System.NotSupportedException("The game's cipher is not in the repository.");
        }
    }
}
