/*
 * Reads a stream's contents into a byte array.
 */
namespace SignUpCourses.Helpers
{
  using System.IO;

  public class FileHelper
  {
    public static byte[] StreamToByteArray(Stream stream)
    {
      // ToArray returns a MemoryStream's whole contents whatever its Position; other streams are
      // read from where they stand.
      if (stream is MemoryStream)
        return ((MemoryStream) stream).ToArray();
      else
        return ReadFully(stream);
    }

    public static byte[] ReadFully(Stream input)
    {
      byte[] buffer = new byte[16384];
      using (MemoryStream memoryStream = new MemoryStream())
      {
        int count;
        // Read returns 0 only at end of stream; shorter reads just copy fewer bytes.
        while ((count = input.Read(buffer, 0, buffer.Length)) > 0)
          memoryStream.Write(buffer, 0, count);
        return memoryStream.ToArray();
      }
    }
  }
}
