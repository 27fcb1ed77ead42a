namespace SignUpCourses.LocalDB.Database
{
  using SignUpCourses.DependencyServices;
  using SignUpCourses.Models.Account;
  using SQLite;
  using Xamarin.Forms;

  public class SignUpCoursesDatabase
  {
    private static SQLiteConnection database;
    private static SignUpCoursesDatabase _dbInstance;

    public static SignUpCoursesDatabase getInstance()
    {
      if (SignUpCoursesDatabase._dbInstance == null)
        SignUpCoursesDatabase._dbInstance = new SignUpCoursesDatabase();
      return SignUpCoursesDatabase._dbInstance;
    }

    public SQLiteConnection getDatabase()
    {
      return SignUpCoursesDatabase.database;
    }

    private SignUpCoursesDatabase()
    {
      SignUpCoursesDatabase.database = DependencyService.Get<IDatabaseConnection>(DependencyFetchTarget.GlobalInstance).GetDBConnection();
      SignUpCoursesDatabase.database.CreateTable<AccountInfoModel>();
    }
  }
}
