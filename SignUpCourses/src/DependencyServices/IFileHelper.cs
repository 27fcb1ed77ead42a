/*
 * Lets each platform turn a file name into a local file path.
 */
namespace SignUpCourses.DependencyServices
{
  public interface IFileHelper
  {
    string GetLocalFilePath(string fileName);
  }
}
