namespace SignUpCourses.LocalDB.Database
{
  using SignUpCourses.DependencyServices;
  using SignUpCourses.Models.Account;
  using SQLite;
  using Xamarin.Forms;

  /// <summary>
  /// Lazily creates one shared SQLite connection, taken from the platform's IDatabaseConnection
  /// service, which every repository reuses.
  /// </summary>
  public class SignUpCoursesDatabase
  {
    private static SQLiteConnection database;
    private static SignUpCoursesDatabase _dbInstance;

    public static SignUpCoursesDatabase getInstance()
    {
      if (_dbInstance == null)
        _dbInstance = new SignUpCoursesDatabase();
      return _dbInstance;
    }

    public SQLiteConnection getDatabase()
    {
      return database;
    }

    /// <summary>
    /// Only getInstance calls this, and only while no instance exists.
    /// </summary>
    private SignUpCoursesDatabase()
    {
      database = DependencyService.Get<IDatabaseConnection>(DependencyFetchTarget.GlobalInstance).GetDBConnection();
      // The AccountInfoModel table is created if missing, on first access in each process.
      database.CreateTable<AccountInfoModel>();
    }
  }
}
