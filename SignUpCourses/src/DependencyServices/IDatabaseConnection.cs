/*
 * Lets each platform supply the SQLite connection the local database uses.
 */
namespace SignUpCourses.DependencyServices
{
  using SQLite;

  public interface IDatabaseConnection
  {
    SQLiteConnection GetDBConnection();
  }
}
