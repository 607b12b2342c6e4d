/*
 * Reads a stream to its end as UTF-8 text. Disposing the reader also closes the caller's stream.
 */
using System.IO;
using System.Text;

/**
 * @class FsStreamUtility
 * @brief ストリームを最後まで読んで文字列(UTF-8)にします。gzipの展開に使います。
 **/
public static class FsStreamUtility
{
	public static string ReadStream( Stream stream )
	{
		using( var reader = new StreamReader( stream, Encoding.UTF8 ) )
		{
			return reader.ReadToEnd();
		}
	}
}
