/*
 * Prepends a two-char CRC16 of the input, high byte first, to a working buffer and passes that
 * buffer to SampleCrypt.Encode; mem_copy is the plain element-by-element copy it uses.
 */
using enc_d_p;
using CrypTool;

public class HttpCrypt
{
    static int MAX_CRYPT_SIZE = 16384;
    static char[] m_szCrypt = new char[MAX_CRYPT_SIZE];



    public static bool Encrypt( char[] inbuf, int inlen, ref char[] outbuf, ref int outlen )
    {
        // The limit is half the shared buffer's length, 8192, so with the two CRC chars an input
        // of at most 8190 chars passes.
        if( inlen + 2 > m_szCrypt.Length / 2 ) return false;
        char[] szBuf = new char[MAX_CRYPT_SIZE];
        int nCRC = CRC16.CalcCRC16( inbuf, inlen );
        szBuf[0] = (char)( nCRC >> 8 & 0xff );
        szBuf[1] = (char)( nCRC & 0xff );
        mem_copy( szBuf, 2, inbuf, 0, outlen );
        SampleCrypt.Encode(szBuf, inlen + 2);
        return false;
    }
    public static bool Decrypt( string inbuf, int inlen, ref string outbuf, ref int outlen )
    {
        return false;
     
    }
    static bool EncodeBase16(char[] pszBuf,int len,ref char[] outbuf,ref int outlen)
    {
        return false;
     
    }
    static int Digit(char c)
    {
        return 0;
    }
    public static void mem_copy( char[] dst, int dst_offst, char[] src, int src_offst, int len )
    {
        for( int i = 0; i < len; i++ ) dst[dst_offst++] = src[src_offst++];
    }
}
